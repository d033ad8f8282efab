// Stand-in for the Unity engine (not on this machine): only what the project's scripts call.
// The application, scene loading, settings, resources and the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get; private set; } = "";
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// The URL is only recorded and printed here; Unity opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Player.OpenedURLs.Add(url);
            Console.WriteLine(url);
        }

        /// <summary>
        /// This only sets a flag for the host, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Player.QuitRequested = true; }

        // Destroys what DontDestroyOnLoad did not keep, then lets the host build the named scene.
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in Player.gameObjects.Where(go => !go.transform.parent && !go.keptOnLoad).ToArray())
                Object.Destroy(go);
            loadedLevelName = name;
            Player.levelStart = Player.time;
            if (Player.SceneLoader != null)
                Player.SceneLoader(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation load = new AsyncOperation { sceneName = name };
            Player.loads.Add(load);
            return load;
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer;
            loadedLevelName = "";
        }
    }

    // Holds at 0.9 until allowSceneActivation is set; the scene then loads at the end of the frame.
    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; } = 0.9f;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// Values live in memory only here; Unity keeps PlayerPrefs between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static float GetFloat(string key) { return floats.TryGetValue(key, out float value) ? value : 0; }
        public static void SetFloat(string key, float value) { floats[key] = value; }
        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }

        internal static void Reset()
        {
            floats.Clear();
            ints.Clear();
        }
    }

    // What the app's Resources folder holds, as the host registers it.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }

        // A prefab leaves the scene: only Instantiate copies it into it.
        public static void Add(string path, Object asset)
        {
            GameObject prefab = asset as GameObject;
            if (prefab)
                prefab.Leave(false);
            assets[path] = asset;
        }

        internal static void Reset() { assets.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 here; in Unity it is the height of the screen or window in pixels.
        /// </summary>
        public static int height { get { return 1080; } }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
