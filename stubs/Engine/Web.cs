// Stand-in for the Unity engine (UnityEngine, UnityEngine.Networking): WWW and UnityWebRequest as real HTTP GETs.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;
using System.Web;

namespace UnityEngine
{
	/// <summary>
	/// One synchronous GET (10 s timeout). An address without a scheme is http. When WEB_SERVER is set the request
	/// goes to that address instead, keeping its path and query. With PHONE_NETWORK=none nothing goes out.
	/// </summary>
	internal static class Web
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

		internal sealed class Reply
		{
			internal byte[] body = new byte[0];
			internal string error;
			internal bool networkError;
		}

		internal static Reply Get(string url)
		{
			var reply = new Reply();
			if (Application.Offline)
			{
				reply.error = "Cannot resolve destination host";
				reply.networkError = true;
				return reply;
			}
			try
			{
				Uri uri = new Uri(WithScheme(url));
				string server = Environment.GetEnvironmentVariable("WEB_SERVER");
				if (!string.IsNullOrEmpty(server)) uri = new Uri(WithScheme(server).TrimEnd('/') + uri.PathAndQuery);
				using (var request = new HttpRequestMessage(HttpMethod.Get, uri))
				using (HttpResponseMessage response = client.Send(request))
				{
					reply.body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if ((int)response.StatusCode >= 400) reply.error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (HttpRequestException e)
			{
				reply.networkError = true;
				reply.error = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host"
					: e.HttpRequestError == HttpRequestError.ConnectionError ? "Cannot connect to destination host"
					: e.Message;
			}
			catch (TaskCanceledException)
			{
				reply.networkError = true;
				reply.error = "Request timeout";
			}
			catch (Exception e)
			{
				reply.networkError = true;
				reply.error = e.Message;
			}
			return reply;
		}

		static string WithScheme(string url)
		{
			return url.Contains("://") ? url : "http://" + url;
		}

		/// <summary>UTF-8 without a byte order mark.</summary>
		internal static string Decode(byte[] data)
		{
			if (data == null) return string.Empty;
			int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, skip, data.Length - skip);
		}
	}

	/// <summary>The request is made when constructed, so it is already done when a coroutine first looks.</summary>
	public class WWW : CustomYieldInstruction
	{
		readonly byte[] data;

		public WWW(string url)
		{
			Web.Reply reply = Web.Get(url);
			data = reply.body;
			error = reply.error;
			isDone = true;
		}

		public bool isDone { get; private set; }

		/// <summary>Null on success; the failure, or "404 Not Found" and the like for an HTTP error.</summary>
		public string error { get; private set; }

		public string text
		{
			get { return Web.Decode(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		/// <summary>A new texture of the downloaded picture's size (2x2 when it is not a picture).</summary>
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(data);
				return tex;
			}
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		/// <summary>Form-style escaping: UTF-8, a space becomes '+'.</summary>
		public static string EscapeURL(string s)
		{
			return HttpUtility.UrlEncode(s, Encoding.UTF8);
		}
	}
}

namespace UnityEngine.Networking
{
	/// <summary>A GET made when SendWebRequest is called; yield the operation it returns.</summary>
	public class UnityWebRequest : IDisposable
	{
		public UnityWebRequest(string url)
		{
			this.url = url;
		}

		public string url { get; set; }

		public bool isDone { get; private set; }

		/// <summary>True when no answer came (unknown host, refused, timeout, no network); not for HTTP errors.</summary>
		public bool isNetworkError { get; private set; }

		public string error { get; private set; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			Web.Reply reply = Web.Get(url);
			isNetworkError = reply.networkError;
			error = reply.error;
			isDone = true;
			return new UnityWebRequestAsyncOperation(this);
		}

		/// <summary>The answer is read whole in SendWebRequest, so there is nothing left to release.</summary>
		public void Dispose()
		{
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
			isDone = true;
		}

		public UnityWebRequest webRequest { get; private set; }
	}
}
