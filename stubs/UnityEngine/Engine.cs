// Stand-in for the Unity engine: the frame loop, keys, saved values and scene loading, written from how
// src/ and the start call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: the loaded scene's objects, the scenes that can be loaded, and the frame.
    /// </summary>
    public static class Engine
    {
        private const float fixedDeltaTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene;
        internal static string sceneToLoad;
        private static float fixedTime;

        /// <summary>
        /// Registers the builder that LoadScene(name) runs.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Runs one frame of deltaTime seconds in which the given keys were pressed, one character a key.
        /// </summary>
        public static void Frame(float deltaTime, string keys)
        {
            Input.keys = keys;
            foreach (MonoBehaviour behaviour in ActiveBehaviours()) {
                if (!behaviour.started) {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Time.deltaTime = fixedDeltaTime;
            for (fixedTime += deltaTime; fixedTime >= fixedDeltaTime; fixedTime -= fixedDeltaTime) {
                CallStarted("FixedUpdate");
            }
            Time.deltaTime = deltaTime;
            CallStarted("Update");
            Input.keys = string.Empty;
            if (sceneToLoad != null) {
                Quit();
                objects.Clear();
                activeScene = sceneToLoad;
                sceneToLoad = null;
                scenes[activeScene]();
            }
        }

        /// <summary>
        /// Disables every active behaviour, as closing the game or unloading its scene does.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours()) {
                Call(behaviour, "OnDisable");
            }
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void CallStarted(string method)
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours()) {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) {
                    Call(behaviour, method);
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    /// <summary>
    /// The keys pressed in the running frame.
    /// </summary>
    public static class Input
    {
        internal static string keys = string.Empty;

        public static bool anyKeyDown
        {
            get { return keys.Length > 0; }
        }

        /// <summary>
        /// The characters typed, without control keys such as Delete.
        /// </summary>
        public static string inputString
        {
            get { return new string(keys.Where(c => !char.IsControl(c)).ToArray()); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.IndexOf((char)key) >= 0;
        }
    }

    /// <summary>
    /// Keys, each the character that it stands for in a frame's keys.
    /// </summary>
    public enum KeyCode
    {
        Space = ' ',
        Delete = '\u007f'
    }

    /// <summary>
    /// Saved values, kept in a file in the working directory so that they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            File.Delete(path);
        }

        private static Dictionary<string, int> Read()
        {
            if (!File.Exists(path)) {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Loads a scene at the end of the running frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
