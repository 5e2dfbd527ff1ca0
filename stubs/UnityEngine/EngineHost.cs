// Part of the plain stand-in for the Unity engine: the host's side, used by the example and the tests in place of the editor.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		static RuntimePlatform? platform;

		/// <summary>Destroys every object and forgets scenes, resources, bundles, PlayerPrefs, input and logs; time and frameCount back to 0; editor mode.</summary>
		public static void Reset()
		{
			Engine.Reset();
			bundles.Clear();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Debug.Clear();
			IsEditor = true;
			ScreenWidth = 1280;
			ScreenHeight = 720;
		}

		static bool isEditor = true;
		/// <summary>Application.isEditor; setting it also puts Platform back to the mode's own (WindowsEditor or Android).</summary>
		public static bool IsEditor { get => isEditor; set { isEditor = value; platform = null; } }
		public static RuntimePlatform Platform
		{
			get => platform ?? (IsEditor ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android);
			set => platform = value;
		}

		/// <summary>Registers a build scene; build creates its objects when SceneManager loads it.</summary>
		public static void AddScene(int buildIndex, string name, Action build)
		{
			Engine.scenes.RemoveAll(s => s.index == buildIndex);
			Engine.scenes.Add((buildIndex, name, build));
		}

		/// <summary>What Resources.Load(path) returns. A GameObject (or a component's) registered here becomes a saved prefab:
		/// it leaves the scene (no frames, not found, OnDisable if it was running) and counts as active itself, so that
		/// Instantiate makes active clones, which wake. Build it inactive to set its fields without waking it.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			Engine.resources[path] = asset;
			Save(asset);
		}

		static void Save(Object asset)
		{
			if (asset is GameObject g) Engine.MakeAsset(g);
			else if (asset is Component c && c.m_GameObject != null) Engine.MakeAsset(c.m_GameObject);
		}

		static readonly Dictionary<string, Dictionary<string, Object>> bundles = new Dictionary<string, Dictionary<string, Object>>();

		/// <summary>Puts an asset, by name, into the bundle that WWW.assetBundle gives for this bundle URL or for a file URL of
		/// this path. The bundle file format is the engine's, so no file is read; a GameObject (or a component's) becomes a saved
		/// prefab, as in RegisterResource.</summary>
		public static void RegisterBundleAsset(string bundle, string name, Object asset)
		{
			string key = BundleKey(bundle);
			if (!bundles.TryGetValue(key, out var assets)) bundles[key] = assets = new Dictionary<string, Object>();
			assets[name] = asset;
			Save(asset);
		}

		/// <summary>A newly loaded bundle of the assets registered for this URL; null when none are.</summary>
		internal static AssetBundle LoadBundle(string url) => bundles.TryGetValue(BundleKey(url), out var assets) ? new AssetBundle(assets) : null;

		// A file URL and its path name the same bundle.
		static string BundleKey(string pathOrUrl)
		{
			if (pathOrUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) pathOrUrl = Uri.UnescapeDataString(pathOrUrl.Substring(7));
			return pathOrUrl.Contains("://") ? pathOrUrl : Path.GetFullPath(pathOrUrl);
		}

		public static float DeltaTime { get => Engine.frameDelta; set => Engine.frameDelta = value; }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		public static void RunFor(float seconds)
		{
			float end = Engine.time + seconds - 1e-5f;
			while (Engine.time < end) Engine.Frame();
		}

		public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
		{
			var watch = Stopwatch.StartNew();
			bool ok;
			while (!(ok = condition()) && watch.Elapsed.TotalSeconds < timeoutSeconds)
			{
				Engine.Frame();
				Thread.Sleep(2);
			}
			return ok;
		}

		/// <summary>Sends OnApplicationQuit to every behaviour.</summary>
		public static void Quit()
		{
			foreach (var g in Engine.objects.ToArray())
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour m && !m.m_Destroyed) Engine.Call(m, "OnApplicationQuit");
		}

		public static Vector3 MousePosition { set => Input.mouse = value; }
		public static void SetMouseButton(int button, bool pressed) => Input.Set("mouse" + button, pressed);
		public static void SetKey(KeyCode key, bool pressed) => Input.Set(key.ToString(), pressed);
		public static int ScreenWidth { get; set; } = 1280;
		public static int ScreenHeight { get; set; } = 720;

		public static string[] Logs => Debug.Snapshot(null);
		public static string[] LogsOf(LogType type) => Debug.Snapshot(type);
	}
}
