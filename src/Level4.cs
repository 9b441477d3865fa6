/*
 * Opens the three stages of level 4, first recording curLevel 4 and the stage number. Stage 1
 * selects the level, starts play, and one second later moves the story index up to 3 if it is
 * lower. Stages 2 and 3 either select the level directly and hide the earlier holdBack groups
 * together, or run the timed OpenStage reveal and hide only the previous group. StartGameUI closes
 * every path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level4 : MonoBehaviour
{
    /// <summary>
    /// holdBack1 is hidden from stage 2 on, and holdBack2 from stage 3.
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
        MyGameManager.instance.curLevel = 4;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        UIManager.instance.StartGameUI();
        StartCoroutine(OpenStage1Coro());
    }
    IEnumerator OpenStage1Coro()
    {
        yield return new WaitForSeconds(1f);
        // A storyIndex of 2 becomes 3 and shows the prompt. Values of 3 or more skip it, so
        // replaying stage 1 does not show the prompt again.
        if (MyGameManager.instance.storyIndex < 3)
        {
            MyGameManager.instance.GetNewMessageUI();
            PlayerPrefs.SetInt("StoryIndex", 3);
            MyGameManager.instance.storyIndex = 3;
        }
    }
    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 4;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // Direct selection starts play at once, without the land and NPC sequence.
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
            Debug.Log("213");
            OpenStage.instance.CurStageLandGoDownAndActive();
            // The returned landMoveTime becomes the first wait, so the destination appears after
            // the land has risen. Play begins landMoveTime + 2 seconds after this call.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);
            OpenStage.instance.ActiveDestina();
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            // The environment is activated in the same frame as the NPCs.
            OpenStage.instance.ActiveEnv();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        
    }
    public void OpenStage3()
    {
        MyGameManager.instance.curLevel = 4;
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
            // The reveal path hides only holdBack2, on the basis that stage 2 already hid
            // holdBack1.
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
    }
}
