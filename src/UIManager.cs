/*
 * Keeps references to the Canvas's panels and buttons, which are set from outside before it wakes,
 * and turns them on and off through paired open and close calls. Awake publishes the instance
 * through a static field, and other scripts reach these calls that way. The selection methods
 * limit what a player may open using counts saved in PlayerPrefs. The calls that end a dialog or
 * start a stage also clear MyGameManager's isClick flag, and StartGameUI resumes the game first.
 */
using UnityEngine;

/// <summary>
/// Shows and hides the panels and buttons of the Canvas.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Holds whichever UIManager woke last; it is null until the Canvas wakes.
    /// </summary>
    public static UIManager instance;

    public GameObject AudioBtns;
    public GameObject SetBoxBtn;
    public GameObject SetThunderBtn;
    public GameObject FuseBtn;
    public GameObject gameFailedUI;
    public GameObject warnText;
    public GameObject talkingUI;
    public GameObject stepChangeUI;
    public GameObject EnergyLackUI;

    //大厅按钮
    public GameObject startGameBtn;
    public GameObject openStoryBtn;
    public GameObject openTuJianBtn;
    public GameObject takeBreakBtn;

    public GameObject levelUI;
    public GameObject storyUI;
    public GameObject[] storyItems;
    public GameObject newMessage;
    public GameObject tuJianUI;
    public GameObject tuJianDetailUI;
    public GameObject[] tuJianItems;
    public GameObject getTuJianUI;
    public GameObject bedUI;
    public GameObject gameUI;
    public GameObject passUI;
    public GameObject curtain;

    private void Awake()
    {
        instance = this;
    }

    public void OpenLevelBtnUI()
    {
        startGameBtn.SetActive(true);
    }
    public void CloseLevelBtnUI()
    {
        startGameBtn.SetActive(false);
    }
    public void OpenStoryBtnUI()
    {
        openStoryBtn.SetActive(true);
    }
    public void CloseStoryBtnUI()
    {
        openStoryBtn.SetActive(false);
    }
    public void OpenTuJianBtnUI()
    {
        openTuJianBtn.SetActive(true);
    }
    public void CloseTuJianBtnUI()
    {
        openTuJianBtn.SetActive(false);
    }
    public void OpenBedBtnUI()
    {
        takeBreakBtn.SetActive(true);
    }
    public void CloseBedBtnUI()
    {
        takeBreakBtn.SetActive(false);
    }

    public void OpenLevelUI()
    {
        levelUI.SetActive(true);
    }
    public void CloseLevelUI()
    {
        levelUI.SetActive(false);
    }
    public void OpenBedUI()
    {
        bedUI.SetActive(true);
    }
    public void CloseBedUI()
    {
        bedUI.SetActive(false);
    }

    // Also the way back from a detail.
    public void OpenTuJianUI()
    {
        tuJianUI.SetActive(true);
        // Hiding the detail here means reopening the collection always lands on its list.
        tuJianDetailUI.SetActive(false);
    }
    public void CloseTuJianUI()
    {
        tuJianUI.SetActive(false);
    }

    public void SelectTuJianUI(int i)
    {
        // TuJian counts unlocked entries: with 3 saved, i from 0 to 2 opens. An unsaved key reads
        // 0, so nothing opens.
        if (i >= PlayerPrefs.GetInt("TuJian")) return;
        tuJianDetailUI.SetActive(true);
        // Shows only entry i and hides all the others.
        for (int j = 0; j < tuJianItems.Length; j++)
            tuJianItems[j].SetActive(j == i);
    }

    public void CloseGetTujianUI()
    {
        getTuJianUI.SetActive(false);
        MyGameManager.instance.isClick = false;
    }

    public void OpenStoryUI()
    {
        storyUI.SetActive(true);
        newMessage.SetActive(false);
    }
    public void CloseStoryUI()
    {
        storyUI.SetActive(false);
    }

    // Reads the saved "StoryIndex", which the test shortcut AllStoryBtn also writes.
    public void SelectStoryUI(int i)
    {
        // The bound is inclusive here, unlike in SelectTuJianUI: a StoryIndex of 2 opens entries 0
        // to 2, three of them.
        if (i > PlayerPrefs.GetInt("StoryIndex")) return;
        for (int j = 0; j < storyItems.Length; j++)
            storyItems[j].SetActive(j == i);
    }

    public void OpenEnergyAddUI(bool isOpen)
    {
        // Passing false closes the panel, the same as CloseEnergyAddUI.
        EnergyLackUI.SetActive(isOpen);
    }
    public void CloseEnergyAddUI()
    {
        EnergyLackUI.SetActive(false);
    }

    public void StartGameUI()
    {
        // Opening the stage panel clears any pass, failure or energy panel left from the last
        // attempt.
        gameUI.SetActive(true);
        passUI.SetActive(false);
        gameFailedUI.SetActive(false);
        EnergyLackUI.SetActive(false);
        MyGameManager.instance.GameResume();
        MyGameManager.instance.isClick = false;
    }
    public void PassStageUI()
    {
        passUI.SetActive(true);
    }
    public void CloseGameOverUI()
    {
        gameFailedUI.SetActive(false);
    }

    public void GetBoxUI()
    {
        SetBoxBtn.SetActive(true);
    }
    public void LoseBoxUI()
    {
        SetBoxBtn.SetActive(false);
    }
    public void GetThunderUI()
    {
        SetThunderBtn.SetActive(true);
    }
    public void LoseThunderUI()
    {
        SetThunderBtn.SetActive(false);
    }
    public void SeparationUI()
    {
        FuseBtn.SetActive(true);
    }

    public void OpenWarnUI()
    {
        warnText.SetActive(true);
    }
    public void CloseWarnUI()
    {
        warnText.SetActive(false);
    }
    public void OpenMistakeUI()
    {
        // talkingUI is the panel that holds the speech Bubble label.
        talkingUI.SetActive(true);
    }
    public void CloseMistakeUI()
    {
        talkingUI.SetActive(false);
    }
}
