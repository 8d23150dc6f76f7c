// Stand-in for the Unity engine, not the engine itself: the built-in components that the scripts
// use. They render and sound nothing and hold their state only; a collider is a box that the
// stand-in's physics overlaps, and a rigidbody's velocity moves its object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Called on each Play, so that a host can tell what is heard.</summary>
        public static Action<AudioSource> played;
        double playedAt = double.NaN;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float spatialBlend { get; set; }

        /// <summary>From Play until Stop or until the clip's length has passed.</summary>
        public bool isPlaying => !double.IsNaN(playedAt) && (clip == null || Engine.time - playedAt < clip.length);

        public void Play()
        {
            playedAt = Engine.time;
            played?.Invoke(this);
        }

        public void Stop() => playedAt = double.NaN;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();

        public float speed { get; set; } = 1;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => triggers.Add(name);

        public override string ToString()
            => $"speed {speed}; " + string.Join(", ", bools.Select(b => b.Key + " " + b.Value)) + "; triggers: " + string.Join(", ", triggers);
    }

    public class ParticleSystem : Component
    {
        Color startColor;
        float startLifetime, startSize;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>A view that writes through to its particle system, as the engine's does.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public Color startColor { get => system.startColor; set => system.startColor = value; }
            public float startLifetime { get => system.startLifetime; set => system.startLifetime = value; }
            public float startSize { get => system.startSize; set => system.startSize = value; }

            public override string ToString() => $"startColor {startColor}, startLifetime {startLifetime}, startSize {startSize}";
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Component
    {
        Material[] rendererMaterials;

        /// <summary>Every renderer has a material: one of its own until another is set.</summary>
        public Material material { get => materials[0]; set => rendererMaterials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }

        public Material[] materials
        {
            get => rendererMaterials ??= new[] { new Material { name = name } };
            set => rendererMaterials = value;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = Color.black;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 size { get; set; } = Vector3.one;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, reach = (size + other.size) / 2;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    public enum KeyCode { Return, Escape, UpArrow, DownArrow }

    public static class Input
    {
        static bool held, released;
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>True on the frame of the release only.</summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>The host presses or releases the left button for the next frame.</summary>
        public static void SetMouseButton(bool down)
        {
            released = held && !down;
            held = down;
        }

        /// <summary>The host releases a key during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            released = false;
            keysUp.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => (float)Engine.time;
        public static float timeSinceLevelLoad => (float)Engine.levelTime;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "laboratory");

        /// <summary>Ends the host's run.</summary>
        public static void Quit() => quitting?.Invoke();
    }

    public sealed class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The load takes place at the end of the current frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.RequestScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text { get; set; }
        public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
    }
}
