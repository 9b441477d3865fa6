/*
 * Opens the five stages of level 7. Each public OpenStageN stores level 7 and stage N in
 * MyGameManager.instance and then starts a coroutine. Stage 1 selects the level and starts the
 * game UI immediately, and one second later moves the story index up to 6 if it is lower. Stages 2
 * to 5 choose between two paths on isDirectorSelect. With it set, they open at once and hide
 * holdBack1 through holdBack(N−1). Without it, they step through a timed OpenStage.instance
 * sequence, then hide only holdBack(N−1) and start the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level7 : MonoBehaviour
{
    /// <summary>
    /// Hidden whenever stage 2 or a later stage opens. Every entry must be assigned, because a null
    /// one throws while the loop deactivates them.
    /// </summary>
    public GameObject[] holdBack1;
    /// <summary>
    /// Hidden for stages 3 to 5.
    /// </summary>
    public GameObject[] holdBack2;
    /// <summary>
    /// Hidden for stages 4 and 5.
    /// </summary>
    public GameObject[] holdBack3;
    /// <summary>
    /// Exists only in this level and is hidden only when stage 5 opens.
    /// </summary>
    public GameObject[] holdBack4;
    void Start()
    {

    }


    void Update()
    {

    }

    /// <summary>
    /// No director-select check here: stage 1 always selects the level and starts the game UI
    /// synchronously, and the coroutine handles only the story message.
    /// </summary>
    public void OpenStage1()
    {
        MyGameManager.instance.curLevel = 7;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    /// <summary>
    /// Runs one second after the UI starts. storyIndex below 6, say 4, triggers the new-message UI
    /// and is raised to 6; at 6 or above nothing happens, so the message appears once.
    /// </summary>
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1);
        if (MyGameManager.instance.storyIndex < 6)
        {
            MyGameManager.instance.GetNewMessageUI();
            // The saved key and the live field are set together so both stay at 6.
            PlayerPrefs.SetInt("StoryIndex", 6);
            MyGameManager.instance.storyIndex = 6;
        }

    }

    public void OpenStage2()
    {
        // The values are written before StartCoroutine, so they are already current when the
        // coroutine runs up to its first yield in the same call.
        MyGameManager.instance.curLevel = 7;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // The director-select branch has no yield and completes inside StartCoroutine.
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
            // The first wait equals the reported land-move time. The UI then appears 2 seconds
            // after that, for example 2.5 + 0.5 + 1.5 = 4.5 seconds after this call.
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
        MyGameManager.instance.curLevel = 7;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    /// <summary>
    /// Director select hides holdBack1 and holdBack2; the animated path hides only holdBack2.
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
        MyGameManager.instance.curLevel = 7;
        MyGameManager.instance.curStage = 4;
        StartCoroutine(OpenStage4Coro());
    }
    /// <summary>
    /// Director select hides holdBack1 to holdBack3; the animated path hides only holdBack3.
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
    /// <summary>
    /// Stage 5 is the only stage that touches holdBack4.
    /// </summary>
    public void OpenStage5()
    {
        MyGameManager.instance.curLevel = 7;
        MyGameManager.instance.curStage = 5;
        StartCoroutine(OpenStage5Coro());
    }
    /// <summary>
    /// Director select clears all four arrays in order 1 to 4. The animated path clears only
    /// holdBack4, leaving the other three as they already are.
    /// </summary>
    IEnumerator OpenStage5Coro()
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
            for (int i = 0; i < holdBack4.Length; i++)
            {
                holdBack4[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }
        else
        {
            // The call order here matches stages 2 to 4; only the array hidden at the end differs.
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
            for (int i = 0; i < holdBack4.Length; i++)
            {
                holdBack4[i].gameObject.SetActive(false);
            }
            UIManager.instance.StartGameUI();
        }

    }
}
