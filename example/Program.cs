// The start: plays the game on the engine stand-in from typed commands, one a line on standard
// input, 30 frames a second. See the README for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Runs until standard input ends or quit is read. Each nonblank line is trimmed, echoed
        /// with a "&gt; " prefix so the transcript shows which output follows which command, and
        /// dispatched on its first word. Arguments are read by position, so a command given too few
        /// makes words[n] throw.
        /// </summary>
        public static void Main()
        {
            // Engine log lines go to the same console, marked "log: " to set them apart from
            // command output.
            World.log = line => Console.WriteLine("log: " + line);
            // The world is reset and scene 0 is loaded before the first command is read.
            Scenes.Play();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                // RemoveEmptyEntries keeps runs of spaces from producing empty words, so "stick  1
                // 0 2" still has its numbers at positions 1, 2 and 3.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (words[0])
                {
                    case "quit": return;
                    case "wait": Host.Wait(Num(words[1])); break;
                    case "click":
                        if (!Host.Click(words[1])) Console.WriteLine("no active button " + words[1]);
                        break;
                    case "stick": Host.Stick(Num(words[1]), Num(words[2]), Num(words[3])); break;
                    case "show": foreach (string l in Host.Show()) Console.WriteLine(l); break;
                    default: Console.WriteLine("commands: wait S | click NAME | stick X Y S | show | quit"); break;
                }
            }
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse as one half whatever the machine's locale.
        /// </summary>
        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>What a player does and sees: taps, the stick, time passing, the screen's state.</summary>
    public static class Host
    {
        /// <summary>
        /// Length of every step the host runs, about 0.0333 seconds. It is used both for waits and
        /// for the single frame before a click.
        /// </summary>
        public const float FrameTime = 1f / 30;

        public static void Wait(float seconds) => World.Run(seconds, FrameTime);

        /// <summary>Taps the active button of that name; false when there is none. A frame is drawn first.</summary>
        public static bool Click(string name)
        {
            World.Step(FrameTime);
            // Walks the whole Canvas tree and takes the first active object of that name that
            // carries a Button. activeInHierarchy skips buttons under a hidden panel, so a name
            // repeated across panels resolves to the first one currently shown.
            Button button = World.Tree(Canvas).Where(g => g.activeInHierarchy && g.name == name)
                .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
            button?.onClick.Invoke();
            return button != null;
        }

        /// <summary>Holds the stick at (x, y) for the given seconds, then lets it go.</summary>
        public static void Stick(float x, float y, float seconds)
        {
            // The joystick sits on the Canvas itself. It is held through every frame of the wait
            // and released afterwards, so "stick 0 1 2" holds (0, 1) for about 60 frames.
            ETCJoystick stick = Canvas.GetComponent<ETCJoystick>();
            stick.Press(new Vector2(x, y));
            Wait(seconds);
            stick.Release();
        }

        static GameObject Canvas => GameObject.Find("MyGameManager/Canvas");

        static string F(float f) => f.ToString("F2", CultureInfo.InvariantCulture);

        public static List<string> Show()
        {
            var lines = new List<string>();
            MyGameManager gm = MyGameManager.instance;
            int scene = SceneManager.GetActiveScene().buildIndex;
            // No manager exists in the logo scene, so only the scene index is reported there.
            if (gm == null)
            {
                lines.Add("scene=" + scene);
                return lines;
            }
            lines.Add($"scene={scene} level={gm.curLevel} stage={gm.curStage} energy={gm.energy} story={PlayerPrefs.GetInt("StoryIndex")} " +
                      $"tujian={PlayerPrefs.GetInt("TuJian")} paused={Player.isPause} failed={gm.isFailed} click={gm.isClick}");
            Transform hero = gm.player.transform;
            lines.Add($"hero={F(hero.position.x)},{F(hero.position.y)},{F(hero.position.z)} yaw={F(hero.eulerAngles.y)} active={gm.player.activeSelf}");
            Transform canvas = Canvas.transform;
            // Lists the direct children of the Canvas, judged by their own active flag.
            lines.Add("ui=" + string.Join(",", Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild)
                .Where(t => t.gameObject.activeSelf).Select(t => t.name)));
            lines.Add("buttons=" + string.Join(",", World.Tree(Canvas).Where(g => g.activeInHierarchy && g.GetComponent<Button>() != null).Select(g => g.name)));
            foreach (GameObject g in World.Tree(Canvas))
            {
                Text text = g.GetComponent<Text>();
                // Line breaks in a text are turned into spaces so each entry stays on one output
                // line.
                if (g.activeInHierarchy && text != null && !string.IsNullOrEmpty(text.text))
                    lines.Add($"text {g.name}={text.text.Replace("\r\n", " ")}");
            }
            // The Object bool conversion rejects a missing or destroyed levels object. curLevel
            // and curStage are used as 1-based child positions, so level 3 stage 2 reads child 2
            // of levels and then its child 1.
            if (scene == 2 && gm.levels && gm.curLevel > 0)
                foreach (GameObject g in World.Tree(gm.levels.transform.GetChild(gm.curLevel - 1).GetChild(gm.curStage - 1).gameObject))
                {
                    Enemy enemy = g.GetComponent<Enemy>();
                    if (enemy != null && g.activeInHierarchy)
                        lines.Add($"guard {g.name} state={enemy.enemyState} at={F(g.transform.position.x)},{F(g.transform.position.z)} yaw={F(g.transform.eulerAngles.y)}");
                }
            // Instantiate names its copies with "(Clone)", so this lists spawned items; only
            // active ones are found.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")))
                lines.Add($"item {t.name} at={F(t.position.x)},{F(t.position.z)}");
            Transform audio = gm.Audio.transform;
            // Reports the child indexes whose AudioSource is playing. With the order Scenes
            // creates, 0 is Music and 5 is PutDown, so sound=0,5 means both are on.
            lines.Add("sound=" + string.Join(",", Enumerable.Range(0, audio.childCount).Where(i => audio.GetChild(i).GetComponent<AudioSource>().isPlaying)));
            return lines;
        }
    }
}
