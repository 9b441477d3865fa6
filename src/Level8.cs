/*
 * Opens the four stages of level 8, each public method first writing level 8 and its stage number
 * to MyGameManager. Stage 1 starts the game UI at once and one second later raises the story index
 * to 7. Stages 2 to 4 run a coroutine with two paths. When isDirectorSelect is set, it hides every
 * earlier holdBack group and starts the UI without waiting. Otherwise it plays a timed OpenStage
 * reveal and hides only the previous stage's group. Both paths end with StartGameUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level8 : MonoBehaviour {
    /// <summary>
    /// Each group is switched off when a later stage opens: holdBack1 for stage 2, holdBack2 for
    /// stage 3 and holdBack3 for stage 4.
    /// </summary>
    public GameObject[] holdBack1;
    public GameObject[] holdBack2;
    public GameObject[] holdBack3;
    public GameObject[] holdBack4;




    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    #region STAGE1
    public void OpenStage1() {
        MyGameManager.instance.curLevel = 8;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();


        // Started after StartGameUI, so the one-second wait counts from when the game UI is
        // already showing.
        StartCoroutine(OpenStage1Coro());
    }

    IEnumerator OpenStage1Coro() {
        yield return new WaitForSeconds(1f);
        // The index only moves up: a value of 7 or more skips the message, and PlayerPrefs keeps
        // the new value under StoryIndex across sessions.
        if (MyGameManager.instance.storyIndex < 7) {
            MyGameManager.instance.GetNewMessageUI();
            PlayerPrefs.SetInt("StoryIndex", 7);
            MyGameManager.instance.storyIndex = 7;
        }
    }
    #endregion
    #region STAGE2
    public void OpenStage2() {
        MyGameManager.instance.curLevel = 8;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }

    IEnumerator OpenStage2Coro() {
        // Nothing in this branch yields, so a direct selection finishes the whole coroutine inside
        // the StartCoroutine call.
        if (MyGameManager.instance.isDirectorSelect) {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        else {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();

            // The out value sets the first wait; with a duration of 2 s the destination appears at
            // 2 s, NPCs and environment at 2.5 s, and the UI starts at 4 s.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float duration);
            yield return new WaitForSeconds(duration);

            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);

            OpenStage.instance.ActiveNpc();
            OpenStage.instance.ActiveEnv();

            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);

            UIManager.instance.StartGameUI();
        }
    }
    #endregion
    #region STAGE3
    public void OpenStage3() {
        MyGameManager.instance.curLevel = 8;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    IEnumerator OpenStage3Coro() {
        if (MyGameManager.instance.isDirectorSelect) {
            OpenStage.instance.SelectLevel();
            // Both earlier groups go, matching what the non-direct openings of stages 2 and 3 hide
            // between them.
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);

            UIManager.instance.StartGameUI();
        }
        else {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();

            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float duration);
            yield return new WaitForSeconds(duration);

            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);

            OpenStage.instance.ActiveNpc();
            OpenStage.instance.ActiveEnv();

            yield return new WaitForSeconds(1.5f);
            // Only holdBack2 is hidden on this path, while the direct path above also hides
            // holdBack1.
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);

            UIManager.instance.StartGameUI();
        }
    }
    #endregion
    #region STAGE4
    public void OpenStage4() {
        MyGameManager.instance.curLevel = 8;
        MyGameManager.instance.curStage = 4;
        StartCoroutine(OpenStage4Coro());
    }
    IEnumerator OpenStage4Coro() {
        if (MyGameManager.instance.isDirectorSelect) {
            OpenStage.instance.SelectLevel();
            // Hides holdBack1 through holdBack3, the combined result of the non-direct openings of
            // stages 2, 3 and 4.
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack3.Length; i++)
                holdBack3[i].gameObject.SetActive(false);

            UIManager.instance.StartGameUI();
        }
        else {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();

            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float duration);
            yield return new WaitForSeconds(duration);

            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);

            OpenStage.instance.ActiveNpc();
            OpenStage.instance.ActiveEnv();

            yield return new WaitForSeconds(1.5f);
            // Reached after duration plus 2 seconds of waiting, the same timing as the stage 2 and
            // 3 reveals.
            for (int i = 0; i < holdBack3.Length; i++)
                holdBack3[i].gameObject.SetActive(false);

            UIManager.instance.StartGameUI();
        }
    }
    #endregion
}
