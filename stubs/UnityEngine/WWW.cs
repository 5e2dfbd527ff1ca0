// Part of the plain stand-in for the Unity engine: WWW, a real HTTP or file request run in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile string err;
		byte[] data = new byte[0];
		long received, total = -1;
		readonly string url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(() => Run(url, postData, headers));
		}

		async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.Substring(7);
					if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
					data = await File.ReadAllBytesAsync(path, cancel.Token);
					received = total = data.Length;
					return;
				}
				var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var kv in headers)
						if (!request.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(kv.Key);
							request.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
						}
				using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
				total = response.Content.Headers.ContentLength ?? -1;
				var buffer = new MemoryStream();
				using (var stream = await response.Content.ReadAsStreamAsync(cancel.Token))
				{
					var chunk = new byte[16384];
					int n;
					while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0) { buffer.Write(chunk, 0, n); Interlocked.Add(ref received, n); }
				}
				data = buffer.ToArray();
				if ((int)response.StatusCode >= 400) err = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { err = cancel.IsCancellationRequested ? "aborted" : e.Message; }
			finally { done = true; }
		}

		public bool isDone => done;
		public string error => done ? err : null;
		public float progress => done ? 1f : total > 0 ? Math.Min(0.99f, (float)Interlocked.Read(ref received) / total) : 0f;
		public int bytesDownloaded => (int)Interlocked.Read(ref received);
		public byte[] bytes => done ? data : new byte[0];
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		/// <summary>A new texture on every get; an 8x8 one when the bytes are no image.</summary>
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8, TextureFormat.RGBA32, false);
				t.LoadImage(bytes);
				return t;
			}
		}
		/// <summary>The bundle EngineHost registered for this URL, newly loaded on every get; null when none is, as for a file
		/// that is no bundle.</summary>
		public AssetBundle assetBundle => done && err == null ? EngineHost.LoadBundle(url) : null;

		/// <summary>Aborts a running request; isDone is then true and error says "aborted".</summary>
		public void Dispose()
		{
			if (!done) { err = "aborted"; done = true; cancel.Cancel(); }
		}

		const string Reserved = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || Reserved.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			var bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '+') bytes.Add((byte)' ');
				else if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
				else bytes.AddRange(e.GetBytes(s[i].ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
	}
}
