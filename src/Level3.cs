/*
 * Opens the three stages of level 3, first setting curLevel 3 and the stage number. Stage 1
 * selects the level, starts play, and after one second moves the story index up to 2 if it is
 * lower. Stages 2 and 3 branch on isDirectorSelect. Direct selection hides every earlier holdBack
 * group at once. Otherwise OpenStage reveals land, destination, NPCs and environment in timed
 * steps, and only the previous group is hidden before StartGameUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level3 : MonoBehaviour
{
    /// <summary>
    /// holdBack1 is hidden once stage 2 opens, and holdBack2 once stage 3 opens.
    /// </summary>
    public GameObject[] holdBack1;
    public GameObject[] holdBack2;
    public GameObject[] holdBack3;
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
        MyGameManager.instance.curLevel = 3;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    /// <summary>
    /// Runs one second of scaled time after play has started.
    /// </summary>
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1f);
        // With storyIndex 1, this shows the prompt and stores 2; with 2 or more it does nothing,
        // so the prompt appears only once.
        if (MyGameManager.instance.storyIndex < 2)
        {
            MyGameManager.instance.GetNewMessageUI();
            PlayerPrefs.SetInt("StoryIndex", 2);
            MyGameManager.instance.storyIndex = 2;
        }
    }
    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 3;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // Direct selection hides the earlier groups at once, without waiting on any animation.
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
            // The rise duration comes back through landMoveTime and is used as the first wait, so
            // the destination appears after the land is up.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);
            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            // The environment appears in the same frame as the NPCs, and 1.5 seconds pass before
            // the blockers are hidden.
            OpenStage.instance.ActiveEnv();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        
    }
    public void OpenStage3()
    {
        MyGameManager.instance.curLevel = 3;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    IEnumerator OpenStage3Coro()
    {
        // For stage 3, direct selection hides both holdBack1 and holdBack2.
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
            // The reveal path hides only holdBack2, relying on stage 2 having hidden holdBack1.
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        
    }
}
