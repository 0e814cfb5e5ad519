// Stand-in for the Unity engine's script API (UnityEngine): the members the scripts call. Plain physics: an
// impulse changes velocity (mass 1); a fixed step moves a body by it, with gravity and drag. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color red => new Color(1, 0, 0);
        public static Color blue => new Color(0, 0, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public float drag;

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
                velocity += transform.TransformDirection(force);
        }

        internal void Step(float dt)
        {
            if (isKinematic)
                return;
            if (useGravity)
                velocity += Vector3.down * (9.81f * dt);
            velocity *= Math.Max(0, 1 - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Mesh : Object
    {
        Color[] paint = new Color[0];
        public Vector3[] vertices = new Vector3[0];

        public Color[] colors
        {
            get => paint;
            set
            {
                paint = value;
                Debug.Log("mesh colours: " + string.Join(", ", value));
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying;
        public MainModule main => new MainModule { system = this };

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + " plays particles of " + startColor);
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log(name + " plays " + clip);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Time
    {
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        /// <summary>
        /// Not scaled by timeScale, unlike Unity's deltaTime; Engine.Wait scales the number of
        /// steps instead.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run, and Engine.Reset clears them, unlike Unity,
        /// which keeps them on disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public static class Debug
    {
        public static readonly List<string> logged = new List<string>();

        public static void Log(object message)
        {
            Console.WriteLine(message);
            logged.Add(message?.ToString());
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max is never returned, unlike Unity's float Range, which
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }
}
