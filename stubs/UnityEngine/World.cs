// Stand-in for the Unity engine (not Unity's code): the player loop. World is the stand-in's own
// host hook, with no Unity counterpart: the example and the tests register scenes, step frames and
// reset the world through it. One world per process. Time, Debug, SceneManager and PlayerPrefs
// are Unity's names for the parts the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Func<bool>> frameTasks = new List<Func<bool>>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int activeScene = -1, pendingScene = -1, frame;
        /// <summary>Counts changes to the hierarchy, so that lists gathered from it can be reused until the next.</summary>
        internal static int version;

        /// <summary>Scene builders by build index, as the build settings list them.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        /// <summary>Where Debug.Log lines and script errors go.</summary>
        public static Action<string> log = Console.WriteLine;

        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double at; }

        /// <summary>Empties the world, as a new play session would, and resets the scripts' static fields.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); frameTasks.Clear(); toDestroy.Clear();
            Physics.contacts.Clear();
            activeScene = pendingScene = -1;
            frame = 0;
            Time.Reset();
            PlayerPrefs.Reload();
            foreach (Type t in typeof(World).Assembly.GetTypes())
                if (t.IsSubclassOf(typeof(MonoBehaviour)) && !t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            frame++;
            Time.Advance(dt);
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            Physics.Simulate();
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Live(b)) Call(b, "Update");
            foreach (Invocation i in invokes.ToArray())
                if (Time.time >= i.at - 1e-4)
                {
                    invokes.Remove(i);
                    if (i.owner) Call(i.owner, i.method);
                }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && frame >= c.resumeFrame && Time.time >= c.resumeAt - 1e-4)
                    Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (GameObject go in Active())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) c.FrameUpdate();
            frameTasks.RemoveAll(task => !task());
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToArray()) DestroyNow(go);
                activeScene = index;
                // A build index with no registered builder throws KeyNotFoundException here, after
                // the scene's roots are already destroyed, whereas Unity logs an error and keeps
                // the current scene.
                scenes[index]();
            }
        }

        /// <summary>Runs frames of dt until seconds have passed.</summary>
        public static void Run(float seconds, float dt)
        {
            for (int n = (int)Math.Round(seconds / dt); n > 0; n--) Step(dt);
        }

        /// <summary>A task run after each frame until it returns false (tweens).</summary>
        public static void AddFrameTask(Func<bool> task) => frameTasks.Add(task);

        /// <summary>The active objects, in hierarchy order; inactive branches are skipped.</summary>
        internal static List<GameObject> Active()
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            for (int i = objects.Count - 1; i >= 0; i--)
                if (objects[i].transform.parent == null) stack.Push(objects[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeSelf) continue;
                list.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            return list;
        }

        /// <summary>An object and everything below it, active or not; nothing for null.</summary>
        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            if (go == null) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void AwakeTree(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        /// <summary>Coroutines stop when their object goes inactive.</summary>
        internal static void Deactivated()
        {
            foreach (Coroutine c in coroutines)
                if (!c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        internal static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { log("error: " + e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.resumeFrame = frame + 1;
            // WaitForSecondsRealtime counts on the same simulated clock as WaitForSeconds, so both
            // advance only through Step's dt, whereas Unity's realtime wait follows the real clock
            // and ignores timeScale. Any other yielded value, including null, resumes on the next
            // frame.
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : y is WaitForSecondsRealtime r ? Time.time + r.seconds : 0;
        }

        /// <summary>Calls a script's method by name, as Unity's messages do; errors are logged, as Unity logs them.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name)] = m;
            }
            // A component without the method is skipped silently, whereas Unity's SendMessage by
            // default logs an error when no component on the object has a receiver.
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { log("error: " + e.InnerException); }
        }

        internal static GameObject GameObjectOf(Object o) => o is Component c ? c.gameObject : (GameObject)o;

        internal static void Destroy(Object o) => toDestroy.Add(o);

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            version++;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in Tree(go).ToArray())
            {
                g.destroyed = true;
                foreach (Component comp in g.components) comp.destroyed = true;
                objects.Remove(g);
            }
        }
    }

    public static class Time
    {
        static double now;
        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        internal static void Advance(float dt) { deltaTime = dt; now += dt; }
        internal static void Reset() { now = 0; deltaTime = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => World.log(message?.ToString());
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        /// <summary>Kept in a text file of key=value lines: $UNITY_PREFS, else PlayerPrefs.txt beside the program.</summary>
        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }

        internal static void Reload() => values = null;
        static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Each SetInt rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: all but DontDestroyOnLoad roots go, and the scene's builder runs.</summary>
        public static void LoadScene(int sceneBuildIndex) => World.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = World.activeScene };
    }
}
