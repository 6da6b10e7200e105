// Stand-in for Unity 4's UnityEngine.WWW (and WWWForm): real HTTP with HttpClient in the background; env GAME_SERVER points every request's scheme/host/port at a local server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		// Requests in flight; the Engine waits for them at the start of a frame so runs are repeatable.
		internal static readonly List<WWW> s_pending = new List<WWW>();

		readonly Task m_task;
		volatile bool m_done;
		string m_error;
		byte[] m_bytes = new byte[0];
		Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
		Texture2D m_texture;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, (Hashtable)null) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headersTable) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, ToTable(headers)) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			string target = Rewrite(url);
			lock (s_pending) s_pending.Add(this);
			m_task = Task.Run(() => Send(target, postData, headers));
		}

		static Hashtable ToTable(Dictionary<string, string> d)
		{
			Hashtable h = new Hashtable();
			if (d != null) foreach (KeyValuePair<string, string> p in d) h[p.Key] = p.Value;
			return h;
		}

		// GAME_SERVER (e.g. http://127.0.0.1:5984) replaces scheme, host and port; path and query stay.
		internal static string Rewrite(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) return url;
			Uri u, s;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u) || !Uri.TryCreate(server, UriKind.Absolute, out s)) return url;
			UriBuilder b = new UriBuilder(u) { Scheme = s.Scheme, Host = s.Host, Port = s.Port };
			return b.Uri.AbsoluteUri;
		}

		async Task Send(string target, byte[] postData, Hashtable headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? System.Net.Http.HttpMethod.Post : System.Net.Http.HttpMethod.Get, target);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (DictionaryEntry e in headers)
					{
						string k = e.Key.ToString(), v = e.Value != null ? e.Value.ToString() : "";
						if (req.Content != null && k.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							req.Content.Headers.Remove(k);
							req.Content.Headers.TryAddWithoutValidation(k, v);
						}
						else req.Headers.TryAddWithoutValidation(k, v);
					}
				}
				using (HttpResponseMessage resp = await s_client.SendAsync(req).ConfigureAwait(false))
				{
					m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> p in resp.Headers) h[p.Key.ToUpperInvariant()] = string.Join(", ", p.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> p in resp.Content.Headers) h[p.Key.ToUpperInvariant()] = string.Join(", ", p.Value);
					m_responseHeaders = h;
					if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				m_error = e is TaskCanceledException ? "Timed out" : inner.Message;
				if (string.IsNullOrEmpty(m_error)) m_error = "Request failed";
			}
			finally
			{
				m_done = true;
				lock (s_pending) s_pending.Remove(this);
			}
		}

		// Blocks until every request in flight has finished (each has a short timeout).
		internal static void WaitAll()
		{
			Task[] tasks;
			lock (s_pending) { tasks = new Task[s_pending.Count]; for (int i = 0; i < tasks.Length; i++) tasks[i] = s_pending[i].m_task; }
			foreach (Task t in tasks) { if (t == null) continue; try { t.Wait(); } catch (Exception) { } }
		}

		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress is only ever 0 or 1 here, while Unity reports fractional progress as the
		/// download proceeds.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public float uploadProgress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public int bytesDownloaded { get { return m_done ? m_bytes.Length : 0; } }
		public int size { get { return bytesDownloaded; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_responseHeaders; } }

		// The image's size is read from the download; its pixels stay blank.
		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					if (m_done) m_texture.LoadImage(m_bytes);
				}
				return m_texture;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (m_done && tex != null) tex.LoadImage(m_bytes); }

		/// <summary>
		/// Dispose does nothing in this stub and the request runs on to completion, unlike Unity,
		/// where Dispose aborts a request still in flight and frees its resources.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Version and crc are ignored and nothing is cached, so every call starts a fresh
		/// download, unlike Unity, which keeps asset bundles in a cache keyed by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		internal Hashtable headersTable { get { Hashtable h = new Hashtable(); h["Content-Type"] = "application/x-www-form-urlencoded"; return h; } }
	}
}
