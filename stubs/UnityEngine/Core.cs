// Stand-in for the Unity engine: objects, game objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string nm = "";
		internal bool dead;

		public virtual string name { get { return nm; } set { nm = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && dead); }
		public override int GetHashCode() { return id; }

		static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.dead; }
		public static implicit operator bool(Object o) { return alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!alive(a) || !alive(b)) return alive(a) == alive(b) && (!alive(a) || ReferenceEquals(a, b));
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t)
		{
			if (!alive(o)) return;
			if (o is GameObject || o is Component) Host.destroyLater(o, t);
			else o.dead = true;
		}
		/// <summary>
		/// Has an empty body here, so nothing marks the object, unlike Unity, where the object is
		/// kept alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }

		public static Object Instantiate(Object original) { return Clone.copy(original); }

		public static Object[] FindObjectsOfType(Type t)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in Host.live())
			{
				if (!g.activeInHierarchy) continue;
				if (t == typeof(GameObject)) r.Add(g);
				else foreach (Component c in g.comps) if (t.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}

		// a shallow copy for assets (Material, Mesh, Texture ...); components and game objects go through Clone
		internal virtual Object dup()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++lastId;
			o.name = name + "(Clone)";
			return o;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true;
		public int layer;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] types) : this(name, false)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this;
			comps.Add(tr);
			Host.add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool v)
		{
			// Turning an object off here only clears the flag, while Unity would also send
			// OnDisable to the enabled behaviours on it and below it.
			self = v;
			if (v && activeInHierarchy) Host.wake(this);
		}

		public Component AddComponent(Type t)
		{
			// a RectTransform takes the place of the object's Transform, as in Unity
			if (t == typeof(RectTransform))
			{
				if (!(tr is RectTransform)) { Transform o = tr; tr = new RectTransform(); tr.go = this; o.moveTo(tr); comps[comps.IndexOf(o)] = tr; }
				return tr;
			}
			Component c = (Component)Activator.CreateInstance(t);
			c.go = this;
			comps.Add(c);
			if (activeInHierarchy) Host.awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string type)
		{
			Type t = Host.typeByName(type);
			if (t == null) { Debug.LogError("AddComponent: no type " + type); return null; }
			return AddComponent(t);
		}

		public Component GetComponent(Type t)
		{
			foreach (Component c in comps) if (t.IsInstanceOfType(c) && !c.dead) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = Host.typeByName(type); return t == null ? null : GetComponent(t); }
		public Component[] GetComponents(Type t) { List<Component> r = new List<Component>(); collect(t, false, true, r); return r.ToArray(); }
		public T[] GetComponents<T>() { return conv<T>(GetComponents(typeof(T))); }
		public Component GetComponentInParent(Type t)
		{
			for (Transform p = tr; p != null; p = p.parent) { Component c = p.gameObject.activeInHierarchy ? p.gameObject.GetComponent(t) : null; if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component[] GetComponentsInChildren(Type t, bool inactive) { List<Component> r = new List<Component>(); collect(t, true, inactive, r); return r.ToArray(); }
		public T[] GetComponentsInChildren<T>(bool inactive) { return conv<T>(GetComponentsInChildren(typeof(T), inactive)); }
		static T[] conv<T>(Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }
		void collect(Type t, bool deep, bool inactive, List<Component> r)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (t.IsInstanceOfType(c) && !c.dead) r.Add(c);
			if (deep) foreach (Transform ch in tr) ch.gameObject.collect(t, true, inactive, r);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions o) { SendMessage(method, null, o); }
		public void SendMessage(string method, object value, SendMessageOptions o)
		{
			bool got = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.dead) got |= Host.call(c, method, value);
			if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in Host.live())
			{
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && (!path.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoke;
		internal virtual void awake() { }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string m) { go.SendMessage(m); }
		public void SendMessage(string m, object v) { go.SendMessage(m, v); }
		public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
		public void SendMessage(string m, SendMessageOptions o) { go.SendMessage(m, o); }

		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component
	{
		bool on = true;
		/// <summary>
		/// Setting enabled here only stores the flag, unlike Unity, which also calls OnEnable or
		/// OnDisable on the behaviour.
		/// </summary>
		public bool enabled { get { return on; } set { on = value; } }
		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float secs; public WaitForSeconds(float s) { secs = s; } }
	public class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal bool done;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal override void awake() { Host.call(this, "Awake", null); }
		public static void print(object m) { Debug.Log(m); }
		internal List<Coroutine> cos = new List<Coroutine>();
		internal List<Invoker> invs = new List<Invoker>();
		internal class Invoker { public string method; public float at, rate; }


		public Coroutine StartCoroutine(IEnumerator e)
		{
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(e);
			cos.Add(c);
			Host.step(c);
			return c;
		}
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			MethodInfo m = Host.method(GetType(), method, value != null);
			return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new object[] { value }));
		}
		public void StopAllCoroutines() { foreach (Coroutine c in cos.ToArray()) stop(c); }
		void stop(Coroutine c) { c.done = true; cos.Remove(c); }

		public void Invoke(string method, float time) { invs.Add(new Invoker { method = method, at = Time.time + time, rate = -1f }); }
		public void InvokeRepeating(string method, float time, float rate) { invs.Add(new Invoker { method = method, at = Time.time + time, rate = rate }); }
		public void CancelInvoke() { invs.Clear(); }
		public void CancelInvoke(string method) { invs.RemoveAll(i => i.method == method); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform par;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool keepWorld)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = go.activeInHierarchy;
			if (par != null) par.kids.Remove(this);
			par = p;
			if (p != null) p.kids.Add(this);
			if (keepWorld)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(div(ws.x, ps.x), div(ws.y, ps.y), div(ws.z, ps.z));
			}
			// Only a move that makes the object active is acted on. A move under an inactive
			// parent sends nothing here, where Unity would call OnDisable, and no
			// OnTransformParentChanged is sent either.
			if (!wasActive && go.activeInHierarchy) Host.wake(go);
		}
		static float div(float a, float b) { return b == 0f ? a : a / b; }
		internal void moveTo(Transform n)
		{
			n.localPosition = localPosition; n.localRotation = localRotation; n.localScale = localScale;
			n.kids = kids; kids = new List<Transform>();
			foreach (Transform k in n.kids) k.par = n;
			n.par = par;
			if (par != null) par.kids[par.kids.IndexOf(this)] = n;
			par = null;
		}

		public Vector3 position
		{
			get { return par == null ? localPosition : par.TransformPoint(localPosition); }
			set { localPosition = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? localRotation : par.rotation * localRotation; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int i) { return kids[i]; }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string p in path.Split('/'))
			{
				Transform n = null;
				foreach (Transform k in t.kids) if (k.name == p && !k.dead) { n = k; break; }
				if (n == null) return null;
				t = n;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(div(l.x, s.x), div(l.y, s.y), div(l.z, s.z));
		}

		public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The rect here is built from sizeDelta and pivot alone, as when both anchors meet at one
		/// point, while Unity also adds the parent's size where anchorMin and anchorMax differ.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
