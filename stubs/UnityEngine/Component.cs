// Part of the plain stand-in for the Unity engine: components, behaviours and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledRan, started;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		internal override string GetName() => go != null ? go.name : base.GetName();
		internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.go.activeInHierarchy) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(transform, typeof(T), o => list.Add((T)(object)o));
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type t)
		{
			var list = new List<Component>();
			Collect(transform, t, list.Add);
			return list.ToArray();
		}
		static void Collect(Transform t, Type type, Action<Component> add)
		{
			if (!t.go.activeInHierarchy) return;
			foreach (Component c in t.go.comps) if (type.IsInstanceOfType(c)) add(c);
			foreach (Transform child in t.children.ToArray()) Collect(child, type, add);
		}
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);

		internal virtual void OnAdded() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && awoken && go != null && go.activeInHierarchy && !enabledRan) Engine.Enable(this);
				else if (!value && enabledRan) Engine.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddTimer(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Engine.CancelTimers(this, methodName);
	}
}
