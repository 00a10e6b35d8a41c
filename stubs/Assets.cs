// Stand-in for UnityEngine's Resources, PlayerPrefs, ScreenCapture and SceneManager: prefabs the host registers, a file-backed store, scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers a prefab under a path; a GameObject becomes a prefab that only Instantiate brings to life.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Player.Prefab(go);
            assets[path] = asset;
        }

        /// <summary>The prefab registered under the path, else a blank placeholder named after its last part (missing art).</summary>
        public static Object Load(string path)
        {
            if (!assets.TryGetValue(path, out Object asset))
            {
                GameObject blank = Player.Prefab(new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
                assets[path] = asset = blank;
            }
            return asset;
        }

        internal static void Reset() { assets.Clear(); }
    }

    /// <summary>Keys and values kept in memory and written to a file in Application.persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is rendered, so a blank image file is written where the game reads it back.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Array.Empty<byte>());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>Raised after the old scene's objects are gone; the host builds the new scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads at the end of the current frame, or at once when called outside a frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Player.pendingScene = sceneName;
            if (!Player.InFrame) LoadNow();
        }

        internal static void LoadNow()
        {
            string name = Player.pendingScene;
            Player.pendingScene = null;
            foreach (GameObject root in Player.roots.ToList())
                if (!root.kept) Player.DestroyNow(root);
            Time.timeSinceLevelLoad = 0;
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            foreach (GameObject go in Player.AllObjects().Where(g => g.transform.root.gameObject.kept))
                Player.Send(go, "OnLevelWasLoaded", null);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene();
        }
    }
}
