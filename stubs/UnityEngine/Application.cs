// Part of the stand-in for the Unity engine: Time, Application, Screen, Debug, Resources, Handheld, QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static int frame;
		internal static float delta, unscaled, scaledTime, realtime;
		internal static bool inFixed;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time => scaledTime;
		public static float deltaTime => inFixed ? fixedDeltaTime : delta;
		public static float unscaledDeltaTime => unscaled;
		public static float realtimeSinceStartup => realtime;
		public static int frameCount => frame;
		internal static void Reset() { frame = 0; delta = unscaled = scaledTime = realtime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

	public static class Application
	{
		internal static string loadedLevel = "";
		public static string loadedLevelName => loadedLevel;
		public static bool isPlaying => true;
		// UNITY_PLATFORM = Android or IPhonePlayer plays that device.
		public static RuntimePlatform platform =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
		// UNITY_PERSISTENT_DATA_PATH points the save folder elsewhere (tests use a temporary folder).
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DinoRunner");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		// UNITY_INTERNET_REACHABILITY = NotReachable plays a device without a connection.
		public static NetworkReachability internetReachability =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABILITY"), out NetworkReachability r) ? r : NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void LoadLevel(string name) { Runtime.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Runtime.pendingScene = name;
			return Runtime.pendingOperation = new AsyncOperation();
		}
		/// <summary>
		/// Records the URL in EngineHost.OpenedUrls and logs it instead of opening it as Unity
		/// does.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("[OpenURL] " + url); }
		/// <summary>
		/// Only sets EngineHost.QuitRequested and logs; nothing is shut down here, unlike Unity's
		/// player, which quits.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("[Quit]"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 and writable in this stub, whereas Unity's Screen.width and
		/// Screen.height are read-only and report the real screen.
		/// </summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit;
	}

	public static class Handheld
	{
		/// <summary>
		/// Counts in EngineHost.Vibrations and logs instead of vibrating the device as Unity does.
		/// </summary>
		public static void Vibrate() { EngineHost.Vibrations++; Debug.Log("[Vibrate]"); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(string level, object message) => EngineHost.Log?.WriteLine(level + message);
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogException(Exception e) => EngineHost.ReportException(e);
	}

	public class TextAsset : Object
	{
		internal string content = "";
		public string text => content;
		/// <summary>
		/// UTF-8 encoding of the text in this stub, whereas Unity gives the file's raw bytes.
		/// </summary>
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
	}

	// Resources.Load serves what the project ships under src/Resources (copied beside the program) as TextAssets;
	// everything else is a blank placeholder of the asked type, as the unwritten asset would be.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		// assets that the host put at a path (EngineHost.Resource): kept across Reset, as the project's files are
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(GameObject));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var asset) && asset)
				return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : asset;
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out var found) && found) return found;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
				if (file == null) return null;
				asset = new TextAsset { name = name, content = File.ReadAllText(file) };
			}
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
			{
				Runtime.creatingAssets++;
				try
				{
					var blank = new GameObject(name) { blank = true };
					asset = type == typeof(GameObject) || type == typeof(Object) ? (Object)blank : blank.GetComponent(type);
				}
				finally { Runtime.creatingAssets--; }
			}
			else asset = Runtime.BlankAsset(type, name);
			cache[key] = asset;
			return asset;
		}
		// the assets that the host put under the path (a folder's files, a sprite sheet's sprites), else one blank
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var inside = assets.Where(a => a.Key.StartsWith(path + "/") && a.Value is T).Select(a => (T)a.Value).ToArray();
			return inside.Length > 0 ? inside : new[] { Load<T>(path) };
		}
		/// <summary>
		/// Loads at once and is done on return, unlike Unity, which may finish the load over later
		/// frames.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { loaded = Load<T>(path), done = true };
		/// <summary>
		/// Unloads nothing here and is done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
	}
}
