using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// One engine world per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test plays the game from scene 0 in a fresh world, with fresh PlayerPrefs.</summary>
    public abstract class GameTest
    {
        protected readonly List<string> logs = new List<string>();

        protected GameTest()
        {
            string prefs = Path.Combine(Path.GetTempPath(), $"game-tests-playerprefs-{Environment.ProcessId}.txt");
            File.Delete(prefs);
            Environment.SetEnvironmentVariable("UNITY_PREFS", prefs);
            World.log = logs.Add;
            Scenes.Play();
        }

        protected static MyGameManager Game => MyGameManager.instance;
        protected static UIManager UI => UIManager.instance;
        protected static GameObject Hero => Game.player;
        protected static Player HeroScript => Hero.GetComponent<Player>();

        protected static void ToHub() => Host.Wait(6);

        /// <summary>From the hub, through the test panel's "L-S" button and the curtain.</summary>
        protected static void Enter(string levelStage)
        {
            ToHub();
            Assert.True(Host.Click(levelStage));
            Host.Wait(3);
        }

        protected static Transform Stage(int level, int stage) => Game.levels.transform.GetChild(level - 1).GetChild(stage - 1);

        /// <summary>The guard of a stage whose destination is still there (NPCs: wall, wall, guard).</summary>
        protected static Enemy Guard(int level, int stage) => Stage(level, stage).GetChild(3).GetChild(2).GetComponent<Enemy>();

        protected static bool Playing(int index) => Game.Audio.transform.GetChild(index).GetComponent<AudioSource>().isPlaying;

        /// <summary>Positions compared to within 0.05: the hero's run eases out over a few frames.</summary>
        protected static void Near(Vector3 expected, Vector3 actual) =>
            Assert.True((expected - actual).magnitude < 0.05f, $"expected {expected}, got {actual}");

        protected static string Text(GameObject go) => go.GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>Puts the hero somewhere and lets a frame pass, so its triggers see where it is.</summary>
        protected static void Put(float x, float z)
        {
            Hero.transform.position = new Vector3(x, 0, z);
            World.Step(Host.FrameTime);
        }

        protected static GameObject Wall(float x, float z, float size = 1)
        {
            GameObject wall = new GameObject("Wall") { tag = "Wall" };
            wall.transform.position = new Vector3(x, 0.5f, z);
            BoxCollider box = wall.AddComponent<BoxCollider>();
            box.size = new Vector3(size, 1, size);
            return wall;
        }

        /// <summary>A guard built as the example builds them, under a parent with a parent, facing yaw.</summary>
        protected static Enemy NewGuard(float x, float z, float yaw)
        {
            GameObject stage = new GameObject("TestStage");
            GameObject npcs = new GameObject("NPCs");
            npcs.transform.SetParent(stage.transform);
            GameObject guard = Scenes.BuildGuard(npcs, x, z);
            guard.transform.eulerAngles = new Vector3(0, yaw, 0);
            return guard.GetComponent<Enemy>();
        }
    }
}
