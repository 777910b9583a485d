// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through System.Net.Http, run in the
// background and polled (isDone) or yielded from a coroutine. LoadFromCacheOrDownload gives a blank
// AssetBundle named after the URL's file, without touching the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	/// <summary>
	/// Form fields are URL-encoded into a POST body, or else a GET is sent. Either request goes out
	/// on one shared HttpClient, and bytes, text and error stay null until that task ends.
	/// </summary>
	public class WWWForm
	{
		readonly List<string> pairs = new List<string>();
		public void AddField(string fieldName, string value) => pairs.Add(HttpUtility.UrlEncode(fieldName) + "=" + HttpUtility.UrlEncode(value));
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", pairs));
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] body;
		string err;
		long received, total;
		AssetBundle bundle;

		public WWW(string url) : this(url, (WWWForm)null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Fetch(form == null ? new HttpRequestMessage(HttpMethod.Get, url)
				: new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } } });
		}

		WWW(string url, AssetBundle bundle) { this.url = url; this.bundle = bundle; task = Task.CompletedTask; body = new byte[0]; }

		async Task Fetch(HttpRequestMessage req)
		{
			try
			{
				using var res = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
				total = res.Content.Headers.ContentLength ?? 0;
				var ms = new MemoryStream();
				var s = await res.Content.ReadAsStreamAsync().ConfigureAwait(false);
				var buf = new byte[16384];
				for (int n; (n = await s.ReadAsync(buf, 0, buf.Length).ConfigureAwait(false)) > 0; received = ms.Length) ms.Write(buf, 0, n);
				if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
				body = ms.ToArray();
			}
			catch (Exception e) { err = e.Message; }
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public float progress => isDone ? 1 : total > 0 ? (float)received / total : 0;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? err : null;
		public byte[] bytes => isDone ? body : null;
		public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
		public AssetBundle assetBundle => bundle;

		// a blank texture with the size that the downloaded PNG's header gives (8x8 when it is no PNG)
		public Texture2D texture
		{
			get
			{
				var b = bytes;
				bool png = b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(BE(b, 16), BE(b, 20)) : new Texture2D(8, 8);
			}
		}
		static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

		/// <summary>
		/// The version argument is ignored here, while Unity uses it to decide whether a cached
		/// bundle can be reused.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) =>
			new WWW(url, new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url) });

		public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
		public static string EscapeURL(string s, Encoding e) => HttpUtility.UrlEncode(s, e);
	}
}
