// Stand-in for Unity's WWW: reads file:// URLs and this machine's http://localhost or 127.0.0.1; no other
// host is contacted (error "offline").
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

		private byte[] m_bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					m_bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.Host == "localhost" || uri.Host == "127.0.0.1"))
				{
					HttpResponseMessage response = s_client.GetAsync(uri).GetAwaiter().GetResult();
					m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) { error = (int)response.StatusCode + " " + response.ReasonPhrase; }
				}
				else
				{
					error = "offline";
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1.0f; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		/// <summary>
		/// Ignores the downloaded bytes and returns a new blank texture in this stub, unlike Unity,
		/// which decodes the image data.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }

		public override bool keepWaiting { get { return !isDone; } }

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}

		public void Dispose()
		{
		}
	}
}
