// Part of the plain stand-in for the Unity engine: Transform hierarchy and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
			parentT = t.parentT;
			if (parentT != null) parentT.children[parentT.children.FindIndex(x => ReferenceEquals(x, t))] = this;
			children.AddRange(t.children);
			foreach (var c in children) c.parentT = this;
			t.parentT = null; t.children.Clear();
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentT != null ? parentT.TransformPoint(v) : v;
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentT != null ? parentT.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentT != null ? parentT.TransformPoint(localPosition) : localPosition;
			set => localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => parentT != null ? parentT.rotation * localRotation : localRotation;
			set => localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value;
		}

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string n) => children.Find(c => c.name == n);
		/// <summary>
		/// Only direct children are matched by name here. Unity's Transform.Find also follows a
		/// path such as "a/b" down the hierarchy.
		/// </summary>
		public Transform Find(string n) => FindChild(n);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			for (var a = p; a != null; a = a.parentT) if (a == this) return;
			Vector3 pos = position; Quaternion rot = rotation;
			bool before = m_GameObject.activeInHierarchy;
			Detach();
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (before != m_GameObject.activeInHierarchy) Engine.ActivationChanged(m_GameObject, !before);
		}
		public void SetAsFirstSibling() { var p = parentT; if (p == null) return; Detach(); parentT = p; p.children.Insert(0, this); }
		public void SetAsLastSibling() { var p = parentT; if (p == null) return; Detach(); parentT = p; p.children.Add(this); }
		internal void Detach() { parentT?.children.RemoveAll(x => ReferenceEquals(x, this)); parentT = null; }

		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		public Rect rect
		{
			get
			{
				Vector2 p = parentT is RectTransform prt ? prt.rect.size : Vector2.zero;
				Vector2 size = new Vector2(sizeDelta.x + (anchorMax.x - anchorMin.x) * p.x, sizeDelta.y + (anchorMax.y - anchorMin.y) * p.y);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
