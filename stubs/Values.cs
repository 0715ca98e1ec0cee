// Stand-in for the Unity engine: vectors, colours, maths, time, input, logging, files and sound.
// No sound device here, so an AudioSource prints one line for what it plays or pauses.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// Angles are stored as passed, so a negative angle reads back negative, unlike Unity,
        /// whose eulerAngles reads back within 0 to 360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// Never returns maxInclusive, since NextDouble stays below 1, unlike Unity, whose float
        /// Range can return the maximum.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 0.02 every frame, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ChinesePoems");

        /// <summary>
        /// Created on use; a test points it at a folder of its own.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(path);
                return path;
            }
            set => path = value;
        }
    }

    public enum KeyCode
    {
        Escape,
        S,
        D,
        H,
        J,
        P,
    }

    /// <summary>
    /// The host presses a key or clicks for the next frame; the frame clears it.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool click;

        public static int touchCount => 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && click;

        public static void Press(KeyCode key) => keys.Add(key);
        public static void Click() => click = true;

        internal static void EndFrame()
        {
            keys.Clear();
            click = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("♪ play " + name);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("♪ pause " + name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Debug.Log("♪ " + clip.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load takes place at the end of the frame: every object is destroyed and the scene is built
    /// again with the builder that the host registered.
    /// </summary>
    public static class SceneManager
    {
        static string active;
        static Action builder;
        static bool pending;

        public static void Register(string name, Action build)
        {
            active = name;
            builder = build;
            pending = false;
        }

        /// <summary>
        /// The name is ignored and the registered builder rebuilds the same scene, unlike Unity,
        /// which loads the scene of that name.
        /// </summary>
        public static void LoadScene(string name)
        {
            pending = true;
        }

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static bool LoadPending()
        {
            if (!pending)
            {
                return false;
            }
            pending = false;
            Engine.Clear();
            builder();
            return true;
        }
    }
}
