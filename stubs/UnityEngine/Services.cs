// Stand-in for the Unity engine: time, input, logging, the player's settings, screen and camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time => (float)Engine.now;
        /// <summary>
        /// Each frame here counts as exactly timeScale over the target frame rate, or over 60 when
        /// none is set, whereas Unity measures how long the frame really took.
        /// </summary>
        public static float deltaTime => timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60f);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string identifier = "local.idle.building";
        public static bool isPlaying => true;
        /// <summary>
        /// Android is never returned here, unlike Unity running on an Android device.
        /// </summary>
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        // The player's settings are written on the way out, as Unity does.
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed portrait size that the host may reassign, whereas Unity reports the real
        /// screen and its width and height cannot be set.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static SleepTimeout sleepTimeout = SleepTimeout.SystemSetting;
    }

    // The player's settings, kept in a JSON file: PLAYERPREFS_FILE names it, or the host sets path.
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-building", "playerprefs.json");
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        // Forgets what is in memory, so the next read loads the file at path.
        public static void Reload() => values = null;

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);
        static bool TryGet(string key, JsonValueKind kind, out JsonElement value) =>
            Values.TryGetValue(key, out value) && value.ValueKind == kind;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            TryGet(key, JsonValueKind.Number, out var v) && v.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            TryGet(key, JsonValueKind.Number, out var v) ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            TryGet(key, JsonValueKind.String, out var v) ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // For the host: an asset that Resources.Load finds under that path.
        public static void Register(string path, Object asset) => assets[path] = asset;
        /// <summary>
        /// Only assets the host has registered are found, whereas Unity loads those built from
        /// Resources folders.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out var asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 960;
        /// <summary>
        /// Any Camera found counts as main here, whereas Unity takes the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        // A plain orthographic mapping: the camera's position is the screen's centre, k pixels a world unit.
        float k => Screen.height / (2 * orthographicSize);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x * k + Screen.width / 2f, d.y * k + Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - Screen.width / 2f) / k, (p.y - Screen.height / 2f) / k, p.z);
        }
    }

    // There is no Java VM here: the Android bridge says so.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject() => throw new PlatformNotSupportedException("AndroidJavaObject: no Java VM on this machine");
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException();
        public void Call(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame: the scene's objects go, except DontDestroyOnLoad ones.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
