using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent game root: energy, progress, and the flow between the hub (scene 1) and the
/// levels (scene 2). Level 0 stands for the hub.
/// </summary>
public class MyGameManager : MonoBehaviour
{
    public static MyGameManager instance;

    public GameObject player;
    public GameObject Audio;
    public GameObject levels;

    public int curLevel;
    public int curStage;
    public int storyIndex;
    public int openADIndex;
    public int energy;

    public bool isClick;
    public bool isDirectorSelect;
    public bool isCurtain;
    public bool isReLoad;
    public bool isFailed;
    public bool isEnterNextLevel;
    public bool isLoadFinish;
    public bool isInBed;
    public bool isInDoor;
    public bool isInMessage;
    public bool isInTujian;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        storyIndex = PlayerPrefs.GetInt("StoryIndex");
        energy = PlayerPrefs.GetInt("Energy", 10);
    }

    public void SetEnergyNum(int num)
    {
        energy = num;
        PlayerPrefs.SetInt("Energy", energy);
    }

    /// <summary>
    /// A level costs 1 energy; with none left the energy prompt opens and nothing starts.
    /// </summary>
    public void StartGame(int level, int stage)
    {
        if (level != 0)
        {
            if (energy <= 0)
            {
                UIManager.instance.EnergyLackUI.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "体力不足，是否观看广告补充体力？";
                UIManager.instance.OpenEnergyAddUI(true);
                isClick = false;
                return;
            }
            SetEnergyNum(energy - 1);
        }
        curLevel = level;
        curStage = stage;
        isFailed = false;
        StartCoroutine(StartGameCoro(level, stage));
    }

    IEnumerator StartGameCoro(int level, int stage)
    {
        // The hero is hidden while the scene changes, so it touches nothing of the new scene
        // until it is placed.
        player.SetActive(false);
        if (isCurtain)
        {
            UIManager.instance.curtain.SetActive(true);
            UIManager.instance.curtain.transform.GetChild(0).GetComponent<LoadText>().isStart = true;
            isLoadFinish = false;
        }
        if (isReLoad)
        {
            SceneManager.LoadScene(level == 0 ? 1 : 2);
            yield return null;
        }
        if (isCurtain)
        {
            while (!isLoadFinish)
                yield return null;
            UIManager.instance.curtain.SetActive(false);
        }
        isCurtain = false;
        isReLoad = false;
        // A freshly loaded scene has the hero on no marker.
        UIManager.instance.CloseLevelUI();
        UIManager.instance.CloseLevelBtnUI();
        UIManager.instance.CloseStoryBtnUI();
        UIManager.instance.CloseTuJianBtnUI();
        UIManager.instance.CloseBedBtnUI();
        player.SetActive(true);
        if (level == 0)
        {
            player.transform.position = Vector3.zero;
            player.transform.eulerAngles = Vector3.zero;
            EnterMenu();
        }
        else
        {
            levels = GameObject.Find("Levels");
            for (int i = 0; i < levels.transform.childCount; i++)
                levels.transform.GetChild(i).gameObject.SetActive(i == level - 1);
            player.transform.position = levels.transform.GetChild(level - 1).GetChild(stage - 1).GetChild(1).position;
            levels.transform.GetChild(level - 1).gameObject.SendMessage("OpenStage" + stage);
        }
    }

    /// <summary>
    /// Reveals the next stage of the level, or after the last stage starts the next level (the hub
    /// after level 10); levels 1-8 unlock their collection entry.
    /// </summary>
    public void Pass()
    {
        Transform level = levels.transform.GetChild(curLevel - 1);
        if (curStage < level.childCount)
        {
            player.SetActive(false);
            player.transform.position = level.GetChild(curStage).GetChild(1).position;
            curStage++;
            level.gameObject.SendMessage("OpenStage" + curStage);
            return;
        }
        if (curLevel <= 8 && curLevel > PlayerPrefs.GetInt("TuJian"))
        {
            PlayerPrefs.SetInt("TuJian", curLevel);
            UIManager.instance.getTuJianUI.SetActive(true);
        }
        isDirectorSelect = true;
        isCurtain = true;
        isReLoad = true;
        StartGame(curLevel == 10 ? 0 : curLevel + 1, 1);
    }

    public void GamePause()
    {
        Player.isPause = true;
        Enemy.isEnemyPause = true;
    }

    public void GameResume()
    {
        Player.isPause = false;
        Enemy.isEnemyPause = false;
    }

    public void GameOver()
    {
        UIManager.instance.gameFailedUI.SetActive(true);
    }

    public void EnterMenu()
    {
        UIManager.instance.CloseLevelUI();
        UIManager.instance.CloseEnergyAddUI();
        UIManager.instance.gameUI.SetActive(false);
        UIManager.instance.passUI.SetActive(false);
        UIManager.instance.CloseGameOverUI();
        GameResume();
        isClick = false;
    }

    public void GetNewMessageUI()
    {
        UIManager.instance.newMessage.SetActive(true);
    }
}
