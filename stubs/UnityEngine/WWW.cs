// Stand-in for the Unity engine's WWW: really fetches http(s) URLs (HttpClient) and reads
// file URLs, asynchronously; a coroutine that yields it resumes once it is done. The host's
// redirects point addresses at this machine, as a hosts file would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		static readonly List<Task> s_Pending = new List<Task>();

		string m_Url;
		Task<byte[]> m_Task;

		public WWW(string url)
		{
			m_Url = url;
			string target = Host.Redirect(url);
			if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path = "/" + target.Substring(5).TrimStart('/');
				m_Task = Task.Run(() => File.ReadAllBytes(path));
			}
			else
			{
				m_Task = Fetch(target);
			}
			lock (s_Pending)
			{
				s_Pending.Add(m_Task);
			}
		}

		/// <summary>
		/// Lets downloads in flight finish in real time, up to the milliseconds given, so that a
		/// fast machine's frames do not outrun this machine's own servers.
		/// </summary>
		internal static void AwaitPending(int milliseconds)
		{
			Task[] pending;
			lock (s_Pending)
			{
				s_Pending.RemoveAll(t => t.IsCompleted);
				pending = s_Pending.ToArray();
			}
			try
			{
				Task.WaitAll(pending, milliseconds);
			}
			catch (AggregateException)
			{
				// A failed download is done too; its error is the game's to read.
			}
		}

		static async Task<byte[]> Fetch(string url)
		{
			using (HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false))
			{
				if (!response.IsSuccessStatusCode)
				{
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				}
				return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
		}

		public string url { get { return m_Url; } }

		public bool isDone { get { return m_Task.IsCompleted; } }

		public float progress { get { return isDone ? 1f : 0f; } }

		/// <summary>
		/// Null while loading and after success; the failure's message otherwise.
		/// </summary>
		public string error
		{
			get
			{
				if (!m_Task.IsCompleted || !m_Task.IsFaulted)
				{
					return null;
				}
				Exception e = m_Task.Exception.GetBaseException();
				return e.Message;
			}
		}

		public byte[] bytes
		{
			get { return m_Task.IsCompleted && !m_Task.IsFaulted ? m_Task.Result : new byte[0]; }
		}

		public int size { get { return bytes.Length; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}

		public void Dispose()
		{
		}
	}
}
