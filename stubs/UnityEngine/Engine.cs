// Stand-in for the Unity engine: time, input, saved settings, levels, and the frame call a host drives it with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Host: the scene's objects, and one frame at a time.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        public static void Frame(float length = 1f / 30)
        {
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in all)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    b.Call("Start", null);
                }
            foreach (MonoBehaviour b in all)
                if (Runs(b) && b.started) b.Call("Update", null);
            Input.Clear();
            foreach (GameObject g in objects) g.components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
            if (Application.loading) objects.Clear();
            Application.loading = false;
        }

        /// <summary>
        /// Only the object's own active flag counts, not its parents', where Unity runs no
        /// behaviour under an inactive parent.
        /// </summary>
        static bool Runs(MonoBehaviour b) =>
            b.enabled && !b.destroyed && b.gameObject.activeSelf && !b.gameObject.destroyed;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Host: keys and touches are set for one frame; the acceleration stays until it is set again.
    public static class Input
    {
        static readonly HashSet<string> keys = new HashSet<string>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration { get; set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(string name) => keys.Contains(name);
        public static void PressKey(string name) => keys.Add(name);
        public static void AddTouch(TouchPhase phase, float x, float y) =>
            touches.Add(new Touch { phase = phase, position = new Vector2(x, y) });

        public static void Clear()
        {
            keys.Clear();
            touches.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    // Kept in a file, as the phone keeps them between runs.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(path);
        }
    }

    public static class Application
    {
        internal static bool loading;
        public static string loadedLevelName { get; set; }
        public static bool quitRequested { get; set; }

        // The current scene ends at the end of the frame; the host builds the named one.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            loading = true;
        }

        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// applyExpensiveChanges is ignored and only the index is stored, where Unity also applies
        /// that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }
}
