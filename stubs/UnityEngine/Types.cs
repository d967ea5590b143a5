// Stand-in for the Unity engine's value types and static services (vectors, time, input, random,
// player prefs, logging, application): plain replacements with the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum KeyCode { Space = 32, LeftAlt = 308 }

    public static class Random
    {
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        internal static double clock;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;

        internal static void Reset()
        {
            clock = 0;
            deltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    // The keyboard: the host sets what is held; a button is "down" on the frame after it went down.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> heldSince = new Dictionary<string, int>();

        public static void SetAxis(string name, float value) => axes[name] = value;

        public static void SetButton(string name, bool held)
        {
            if (!held) heldSince.Remove(name);
            else if (!heldSince.ContainsKey(name)) heldSince[name] = Time.frameCount + 1;
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButton(string name) => heldSince.TryGetValue(name, out var f) && f <= Time.frameCount;
        public static bool GetButtonDown(string name) => heldSince.TryGetValue(name, out var f) && f == Time.frameCount;

        internal static void Reset() { axes.Clear(); heldSince.Clear(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        internal static void Reset() => prefs.Clear();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Host.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void LogError(object message) => Log(message);
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }

        internal static void Reset() { quitRequested = false; openedURLs.Clear(); }
    }

    public static class GUILayout
    {
        public static void Space(float pixels) { }
    }
}
