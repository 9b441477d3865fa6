/*
 * Opens the stages of level 10, first setting curLevel 10. Stage 1 selects the level and starts
 * play at once. One second later it raises the story index to 9 if it is lower and shows a
 * new-message prompt. Stages 2 and 3 either select the level directly and hide every earlier
 * holdBack group, or play the OpenStage rise, destination, NPC and environment reveal before
 * hiding the previous group and starting play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level10 : MonoBehaviour
{
    /// <summary>
    /// holdBack1 is hidden when stage 2 opens, and holdBack2 when stage 3 opens.
    /// </summary>
    public GameObject[] holdBack1;
    public GameObject[] holdBack2;
    public GameObject[] holdBack3;
    public GameObject[] holdBack4;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenStage1()
    {
        MyGameManager.instance.curLevel = 10;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    /// <summary>
    /// Runs after StartGameUI has already been called. The one-second delay uses scaled time.
    /// </summary>
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1f);
        // Fires once per save, because the new index goes both to PlayerPrefs and to storyIndex,
        // so a replay finds 9 < 9 false. A save at index 4 jumps straight to 9.
        if (MyGameManager.instance.storyIndex < 9)
        {
            MyGameManager.instance.GetNewMessageUI();
            PlayerPrefs.SetInt("StoryIndex", 9);
            MyGameManager.instance.storyIndex = 9;
        }
    }
    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 10;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        else
        {
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();
            // Uses the same 1.5 and 0.2 arguments as the other stages. The landMoveTime that comes
            // back sets the first wait.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);
            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            // Environment objects appear together with the NPCs, before the pause of 1.5 seconds.
            OpenStage.instance.ActiveEnv();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        
    }
    public void OpenStage3()
    {
        MyGameManager.instance.curLevel = 10;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    IEnumerator OpenStage3Coro()
    {
        // Direct selection hides both earlier groups, while the reveal path below hides only
        // holdBack2.
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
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
            // On the reveal path, holdBack1 is expected to have been hidden already when stage 2
            // opened.
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
    }
}
