// Stand-in for the Unity engine (not rebuilt): plain cameras, renderers, assets, lights,
// animators, particles and audio that keep what they are told; particles and audio print what
// they show and play, and an animator sends the events the host attached to its triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object { public Color color = Color.white; }
    public class Texture : Object { public int width, height; }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;
        /// <summary>
        /// Cameras are picked here only by tag and active object, with no check of the component's
        /// enabled flag, unlike Unity, whose Camera.main gives the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Host.All<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor, endColor;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Reading mesh here gives the shared mesh itself, unlike Unity, which gives the filter its
        /// own copy of the shared mesh on first read.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.Soft;
        public Rendering.LightShadowResolution shadowResolution = Rendering.LightShadowResolution.High;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public string state;
        /// <summary>Trigger name to method: what an animation clip's event sends when that trigger plays.</summary>
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();

        public void SetBool(string n, bool value) => bools[n] = value;
        public void Play(string stateName, int layer) => state = stateName;
        public void SetTrigger(string n)
        {
            triggers.Add(n);
            // The attached method is sent at once, inside this call, unlike Unity, where an
            // animation event fires only when the playing clip reaches it.
            if (enabled && gameObject.activeInHierarchy && events.TryGetValue(n, out string method)) gameObject.SendMessage(method);
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public Mesh mesh { get => system.shapeMesh; set => system.shapeMesh = value; }
        }

        internal Mesh shapeMesh;
        public MainModule main => new MainModule { system = this };
        public ShapeModule shape => new ShapeModule { system = this };

        public void Emit(int count)
        {
            Console.WriteLine("[fx] " + name + " x" + count + " at " + transform.position);
        }

        public void Play() => Emit(1);
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, unlike Unity, whose Screen reports the real window size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static bool quit;
        public static string persistentDataPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify), ".config", "unity3d", "JalreTo", "ColorShooter");
        public static void Quit() => quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// The empty body draws nothing, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public enum KeyCode { None, Space, Escape, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        /// <summary>
        /// This is true on every frame whose Host.Frame call lists the key, unlike Unity, where
        /// GetKeyDown is true only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The host's part: what a Resources folder would hold.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
    }

    /// <summary>Integer preferences kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string File => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspectorAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { }
}

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action a) => calls.Add(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (Action a in calls.ToList()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> calls = new List<Action<T0>>();
        public void AddListener(Action<T0> a) => calls.Add(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 v) { foreach (Action<T0> a in calls.ToList()) a(v); }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<Action<T0, T1>> calls = new List<Action<T0, T1>>();
        public void AddListener(Action<T0, T1> a) => calls.Add(a);
        public void Invoke(T0 a, T1 b) { foreach (Action<T0, T1> c in calls.ToList()) c(a, b); }
    }
}

// Namespaces that the game's files name only in using lines; a namespace needs a type to exist.
namespace UnityEngine.UI { public static class Placeholder { } }
namespace UnityEngine.Purchasing { public static class Placeholder { } }
namespace DG.Tweening { public static class Placeholder { } }
namespace DarkTonic.MasterAudio { public static class Placeholder { } }
