// Stand-in for UnityEngine.WWW (Unity engine): reads file:// URLs and loopback http (at once, so runs repeat); any other host fails as with no network.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();
		string m_error;
		byte[] m_bytes;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Fail("Couldn't resolve host: " + url); return; }
			if (uri.IsFile)
			{
				try { m_bytes = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) { Fail("Couldn't open file " + uri.LocalPath + ": " + e.Message); }
			}
			else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				try
				{
					HttpResponseMessage response = s_http.Send(request);
					m_bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { Fail(e.GetBaseException().Message); }
			}
			else Fail("Could not resolve host: " + uri.Host + " (no network)");
		}
		void Fail(string error) { m_error = error; m_bytes = new byte[0]; }

		public string url { get; private set; }
		/// <summary>
		/// Always done with progress 1 here, because the constructor finishes the request before it
		/// returns. Unity's WWW loads asynchronously and reports isDone false until the download
		/// ends.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { byte[] b = bytes; return b == null ? null : Encoding.UTF8.GetString(b); } }
		public Texture2D texture
		{
			get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}
		public void Dispose() { }
	}
}
