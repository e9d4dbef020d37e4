// Stand-in for the Unity engine's static services: Time, Input, Screen, Debug, Application, Random,
// Physics, with setters for what the host delivers (frames, input, screen size, build kind).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        static float frameDelta, realDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return realDelta; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            realDelta = seconds;
            frameDelta = seconds * timeScale;
            now += frameDelta;
        }

        internal static void Reset()
        {
            now = 0;
            frameDelta = realDelta = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        // Axes are not smoothed here, so the raw value is the held one too.
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }

        /// <summary>The host holds an axis at a value until it changes it.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>The host presses or lifts a button; its down or up flag lasts until the next frame ends.</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed == held.Contains(buttonName)) return;
            if (pressed) { held.Add(buttonName); down.Add(buttonName); }
            else { held.Remove(buttonName); up.Add(buttonName); }
        }

        public static void SetMouseButton(int button, bool pressed) { SetButton("mouse" + button, pressed); }

        /// <summary>A key pressed for one frame.</summary>
        public static void SetKeyDown(KeyCode key) { down.Add(key.ToString()); }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Debug
    {
        /// <summary>True in the editor and development builds; the host sets it.</summary>
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        static string Text(object message) { return Convert.ToString(message, CultureInfo.InvariantCulture); }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";

        /// <summary>Tells the behaviours, then asks the host to stop.</summary>
        public static void Quit()
        {
            foreach (GameObject go in EngineHost.SceneObjects)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b) EngineHost.Call(b, "OnApplicationQuit", null);
            EngineHost.quitRequested = true;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? random.Next(min, max) : random.Next(max + 1, min + 1);
        }

        /// <summary>A float between the two, in either order.</summary>
        public static float Range(float a, float b) { return a + (b - a) * (float)random.NextDouble(); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
