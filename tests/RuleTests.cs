/*
 * Checks the rules the jobs rely on: how CheckDir picks a heading from the walls around a guard,
 * when cones see past walls or while turning, the isClick lock and the "level-stage" buttons, how
 * each ad path resumes, and how the load percentage counts. Most cases pause play and place guards
 * and walls with NewGuard and Wall.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The rules that the jobs rest on, related cases grouped.</summary>
    public class RuleTests : GameTest
    {
        /// <summary>
        /// Unit directions for the walls placed around a guard's probe.
        /// </summary>
        static readonly Vector3 F = Vector3.forward, B = Vector3.back, L = Vector3.left, R = Vector3.right;

        [Fact]
        public void CheckDirKeepsReversesOrTurnsByTheOpenings()
        {
            ToHub();
            Game.GamePause();
            Enemy guard = NewGuard(20, 20, 0);
            // Turn puts a 0.2 wall 0.45 from child 2 in each given direction, runs CheckDir and
            // hides the walls again. Yaw 0 faces F and 90 faces R. For example, heading 180 with B
            // and R walled leaves F (back) and L open, so it takes L, 270.
            float Turn(float heading, params Vector3[] walls)
            {
                guard.transform.eulerAngles = new Vector3(0, heading, 0);
                Vector3 probe = guard.transform.GetChild(2).position;
                var made = walls.Select(d => Wall(probe.x + d.x * 0.45f, probe.z + d.z * 0.45f, 0.2f)).ToList();
                guard.CheckDir();
                made.ForEach(w => w.SetActive(false));
                return guard.transform.eulerAngles.y;
            }
            Assert.Equal(90, Turn(90, F, B, L, R), 2);  // walled in: heading kept
            Assert.Equal(180, Turn(0, F, L, R), 2);     // dead end: the one opening
            Assert.Equal(270, Turn(180, B, R), 2);      // corner: not the way back
            Assert.Equal(0, Turn(90, B, R), 2);
            Assert.Equal(180, Turn(0, F), 2);           // three openings: reverse
            Assert.Equal(90, Turn(270, L), 2);
        }

        [Fact]
        public void ConesSeeOnlyWithNoNearerWallAndNotWhileTurning()
        {
            ToHub();
            Game.GamePause();
            NewGuard(20, 20, 0);
            // The wall lies between the guard at z 20 and the hero at 22.5.
            GameObject wall = Wall(20, 21.5f);
            Put(20, 22.5f);
            Host.Wait(0.3f);
            Assert.False(Game.isFailed);
            wall.transform.position = new Vector3(50, 0.5f, 50);
            Host.Wait(0.1f);
            Assert.True(Game.isFailed);

            Game.isFailed = false;
            Enemy turning = NewGuard(30, 30, 0);
            Wall(30, 33.2f);
            World.Step(Host.FrameTime);
            // While turning, the hero, nearer than the wall, goes unseen for 0.3 s but is seen by
            // 0.6 s.
            turning.transform.GetChild(3).GetComponent<EnemyLongTrigger>().StartTurning();
            Put(30, 32);
            Host.Wait(0.3f);
            Assert.False(Game.isFailed);
            Host.Wait(0.3f);
            Assert.True(Game.isFailed);

            Put(0, 0);
            Material chang = NewGuard(40, 40, 0).transform.GetChild(3).GetComponent<MeshRenderer>().materials[0];
            // chang follows the nearest wall ahead: 0.95 at distance 2, 1.45 at 3, and 1 with no
            // wall.
            GameObject far = Wall(40, 43), near = Wall(40, 42);
            Host.Wait(0.1f);
            Assert.Equal(0.95f, chang.GetFloat("chang"), 3);
            near.transform.position = new Vector3(60, 0.5f, 60);
            Host.Wait(0.1f);
            Assert.Equal(1.45f, chang.GetFloat("chang"), 3);
            far.transform.position = new Vector3(70, 0.5f, 70);
            Host.Wait(0.1f);
            Assert.Equal(1, chang.GetFloat("chang"));
        }

        [Fact]
        public void ClickLocksEveryButtonAndTestLevelNamesReadLevelAndStage()
        {
            ToHub();
            Game.isClick = true;
            Host.Click("AllTuJianBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("TuJian"));
            Game.isClick = false;
            // The 3-2 button prepares level 3 as a pass would: holdBack1[0] and 3-1's child 2 are
            // hidden and only stage 3-2 is shown. 10-1 works as well.
            Host.Click("3-2");
            Host.Wait(3);
            Assert.Equal((3, 2), (Game.curLevel, Game.curStage));
            Assert.False(Game.levels.transform.GetChild(2).GetComponent<Level3>().holdBack1[0].activeSelf);
            Assert.False(Stage(3, 1).GetChild(2).gameObject.activeSelf);
            Assert.True(Enumerable.Range(0, 6).All(i => Stage(3, 2).GetChild(i).gameObject.activeSelf));
            Assert.False(Stage(3, 3).gameObject.activeSelf);
            Host.Click("10-1");
            Host.Wait(3);
            Assert.Equal((10, 1), (Game.curLevel, Game.curStage));
        }

        [Fact]
        public void EachAdFollowUpResumesItsOwnFlow()
        {
            // Each ad path resumes its own flow: a replay, a failure retry (openADIndex 3,
            // finished by ADwancheng), or a held pass from 1-4 to 2-1. Each spends one of the ten,
            // leaving 9, while AddEnergyBtn resumes nothing and leaves 10.
            Enter("1-1");
            Host.Click("Energy0");
            Host.Click("AgainBtn");
            Assert.True(UI.EnergyLackUI.activeSelf);
            Host.Click("ADBtn");
            Host.Wait(3);
            Assert.Equal(9, Game.energy);
            Assert.False(UI.EnergyLackUI.activeSelf || Player.isPause);

            Vector3 ahead = Guard(1, 1).transform.position + Guard(1, 1).transform.forward;
            Put(ahead.x, ahead.z);
            Host.Wait(2);
            Host.Click("Energy0");
            Host.Click("FailedAgainBtn");
            Assert.Equal(3, Game.openADIndex);
            Host.Click("ADwancheng");
            Host.Wait(3);
            Assert.Equal(9, Game.energy);
            Assert.False(Game.isFailed || UI.gameFailedUI.activeSelf);

            Host.Click("1-4");
            Host.Wait(3);
            Host.Click("Energy0");
            Host.Stick(0, 1, 0.7f);
            Host.Wait(1);
            Assert.True(UI.EnergyLackUI.activeSelf);
            Assert.Equal(1, Game.curLevel);
            Host.Click("ADBtn");
            Host.Wait(3);
            Assert.Equal((2, 1, 9), (Game.curLevel, Game.curStage, Game.energy));

            Host.Click("Energy2");
            Host.Click("AddEnergyBtn");
            Host.Click("ADBtn");
            Assert.Equal(10, Game.energy);
            Assert.False(UI.EnergyLackUI.activeSelf || Player.isPause || Game.isClick);
        }

        [Fact]
        public void LoadTextHoldsAtEightyUntilLoadedThenEndsAtHundred()
        {
            ToHub();
            LoadText loadText = UI.curtain.transform.GetChild(0).GetComponent<LoadText>();
            int Percent() => int.Parse(Text(loadText.gameObject).TrimEnd('%'));
            // With isLoadFinish true the count stops at 80–82. Once it is false the count reaches
            // 100 within 0.6 s and the flag is true again, and isStart restarts the count.
            Game.isLoadFinish = true;
            UI.curtain.SetActive(true);
            Host.Wait(3);
            Assert.InRange(Percent(), 80, 82);
            Game.isLoadFinish = false;
            Host.Wait(0.6f);
            Assert.True(Game.isLoadFinish);
            Assert.InRange(Percent(), 100, 102);
            loadText.isStart = true;
            World.Step(Host.FrameTime);
            Assert.InRange(Percent(), 1, 2);
        }
    }
}
