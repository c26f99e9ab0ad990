// A stand-in for the engine, not the engine: settings, input, scenes, console output and attributes.
// Settings are kept in memory; input and scenes are set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void Save() { }
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> pressed = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        // HOST: holds the axis at this value.
        public static void SetAxisRaw(string axisName, float value) => axes[axisName] = value;

        // HOST: the button goes down during the next frame only.
        public static void PressButton(string buttonName) => pressed.Add(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // No device here.
    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // No scene is loaded: scenes are the engine's data.
    public static class SceneManager
    {
        internal static string active = "";

        // HOST: the scenes in the build, by name; buildIndex is the place in this list.
        public static List<string> scenesInBuild = new List<string>();

        public static Scene GetActiveScene() => new Scene { name = active, buildIndex = scenesInBuild.IndexOf(active) };
        public static void LoadScene(string sceneName) => active = sceneName;
    }
}
