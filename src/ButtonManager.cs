/*
 * Turns clicks on uGUI buttons into game and UI actions, with one copy of the script on each
 * button. Start registers OnClick, and OnClick works out which button was pressed from the
 * GameObject's own name or its parent's name. It then calls into the UIManager, MyGameManager,
 * ADManager and Player singletons. MyGameManager.instance.isClick is shared by every copy and acts
 * as a one-press lock. openADIndex records which flow opened the reward-ad path, so that the later
 * "ADwancheng" press knows which action to finish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a UnityEngine.UI.Button on the same GameObject, because Start registers the listener
/// through GetComponent.
/// </summary>
public class ButtonManager : MonoBehaviour
{
    //按钮监听
    void Start()
    {
        // The listener is added once, in Start, so OnClick runs for every click from then on and
        // is never removed by this script.
        this.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// The branches are separate if statements, not else-if, so every test runs on each click and
    /// more than one branch can match. For example, a button can match both its own name and its
    /// parent's name.
    /// </summary>
    void OnClick()
    {
        //只能按一次按钮
        if (MyGameManager.instance.isClick) return;
        // The shared isClick flag locks all buttons on this manager until some code clears it.
        // Branches that don't reset it here, such as level select, ads, skills and replay, rely on
        // the flow they start to clear it.
        MyGameManager.instance.isClick= true;

        //开始游戏
        if (this.gameObject.name == "StartGameBtn")
        {
            UIManager.instance.OpenLevelUI();
            MyGameManager.instance.isClick = false;
        }
        //图鉴
        if (this.gameObject.name == "OpenTuJianBtn")
        {
            UIManager.instance.OpenTuJianUI();
            MyGameManager.instance.isClick = false;
        }
        //故事
        if (this.gameObject.name == "OpenStoryBtn")
        {
            UIManager.instance.OpenStoryUI();
            MyGameManager.instance.isClick = false;
        }
        //众神小憩
        if (this.gameObject.name == "TakeBreakBtn")
        {
            UIManager.instance.OpenBedUI();
            MyGameManager.instance.isClick = false;
        }
        //选择关卡界面 选择关卡
        if (this.gameObject.transform.parent.name == "LevelBtns")
        {
            // Each level button records openADIndex 1 and sets the director, curtain and reload
            // flags before StartGame, the same flag set the restart paths use.
            MyGameManager.instance.openADIndex = 1;
            MyGameManager.instance.isDirectorSelect = true;
            MyGameManager.instance.isCurtain = true;
            MyGameManager.instance.isReLoad= true;
            //点击选择关卡按钮进入对应关卡
            MyGameManager.instance.StartGame(this.gameObject.transform.GetSiblingIndex()+1, 1);
        }
        //关闭关卡界面
        if (this.gameObject.name == "CloseLevelUI")
        {
            UIManager.instance.CloseLevelUI();
            MyGameManager.instance.isClick = false;

        }
        //选择图鉴界面 选择图鉴
        if (this.gameObject.transform.parent.name == "TuJianBtns")
        {
            // The zero-based sibling index is passed as it is, unlike the level buttons, so the
            // first child selects entry 0.
            UIManager.instance.SelectTuJianUI(this.transform.GetSiblingIndex());
            MyGameManager.instance.isClick = false;

        }
        //关闭图鉴详情 返回图鉴
        if (this.gameObject.name == "ClosTuJianDetailBtn")
        {
            UIManager.instance.OpenTuJianUI();
            MyGameManager.instance.isClick = false;

        }
        //关闭图鉴界面
        if (this.gameObject.name == "CloseTuJianBtn")
        {
            UIManager.instance.CloseTuJianUI();
            MyGameManager.instance.isClick = false;

        }
        //选择故事界面 选择故事
        if (this.gameObject.transform.parent.name == "DateBtns")
        {
            UIManager.instance.SelectStoryUI(this.gameObject.transform.GetSiblingIndex());
            MyGameManager.instance.isClick = false;

        }
        //关闭故事界面
        if (this.gameObject.name == "CloseStoryBtn")
        {
            UIManager.instance.CloseStoryUI();
            MyGameManager.instance.isClick = false;

        }
        //关闭众神小憩界面
        if (this.gameObject.name == "CloseBedBtn")
        {
            UIManager.instance.CloseBedUI();
            MyGameManager.instance.isClick = false;

        }

        //广告
        if (this.gameObject.name == "ADBtn")
        {
            // isClick stays set here, so other presses are ignored until some other code clears
            // the flag.
            ADManager.instance.ShowRewardVideoAd();
        }
        //体力恢复
        if (this.gameObject.name == "AddEnergyBtn")
        {
            // Sets openADIndex to 5 so that a later "ADwancheng" press takes the branch that
            // closes this panel and resumes the game.
            MyGameManager.instance.openADIndex = 5;
            // Writes the prompt into the Text on the second child of EnergyLackUI before the panel
            // opens, which depends on that child order in the hierarchy.
            UIManager.instance.EnergyLackUI.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "需要补充体力吗？";
            UIManager.instance.OpenEnergyAddUI(true);
            MyGameManager.instance.isClick = false ;
        }
        //关闭体力恢复界面
        if (this.gameObject.name == "CloseEnergyLackBtn")
        {
            UIManager.instance.CloseEnergyAddUI();
            MyGameManager.instance.isClick = false;

        }
        //广告完成
        if (this.gameObject.name == "ADwancheng")
        {
            // SetEnergyNum(10) runs on every ad completion, before the branch chosen by
            // openADIndex. This file sets that index to 1 for level buttons, 2 for "AgainBtn", 3
            // for "FailedAgainBtn" and 5 for "AddEnergyBtn".
            MyGameManager.instance.SetEnergyNum(10);
            //进入菜单
            if (MyGameManager.instance.openADIndex == 1)
            {
                // Index 1 comes from the level-select buttons, and here it leads to EnterMenu
                // rather than a replay of the chosen level.
                MyGameManager.instance.EnterMenu();
            }
            //重新开始
            if (MyGameManager.instance.openADIndex == 2)
            {
                // Indexes 2 and 3 run the same steps: restart curLevel/curStage with the reload
                // flags set, then empty the player's trigger list.
                MyGameManager.instance.isDirectorSelect = true;
                MyGameManager.instance.isCurtain = true;
                MyGameManager.instance.isReLoad = true;
                MyGameManager.instance.StartGame(MyGameManager.instance.curLevel, MyGameManager.instance.curStage);
                // Empties curLands on the PlayDownTrigger of the player's third child
                // (GetChild(2)), which depends on that child order.
                MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();

            }
            //通关失败重新挑战
            if (MyGameManager.instance.openADIndex == 3)
            {
                MyGameManager.instance.isDirectorSelect = true;
                MyGameManager.instance.isCurtain = true;
                MyGameManager.instance.isReLoad = true;
                MyGameManager.instance.StartGame(MyGameManager.instance.curLevel, MyGameManager.instance.curStage);
                MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();
            }
            //通关
            if (MyGameManager.instance.openADIndex == 4)
            {
                // Both isEnterNextLevel and isDirectorSelect are cleared, and the game is paused,
                // before Pass is called and the energy panel closes.
                MyGameManager.instance.isEnterNextLevel = false;
                MyGameManager.instance.isDirectorSelect = false;
                MyGameManager.instance.GamePause();
                MyGameManager.instance.Pass();
                UIManager.instance.CloseEnergyAddUI();

            }

            // Only this completion branch releases the lock itself. The other branches leave
            // isClick set for the flow they start.
            if (MyGameManager.instance.openADIndex == 5)
            {
                UIManager.instance.CloseEnergyAddUI();
                MyGameManager.instance.GameResume();
                MyGameManager.instance.isClick = false;

            }
        }


        //箱子技能按钮
        if (this.gameObject.name == "SetBoxBtn")
        {
            // A press uses the held box when isHasBox is true and plays sound 5. Otherwise it
            // calls GetBoxTool and plays sound 6. The thunder button below follows the same
            // pattern.
            if (MyGameManager.instance.player.GetComponent<Player>().isHasBox)
            {
                MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(5);
                MyGameManager.instance.player.GetComponent<Player>().ReleaseBoxSkill();
            }
            else
            {
                MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(6);
                MyGameManager.instance.player.GetComponent<Player>().GetBoxTool();
            }
        }

        //闪电技能按钮
        if (this.gameObject.name == "SetThunderBtn")
        {
            if (MyGameManager.instance.player.GetComponent<Player>().isHasThunder)
            {
                MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(5);
                MyGameManager.instance.player.GetComponent<Player>().ReleaseThunderSkill();
            }
            else
            {
                MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(6);
                MyGameManager.instance.player.GetComponent<Player>().GetThunderTool();
            }
        }

        //分身技能按钮
        if (this.gameObject.name == "SeparationBtn")
        {
            // The separation and fuse buttons call their Player skill directly, with no check on a
            // held tool and no sound.
            MyGameManager.instance.player.GetComponent<Player>().ReleaseSeparationSkill();
        }

        //融合技能按钮
        if (this.gameObject.name == "FuseBtn")
        {
            MyGameManager.instance.player.GetComponent<Player>().ReleaseFuseSkill();
        }

        //关闭图鉴获得界面
        if (this.gameObject.name == "CloseGetTuJianBtn")
        {
            UIManager.instance.CloseGetTujianUI();
        }

        //重新开始
        if (this.gameObject.name == "AgainBtn")
        {
            // Pauses, hides the game-over UI and records openADIndex 2 before restarting the
            // current level and stage with the reload flags.
            MyGameManager.instance.GamePause();
            UIManager.instance.CloseGameOverUI();
            MyGameManager.instance.openADIndex = 2;
            MyGameManager.instance.isDirectorSelect = true;
            MyGameManager.instance.isCurtain = true;
            MyGameManager.instance.isReLoad= true;
            MyGameManager.instance.StartGame(MyGameManager.instance.curLevel, MyGameManager.instance.curStage);
            MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();

        }

        //重新挑战
        if (this.gameObject.name == "FailedAgainBtn")
        {
            // Records openADIndex 3, so an ad completed after this press replays curLevel/curStage
            // through the matching completion branch.
            MyGameManager.instance.openADIndex = 3;
            MyGameManager.instance.GamePause();
            MyGameManager.instance.isDirectorSelect = true;
            MyGameManager.instance.isCurtain = true;
            MyGameManager.instance.isReLoad = true;
            MyGameManager.instance.StartGame(MyGameManager.instance.curLevel, MyGameManager.instance.curStage);
            MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();
        }




        //切换静音
        if (this.gameObject.transform.parent.name == "AudioBtn")
        {
            MyGameManager.instance.Audio.GetComponent<AudioManager>().ChangeSilence();
            MyGameManager.instance.isClick = false;
        }
        //回到主页
        if (this.gameObject.transform.name == "ReturnMenuBtn")
        {
            MyGameManager.instance.GamePause();
            // In the scene with build index 1, the button enters the menu and frees the lock at
            // once. In any other scene it goes through StartGame(0, 1) with the curtain and reload
            // flags, and isDirectorSelect is left unchanged.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                MyGameManager.instance.EnterMenu();
                MyGameManager.instance.isClick = false;
            }
            else
            {
                MyGameManager.instance.GamePause();
                MyGameManager.instance.isCurtain = true;
                MyGameManager.instance.isReLoad = true;
                MyGameManager.instance.StartGame(0, 1);
                MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();

            }

        }

        //选择关卡
        if (this.gameObject.transform.parent.name == "TestLevel")
        {
            MyGameManager.instance.isDirectorSelect = true;
            MyGameManager.instance.isReLoad = true;
            MyGameManager.instance.isCurtain = true;
            MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();


            // Reads the level and stage from names in the form "level-stage". For "3-2" the dash
            // is at index 1, giving level 3 and stage 2. For "12-4" the dash is at index 2, giving
            // level 12 and stage 4.
            if (this.gameObject.name.IndexOf("-") == 1)
            {
                // Both branches read exactly one character for the stage, so only single-digit
                // stages parse.
                MyGameManager.instance.StartGame(int.Parse(this.gameObject.name.Substring(0, 1)), int.Parse(this.gameObject.name.Substring(2, 1)));
            }
            else
            {
                // Any name whose dash is not at index 1 takes this path, which assumes a two-digit
                // level followed by a dash.
                MyGameManager.instance.StartGame(int.Parse(this.gameObject.name.Substring(0, 2)), int.Parse(this.gameObject.name.Substring(3, 1)));
            }
        }

        //清楚存档
        if (this.gameObject.name == "DeleteBtn")
        {
            // PlayerPrefs.DeleteAll removes every key this app has stored, not only the keys named
            // in this file.
            PlayerPrefs.DeleteAll();
            MyGameManager.instance.isClick = false;
        }

        //解锁所有图鉴
        if (this.gameObject.name == "AllTuJianBtn")
        {
            // Writes a fixed value under the "TuJian" key and does not refresh any open UI.
            PlayerPrefs.SetInt("TuJian", 8);
            MyGameManager.instance.isClick = false;
        }

        //设置恢复体力
        if (this.gameObject.transform.parent.name == "EnergyBtn")
        {
            // The button's zero-based position under "EnergyBtn" is the value passed to
            // SetEnergyNum, so the third child passes 2.
            MyGameManager.instance.SetEnergyNum(this.transform.GetSiblingIndex());
            MyGameManager.instance.isClick = false;
        }

        //解锁所有故事片段
        if (this.gameObject.name == "AllStoryBtn")
        {
            // Writes a fixed value under the "StoryIndex" key and releases the click lock right
            // away.
            PlayerPrefs.SetInt("StoryIndex", 20);
            MyGameManager.instance.isClick = false;
        }
    }
}
