// Stand-in for the Unity engine: WWW and WWWForm over HttpClient, file:// reads; hosts ending in ".example" go to ZENSATRA_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] data) { files.Add(new KeyValuePair<string, byte[]>(name, data)); }
		// as Unity: urlencoded unless binary data was added, then multipart
		internal HttpContent content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (KeyValuePair<string, byte[]> f in files)
			{
				ByteArrayContent b = new ByteArrayContent(f.Value);
				b.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
				m.Add(b, f.Key, "file.dat");
			}
			return m;
		}
		public byte[] data { get { return content().ReadAsByteArrayAsync().Result; } }
	}

	public class WWW : YieldInstruction, IDisposable
	{
		/// <summary>
		/// Redirects are not followed here, so a 3xx reply ends with its status in error, while
		/// Unity's WWW follows redirects.
		/// </summary>
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };
		readonly string link;
		Task job;
		byte[] got;
		string err;
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) { link = url; start(HttpMethod.Get, null); }
		public WWW(string url, WWWForm form) { link = url; start(HttpMethod.Post, form.content()); }
		public WWW(string url, byte[] post)
		{
			link = url;
			// as Unity, raw post data goes with a form's Content-Type
			ByteArrayContent b = new ByteArrayContent(post);
			b.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			start(HttpMethod.Post, b);
		}

		public bool isDone { get { return job.IsCompleted; } }
		public string error { get { wait(); return err; } }
		public byte[] bytes { get { wait(); return got ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(8, 8); tex.LoadImage(bytes); }
				return tex;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		// the stand-in's bundles: an image becomes a banner object (RectTransform + UI.Image) as the bundle's main asset
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle != null || err != null) return bundle;
				int w, h;
				if (!Image.size(bytes, out w, out h)) return null;
				GameObject g = new GameObject("banner", true);
				Host.asset(g);
				UI.Image i = g.AddComponent<UI.Image>();
				Texture2D t = texture;
				i.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
				bundle = new AssetBundle { name = "banner", mainAsset = g };
				return bundle;
			}
		}
		/// <summary>
		/// This body is empty, so a running request goes on to its end, while Unity's Dispose
		/// aborts the download and frees it.
		/// </summary>
		public void Dispose() { }

		void wait() { try { job.Wait(); } catch (AggregateException) { } }

		void start(HttpMethod method, HttpContent body)
		{
			Uri u;
			if (!Uri.TryCreate(link, UriKind.Absolute, out u)) { err = "Malformed URL"; job = Task.CompletedTask; return; }
			if (u.IsFile)
			{
				job = Task.Run(() =>
				{
					try { got = File.ReadAllBytes(u.LocalPath); }
					catch (Exception e) { err = "Couldn't open file " + u.LocalPath + ": " + e.Message; }
				});
				return;
			}
			HttpRequestMessage req = new HttpRequestMessage(method, u) { Content = body };
			if (u.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase))
			{
				string b = Environment.GetEnvironmentVariable("ZENSATRA_SERVER");
				if (string.IsNullOrEmpty(b)) { err = "Cannot resolve destination host " + u.Host + " (ZENSATRA_SERVER not set)"; job = Task.CompletedTask; return; }
				req.RequestUri = new Uri(b.TrimEnd('/') + u.PathAndQuery);
				req.Headers.Add("X-Example-Host", u.Host);
			}
			job = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await client.SendAsync(req))
					{
						got = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { err = e is TaskCanceledException ? "Request timeout" : e.Message; }
			});
		}
	}
}
