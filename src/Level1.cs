/*
 * Opens each of the four stages of level 1, first recording curLevel 1 and the stage number in
 * MyGameManager. Stage 1 selects the level directly and shows every holdBack1 object. Stages 2 to
 * 4 branch on isDirectorSelect. When it is set, the level is selected at once and the holdBack
 * groups of all earlier stages are hidden together. Otherwise a coroutine plays the OpenStage
 * reveal and hides only the previous stage's group. Every path ends with StartGameUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level1 : MonoBehaviour
{
    /// <summary>
    /// Groups that are hidden as later stages open: holdBack1 from stage 2, holdBack2 from stage 3
    /// and holdBack3 from stage 4.
    /// </summary>
    public GameObject[] holdBack1;
    public GameObject[] holdBack2;
    public GameObject[] holdBack3;
    public GameObject[] holdBack4;
    /// <summary>
    /// Activated only when stage 4 opens, on both paths.
    /// </summary>
    public GameObject activeObj;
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
        MyGameManager.instance.curLevel = 1;
        MyGameManager.instance.curStage = 1;
        OpenStage.instance.SelectLevel();
        // Turns holdBack1 on, the reverse of what the later stages do, so opening stage 1 restores
        // them.
        for (int i = 0; i < holdBack1.Length; i++)
            holdBack1[i].gameObject.SetActive(true);
        UIManager.instance.StartGameUI();
    }
    public void OpenStage2()
    {
        MyGameManager.instance.curLevel = 1;
        MyGameManager.instance.curStage = 2;
        StartCoroutine(OpenStage2Coro());
    }
    IEnumerator OpenStage2Coro()
    {
        // Direct selection hides the groups of every earlier stage in one go; for stage 2 that is
        // only holdBack1.
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        else
        {
            // Activates the stage, hides all stages, then drops the current land and activates it
            // before raising it. With the fixed waits that follow, StartGameUI runs landMoveTime +
            // 2 seconds after this point.
            OpenStage.instance.ActiveCurStage();
            OpenStage.instance.HideStageAll();
            OpenStage.instance.CurStageLandGoDownAndActive();
            // The tween reports its duration through landMoveTime, so the next step waits until the
            // land has risen.
            OpenStage.instance.CurStageLandGoUp(1.5f, 0.2f, out float landMoveTime);
            yield return new WaitForSeconds(landMoveTime);
            OpenStage.instance.ActiveDestina();
            // Half a second separates the destination from the NPCs, then 1.5 seconds pass before
            // the blockers drop and play begins.
            yield return new WaitForSeconds(0.5f);
            OpenStage.instance.ActiveNpc();
            yield return new WaitForSeconds(1.5f);
            // Only the group just before this stage is hidden, on the basis that earlier stages
            // opened along this path already hid theirs.
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
        
    }
    public void OpenStage3()
    {
        MyGameManager.instance.curLevel = 1;
        MyGameManager.instance.curStage = 3;
        StartCoroutine(OpenStage3Coro());
    }
    IEnumerator OpenStage3Coro()
    {
        if (MyGameManager.instance.isDirectorSelect)
        {
            // For stage 3, direct selection clears both holdBack1 and holdBack2.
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
            yield return new WaitForSeconds(1.5f);
            // The reveal path clears only holdBack2.
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            UIManager.instance.StartGameUI();
        }
    }
    public void OpenStage4()
    {
        MyGameManager.instance.curLevel = 1;
        MyGameManager.instance.curStage = 4;
        StartCoroutine(OpenStage4Coro());
    }
    IEnumerator OpenStage4Coro()
    {
        // Stage 4 follows the same two paths and also activates activeObj before StartGameUI on
        // each of them.
        if (MyGameManager.instance.isDirectorSelect)
        {
            OpenStage.instance.SelectLevel();
            for (int i = 0; i < holdBack1.Length; i++)
                holdBack1[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack2.Length; i++)
                holdBack2[i].gameObject.SetActive(false);
            for (int i = 0; i < holdBack3.Length; i++)
                holdBack3[i].gameObject.SetActive(false);
            activeObj.gameObject.SetActive(true);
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
            yield return new WaitForSeconds(1.5f);
            // Only holdBack3 is cleared on this path, then activeObj is shown.
            for (int i = 0; i < holdBack3.Length; i++)
                holdBack3[i].gameObject.SetActive(false);
            activeObj.gameObject.SetActive(true);
            UIManager.instance.StartGameUI();
        }
        
    }
}
