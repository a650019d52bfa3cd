// Stand-in for Unity's UnityEngine.Networking web requests: real file:// and http(s):// transfers off the main thread (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Runs each GET on a worker thread but reports the result only on a later engine frame, and
	/// never in the frame that sent it. A frame with a transfer still running waits up to 17 ms for
	/// it. Only file, http and https addresses are fetched, with no request headers and no upload,
	/// unlike Unity. Dispose frees nothing.
	/// </summary>
	public class DownloadHandler : IDisposable
	{
		byte[] bytes;

		public bool isDone { get; internal set; }

		public byte[] data
		{
			get { return bytes; }
		}

		public string text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}

		internal virtual void Receive(Stream body)
		{
			var mem = new MemoryStream();
			body.CopyTo(mem);
			bytes = mem.ToArray();
		}

		public void Dispose()
		{
		}
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public sealed class DownloadHandlerFile : DownloadHandler
	{
		readonly string path;

		public DownloadHandlerFile(string path)
		{
			this.path = path;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.Create(path).Dispose();
		}

		internal override void Receive(Stream body)
		{
			using (FileStream f = File.Create(path))
			{
				body.CopyTo(f);
			}
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
		static List<UnityWebRequest> pending = new List<UnityWebRequest>();
		Task<Tuple<long, string>> transfer;
		int sentFrame;
		UnityWebRequestAsyncOperation operation;

		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public bool isDone { get; private set; }

		public UnityWebRequest(string url)
		{
			this.url = url;
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () => pending = new List<UnityWebRequest>();
			EngineHooks.Frame += () =>
			{
				foreach (UnityWebRequest r in pending.ToArray())
				{
					// A frame lasts at least its real 1/60 s while a transfer runs, so game time does not outrun it.
					Task.WhenAny(r.transfer, Task.Delay(17)).Wait();
					if (r.transfer.IsCompleted && Time.frameCount > r.sentFrame)
					{
						pending.Remove(r);
						r.Finish();
					}
				}
			};
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			operation = new UnityWebRequestAsyncOperation { webRequest = this };
			sentFrame = Time.frameCount;
			string address = url;
			DownloadHandler handler = downloadHandler;
			transfer = Task.Run(() => Transfer(address, handler));
			pending.Add(this);
			return operation;
		}

		// Runs on a worker thread; answers (response code, HTTP status line or null), or throws on a network failure.
		static async Task<Tuple<long, string>> Transfer(string address, DownloadHandler handler)
		{
			var uri = new Uri(address);
			if (uri.IsFile)
			{
				using (FileStream f = File.OpenRead(uri.LocalPath))
				{
					if (handler != null)
					{
						handler.Receive(f);
					}
				}
				return Tuple.Create(200L, (string)null);
			}
			if (uri.Scheme != "http" && uri.Scheme != "https")
			{
				throw new NotSupportedException("Unsupported protocol");
			}
			using (HttpResponseMessage res = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
			{
				if (handler != null)
				{
					handler.Receive(await res.Content.ReadAsStreamAsync());
				}
				long code = (long)res.StatusCode;
				return Tuple.Create(code, code >= 400 ? "HTTP/" + res.Version.ToString(2) + " " + code + " " + res.ReasonPhrase : null);
			}
		}

		void Finish()
		{
			if (transfer.IsFaulted)
			{
				Exception e = transfer.Exception.GetBaseException();
				isNetworkError = true;
				error = "Cannot connect to destination host: " + e.Message;
			}
			else
			{
				responseCode = transfer.Result.Item1;
				error = transfer.Result.Item2;
				isHttpError = error != null;
			}
			if (downloadHandler != null)
			{
				downloadHandler.isDone = true;
			}
			isDone = true;
			operation.Complete();
		}

		public void Dispose()
		{
		}
	}
}
