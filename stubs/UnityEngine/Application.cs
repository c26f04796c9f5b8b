// Stand-in for Unity's Application, scene loading, PlayerPrefs and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WindowsEditor }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        public static RuntimePlatform platform { get { return Engine.Platform; } }

        public static NetworkReachability internetReachability
        {
            // Reachability follows only whether a server URL is set, not the device's network.
            get { return Engine.ServerUrl == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int loadedLevel { get { return Engine.SceneIndex; } }
        public static string loadedLevelName { get { return Engine.SceneName; } }
        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void LoadLevel(int index) { Engine.LoadScene(index); }

        public static void OpenURL(string url)
        {
            // Records and prints the URL instead of opening it, as Unity does.
            Engine.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>Kept as a JSON file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Load()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> all = Load();
            all[key] = value;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Load().TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key) { return Load().ContainsKey(key); }
        /// <summary>
        /// Empty, because SetString writes the file at once, whereas Unity's PlayerPrefs reach disk
        /// on Save or on quit.
        /// </summary>
        public static void Save() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>Writes the object's public fields.</summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>
        /// The mode is ignored, so an additive load replaces the scene instead of adding to it.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { Engine.LoadScene(name); }
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) { Engine.LoadScene(index); }
    }
}
