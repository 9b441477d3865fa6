/*
 * Opens the three stages of level 2, first setting curLevel 2. Stage 1 selects the level and
 * starts play immediately. After one second it moves the saved story index up to 1 if it is lower.
 * Stages 2 and 3 either select the level directly and hide the earlier holdBack groups together,
 * or play the OpenStage land rise, destination, NPC and environment reveal, then hide the groups
 * and call StartGameUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level2 : MonoBehaviour
{
    /// <summary>
    /// holdBack1 is cleared from stage 2 on, and holdBack2 from stage 3.
    /// </summary>
    public GameObject[] holdBack1;
    public GameObject[] holdBack2;
    public GameObject[] holdBack3;
    public GameObject NPCPos;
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
        MyGameManager.instance.curLevel = 2;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1f);
        // A storyIndex of 0 becomes 1 and shows the prompt. Any value of 1 or more is left
        // unchanged, so the prompt appears only once.
        if (MyGameManager.instance.storyIndex < 1)
        {
            MyGameManager.instance.GetNewMessageUI();
            PlayerPrefs.SetInt("StoryIndex", 1);
            MyGameManager.instance.storyIndex = 1;
        }
    }
    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 2;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // Direct selection skips every animation and wait, while the reveal path takes
        // landMoveTime + 2 seconds before play starts.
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
            // The duration that comes back through landMoveTime becomes the first wait, so the
            // destination appears only after the land has risen.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);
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
    public void OpenStage3()
    {
        MyGameManager.instance.curLevel = 2;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    IEnumerator OpenStage3Coro()
    {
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
            // This reveal path hides holdBack1 again as well as holdBack2, so both are cleared
            // whatever state stage 2 left them in.
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
    }
}
