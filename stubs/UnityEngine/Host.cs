// Stand-in for the Unity engine: the player loop the start drives (Host), and the copying Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> all = new List<GameObject>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static bool QuitRequested;
		public static string OpenedURL;
		public static int FrameCount { get { return Time.frameCount; } }

		public static void Reset()
		{
			foreach (GameObject g in all.ToArray()) destroyNow(g);
			all.Clear();
			doomed.Clear();
			prefabs.Clear();
			Resources.loaded.Clear();
			Time.reset();
			Input.reset();
			GUI.reset();
			TouchScreenKeyboard.reset();
			Screen.SetResolution(640, 960, false);
			QuitRequested = false;
			OpenedURL = null;
		}

		// the prefab is kept out of the scene, as a Unity asset is: Resources.Load answers it, Instantiate copies it
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefabs[path] = prefab;
			asset(prefab);
		}
		public static void Tap(float x, float y) { Input.tap(x, y); }
		public static void Back() { Input.back(); }
		public static void PressButton(string label) { GUI.press(label); }
		public static void KeyboardText(string text) { TouchScreenKeyboard.give(text); }

		public static void Frame()
		{
			Input.frame();
			List<MonoBehaviour> bs = behaviours();
			foreach (MonoBehaviour b in bs)
				if (!b.started && b.awoke && run(b))
				{
					b.started = true;
					call(b, "Start", null);
				}
			// FixedUpdate runs exactly once per frame here, while Unity runs it on its fixed time
			// step, zero or more times per frame.
			each(bs, "FixedUpdate");
			each(bs, "Update");
			foreach (MonoBehaviour b in bs)
			{
				if (b.dead) continue;
				foreach (Coroutine c in b.cos.ToArray())
					if (!b.go.activeInHierarchy) { c.done = true; b.cos.Remove(c); }
					else if (ready(c)) step(c);
				foreach (MonoBehaviour.Invoker i in b.invs.ToArray())
				{
					if (i.at > Time.time + 1e-4f || b.dead) continue;
					if (i.rate > 0f) i.at += i.rate;
					else b.invs.Remove(i);
					call(b, i.method, null);
				}
			}
			each(bs, "LateUpdate");
			each(bs, "OnPostRender", b => b.GetComponent<Camera>() != null && b.GetComponent<Camera>().enabled);
			GUI.begin();
			each(bs, "OnGUI");
			GUI.end();
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time + 1e-4f) { doomed.Remove(d); destroyNow(d.Key); }
			Time.tick();
		}

		static bool run(MonoBehaviour b) { return !b.dead && b.enabled && b.go.activeInHierarchy; }
		static void each(List<MonoBehaviour> bs, string m, Func<MonoBehaviour, bool> also = null)
		{
			foreach (MonoBehaviour b in bs)
				if (b.started && run(b) && (also == null || also(b))) call(b, m, null);
		}
		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in all.ToArray())
				foreach (Component c in g.comps) if (c is MonoBehaviour) r.Add((MonoBehaviour)c);
			return r;
		}

		internal static void add(GameObject g) { all.Add(g); }
		// an asset object (prefab, bundle asset): kept out of the scene
		internal static void asset(GameObject g)
		{
			foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) all.Remove(t.gameObject);
		}
		internal static IEnumerable<GameObject> live() { return all.ToArray(); }

		// Awake for a component whose object is (now) active
		internal static void awake(Component c)
		{
			if (c.awoke) return;
			c.awoke = true;
			c.awake();
		}
		internal static void wake(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray()) awake(c);
			foreach (Transform t in g.transform) wake(t.gameObject);
		}

		internal static void destroyLater(Object o, float t) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		internal static void destroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform) destroyNow(t.gameObject);
				foreach (Component c in g.comps.ToArray()) destroyNow(c);
				if (g.transform.parent != null) g.transform.parent.kids.Remove(g.transform);
				all.Remove(g);
				g.dead = true;
				return;
			}
			Component k = o as Component;
			if (k is MonoBehaviour)
			{
				MonoBehaviour b = (MonoBehaviour)k;
				b.StopAllCoroutines();
				b.CancelInvoke();
				if (b.awoke) call(b, "OnDestroy", null);
			}
			if (k != null && k.go != null) k.go.comps.Remove(k);
			o.dead = true;
		}

		internal static Type typeByName(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != typeof(Component).Assembly && !Array.Exists(a.GetReferencedAssemblies(), n => n.Name == "UnityEngine")) continue;
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
				foreach (Type x in ts)
					if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) t = x;
				if (t != null) break;
			}
			if (t != null) types[name] = t;
			return t;
		}

		// as the player does, an exception in a script is reported and the loop goes on
		static void fault(Exception e) { Console.Error.WriteLine(e); }

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo method(Type t, string name, bool witharg)
		{
			string key = t.AssemblyQualifiedName + ":" + name + witharg;
			MethodInfo r;
			if (methods.TryGetValue(key, out r)) return r;
			for (Type b = t; b != null && r == null; b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(ALL | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && (ps.Length == (witharg ? 1 : 0) || (!witharg && ps.Length == 1 && ps[0].IsOptional))) { r = m; break; }
				}
			return methods[key] = r;
		}

		// calls a message method by name; a returned IEnumerator runs as a coroutine
		internal static bool call(Component c, string name, object arg)
		{
			MethodInfo m = method(c.GetType(), name, arg != null) ?? (arg == null ? null : method(c.GetType(), name, false));
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg ?? Type.Missing };
			object r;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e) { fault(e.InnerException); return true; }
			if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			return true;
		}

		static bool ready(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds) return Time.time + 1e-4f >= c.until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value, null included, lets the coroutine resume in the next frame;
			// Unity gives WaitForEndOfFrame and WaitForFixedUpdate their own points in the frame.
			return true;
		}

		// runs a coroutine to its next wait
		internal static void step(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { fault(x); break; }
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object w = e.Current;
				c.wait = w;
				if (w is IEnumerator) { c.stack.Push((IEnumerator)w); continue; }
				if (w is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)w).secs;
				if (w is Coroutine && ((Coroutine)w).done) continue;
				if (w is WWW && ((WWW)w).isDone) continue;
				return;
			}
			c.done = true;
			if (c.owner != null) c.owner.cos.Remove(c);
		}
	}

	// Instantiate: copies of the objects, their components and children, with references into the copied tree mapped
	internal static class Clone
	{
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object copy(Object src)
		{
			if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = src as GameObject ?? (src is Component ? ((Component)src).gameObject : null);
			if (g == null) return src.dup();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject r = tree(g, null, map);
			r.name = g.name + "(Clone)";
			r.transform.localPosition = g.transform.position;
			r.transform.localRotation = g.transform.rotation;
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) fields(p.Key, p.Value, map);
			if (r.activeInHierarchy) Host.wake(r);
			return (Object)map[src];
		}

		static GameObject tree(GameObject g, Transform par, Dictionary<object, object> map)
		{
			GameObject n = new GameObject(g.name, g.transform is RectTransform);
			n.self = g.self;
			n.layer = g.layer;
			map[g] = n;
			Transform s = g.transform, d = n.transform;
			map[s] = d;
			if (par != null) d.SetParent(par, false);
			d.localPosition = s.localPosition;
			d.localRotation = s.localRotation;
			d.localScale = s.localScale;
			if (s is RectTransform)
			{
				RectTransform a = (RectTransform)s, b = (RectTransform)d;
				b.sizeDelta = a.sizeDelta; b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot;
			}
			foreach (Component c in g.comps)
			{
				if (c is Transform || c.dead) continue;
				Component k = (Component)Activator.CreateInstance(c.GetType());
				k.go = n;
				n.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform t in s) tree(t.gameObject, d, map);
			return n;
		}

		static void fields(object s, object d, Dictionary<object, object> map)
		{
			for (Type t = s.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Object)) continue;
				foreach (FieldInfo f in t.GetFields(ALL))
					if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(d, value(f.GetValue(s), map));
			}
		}

		static object value(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(value(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			// A dictionary is copied shallowly, with its keys and values left unmapped, whereas
			// Unity does not serialize dictionaries, so an instantiated copy keeps whatever its
			// own initializer gives.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(value(o, map));
				return n;
			}
			// Any other reference is shared with the source here, whereas Unity gives each copy
			// its own instance of a serializable class.
			return v;
		}
	}
}
