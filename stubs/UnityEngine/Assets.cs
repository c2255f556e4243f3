// Stand-in for Unity (UnityEngine): TextAsset, Resources, AssetBundle, WWW and Caching over files, registered prefabs and HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
		{
		}

		public TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public string text { get { return WWW.Decode(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A file under AppContext.BaseDirectory/Resources (any extension) is a TextAsset; else the registered prefab.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				if (Directory.Exists(dir))
				{
					foreach (string f in Directory.GetFiles(dir))
					{
						if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta"))
						{
							TextAsset t = new TextAsset(File.ReadAllBytes(f));
							t.name = Path.GetFileName(path);
							return t;
						}
					}
				}
			}
			GameObject p;
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && Engine.prefabs.TryGetValue(path, out p) && p != null) return p;
			return null;
		}
	}

	// The bytes are UTF-8 text naming, one a line, the scenes the bundle holds.
	public class AssetBundle : Object
	{
		internal List<string> scenes = new List<string>();

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			AssetBundle b = new AssetBundle();
			foreach (string line in WWW.Decode(binary).Split('\n'))
			{
				if (line.Trim().Length > 0) b.scenes.Add(line.Trim());
			}
			Engine.bundles.Add(b);
			return b;
		}

		/// <summary>
		/// unloadAllLoadedObjects is ignored; with true, Unity also destroys the objects that were
		/// loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			Engine.bundles.Remove(this);
			destroyed = true;
		}
	}

	// Fetches at once when created; a coroutine that yields it resumes on the next frame.
	public class WWW
	{
		static HttpClient http;
		byte[] data;
		AssetBundle bundle;

		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get { return Decode(data); } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		/// <summary>
		/// The constructor has already finished the fetch, so these are fixed; in Unity they change
		/// while a download runs.
		/// </summary>
		public float progress { get { return 1; } }
		public bool isDone { get { return true; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null) bundle = AssetBundle.CreateFromMemoryImmediate(data);
				return bundle;
			}
		}

		public WWW(string url)
		{
			this.url = url;
			try
			{
				Fetch();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			if (error != null) data = null;
		}

		WWW(string url, byte[] cached)
		{
			this.url = url;
			data = cached;
		}

		// Once fetched without error, url + version stays cached until Caching.CleanCache.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			byte[] d;
			if (Caching.store.TryGetValue(Caching.Key(url, version), out d)) return new WWW(url, d);
			WWW w = new WWW(url);
			if (w.error == null) Caching.store[Caching.Key(url, version)] = w.data;
			return w;
		}

		// file:// reads the file; http(s) reads WWW_ROOT/host/path when WWW_ROOT names a folder
		// (a folder's index.html for a path ending in /), else does a real GET.
		void Fetch()
		{
			if (url == null)
			{
				error = "URL is null";
				return;
			}
			if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring(7));
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
				return;
			}
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				error = "Unsupported URL";
				return;
			}
			string root = Environment.GetEnvironmentVariable("WWW_ROOT");
			if (!string.IsNullOrEmpty(root) && Directory.Exists(root))
			{
				string path = Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
				if (Directory.Exists(path)) path = Path.Combine(path, "index.html");
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else error = "404 Not Found";
				return;
			}
			if (http == null) http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
			using (HttpResponseMessage r = http.GetAsync(uri).GetAwaiter().GetResult())
			{
				if (r.IsSuccessStatusCode) data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				else error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
		}

		internal static string Decode(byte[] b)
		{
			if (b == null) return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
	}

	public static class Caching
	{
		/// <summary>
		/// Kept in memory and cleared on Host.Reset, unlike Unity's cache, which stays on disk
		/// between runs.
		/// </summary>
		internal static Dictionary<string, byte[]> store = new Dictionary<string, byte[]>();

		internal static string Key(string url, int version)
		{
			return version + " " + url;
		}

		public static bool IsVersionCached(string url, int version)
		{
			return store.ContainsKey(Key(url, version));
		}

		public static bool CleanCache()
		{
			store.Clear();
			return true;
		}
	}
}
