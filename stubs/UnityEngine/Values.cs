// Stand-in for UnityEngine's value types and static services (math, time, random, input, application, screen, log).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }
    // No rotation math: a rotation is its Euler angles.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
    }
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
    }
    public struct Ray { public Vector3 origin, direction; }
    public struct RaycastHit { public Collider collider { get; set; } }
    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer, IPhonePlayer, Android }
    public enum KeyCode { None, Escape }
    public enum TextureFormat { RGB24 }
    public enum Space { World, Self }
    public sealed class SleepTimeout { public const int NeverSleep = -1; }

    // The host's fixed frame time.
    public sealed class Time { public static float deltaTime { get { return 1f / 30f; } } }
    // Seeded by Engine.Reset, so runs repeat.
    public sealed class Random
    {
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }
    public struct Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }
    public sealed class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        // Set by the host: held axes; buttons and keys pressed in this frame (cleared after the frame).
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool[] buttonDown = new bool[3], buttonUp = new bool[3];
        public static HashSet<string> keysDown = new HashSet<string>();
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
        public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }

        internal static void EndFrame()
        {
            Array.Clear(buttonDown, 0, buttonDown.Length);
            Array.Clear(buttonUp, 0, buttonUp.Length);
            keysDown.Clear();
        }
        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            mousePosition = acceleration = new Vector3();
        }
    }
    public sealed class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; set; }
        // The switch happens at the end of the frame.
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        // No browser here: the address is printed.
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
    }
    // A desktop window; a test may set another size (the camera keeps its height of world and widens or narrows).
    public sealed class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
        public static int sleepTimeout { get; set; }
    }
    // Written only when the environment variable UNITY_LOG is 1.
    public sealed class Debug
    {
        public static void Log(object message) { if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.WriteLine(message); }
    }
}
