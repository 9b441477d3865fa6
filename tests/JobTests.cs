/*
 * Plays the example game end to end, one design job per test. Each test starts from the logo
 * scene, from ToHub or from Enter with a "level-stage" name, drives input with Host.Stick,
 * Host.Click and Host.Wait or steps World frame by frame, and then checks the scene index, the
 * hero's transform, which UI panels are active, Game and Player fields and the values saved in
 * PlayerPrefs. Steps within a test build on each other, so later checks rely on the energy,
 * progress and positions that earlier steps left.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>One test a job of shared/DESIGN.md, played through the example's scenes.</summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void LogoLoadsTheHubAfterFiveAndAHalfSeconds()
        {
            // This pins the load between 5.4 s and 5.6 s: at 5.4 s the logo scene (index 0) is
            // active and Start has been triggered once, and 0.2 s later the hub (index 1) is
            // active.
            Host.Wait(5.4f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(1, GameObject.Find("Logo").GetComponent<Animator>().TriggerCount("Start"));
            Host.Wait(0.2f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.True(Hero.activeInHierarchy);
        }

        /// <summary>
        /// forward turns (0, 0, 1) by the yaw. So stick (1, 0) gives yaw 90, facing +x, and x
        /// passes 1.5 while z stays 0. Stick (-1, -1) gives 225, whose forward is about (-0.71, 0,
        /// -0.71), so the hub allows diagonals.
        /// </summary>
        [Fact]
        public void HubStickTurnsAndRunsTheHeroAnyWay()
        {
            ToHub();
            Host.Stick(1, 0, 0.5f);
            Assert.Equal(90, Hero.transform.eulerAngles.y, 2);
            Assert.True(Hero.transform.position.x > 1.5f);
            Assert.Equal(0, Hero.transform.position.z, 2);
            Host.Stick(-1, -1, 0.3f);
            Assert.Equal(225, Hero.transform.eulerAngles.y, 2);
        }

        [Fact]
        public void DoorMarkerShowsItsButtonAndOutlineWhileStoodOn()
        {
            ToHub();
            Material outline = GameObject.Find("Hub/Door_Point_Outline").GetComponent<MeshRenderer>().materials[0];
            // The first push ends on the door marker and the second carries the hero off again.
            // The start button, isInDoor and the outline's Bian float (0.02, then 0) follow that.
            Host.Stick(0, 1, 0.6f);
            Host.Wait(0.5f);
            Assert.True(UI.startGameBtn.activeSelf);
            Assert.True(Game.isInDoor);
            Assert.Equal(0.02f, outline.GetFloat("Bian"));
            Host.Stick(0, 1, 0.6f);
            Host.Wait(0.5f);
            Assert.False(UI.startGameBtn.activeSelf);
            Assert.False(Game.isInDoor);
            Assert.Equal(0, outline.GetFloat("Bian"));
        }

        /// <summary>
        /// Entry spends one energy, 10 to 9, in memory and in the saved Energy pref. After the 3 s
        /// curtain the text reads at least 100%, the level scene (index 2) is active, the hero
        /// stands on child 1 of 3-1, and only child 2 of Game.levels is active: level 3, counted
        /// from zero.
        /// </summary>
        [Fact]
        public void LevelListEntersStageOneBehindTheCurtainForOneEnergy()
        {
            ToHub();
            Host.Stick(0, 1, 0.6f);
            Host.Wait(0.5f);
            Assert.True(Host.Click("StartGameBtn"));
            Assert.True(Host.Click("CloseLevelUI"));
            Assert.False(UI.levelUI.activeSelf);
            Host.Click("StartGameBtn");
            Assert.True(Host.Click("Level3"));
            Assert.Equal(9, Game.energy);
            Assert.True(UI.curtain.activeSelf);
            Host.Wait(3);
            Assert.False(UI.curtain.activeSelf);
            Assert.True(int.Parse(Text(UI.curtain.transform.GetChild(0).gameObject).TrimEnd('%')) >= 100);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal((3, 1), (Game.curLevel, Game.curStage));
            Near(Stage(3, 1).GetChild(1).position, Hero.transform.position);
            Assert.True(Hero.activeSelf && UI.gameUI.activeSelf && !UI.levelUI.activeSelf);
            Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => Game.levels.transform.GetChild(i).gameObject.activeSelf));
            Assert.Equal(9, PlayerPrefs.GetInt("Energy"));
        }

        /// <summary>
        /// The pass is reached at once, so curStage is 2 while the hero is hidden. Half a second
        /// in, tile 0 has left -10 but tile 9 has not, so the tiles rise in turn. After 6 s they
        /// all rest at -0.5, the stage's children 2 and 3 are shown, the hero is back on child 1,
        /// the pauses are lifted and the skybox rotation has grown.
        /// </summary>
        [Fact]
        public void PassRevealsTheNextStageTileByTile()
        {
            Enter("1-1");
            Transform land = Stage(1, 2).GetChild(0);
            float sky = Camera.main.GetComponent<Skybox>().material.GetFloat("_Rotation");
            Host.Stick(0, 1, 0.7f);
            Host.Wait(0.5f);
            Assert.Equal(2, Game.curStage);
            Assert.False(Hero.activeSelf);
            Assert.False(Stage(1, 2).GetChild(2).gameObject.activeSelf);
            Assert.True(land.GetChild(0).position.y > -10 && land.GetChild(9).position.y == -10);
            Host.Wait(6);
            Assert.All(Enumerable.Range(0, land.childCount), i => Assert.Equal(-0.5f, land.GetChild(i).position.y, 3));
            Assert.True(Stage(1, 2).GetChild(2).gameObject.activeSelf && Stage(1, 2).GetChild(3).gameObject.activeSelf);
            Assert.True(Hero.activeSelf);
            Near(Stage(1, 2).GetChild(1).position, Hero.transform.position);
            Assert.False(Player.isPause || Enemy.isEnemyPause);
            Assert.False(Game.levels.transform.GetChild(0).GetComponent<Level1>().holdBack1[0].activeSelf);
            Assert.True(Camera.main.GetComponent<Skybox>().material.GetFloat("_Rotation") > sky);
        }

        [Fact]
        public void StageStickTurnsAlongAxesAndSnapsToTheTileLine()
        {
            Enter("1-1");
            Put(0.3f, 0.4f);
            Host.Stick(0, 1, 0.2f);
            Assert.Equal(0, Hero.transform.eulerAngles.y, 2);
            Assert.Equal(0, Hero.transform.position.x, 3);
            Host.Stick(0.5f, -0.5f, 0.04f); // a tie goes sideways
            Assert.Equal(90, Hero.transform.eulerAngles.y, 2);
            float z = Hero.transform.position.z;
            Assert.Equal(Math.Round(z), z, 3);
        }

        /// <summary>
        /// Passing 9-3 raises curStage to 4 at once, pauses the player, plays track 1 and shows
        /// child 1 of the destination instead of child 0. After 6 s, Unity's Object bool conversion
        /// is false, so the destination has been destroyed. The next pass lands on 10-1, and a pass
        /// from 10-3 ends in the hub with TuJian still 0.
        /// </summary>
        [Fact]
        public void PassGoesOnStageByStageThenToTheNextLevelAndAfterLevelTenToTheHub()
        {
            Enter("9-3");
            Host.Stick(0, 1, 0.7f);
            Host.Wait(0.3f);
            Transform destination = Stage(9, 3).GetChild(2);
            Assert.True(Player.isPause && Playing(1) && UI.passUI.activeSelf);
            Assert.True(destination.GetChild(1).gameObject.activeSelf);
            Assert.False(destination.GetChild(0).gameObject.activeSelf);
            Assert.Equal(4, Game.curStage);
            Host.Wait(6);
            Assert.False(destination);
            Host.Stick(0, 1, 0.7f);
            Host.Wait(3);
            Assert.Equal((10, 1), (Game.curLevel, Game.curStage));
            Host.Click("10-3");
            Host.Wait(3);
            Host.Stick(0, 1, 0.7f);
            Host.Wait(3);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(0, PlayerPrefs.GetInt("TuJian")); // only levels 1-8 unlock an entry
            Assert.False(UI.getTuJianUI.activeSelf);
        }

        [Fact]
        public void GuardPatrolsItsLaneTurningAtTheWalls()
        {
            // The guard is nudged 0.2 off its lane before 240 hand-stepped frames. It must face
            // both 0 and 180, reach both ends of its walk, and end with x at 1 despite the nudge.
            Enter("1-1");
            Enemy guard = Guard(1, 1);
            guard.transform.position += new Vector3(0.2f, 0, 0);
            float low = 9, high = -9;
            bool up = false, down = false;
            for (int frame = 0; frame < 240; frame++)
            {
                World.Step(Host.FrameTime);
                low = Math.Min(low, guard.transform.position.z);
                high = Math.Max(high, guard.transform.position.z);
                up |= guard.transform.eulerAngles.y == 0;
                down |= guard.transform.eulerAngles.y == 180;
            }
            Assert.True(up && down);
            Assert.InRange(low, -0.1f, 0.5f);
            Assert.InRange(high, 3.5f, 4.0f);
            Assert.Equal(1, guard.transform.position.x, 3); // back on the lane after a turn
        }

        [Fact]
        public void BeingSeenFailsTheRound()
        {
            Enter("1-1");
            Host.Stick(0, 1, 0.7f);
            Host.Wait(6); // 1-2, revealed by the pass: hidden until now
            // Stage 1-2's guard exists only after the reveal, which is why the wait is 6 s. Within
            // 0.7 s the round fails with everything paused, track 2 playing, the guard's child 5
            // shown and 发现 in the failure text. The panel itself appears only 1.2 s later.
            Enemy guard = Guard(1, 2);
            float heading = guard.transform.eulerAngles.y;
            for (int frame = 0; frame < 150 && guard.transform.eulerAngles.y == heading; frame++) World.Step(Host.FrameTime); // just after a turn
            Vector3 ahead = guard.transform.position + guard.transform.forward * 3.2f; // beyond the short cone
            Put(ahead.x, ahead.z);
            Host.Wait(0.7f);
            Assert.True(Game.isFailed && Player.isPause && Enemy.isEnemyPause);
            Assert.True(Playing(2));
            Assert.True(guard.transform.GetChild(5).gameObject.activeSelf);
            Assert.Contains("发现", Text(UI.gameFailedUI.transform.GetChild(2).gameObject));
            Host.Wait(1.2f);
            Assert.True(UI.gameFailedUI.activeSelf);
        }

        [Fact]
        public void RetryAndRestartPlayTheStageAgainForOneEnergy()
        {
            // Entry leaves 9 energy, and each replay spends one more: FailedAgainBtn leaves 8 and
            // AgainBtn leaves 7. Both put the hero back on 1-2's child 1 with the failure, pause
            // and click lock cleared.
            Enter("1-2");
            Vector3 ahead = Guard(1, 2).transform.position + Guard(1, 2).transform.forward;
            Put(ahead.x, ahead.z);
            Host.Wait(2);
            Assert.True(Host.Click("FailedAgainBtn"));
            Assert.Equal(8, Game.energy);
            Host.Wait(3);
            Assert.False(Game.isFailed || UI.gameFailedUI.activeSelf || Player.isPause);
            Assert.Equal((1, 2), (Game.curLevel, Game.curStage));
            Near(Stage(1, 2).GetChild(1).position, Hero.transform.position);
            Assert.True(Host.Click("AgainBtn"));
            Assert.Equal(7, Game.energy);
            Host.Wait(3);
            Assert.Equal((1, 2), (Game.curLevel, Game.curStage));
            Assert.False(Player.isPause || Game.isClick);
        }

        /// <summary>
        /// In the level list ReturnMenuBtn only closes the list and releases isClick. Inside 1-1 it
        /// loads the hub with the hero at the origin and the game UI hidden, and energy ends one
        /// below the starting ten.
        /// </summary>
        [Fact]
        public void ReturnMenuLeavesALevelForTheHub()
        {
            ToHub();
            Host.Stick(0, 1, 0.6f);
            Host.Wait(0.5f);
            Host.Click("StartGameBtn");
            Assert.True(Host.Click("ReturnMenuBtn"));
            Assert.False(UI.levelUI.activeSelf || Game.isClick);
            Host.Click("1-1");
            Host.Wait(3);
            Assert.True(Host.Click("ReturnMenuBtn"));
            Host.Wait(3);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(Vector3.zero, Hero.transform.position);
            Assert.False(UI.gameUI.activeSelf || Player.isPause);
            Assert.Equal(9, Game.energy);
        }

        /// <summary>
        /// With energy at 0, clicking Level1 keeps the hub scene and opens the lack panel. ADBtn
        /// sets energy to 10, closes both panels and logs a TalkingDataGA AD line. AddEnergyBtn
        /// reopens the panel with other text, and closing it must also release isClick.
        /// </summary>
        [Fact]
        public void NoEnergyOpensThePromptAndTheAdGrantsTen()
        {
            ToHub();
            Host.Click("Energy0");
            Host.Stick(0, 1, 0.6f);
            Host.Wait(0.5f);
            Host.Click("StartGameBtn");
            Host.Click("Level1");
            Host.Wait(3);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.True(UI.EnergyLackUI.activeSelf);
            Assert.Equal("体力不足，是否观看广告补充体力？", Text(UI.EnergyLackUI.transform.GetChild(1).gameObject));
            Assert.True(Host.Click("ADBtn"));
            Assert.Equal(10, Game.energy);
            Assert.False(UI.EnergyLackUI.activeSelf || UI.levelUI.activeSelf);
            Assert.Contains(logs, l => l.StartsWith("TalkingDataGA AD"));
            Assert.True(Host.Click("AddEnergyBtn"));
            Assert.Equal("需要补充体力吗？", Text(UI.EnergyLackUI.transform.GetChild(1).gameObject));
            Assert.True(Host.Click("CloseEnergyLackBtn"));
            Assert.False(UI.EnergyLackUI.activeSelf || Game.isClick);
        }

        [Fact]
        public void StoryUnlocksOnLevelTwoAndOnlyUnlockedMessagesOpen()
        {
            // Level 2 raises storyIndex to 1 and saves it. In the hub, opening the story panel
            // clears newMessage, and of Date1 and Date2 only storyItems[1] opens, because index 2
            // is still locked.
            Enter("2-1");
            Host.Wait(1.2f);
            Assert.Equal(1, Game.storyIndex);
            Assert.Equal(1, PlayerPrefs.GetInt("StoryIndex"));
            Assert.True(UI.newMessage.activeSelf);
            Host.Click("ReturnMenuBtn");
            Host.Wait(3);
            Host.Stick(1, 0, 0.6f);
            Host.Wait(0.5f);
            Assert.True(Host.Click("OpenStoryBtn"));
            Assert.True(UI.storyUI.activeSelf);
            Assert.False(UI.newMessage.activeSelf);
            Host.Click("Date1");
            Host.Click("Date2");
            Assert.Equal(new[] { 1 }, Enumerable.Range(0, 10).Where(i => UI.storyItems[i].activeSelf));
            Assert.True(Host.Click("CloseStoryBtn"));
            Assert.False(UI.storyUI.activeSelf);
        }

        [Fact]
        public void PassingLevelOneUnlocksItsCollectionEntryAndOnlyUnlockedEntriesOpen()
        {
            // 1-4 is level 1's last stage, so the pass lands on 2-1 and saves TuJian 1. In the
            // collection, TuJian0 opens its detail, closing the detail keeps the list open, and
            // the locked TuJian1 opens nothing.
            Enter("1-4");
            Host.Stick(0, 1, 0.7f);
            Host.Wait(3);
            Assert.Equal((2, 1), (Game.curLevel, Game.curStage));
            Assert.Equal(1, PlayerPrefs.GetInt("TuJian"));
            Assert.True(UI.getTuJianUI.activeSelf);
            Assert.True(Host.Click("CloseGetTuJianBtn"));
            Assert.False(UI.getTuJianUI.activeSelf || Game.isClick);
            Host.Click("ReturnMenuBtn");
            Host.Wait(3);
            Host.Stick(-1, 0, 0.6f);
            Host.Wait(0.5f);
            Assert.True(Host.Click("OpenTuJianBtn"));
            Host.Click("TuJian0");
            Assert.True(UI.tuJianDetailUI.activeSelf && UI.tuJianItems[0].activeSelf);
            Assert.True(Host.Click("ClosTuJianDetailBtn"));
            Assert.False(UI.tuJianDetailUI.activeSelf);
            Assert.True(UI.tuJianUI.activeSelf);
            Host.Click("TuJian1");
            Assert.False(UI.tuJianDetailUI.activeSelf);
            Assert.True(Host.Click("CloseTuJianBtn"));
            Assert.False(UI.tuJianUI.activeSelf || Game.isClick);
        }

        [Fact]
        public void BedOpensAndClosesTheRestPanel()
        {
            // The bed spot is reached by pushing back from the hub start.
            ToHub();
            Host.Stick(0, -1, 0.6f);
            Host.Wait(0.5f);
            Assert.True(Host.Click("TakeBreakBtn"));
            Assert.True(UI.bedUI.activeSelf);
            Assert.True(Host.Click("CloseBedBtn"));
            Assert.False(UI.bedUI.activeSelf);
        }

        [Fact]
        public void CloneStaysBehindAndFuseSwapsHeroAndClone()
        {
            Enter("1-1");
            Put(0, 3); // the tile with no energy
            Host.Click("SeparationBtn");
            Assert.True(UI.warnText.activeSelf);
            Assert.Equal("此处无能量可用，无法施展分身术", Text(UI.warnText));
            // On this tile no clone is made, and after 1.6 s the warning, the fuse button and the
            // click lock are all cleared.
            Host.Wait(1.6f);
            Assert.False(UI.warnText.activeSelf || UI.FuseBtn.activeSelf || Game.isClick);
            Assert.Null(GameObject.Find("Soul(Clone)"));

            // The clone appears at the origin. FuseBtn then swaps the two: the hero jumps to the
            // clone's spot, and the old clone is destroyed while a new Soul(Clone) stands where
            // the hero walked to.
            Put(0, 0);
            Host.Click("SeparationBtn");
            Host.Wait(0.5f);
            GameObject clone = GameObject.Find("Soul(Clone)");
            Assert.Equal(Vector3.zero, clone.transform.position);
            Assert.True(UI.FuseBtn.activeSelf && Playing(4));
            Host.Stick(0, 1, 0.3f);
            Host.Wait(0.5f);
            Vector3 walked = Hero.transform.position;
            Assert.True(Host.Click("FuseBtn"));
            Host.Wait(0.5f);
            Near(Vector3.zero, Hero.transform.position);
            Assert.False(clone);
            Near(walked, GameObject.Find("Soul(Clone)").transform.position);
        }

        [Fact]
        public void CrateInReachIsPickedUpAndPutDown()
        {
            Enter("1-1");
            // The crate is child 0 of stage 1-1's child 4. In reach, getBoxTool points at it.
            // Picking it up parks it at y -40 and gives the button its child's sprite, and putting
            // it down moves it to the hero's position.
            GameObject crate = Stage(1, 1).GetChild(4).GetChild(0).gameObject;
            Assert.False(UI.SetBoxBtn.activeSelf);
            Put(0, 2);
            Assert.True(UI.SetBoxBtn.activeSelf);
            Assert.Same(crate, HeroScript.getBoxTool);
            Assert.True(Host.Click("SetBoxBtn"));
            Assert.Equal(-40, crate.transform.position.y);
            Assert.True(HeroScript.isHasBox && Playing(6) && UI.SetBoxBtn.activeSelf);
            Assert.Same(UI.SetBoxBtn.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite, UI.SetBoxBtn.GetComponent<UnityEngine.UI.Image>().sprite);
            Put(0, 1);
            Assert.True(Host.Click("SetBoxBtn"));
            Assert.Equal(Hero.transform.position, crate.transform.position);
            Assert.False(HeroScript.isHasBox);
            Assert.True(Playing(5));
        }

        [Fact]
        public void ThunderItemIsPickedUpAndPutDown()
        {
            Enter("1-1");
            // getThunderTool is already set on entry, so no Put comes first. Unlike the crate,
            // putting the thunder item down also hides its button.
            GameObject thunder = HeroScript.getThunderTool;
            Assert.True(Host.Click("SetThunderBtn"));
            Assert.Equal(-40, thunder.transform.position.y);
            Assert.True(HeroScript.isHasThunder && Playing(6));
            Put(0, 1);
            Assert.True(Host.Click("SetThunderBtn"));
            Assert.Equal(Hero.transform.position, thunder.transform.position);
            Assert.False(HeroScript.isHasThunder || UI.SetThunderBtn.activeSelf);
        }

        [Fact]
        public void IceSkillDropsAnIceItemAndStepSkillOpensThePanel()
        {
            Enter("1-1");
            Put(0, 1);
            Assert.True(Host.Click("IceBtn"));
            // The ice item lands exactly on the hero's tile, (0, 0, 1).
            Assert.Equal(new Vector3(0, 0, 1), GameObject.Find("IceTool(Clone)").transform.position);
            Assert.True(Host.Click("StepBtn"));
            Assert.True(UI.stepChangeUI.activeSelf);
        }

        [Fact]
        public void MusicFadesInAndTheAudioButtonMutesAndUnmutes()
        {
            ToHub();
            AudioSource music = Game.Audio.transform.GetChild(0).GetComponent<AudioSource>();
            // Track 0's volume rises by at least 0.3 over 3 s. A StartBGM(1) made while muted
            // stays silent, and unmuting resumes track 0, not 1.
            float early = music.volume;
            Host.Wait(3);
            Assert.True(Playing(0));
            Assert.InRange(music.volume, early + 0.3f, 1);
            Assert.True(Host.Click("SoundOnBtn"));
            Assert.False(Playing(0));
            Assert.True(UI.AudioBtns.transform.GetChild(1).gameObject.activeSelf);
            Game.Audio.GetComponent<AudioManager>().StartBGM(1);
            Assert.False(Playing(1));
            Assert.True(Host.Click("SoundOffBtn"));
            Assert.True(Playing(0));
            Assert.True(UI.AudioBtns.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void GuardTalksFiveSecondsEveryFifteen()
        {
            Enter("1-1");
            var changes = new System.Collections.Generic.List<float>();
            bool shown = UI.talkingUI.activeSelf;
            // 27 s of frames are stepped and each flip of the bubble is timed. Gaps of 5 s and
            // then 10 s make the 15 s cycle, and whenever the bubble is up its text must match.
            for (int frame = 0; frame < 30 * 27; frame++)
            {
                World.Step(Host.FrameTime);
                if (UI.talkingUI.activeSelf != shown) changes.Add(Time.time);
                shown = UI.talkingUI.activeSelf;
                if (shown) Assert.Equal("谁在那里？", Text(UI.talkingUI.transform.GetChild(0).gameObject));
            }
            Assert.True(changes.Count >= 3);
            Assert.Equal(5, changes[1] - changes[0], 1);
            Assert.Equal(10, changes[2] - changes[1], 1);
        }

        [Fact]
        public void AGuardStillCountingLeavesTheOthersBubbleShown()
        {
            Enter("1-1");
            Host.Wait(3);
            // UI.talkingUI is one bubble for all guards. Its summed shown time over 17 s shows
            // whether one guard's timer cuts the other's bubble short.
            Scenes.BuildGuard(Stage(1, 1).GetChild(3).gameObject, -6, 0); // a second guard, 3 s behind, in open ground
            float shownFor = 0;
            for (int frame = 0; frame < 30 * 17; frame++)
            {
                World.Step(Host.FrameTime);
                if (UI.talkingUI.activeSelf) shownFor += Host.FrameTime;
            }
            Assert.Equal(8, shownFor, 0.5f); // the first guard's 5 s, then the second's until 18 s
        }

        [Fact]
        public void KillRangeCountsGuardsInReach()
        {
            Enter("1-1");
            // With the game paused the guard stays put, so its position can be reused. enemyNum is
            // read right after each Put.
            Game.GamePause();
            Vector3 guard = Guard(1, 1).transform.position;
            Put(guard.x, guard.z);
            Assert.Equal(1, Player.enemyNum);
            Put(0, 0);
            Assert.Equal(0, Player.enemyNum);
        }

        [Fact]
        public void DeadGuardFiresDieOnceAndFailsTheRoundWhenSeen()
        {
            Enter("1-1");
            Game.GamePause();
            Enemy dead = Guard(1, 1);
            // Die is called by hand on a paused round. After 0.5 s the Die trigger has fired only
            // once and the round has not failed.
            dead.Die();
            Host.Wait(0.5f);
            Assert.Equal(Enemy.EnemyState.Die, dead.enemyState);
            Assert.Equal(1, dead.GetComponent<Animator>().TriggerCount("Die"));
            Assert.False(Game.isFailed);
            dead.transform.position = new Vector3(20, 0, 21);
            // Yaw 0 faces +z, so the body is one unit ahead of this guard.
            Enemy watcher = NewGuard(20, 20, 0);
            watcher.transform.GetChild(3).GetComponent<BoxCollider>().enabled = false; // the short cone alone
            Host.Wait(0.3f);
            Assert.True(Game.isFailed);
            Assert.Contains("惊动", Text(UI.gameFailedUI.transform.GetChild(2).gameObject));
        }

        [Fact]
        public void TestPanelShortcutsSetProgressAndEnergyAndLeaveButtonsLive()
        {
            ToHub();
            // The two shortcuts save 8 and 20, and storyItems[9] then opens without a reload.
            // DeleteBtn resets both to 0 and leaves isClick false.
            Assert.True(Host.Click("AllTuJianBtn"));
            Assert.True(Host.Click("AllStoryBtn"));
            Assert.Equal((8, 20), (PlayerPrefs.GetInt("TuJian"), PlayerPrefs.GetInt("StoryIndex")));
            Host.Stick(1, 0, 0.6f);
            Host.Wait(0.5f);
            Host.Click("OpenStoryBtn");
            Host.Click("Date9");
            Assert.True(UI.storyItems[9].activeSelf); // at once, with no restart
            Assert.True(Host.Click("Energy3"));
            Assert.Equal(3, Game.energy);
            Assert.True(Host.Click("DeleteBtn"));
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("TuJian"), PlayerPrefs.GetInt("StoryIndex")));
            Assert.False(Game.isClick);
        }

        [Fact]
        public void TestComponentLogsItsOffsetsEveryFrame()
        {
            Enter("1-1");
            Host.Click("StepBtn");
            ((RectTransform)UI.stepChangeUI.transform).offsetMax = new Vector2(10, -5);
            // Clearing here drops earlier lines, so only the two frames remain. Each frame logs
            // offsetMax, now (10, -5), then offsetMin, still zero, both to two decimals.
            logs.Clear();
            World.Step(Host.FrameTime);
            World.Step(Host.FrameTime);
            Assert.Equal(new[] { "(10.00, -5.00)", "(0.00, 0.00)", "(10.00, -5.00)", "(0.00, 0.00)" }, logs);
        }
    }
}
