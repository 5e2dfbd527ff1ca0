// Part of the plain stand-in for the Unity engine: GameObject and its components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, dontDestroy, asset;
		string goName;

		public GameObject(string name, params Type[] components)
		{
			goName = name;
			Engine.Register(this);
			AddComponent(components.Any(t => t == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
		}
		internal override string GetName() => goName;
		internal override void SetName(string value) => goName = value;

		public Transform transform => comps.Count > 0 ? (Transform)comps[0] : null;
		public GameObject gameObject => this;
		/// <summary>
		/// No range check is made here. Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => active;
		internal bool activeInHierarchy => active && !asset && !m_Destroyed && (transform?.parent == null || transform.parent.m_GameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
			if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType) && !(transform is RectTransform)) AddComponent(typeof(RectTransform));
			if (typeof(Transform).IsAssignableFrom(componentType) && transform != null)
			{
				if (componentType != typeof(RectTransform) || transform is RectTransform) return transform;
				// As in Unity, the RectTransform replaces the Transform, and the old one counts as destroyed.
				var rt = new RectTransform();
				rt.m_GameObject = this;
				rt.CopyFrom(transform);
				transform.m_Destroyed = true;
				comps[0] = rt;
				return rt;
			}
			var c = Engine.Create(componentType);
			c.m_GameObject = this;
			comps.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		internal Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			bool found = false;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour && Engine.Call(c, methodName)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A name is matched whole here, so a name containing '/' finds nothing. Unity reads such a
		/// name as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => !g.m_Destroyed && g.name == name && g.activeInHierarchy);
	}
}
