// A plain stand-in for the Unity engine, not the engine: vectors, colours, maths, random numbers,
// game time, keys and the log, as the scripts call them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized {
            get {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        // Unity's equality is approximate.
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Ray {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Mathf {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
    }

    public static class Random {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Numbers come from System.Random, so a seed gives a different sequence than the same seed
        /// gives in Unity.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>max is excluded; a max not above min gives min.</summary>
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }

    /// <summary>Game time: one FixedUpdate a frame, each frame 0.02 s.</summary>
    public static class Time {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime always equals fixedDeltaTime here, unlike Unity, where outside FixedUpdate it
        /// is the measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum KeyCode {
        None, A, S, I, Return, UpArrow, DownArrow, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha3
    }

    /// <summary>A key pressed in a frame is held in that frame alone.</summary>
    public static class Input {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        internal static void Press(params KeyCode[] keys) {
            pressed.Clear();
            pressed.UnionWith(keys);
        }

        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        /// <summary>
        /// GetKeyDown gives the same answer as GetKey here. In Unity, GetKeyDown is true only in
        /// the first frame of a press, while GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    /// <summary>The log goes to stderr, so stdout stays the screen.</summary>
    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}
