// Part of the plain stand-in for the Unity engine: components, behaviours and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		// Engine state lives in properties, whose private backing fields stay out of reflection over derived classes.
		internal GameObject m_GameObject { get; set; }
		internal bool m_Awoken { get; set; }
		internal bool m_EnableSent { get; set; }
		internal bool m_Started { get; set; }

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.m_GameObject.activeInHierarchy) { T c = t.m_GameObject.GetComponent<T>(); if (c != null) return c; }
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
			if (!t.m_GameObject.activeInHierarchy) return;
			foreach (Component c in t.m_GameObject.comps) if (type.IsInstanceOfType(c)) add(c);
			foreach (Transform child in t.children.ToArray()) Collect(child, type, add);
		}
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);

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
				if (value && m_Awoken && m_GameObject != null && m_GameObject.activeInHierarchy && !m_EnableSent) Engine.Enable(this);
				else if (!value && m_EnableSent) Engine.Disable(this);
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
