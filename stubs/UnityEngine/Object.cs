// Part of the plain stand-in for the Unity engine: the base of every engine object.
using System;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int m_InstanceID { get; private set; } = Interlocked.Increment(ref nextId);
		internal bool m_Destroyed { get; set; }
		string objName = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName;
		internal virtual void SetName(string value) => objName = value;

		public int GetInstanceID() => m_InstanceID;

		static bool Dead(Object o) => o is null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && m_Destroyed;
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });

		/// <summary>A shallow copy with its own instance id, for objects that are not GameObjects or components.</summary>
		internal Object CloneObject()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceID = Interlocked.Increment(ref nextId);
			copy.m_Destroyed = false;
			return copy;
		}
	}
}
