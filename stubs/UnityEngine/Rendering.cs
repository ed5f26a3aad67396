// Stand-in for the Unity engine: meshes, materials, shaders, textures, cameras and renderers. They keep the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		static List<string> ids = new List<string>();
		public int renderQueue = 2000;
		/// <summary>
		/// Any name gives a shader here, made once and then kept, while Unity's Shader.Find returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!known.TryGetValue(name, out s)) known[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name)
		{
			int i = ids.IndexOf(name);
			if (i < 0) { ids.Add(name); i = ids.Count - 1; }
			return i;
		}
		internal static string nameOf(int id) { return id >= 0 && id < ids.Count ? ids[id] : "#" + id; }
	}

	public class Material : Object
	{
		Shader sh;
		int queue = -1;
		Dictionary<string, object> props = new Dictionary<string, object>();
		internal Renderer owner;

		public Material(Shader shader) { sh = shader; name = shader == null ? "" : shader.name; }
		public Material(Material m) { props = new Dictionary<string, object>(m.props); sh = m.sh; queue = m.queue; name = m.name; }
		public Shader shader { get { return sh; } set { sh = value; } }
		public int renderQueue { get { return queue >= 0 ? queue : sh == null ? 2000 : sh.renderQueue; } set { queue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return get("_MainTex_ST.o", Vector2.zero); } set { props["_MainTex_ST.o"] = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T get<T>(string k, T d) { object o; return props.TryGetValue(k, out o) && o is T ? (T)o : d; }
		public void SetColor(string k, Color c) { props[k] = c; }
		public void SetColor(int k, Color c) { SetColor(Shader.nameOf(k), c); }
		public Color GetColor(string k) { return get(k, Color.white); }
		public Color GetColor(int k) { return GetColor(Shader.nameOf(k)); }
		public void SetFloat(string k, float f) { props[k] = f; }
		public void SetFloat(int k, float f) { SetFloat(Shader.nameOf(k), f); }
		public void SetVector(string k, Vector4 v) { props[k] = v; }
		public void SetTexture(string k, Texture t) { props[k] = t; }
		public void SetTexture(int k, Texture t) { SetTexture(Shader.nameOf(k), t); }
		public Texture GetTexture(string k) { return get<Texture>(k, null); }
		public Texture GetTexture(int k) { return GetTexture(Shader.nameOf(k)); }
		internal override Object dup() { Material m = new Material(this); m.name = name + "(Clone)"; return m; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		protected int w = 64, h = 64;
		public int width { get { return w; } }
		public int height { get { return h; } }
		public FilterMode filterMode;
	}

	// keeps its pixels (nothing is drawn); images loaded keep their size from the PNG / JPEG header, their pixels stay blank
	public class Texture2D : Texture
	{
		Color[] px;
		public Texture2D(int width, int height) { resize(width, height); }
		void resize(int width, int height) { w = width; h = height; px = new Color[w * h]; }
		/// <summary>
		/// The mip argument is ignored and every block goes into the one pixel array, while Unity
		/// writes the block into the given mip level.
		/// </summary>
		public void SetPixels(int x, int y, int bw, int bh, Color[] c, int mip)
		{
			for (int j = 0; j < bh; j++)
				for (int i = 0; i < bw; i++)
					if (x + i < w && y + j < h) px[(y + j) * w + x + i] = c[j * bw + i];
		}
		/// <summary>
		/// This body is empty, while Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public bool LoadImage(byte[] data)
		{
			int x, y;
			if (!Image.size(data, out x, out y)) return false;
			resize(x, y);
			return true;
		}
		public byte[] EncodeToPNG() { return Image.png(w, h, px); }
		internal override Object dup() { Texture2D t = (Texture2D)base.dup(); t.px = (Color[])px.Clone(); return t; }
	}

	// PNG / JPEG sizes, and a plain PNG writer (RGBA, no filtering)
	internal static class Image
	{
		internal static bool size(byte[] d, out int x, out int y)
		{
			x = y = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				x = be(d, 16); y = be(d, 20);
				return true;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				for (int i = 2; i + 9 < d.Length;)
				{
					if (d[i] != 0xFF) return false;
					int m = d[i + 1], len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						y = (d[i + 5] << 8) | d[i + 6]; x = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
		static int be(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

		internal static byte[] png(int w, int h, Color[] px)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--)	// PNG rows run top-down, texture rows bottom-up
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						Color c = px[y * w + x];
						foreach (float f in new[] { c.r, c.g, c.b, c.a }) z.WriteByte((byte)Mathf.Clamp(f * 255f + 0.5f, 0f, 255f));
					}
				}
			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 }, 0, 8);
			chunk(o, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
			chunk(o, "IDAT", raw.ToArray());
			chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void chunk(Stream o, string type, byte[] d)
		{
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			o.Write(new byte[] { (byte)(d.Length >> 24), (byte)(d.Length >> 16), (byte)(d.Length >> 8), (byte)d.Length }, 0, 4);
			o.Write(t, 0, 4);
			o.Write(d, 0, d.Length);
			uint c = 0xFFFFFFFF;
			foreach (byte[] part in new[] { t, d })
				foreach (byte b in part)
				{
					c ^= b;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
			c ^= 0xFFFFFFFF;
			o.Write(new byte[] { (byte)(c >> 24), (byte)(c >> 16), (byte)(c >> 8), (byte)c }, 0, 4);
		}
	}

	// as in Unity, the arrays are copied in and out
	public class Mesh : Object
	{
		Vector3[] vs = new Vector3[0], ns = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uvs2 = new Vector2[0];
		Color[] cs = new Color[0];
		int[] ts = new int[0];
		static T[] cp<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return cp(vs); } set { vs = cp(value); } }
		public Vector3[] normals { get { return cp(ns); } set { ns = cp(value); } }
		public Vector2[] uv { get { return cp(uvs); } set { uvs = cp(value); } }
		public Vector2[] uv2 { get { return cp(uvs2); } set { uvs2 = cp(value); } }
		public Color[] colors { get { return cp(cs); } set { cs = cp(value); } }
		public int[] triangles { get { return cp(ts); } set { ts = cp(value); } }
		public Bounds bounds;
		internal MeshFilter owner;
		public void Clear() { vs = new Vector3[0]; ns = new Vector3[0]; uvs = new Vector2[0]; uvs2 = new Vector2[0]; cs = new Color[0]; ts = new int[0]; }
		public void RecalculateBounds()
		{
			if (vs.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = vs[0], hi = vs[0];
			foreach (Vector3 v in vs)
				for (int i = 0; i < 3; i++) { lo[i] = Math.Min(lo[i], v[i]); hi[i] = Math.Max(hi[i], v[i]); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vs.Length];
			for (int i = 0; i + 2 < ts.Length; i += 3)
			{
				int a = ts[i], b = ts[i + 1], c = ts[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 f = Vector3.Cross(vs[b] - vs[a], vs[c] - vs[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			ns = n;
		}
		// arrays are never changed in place, so a copy may share them
		internal override Object dup() { Mesh m = (Mesh)base.dup(); m.owner = null; return m; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		// as in Unity, reading .mesh gives this filter its own copy of a shared mesh
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh { owner = this };
				else if (sharedMesh.owner != this) { sharedMesh = (Mesh)sharedMesh.dup(); sharedMesh.owner = this; }
				return sharedMesh;
			}
			set { sharedMesh = value; if (value != null) value.owner = this; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// as in Unity, reading .material gives this renderer its own copy of a shared material
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial.owner != this)
				{
					Material m = (Material)sharedMaterial.dup();
					m.name = sharedMaterial.name + " (Instance)";
					m.owner = this;
					sharedMaterial = m;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		float asp = -1f;
		public float aspect { get { return asp > 0f ? asp : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } set { asp = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		// screen pixels to world, for the orthographic cameras the game uses (perspective: at the near plane)
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float hy = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = ((p.x - r.x) / r.width * 2f - 1f) * hy * aspect, ny = ((p.y - r.y) / r.height * 2f - 1f) * hy;
			return transform.TransformPoint(new Vector3(nx / transform.lossyScale.x, ny / transform.lossyScale.y, p.z / transform.lossyScale.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Rect r = pixelRect;
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hy = orthographic ? orthographicSize : l.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(r.x + (l.x / (hy * aspect) + 1f) * 0.5f * r.width, r.y + (l.y / hy + 1f) * 0.5f * r.height, l.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 s = WorldToScreenPoint(w);
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return ScreenToWorldPoint(new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z));
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 a = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(a, orthographic ? transform.forward : (a - transform.position).normalized);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }

	// ray tests against box colliders (the only kind the game could hit)
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		/// <summary>
		/// With no mask given, the mask is -1, so every layer is tested, Ignore Raycast included,
		/// while Unity's default mask leaves that layer out.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float dist) { return Raycast(ray, out hit, dist, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float dist, int mask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (GameObject g in Host.live())
			{
				if (!g.activeInHierarchy || (mask & (1 << g.layer)) == 0) continue;
				BoxCollider b = g.GetComponent<BoxCollider>();
				if (b == null || !b.enabled) continue;
				Transform t = b.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
				Vector3 lo = b.center - b.size * 0.5f, hi = b.center + b.size * 0.5f;
				// A ray that starts inside a box keeps t0 at 0, so it hits at its own origin with
				// distance 0, while Unity's raycasts do not detect a collider that holds the ray's
				// origin.
				float t0 = 0f, t1 = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float a = (lo[i] - o[i]) / d[i], c = (hi[i] - o[i]) / d[i];
					t0 = Math.Max(t0, Math.Min(a, c)); t1 = Math.Min(t1, Math.Max(a, c));
					miss = t0 > t1;
				}
				if (miss) continue;
				Vector3 p = t.TransformPoint(o + d * t0);
				float dd = (p - ray.origin).magnitude;
				// Only point, distance and collider are set, so the hit normal stays zero, while
				// Unity gives the normal of the surface hit.
				if (dd <= dist && dd < hit.distance) hit = new RaycastHit { point = p, distance = dd, collider = b };
			}
			return hit.collider != null;
		}
	}
}
