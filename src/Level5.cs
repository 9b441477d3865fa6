/*
 * Sets up the opening of the four stages of level 5. Each public OpenStageN stores level 5 and
 * stage N on MyGameManager.instance, then starts a matching coroutine. Stage 1 shows the game UI
 * at once and, a second later, advances the story index to 4 one time only. Stages 2 to 4 either
 * open straight away when isDirectorSelect is set, hiding holdBack1 through holdBack(N−1), or run
 * a timed sequence on OpenStage.instance and then hide just the previous stage's array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level5: MonoBehaviour
{
    /// <summary>
    /// Hidden when stage 2 or any later stage opens. Every element must be assigned, since a null
    /// entry throws inside the hiding loops.
    /// </summary>
    public GameObject[] holdBack1;
    /// <summary>
    /// Hidden when stage 3 or stage 4 opens.
    /// </summary>
    public GameObject[] holdBack2;
    /// <summary>
    /// Hidden only when stage 4 opens.
    /// </summary>
    public GameObject[] holdBack3;
    void Start()
    {
        
    }

   
    void Update()
    {
        
    }

    /// <summary>
    /// Stage 1 has no animated path and ignores isDirectorSelect. It selects the level and starts
    /// the game UI before the coroutine begins, so the coroutine handles only the story step.
    /// </summary>
    public void OpenStage1()
    {
        MyGameManager.instance.curLevel = 5;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    /// <summary>
    /// After a one-second wait, the story advances only if it is behind 4, so replaying stage 1
    /// does not show the new-message UI again. For example, storyIndex 2 becomes 4, while 4 or 5
    /// stays as it is.
    /// </summary>
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1);
        if (MyGameManager.instance.storyIndex < 4)
        {
            MyGameManager.instance.GetNewMessageUI();
            // The PlayerPrefs key and the in-memory field both get 4, which keeps the saved and
            // live values in step.
            PlayerPrefs.SetInt("StoryIndex", 4);
            MyGameManager.instance.storyIndex = 4;
           
        }

    }

    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 5;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // This branch contains no yield, so it finishes inside the StartCoroutine call with no
        // delay.
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
            {
                holdBack1[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }
        else
        {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();
            // The game UI appears landMoveTime + 0.5 + 1.5 seconds after this call. For example,
            // if the land move reports 1.2 seconds, StartGameUI runs about 3.2 seconds later.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);

            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            OpenStage.instance.ActiveEnv();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack1.Length; i++)
            {
                holdBack1[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }

    }

    public void OpenStage3()
    {
        MyGameManager.instance.curLevel = 5;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    /// <summary>
    /// Follows the same pattern as stage 2, but director select hides holdBack1 and holdBack2
    /// together, while the animated path hides only holdBack2.
    /// </summary>
    IEnumerator OpenStage3Coro()
    {
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
            {
                holdBack1[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < holdBack2.Length; i++)
            {
                holdBack2[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }
        else
        {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();

            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);

            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            OpenStage.instance.ActiveEnv();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack2.Length; i++)
            {
                holdBack2[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }

    }
    public void OpenStage4()
    {
        MyGameManager.instance.curLevel = 5;
        MyGameManager.instance.curStage = 4;
        StartCoroutine(OpenStage4Coro());
    }
    /// <summary>
    /// Director select hides all three arrays; the animated path hides only holdBack3, leaving
    /// holdBack1 and holdBack2 in whatever state they already have.
    /// </summary>
    IEnumerator OpenStage4Coro()
    {
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
            {
                holdBack1[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < holdBack2.Length; i++)
            {
                holdBack2[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < holdBack3.Length; i++)
            {
                holdBack3[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }
        else
        {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();

            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);

            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            OpenStage.instance.ActiveEnv();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack3.Length; i++)
            {
                holdBack3[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }

    }


}
