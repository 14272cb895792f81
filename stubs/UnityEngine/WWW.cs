// Stand-in for UnityEngine.WWW: a GET download with the framework's HttpClient in the background, or a
// file:// URL read at once; a coroutine yielding it resumes once it is done. Failure sets error.
// texture is a blank placeholder (no image decoding). Does not: POST, headers, progress, streaming.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task _task;
		byte[] _bytes = new byte[0];
		string _error;

		public WWW(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					_error = e.Message;
				}
				return;
			}
			_task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await client.GetAsync(url))
					{
						_bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode)
						{
							_error = (int)r.StatusCode + " " + r.ReasonPhrase;
						}
					}
				}
				catch (Exception e)
				{
					_error = e.Message;
				}
			});
		}

		public bool isDone { get { return _task == null || _task.IsCompleted; } }

		public string error { get { return isDone ? _error : null; } }

		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }

		public Texture2D texture { get { return new Texture2D(8, 8); } }
	}
}
