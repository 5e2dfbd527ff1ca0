// Part of the plain stand-in for the Unity engine: the Java bridge, which has no Android device or JVM here and fails as a missing device would.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal static Exception NoDevice(string what) => new Exception("No Android device: no Java VM is attached, so " + what + " cannot be reached.");
		internal AndroidJavaObject() { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => throw NoDevice("method " + methodName);
		public FieldType GetStatic<FieldType>(string fieldName) => throw NoDevice("field " + fieldName);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) => throw NoDevice("class " + className);
	}
}
