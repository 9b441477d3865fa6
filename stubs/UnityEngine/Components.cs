// Stand-in for the Unity engine (not Unity's code): renderers, materials, camera, animator, audio.
// Nothing is drawn or heard; each keeps the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class MeshRenderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class Skybox : Behaviour
    {
        public Material material = new Material();
    }

    public sealed class Sprite : Object { }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main => World.Active().Where(g => g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>A plain projection: 100 pixels a unit across x and along z from the camera, depth as distance.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * 100, d.z * 100, d.magnitude);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, int> triggers = new Dictionary<string, int>();
        public float speed = 1;
        /// <summary>Stand-in: the float that drives root motion; the object moves forward at value x speed a second.</summary>
        public string rootMotionFloat;

        public static int StringToHash(string name) => name.GetHashCode();
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(string name) => floats.TryGetValue(StringToHash(name), out float v) ? v : 0;
        public void SetTrigger(string name) => triggers[name] = TriggerCount(name) + 1;
        /// <summary>Stand-in: how often a trigger was set.</summary>
        public int TriggerCount(string name) => triggers.TryGetValue(name, out int n) ? n : 0;

        internal override void FrameUpdate()
        {
            if (enabled && rootMotionFloat != null)
                transform.position += transform.forward * (GetFloat(rootMotionFloat) * speed * Time.deltaTime);
        }
    }

    public class AudioSource : Behaviour
    {
        float playedFor;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; playedFor = 0; }
        public void Stop() => isPlaying = false;

        /// <summary>Stand-in: the clips are blank placeholders a second long; a looping one plays on.</summary>
        internal override void FrameUpdate()
        {
            playedFor += Time.deltaTime;
            if (!loop && playedFor >= 1) isPlaying = false;
        }
    }
}
