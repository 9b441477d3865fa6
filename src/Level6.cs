/*
 * Opens the four stages of level 6 through the same two paths as the other level scripts. Each
 * OpenStageN writes level 6 and stage N into MyGameManager.instance before its coroutine starts,
 * so the coroutine already sees them. Stage 1 goes directly to the game UI and later raises the
 * story index to 5 at most once. Later stages either skip ahead under isDirectorSelect, clearing
 * every lower-numbered holdBack array, or animate the stage in through OpenStage.instance before
 * clearing a single array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level6 : MonoBehaviour
{
    /// <summary>
    /// Objects hidden when stage 2, 3 or 4 opens; a null element would throw in the hiding loop.
    /// </summary>
    public GameObject[] holdBack1;
    /// <summary>
    /// Hidden for stages 3 and 4.
    /// </summary>
    public GameObject[] holdBack2;
    /// <summary>
    /// Hidden for stage 4 only.
    /// </summary>
    public GameObject[] holdBack3;
    void Start()
    {

    }


    void Update()
    {

    }

    /// <summary>
    /// SelectLevel and StartGameUI run before the coroutine starts, so stage 1 is playable
    /// immediately; only the story update is delayed.
    /// </summary>
    public void OpenStage1()
    {
        MyGameManager.instance.curLevel = 6;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    /// <summary>
    /// The one-second wait runs after the game UI has started. The check means storyIndex 3 becomes
    /// 5, while 5 or higher is left alone and no message appears.
    /// </summary>
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1);
        if (MyGameManager.instance.storyIndex < 5)
        {
            MyGameManager.instance.GetNewMessageUI();
            // Persisted through PlayerPrefs and mirrored in the live field, so a later session
            // resumes at the same story point.
            PlayerPrefs.SetInt("StoryIndex", 5);
            MyGameManager.instance.storyIndex = 5;
        }

    }

    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 6;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // With director select, the stage opens in the same frame because this branch never
        // yields.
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
            // The land-rise time comes back through the out parameter and sets the first wait. The
            // full delay before the UI is that time plus 2 seconds, for example 1.0 + 0.5 + 1.5 =
            // 3.0 seconds.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);

            // ActiveDestina runs first; the NPCs and environment follow half a second later, and
            // the game UI 1.5 seconds after that.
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
        MyGameManager.instance.curLevel = 6;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    /// <summary>
    /// Director select clears holdBack1 and holdBack2 together; the animated path clears only
    /// holdBack2.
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
        MyGameManager.instance.curLevel = 6;
        MyGameManager.instance.curStage = 4;
        StartCoroutine(OpenStage4Coro());
    }
    /// <summary>
    /// Director select clears all three arrays. The animated path clears only holdBack3, so
    /// holdBack1 and holdBack2 keep their current active state.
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
