// Part of the plain stand-in for the Unity engine: the internal object registry, messages, frame loop and coroutines.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string name, float at, float rate)> timers = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly ConcurrentDictionary<(Type, string), MethodInfo> methods = new ConcurrentDictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
		internal static (int index, string name, Action build, AsyncOperation op)? pendingScene;
		internal static float time, deltaTime = 1f / 60f, fixedTime, frameDelta = 1f / 60f;
		internal static int frameCount;
		const float FixedStep = 0.02f;

		internal static void Register(GameObject g) => objects.Add(g);

		/// <summary>A new component; a class without a parameterless constructor is made without running one.</summary>
		internal static Component Create(Type t) => (Component)(t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));

		/// <summary>An asset leaves the scene: it and its children are no longer found, stepped or unloaded, and count as inactive.</summary>
		internal static void MakeAsset(GameObject g)
		{
			bool was = g.activeInHierarchy;
			g.asset = true;
			g.active = true;
			foreach (var o in Subtree(g)) objects.RemoveAll(x => ReferenceEquals(x, o));
			if (was) ActivationChanged(g, false);
		}

		#region Messages
		static MethodInfo Find(Type type, string name) => methods.GetOrAdd((type, name), key =>
		{
			for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == key.Item2 && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
				if (m != null) return m;
			}
			return null;
		});

		internal static bool Call(Component c, string name) => Call(c, name, out _);
		internal static bool Call(Component c, string name, out object result)
		{
			result = null;
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			// Called through a delegate, so the method's caller on the stack is the engine, as in Unity, and no reflection frame.
			try
			{
				if (m.ReturnType == typeof(void)) ((Action)Delegate.CreateDelegate(typeof(Action), c, m))();
				else if (!m.ReturnType.IsValueType) result = ((Func<object>)Delegate.CreateDelegate(typeof(Func<object>), c, m))();
				else result = m.Invoke(c, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}
		#endregion

		#region Lifetime
		internal static void Wake(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed) return;
			c.m_Awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
			if (c is Behaviour b && b.enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy && !b.m_EnableSent) Enable(b);
		}
		internal static void Enable(Behaviour b)
		{
			b.m_EnableSent = true;
			if (b is MonoBehaviour) Call(b, "OnEnable");
		}
		internal static void Disable(Behaviour b)
		{
			b.m_EnableSent = false;
			if (b is MonoBehaviour) Call(b, "OnDisable");
		}

		static IEnumerable<GameObject> Subtree(GameObject g) => new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Subtree(c.m_GameObject)));

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c.m_Destroyed || g.activeInHierarchy != nowActive) break;
				if (nowActive) { if (!c.m_Awoken) Wake(c); else if (c is Behaviour b && b.enabled && !b.m_EnableSent) Enable(b); }
				else { if (c is Behaviour b && b.m_EnableSent) Disable(b); if (c is MonoBehaviour m) StopAll(m); }
			}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.m_GameObject.active && g.activeInHierarchy == nowActive) ActivationChanged(child.m_GameObject, nowActive);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.m_Destroyed) return;
			destroys.Add((obj, time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed) return;
			if (obj is GameObject g)
			{
				var all = Subtree(g).ToList();
				foreach (var o in all) foreach (var c in o.comps.ToArray()) if (c is Behaviour b && b.m_EnableSent) Disable(b);
				foreach (var o in all) foreach (var c in o.comps.ToArray()) { if (c is MonoBehaviour m && c.m_Awoken) Call(m, "OnDestroy"); }
				g.transform.Detach();
				foreach (var o in all)
				{
					foreach (var c in o.comps) { c.m_Destroyed = true; if (c is MonoBehaviour m) Forget(m); }
					objects.RemoveAll(x => ReferenceEquals(x, o));
					o.m_Destroyed = true;
				}
			}
			else if (obj is Transform t) DestroyNow(t.m_GameObject);
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.m_EnableSent) Disable(b);
				if (c is MonoBehaviour m && c.m_Awoken) Call(m, "OnDestroy");
				c.m_GameObject.comps.RemoveAll(x => ReferenceEquals(x, c));
				c.m_Destroyed = true;
				if (c is MonoBehaviour mb) Forget(mb);
			}
			else obj.m_Destroyed = true;
		}

		static void Forget(MonoBehaviour m) { StopAll(m); timers.RemoveAll(x => x.owner == (object)m); }

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.m_GameObject;
			// Any object is handled by marking its root, whereas Unity applies DontDestroyOnLoad
			// only to root objects and only warns for a child.
			if (g != null) g.transform.root.m_GameObject.dontDestroy = true;
		}
		#endregion

		#region Coroutines and timers
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				object cur;
				try
				{
					if (!c.routine.MoveNext()) { Finish(c); return; }
					cur = c.routine.Current;
				}
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c.done) return;
				if (cur is IEnumerator inner) cur = StartCoroutine(c.owner, inner);
				c.frame = frameCount; c.kind = 0;
				// Only a Coroutine, WaitForSeconds or WaitForEndOfFrame holds the routine.
				// Anything else, an AsyncOperation included, resumes it next frame, whereas Unity
				// waits for an AsyncOperation to finish.
				if (cur is Coroutine wait) { if (wait.done) continue; c.kind = 3; wait.waiters.Add(c); }
				else if (cur is WaitForSeconds w) { c.kind = 1; c.until = time + w.seconds; }
				else if (cur is WaitForEndOfFrame) c.kind = 2;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			foreach (var w in c.waiters.ToArray()) if (!w.done) Advance(w);
		}

		static void StopAll(MonoBehaviour m)
		{
			foreach (var c in routines.Where(r => r.owner == (object)m).ToList()) { c.done = true; routines.Remove(c); }
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (var c in routines.ToArray())
			{
				if (c.done) continue;
				if (endOfFrame ? c.kind == 2 : (c.kind == 0 && frameCount > c.frame) || (c.kind == 1 && frameCount > c.frame && time >= c.until)) Advance(c);
			}
		}

		internal static void AddTimer(MonoBehaviour owner, string name, float t, float rate) => timers.Add((owner, name, time + t, rate));
		internal static void CancelTimers(MonoBehaviour owner, string name) => timers.RemoveAll(x => x.owner == (object)owner && x.name == name);

		static void RunTimers()
		{
			for (int guard = 0; guard < 10000; guard++)
			{
				int i = -1;
				for (int k = 0; k < timers.Count; k++) if (timers[k].at <= time && (i < 0 || timers[k].at < timers[i].at)) i = k;
				if (i < 0) return;
				var x = timers[i];
				if (x.rate > 0) timers[i] = (x.owner, x.name, x.at + x.rate, x.rate); else timers.RemoveAt(i);
				if (!x.owner.m_Destroyed) Call(x.owner, x.name);
			}
		}
		#endregion

		#region Frame loop
		static IEnumerable<MonoBehaviour> Running() => objects.ToArray().SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>();
		static bool Alive(MonoBehaviour m) => !m.m_Destroyed && m.m_EnableSent && m.m_GameObject.activeInHierarchy;

		static void Each(string message)
		{
			foreach (var m in Running()) if (Alive(m) && m.m_Started) Call(m, message);
		}

		internal static void Frame()
		{
			if (pendingScene != null) LoadScene();
			frameCount++;
			time += frameDelta;
			deltaTime = frameDelta;
			foreach (var m in Running())
				if (Alive(m) && !m.m_Started)
				{
					m.m_Started = true;
					if (Call(m, "Start", out object r) && r is IEnumerator e) StartCoroutine(m, e);
				}
			// Fixed steps catch up with the whole elapsed time, with no cap like Unity's
			// Time.maximumDeltaTime, so a DeltaTime of 1 second runs FixedUpdate 50 times in one
			// frame.
			while (fixedTime + FixedStep <= time + 1e-6f)
			{
				fixedTime += FixedStep;
				deltaTime = FixedStep;
				Each("FixedUpdate");
				deltaTime = frameDelta;
			}
			Each("Update");
			RunTimers();
			RunRoutines(false);
			Each("LateUpdate");
			UI.LayoutPass.Run();
			RunRoutines(true);
			// Lists are changed by reference: a destroyed Object equals every other destroyed one.
			for (var due = Due(); due.Count > 0; due = Due())
			{
				destroys.RemoveAll(d => d.at <= time + 1e-6f);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}

		static List<(Object obj, float at)> Due() => destroys.Where(d => d.at <= time + 1e-6f).ToList();

		static void LoadScene()
		{
			var s = pendingScene.Value;
			pendingScene = null;
			foreach (var g in objects.Where(g => g.transform.parentT == null && !g.dontDestroy).ToList()) DestroyNow(g);
			try { s.build?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			s.op.done = true;
		}

		internal static void Reset()
		{
			pendingScene = null;
			foreach (var g in objects.Where(g => g.transform.parentT == null).ToList())
				try { DestroyNow(g); } catch (Exception) { }
			objects.Clear(); routines.Clear(); timers.Clear(); destroys.Clear(); resources.Clear(); scenes.Clear();
			time = fixedTime = 0; frameCount = 0; frameDelta = deltaTime = 1f / 60f;
		}
		#endregion
	}
}
