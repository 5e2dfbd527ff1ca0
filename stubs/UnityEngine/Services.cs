// Part of the plain stand-in for the Unity engine: Debug, Time, Input, Screen, Application, PlayerPrefs, SystemInfo, GUIUtility, Resources.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
	public enum TextAnchor { UpperLeft = 0 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum KeyCode { F1 = 282, F2 = 283 }

	public static class Debug
	{
		static readonly object gate = new object();
		static readonly List<(LogType type, string text)> logs = new List<(LogType, string)>();

		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		internal static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message + "\n" + exception.StackTrace);

		static void Write(LogType type, object message)
		{
			string text = message?.ToString() ?? "Null";
			lock (gate)
			{
				logs.Add((type, text));
				Console.Out.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			}
			Application.Raise(text, new System.Diagnostics.StackTrace(2, true).ToString(), type);
		}
		internal static string[] Snapshot(LogType? type) { lock (gate) return logs.Where(l => type == null || l.type == type).Select(l => l.text).ToArray(); }
		internal static void Clear() { lock (gate) logs.Clear(); }
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;
		public static int frameCount => Engine.frameCount;
	}

	public static class Input
	{
		internal static Vector3 mouse;
		static readonly Dictionary<string, int> held = new Dictionary<string, int>();
		internal static void Set(string key, bool pressed)
		{
			if (!pressed) held.Remove(key);
			else if (!held.ContainsKey(key)) held[key] = Engine.frameCount + 1;
		}
		internal static void Reset() { held.Clear(); mouse = Vector3.zero; }
		static bool Down(string key) => held.TryGetValue(key, out int f) && f == Engine.frameCount;

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => held.ContainsKey("mouse" + button);
		public static bool GetMouseButtonDown(int button) => Down("mouse" + button);
		public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
	}

	public static class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
	}

	public static class Application
	{
		/// <summary>
		/// The folder is named by the process id, so a later run usually gets a different folder.
		/// Unity's persistentDataPath stays the same from run to run.
		/// </summary>
		static readonly Lazy<string> persistent = new Lazy<string>(() =>
			Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId)).FullName);
		public static bool isEditor => EngineHost.IsEditor;
		/// <summary>
		/// This is always true here, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		public static RuntimePlatform platform => EngineHost.Platform;
		public static string persistentDataPath => persistent.Value;
		/// <summary>
		/// This is the program's base folder here, not the project's Assets folder or the player's
		/// data folder as in Unity.
		/// </summary>
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>Does nothing: the editor keeps playing, and the host decides when a run ends.</summary>
		public static void Quit() { }
		/// <summary>Fire and forget: there is no browser to open.</summary>
		public static void OpenURL(string url) { }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		/// <summary>Raised for each Debug log call, with the caller's stack trace.</summary>
		public static event LogCallback logMessageReceived;
		internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept only in memory for the life of the process, while Unity writes
		/// PlayerPrefs to disk so they last between runs.
		/// </summary>
		static readonly ConcurrentDictionary<string, object> store = new ConcurrentDictionary<string, object>();
		public static int GetInt(string key) => store.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => store.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static string GetString(string key) => store.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => store[key] = value;
		public static void SetFloat(string key, float value) => store[key] = value;
		public static void SetString(string key, string value) => store[key] = value;
		internal static void DeleteAll() => store.Clear();
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A new id is made for each process here, while Unity's identifier stays the same for a
		/// device.
		/// </summary>
		static readonly string id = Guid.NewGuid().ToString("N");
		public static string deviceUniqueIdentifier => id;
	}

	public class GUIUtility
	{
		/// <summary>
		/// This is a plain string in memory here, not the system clipboard that Unity reads and
		/// writes.
		/// </summary>
		public static string systemCopyBuffer { get; set; } = "";
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) ? o : null;
		public static T Load<T>(string path) where T : Object
		{
			Object o = Load(path);
			return o as T ?? (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent<T>() : null);
		}
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
	}
}
