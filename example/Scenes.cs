// Does Unity's part of the start: builds the three scenes of the build settings in code, from the
// game's own scripts, with their fields wired as an inspector would. Art (sprites, materials,
// sounds) is blank placeholders. Each scene is built under inactive roots and then activated.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        /// <summary>Stages of each level: one per OpenStageN method of LevelN.</summary>
        public static readonly int[] StageCounts = { 4, 3, 3, 3, 4, 4, 5, 4, 4, 3 };

        /// <summary>A new world with scene 0 loaded, as pressing play does.</summary>
        public static void Play()
        {
            // Clearing the world first makes every Play start from nothing. The builders are keyed
            // by build index, so LoadScene(2) runs BuildLevels.
            World.Reset();
            World.scenes[0] = BuildLogo;
            World.scenes[1] = BuildHub;
            World.scenes[2] = BuildLevels;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            World.Step(0);
        }

        /// <summary>
        /// Every object of the scenes is made here. localPosition is set after parenting, so
        /// positions stack: a Road at z 2 in Stage3 (x 8) of Level2 (z 20) lands at world (8, -0.5,
        /// 22).
        /// </summary>
        static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool ui = false)
        {
            GameObject go = new GameObject(name, ui) { tag = tag };
            if (parent != null) go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// An inactive root holds back Awake. In this engine AddComponent wakes a component at once
        /// only on an active object, so building under an inactive root lets every public field be
        /// wired before SetActive(true) wakes the whole tree.
        /// </summary>
        static GameObject Root(string name)
        {
            GameObject go = Obj(name, null);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The collider's center moves only in y and z, never in x. A 1.6-high box centered at 0.8
        /// spans y 0 to 1.6, so it stands on the object's origin.
        /// </summary>
        static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger, float cy = 0, float cz = 0)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(sx, sy, sz);
            box.center = new Vector3(0, cy, cz);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// Sets one float on the renderer's first material and returns the same object, so a call
        /// can wrap Obj directly.
        /// </summary>
        static GameObject Renderer(GameObject go, string property, float value)
        {
            go.AddComponent<MeshRenderer>().materials[0].SetFloat(property, value);
            return go;
        }

        static void BuildLogo()
        {
            GameObject logo = Root("Logo");
            logo.AddComponent<Animator>();
            logo.AddComponent<LogScene>();
            logo.SetActive(true);
        }

        static void BuildHub()
        {
            // The manager is built only when no active one is found, so a return to the hub reuses
            // the one already there instead of making a second Canvas and hero.
            if (GameObject.Find("MyGameManager") == null) BuildManager();
            GameObject hub = Root("Hub");
            // Places four trigger markers 3 units from the origin, one on each side; each box
            // spans from the ground to height 2. The outline is a sibling under Hub, not a child
            // of its marker, and reaches it only through Indictor.connect, with Bian starting at
            // 0.
            foreach (var (name, x, z) in new[] { ("Door_Point", 0, 3), ("Story_Point", 3, 0), ("TuJian_Point", -3, 0), ("Bed_Point", 0, -3) })
            {
                GameObject marker = Obj(name, hub, x, 0, z);
                Box(marker, 1.2f, 2, 1.2f, true, 1);
                marker.AddComponent<Indictor>().connect = Renderer(Obj(name + "_Outline", hub, x, 0, z), "Bian", 0);
            }
            hub.SetActive(true);
        }

        /// <summary>
        /// gm.player and gm.Audio are assigned just before the root is activated, so they are
        /// already set when MyGameManager wakes.
        /// </summary>
        static void BuildManager()
        {
            GameObject root = Root("MyGameManager");
            MyGameManager gm = root.AddComponent<MyGameManager>();

            GameObject cameras = Obj("Cameras", root);
            GameObject cam = Obj("Main Camera", cameras, 0, 10, -8, "MainCamera");
            cam.AddComponent<Camera>();
            cam.AddComponent<Skybox>();

            GameObject prefabs = Obj("Prefabs", root);
            // Hiding the Prefabs parent keeps Soul and IceTool off screen and out of Find. Their
            // own activeSelf stays true, so Instantiate copies of them come out active.
            prefabs.SetActive(false);

            GameObject hero = Obj("Hero", root, tag: "Player");
            Box(hero, 0.6f, 1.6f, 0.6f, false, 0.8f);
            Box(Obj("Body", hero), 0.5f, 1.6f, 0.5f, false, 0.8f);
            GameObject kill = Obj("KillRange", hero);
            Box(kill, 0.5f, 1.6f, 0.5f, true, 0.8f);
            kill.AddComponent<KillRange>();
            GameObject feet = Obj("Feet", hero, 0, -0.1f, 0);
            // Local y -0.1 with size 0.2 puts the feet box from -0.2 to 0. That touches the top of
            // the road tiles, whose 1-unit boxes centered at -0.5 end at y 0.
            Box(feet, 0.2f, 0.2f, 0.2f, true);
            feet.AddComponent<PlayDownTrigger>();
            hero.AddComponent<Rigidbody>();
            hero.AddComponent<Animator>().rootMotionFloat = "Blend";
            PlayerTools tools = hero.AddComponent<PlayerTools>();
            tools.soul = Obj("Soul", prefabs);
            tools.iceTool = Obj("IceTool", prefabs);
            Player player = hero.AddComponent<Player>();
            player.accelerateSpeed = 8;
            player.decelerateSpeed = 10;

            GameObject audio = Obj("Audio", root);
            audio.AddComponent<AudioManager>();
            // Creation order fixes the child indexes that Host.Show reports, from 0 for Music
            // through 6 for PickUp.
            foreach (string name in new[] { "Music", "Pass", "Fail", "Unused", "Skill", "PutDown", "PickUp" })
                Obj(name, audio).AddComponent<AudioSource>();
            audio.transform.GetChild(0).GetComponent<AudioSource>().loop = true;
            audio.transform.GetChild(0).GetComponent<AudioSource>().volume = 0;

            Obj("ADManager", root).AddComponent<ADManager>();

            GameObject canvas = Obj("Canvas", root, ui: true);
            // The joystick lives on the Canvas, where Host.Stick looks for it, and the player gets
            // the same instance.
            player.eTCJoystick = canvas.AddComponent<ETCJoystick>();
            // The player is passed on so IceBtn and StepBtn can be wired straight to its methods.
            BuildCanvas(canvas, canvas.AddComponent<UIManager>(), player);

            gm.player = hero;
            gm.Audio = audio;
            root.SetActive(true);
        }

        /// <summary>A button handled by ButtonManager, or one whose onClick the inspector wires to a public method.</summary>
        static GameObject Button(string name, GameObject parent, bool active = true, UnityEngine.Events.UnityAction onClick = null)
        {
            // Each button carries an Image with a blank sprite and either a ButtonManager or the
            // given listener, never both. Its active state is set last.
            GameObject b = Obj(name, parent, ui: true);
            b.AddComponent<Image>().sprite = new Sprite();
            Button button = b.AddComponent<Button>();
            if (onClick == null) b.AddComponent<ButtonManager>();
            else button.onClick.AddListener(onClick);
            b.SetActive(active);
            return b;
        }

        static GameObject Panel(string name, GameObject parent, bool active = false)
        {
            // Panels start hidden unless asked otherwise, the reverse of Button's default.
            GameObject p = Obj(name, parent, ui: true);
            p.SetActive(active);
            return p;
        }

        static GameObject Label(string name, GameObject parent, string text = "")
        {
            GameObject t = Obj(name, parent, ui: true);
            t.AddComponent<Text>().text = text;
            return t;
        }

        /// <summary>A button that shows a held (child 0) and an in-reach (child 1) picture.</summary>
        static GameObject ToolButton(string name, GameObject parent, bool active)
        {
            GameObject b = Button(name, parent, active);
            Obj("Held", b, ui: true).AddComponent<Image>().sprite = new Sprite();
            Obj("InReach", b, ui: true).AddComponent<Image>().sprite = new Sprite();
            return b;
        }

        static GameObject[] Entries(string prefix, GameObject parent, int count, string text)
        {
            // For example, Entries("Story", p, 10, "Message") gives Story0 to Story9 with texts
            // "Message 0" to "Message 9", all hidden, for UIManager to show one at a time.
            var items = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = Label(prefix + i, parent, text + " " + i);
                items[i].SetActive(false);
            }
            return items;
        }

        static void BuildCanvas(GameObject canvas, UIManager ui, Player player)
        {
            // The four hub buttons start hidden until UIManager's Open…BtnUI methods show them.
            ui.startGameBtn = Button("StartGameBtn", canvas, false);
            ui.openStoryBtn = Button("OpenStoryBtn", canvas, false);
            ui.openTuJianBtn = Button("OpenTuJianBtn", canvas, false);
            ui.takeBreakBtn = Button("TakeBreakBtn", canvas, false);
            ui.newMessage = Panel("NewMessage", canvas);

            ui.levelUI = Panel("LevelUI", canvas);
            GameObject levelBtns = Panel("LevelBtns", ui.levelUI, true);
            // Level buttons are numbered from 1, while the Date and TuJian buttons below start at
            // 0. These names are what click takes.
            for (int i = 1; i <= 10; i++) Button("Level" + i, levelBtns);
            Button("CloseLevelUI", ui.levelUI);

            ui.storyUI = Panel("StoryUI", canvas);
            GameObject dateBtns = Panel("DateBtns", ui.storyUI, true);
            for (int i = 0; i < 10; i++) Button("Date" + i, dateBtns);
            ui.storyItems = Entries("Story", ui.storyUI, 10, "Message");
            Button("CloseStoryBtn", ui.storyUI);

            ui.tuJianUI = Panel("TuJianUI", canvas);
            GameObject tuJianBtns = Panel("TuJianBtns", ui.tuJianUI, true);
            for (int i = 0; i < 8; i++) Button("TuJian" + i, tuJianBtns);
            ui.tuJianDetailUI = Panel("TuJianDetail", ui.tuJianUI);
            // The entries sit under the detail panel, so one can show only while the detail is
            // open.
            ui.tuJianItems = Entries("TuJianEntry", ui.tuJianDetailUI, 8, "Collection entry");
            // The name is spelled ClosTuJianDetailBtn, and a click must use that spelling.
            Button("ClosTuJianDetailBtn", ui.tuJianDetailUI);
            Button("CloseTuJianBtn", ui.tuJianUI);

            ui.getTuJianUI = Panel("GetTuJianUI", canvas);
            Label("Title", ui.getTuJianUI, "New collection entry");
            Button("CloseGetTuJianBtn", ui.getTuJianUI);

            ui.bedUI = Panel("BedUI", canvas);
            Button("CloseBedBtn", ui.bedUI);

            ui.EnergyLackUI = Panel("EnergyLackUI", canvas);
            Label("Title", ui.EnergyLackUI, "Energy");
            Label("Message", ui.EnergyLackUI);
            Button("ADBtn", ui.EnergyLackUI);
            Button("ADwancheng", ui.EnergyLackUI);
            Button("CloseEnergyLackBtn", ui.EnergyLackUI);

            ui.gameUI = Panel("GameUI", canvas);
            Button("SeparationBtn", ui.gameUI);
            // FuseBtn and SetBoxBtn start hidden until UIManager shows them; SetThunderBtn starts
            // shown.
            ui.FuseBtn = Button("FuseBtn", ui.gameUI, false);
            ui.SetBoxBtn = ToolButton("SetBoxBtn", ui.gameUI, false);
            ui.SetThunderBtn = ToolButton("SetThunderBtn", ui.gameUI, true);
            Button("AgainBtn", ui.gameUI);
            Button("IceBtn", ui.gameUI, onClick: player.ReleaseIceSkill);
            Button("StepBtn", ui.gameUI, onClick: player.ChangeStepSkill);

            ui.passUI = Panel("PassUI", canvas);
            Label("Title", ui.passUI, "Stage clear");

            ui.gameFailedUI = Panel("GameFailedUI", canvas);
            Label("Title", ui.gameFailedUI, "Failed");
            Panel("Mark", ui.gameFailedUI, true);
            Label("Message", ui.gameFailedUI);
            Button("FailedAgainBtn", ui.gameFailedUI);

            GameObject top = Panel("TopBar", canvas, true);
            Button("ReturnMenuBtn", top);
            Button("AddEnergyBtn", top);
            ui.AudioBtns = Panel("AudioBtn", top, true);
            Button("SoundOnBtn", ui.AudioBtns);
            Button("SoundOffBtn", ui.AudioBtns, false);

            ui.warnText = Label("WarnText", canvas);
            // Label creates the object active, so it is hidden after its Animator is added.
            ui.warnText.AddComponent<Animator>();
            ui.warnText.SetActive(false);
            ui.talkingUI = Panel("TalkingUI", canvas);
            Label("Bubble", ui.talkingUI);
            ui.stepChangeUI = Panel("StepChangeUI", canvas);
            ui.stepChangeUI.AddComponent<Test>();

            // The test panel is shown from the start. Its stage buttons run from 1-1 to 10-3, 37
            // in all from StageCounts; level 7, for example, gets 7-1 to 7-5.
            GameObject test = Panel("TestUI", canvas, true);
            GameObject testLevel = Panel("TestLevel", test, true);
            for (int level = 1; level <= 10; level++)
                for (int stage = 1; stage <= StageCounts[level - 1]; stage++) Button(level + "-" + stage, testLevel);
            Button("DeleteBtn", test);
            Button("AllTuJianBtn", test);
            Button("AllStoryBtn", test);
            GameObject energy = Panel("EnergyBtn", test, true);
            // Makes eleven buttons, Energy0 to Energy10.
            for (int i = 0; i <= 10; i++) Button("Energy" + i, energy);

            ui.curtain = Panel("Curtain", canvas);
            Label("LoadText", ui.curtain).AddComponent<LoadText>().speed = 40;
        }

        /// <summary>
        /// Reads MyGameManager.instance, so the manager must already exist, as it does once the hub
        /// has been built.
        /// </summary>
        static void BuildLevels()
        {
            GameObject root = Root("Levels");
            root.AddComponent<OpenStage>().speed = 0.1f;
            Player player = MyGameManager.instance.player.GetComponent<Player>();
            for (int k = 1; k <= 10; k++)
            {
                // Levels sit 20 apart along z, with Level10 at z 180; inside a level, stages sit 4
                // apart along x.
                GameObject level = Obj("Level" + k, root, 0, 0, (k - 1) * 20);
                var stages = new List<GameObject>();
                for (int s = 1; s <= StageCounts[k - 1]; s++) stages.Add(BuildStage(level, s));
                // Type.GetType with a bare name searches this assembly and the core library, so
                // Level1 to Level10 must be global-namespace types here. A missing one gives null
                // and AddComponent fails.
                Component script = level.AddComponent(System.Type.GetType("Level" + k));
                // The level's script has not woken yet, because the root is still inactive. In the
                // loop below, "holdBack" is 8 letters long, so holdBack3 gets stage 3's child 5,
                // the Blocker. Fields numbered beyond the level's stages are left as they are.
                // Each such field must end in a number and hold a GameObject[].
                level.SetActive(false); // MyGameManager activates the entered level after the curtain
                // holdBackN: the blocker of stage N, which gates the way on to stage N + 1.
                foreach (FieldInfo f in script.GetType().GetFields())
                    if (f.Name.StartsWith("holdBack") && int.Parse(f.Name.Substring(8)) <= stages.Count)
                        f.SetValue(script, new[] { stages[int.Parse(f.Name.Substring(8)) - 1].transform.GetChild(5).gameObject });
                // Level1's activeObj is the Env (child 4) of its fourth stage, which exists
                // because level 1 has 4 stages.
                if (script is Level1 level1) level1.activeObj = stages[3].transform.GetChild(4).gameObject;
            }
            // Root child 0 is Level1, its child 0 is Stage1, and that stage's child 4 is Env; the
            // thunder pickup sits there at local (-1, 0, 3).
            player.getThunderTool = Obj("Thunder", root.transform.GetChild(0).GetChild(0).GetChild(4).gameObject, -1, 0, 3);
            root.SetActive(true);
        }

        /// <summary>
        /// A stage: the hero's path along +z at x 0 (z 0 to 4), the guard's lane beside it at x 1
        /// between two walls, a crate at x -1 whose reach covers the path at z 2.
        /// </summary>
        static GameObject BuildStage(GameObject level, int s)
        {
            // Stage s sits at x (s-1)*4 inside its level. Its children are made in the order Land,
            // Start, Destination, NPCs, Env, Blocker, and the index reads in BuildLevels rely on
            // that order.
            GameObject stage = Obj("Stage" + s, level, (s - 1) * 4);
            GameObject land = Obj("Land", stage);
            for (int z = 0; z <= 4; z++)
            {
                // Tiles are 1-unit boxes centered at y -0.5, so their tops are at y 0. Only the
                // path tile at z 3 is tagged NoEnergy.
                Box(Obj("Road", land, 0, -0.5f, z, z == 3 ? "NoEnergy" : "Road"), 1, 1, 1, false);
                Box(Obj("Lane", land, 1, -0.5f, z, "Road"), 1, 1, 1, false);
            }
            Obj("Start", stage);

            GameObject destination = Obj("Destination", stage, 0, 0, 4);
            Box(destination, 0.8f, 1, 0.8f, true, 0.5f);
            destination.AddComponent<StagePoint>();
            Obj("Barrier", destination);
            Obj("Crowd", destination).SetActive(false);

            GameObject npcs = Obj("NPCs", stage);
            // The walls at z -1 and z 5 close both ends of the guard's lane, which runs from z 0
            // to 4 with the guard starting at 2.
            Box(Obj("Wall", npcs, 1, 0.5f, -1, "Wall"), 1, 1, 1, false);
            Box(Obj("Wall", npcs, 1, 0.5f, 5, "Wall"), 1, 1, 1, false);
            BuildGuard(npcs, 1, 2);

            GameObject env = Obj("Env", stage);
            GameObject crate = Obj("Crate", env, -1, 0, 2, "Box");
            // Reach and Take sit 0.5 to the right of the crate, at x -0.5 within the stage. Being
            // 2 wide, they span x -1.5 to 0.5, so they cover the path tile at x 0 from z 1.7 to
            // 2.3.
            GameObject reach = Obj("Reach", crate, 0.5f);
            Box(reach, 2, 1, 0.6f, true, 0.5f);
            reach.AddComponent<BoxTool>();
            GameObject take = Obj("Take", crate, 0.5f);
            Box(take, 2, 1, 0.6f, true, 0.5f);
            take.AddComponent<TakeToolTrigger>();

            // The Blocker has no collider of its own here; it is child 5, the object BuildLevels
            // hands to holdBack fields.
            Obj("Blocker", stage, 0, 0.5f, 5);
            return stage;
        }

        /// <summary>A guard facing +z: body, model, probe, long and short cones, alert mark.</summary>
        public static GameObject BuildGuard(GameObject parent, float x, float z)
        {
            // The guard's children are made in the order Body, Model, Probe, LongCone, ShortCone,
            // Alert.
            GameObject guard = Obj("Guard", parent, x, 0, z, "Enemy");
            Box(Obj("Body", guard, tag: "Enemy"), 0.5f, 1.6f, 0.5f, false, 0.8f);
            Obj("Model", guard);
            GameObject probe = Obj("Probe", guard, 0, 0.5f, 0.2f);
            // The probe's box is centered 0.5 below the probe, which puts it at ground level 0.2
            // ahead of the guard.
            Box(probe, 0.1f, 0.2f, 0.1f, true, -0.5f);
            probe.AddComponent<EnemyPointTrigger>();
            GameObject longCone = Renderer(Obj("LongCone", guard, 0, 0.5f, 0), "chang", 1);
            // Facing +z, the long cone covers 0.3 to 3.7 ahead and the short one 0.3 to 1.7, both
            // 0.8 wide. From z 2 the long cone reaches z 5.7.
            Box(longCone, 0.8f, 1, 3.4f, true, 0, 2);
            longCone.AddComponent<EnemyLongTrigger>();
            GameObject shortCone = Renderer(Obj("ShortCone", guard, 0, 0.5f, 0), "chang", 1);
            Box(shortCone, 0.8f, 1, 1.4f, true, 0, 1);
            shortCone.AddComponent<EnemyShortTrigger>();
            Obj("Alert", guard).SetActive(false);
            guard.AddComponent<Rigidbody>();
            guard.AddComponent<Animator>().rootMotionFloat = "Speed";
            guard.AddComponent<Enemy>();
            guard.AddComponent<Talking>().talk = "谁在那里？";
            return guard;
        }
    }
}
