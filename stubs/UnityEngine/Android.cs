// Stand-in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass). There is no Java VM here: the objects keep the calls made on them and answer default values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;
		public readonly List<string> calls = new List<string>();
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string method, params object[] args) { calls.Add(method); }
		public T CallStatic<T>(string method, params object[] args) { calls.Add(method); return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
