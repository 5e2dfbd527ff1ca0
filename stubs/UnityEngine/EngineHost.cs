// Part of the plain stand-in for the Unity engine: the host's side, used by the example and the tests in place of the editor.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		static RuntimePlatform? platform;

		/// <summary>Destroys every object and forgets scenes, resources, PlayerPrefs, input and logs; time and frameCount back to 0; editor mode.</summary>
		public static void Reset()
		{
			Engine.Reset();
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
			if (asset is GameObject g) Engine.MakeAsset(g);
			else if (asset is Component c && c.m_GameObject != null) Engine.MakeAsset(c.m_GameObject);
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
