// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http. A WWW is done once the
// response (or the failure) is in; a coroutine can yield it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task task;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		// With postData a POST, without it a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						if (request.Content != null) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
					}
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e is OperationCanceledException ? "Request aborted" : e.Message;
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return task.IsCompleted; } }

		public string error { get { return isDone ? failure : null; } }

		public byte[] bytes { get { return isDone ? body : new byte[0]; } }

		public string text { get { return isDone ? Encoding.UTF8.GetString(body) : string.Empty; } }

		public override bool keepWaiting { get { return !isDone; } }

		public void Dispose()
		{
			if (!isDone) cancel.Cancel();
		}
	}

	public class WWWForm
	{
		readonly List<string[]> fields = new List<string[]>();
		readonly List<byte[]> values = new List<byte[]>();
		bool multipart;
		readonly string boundary = Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value)
		{
			fields.Add(new[] { fieldName, null, "text/plain; charset=\"utf-8\"" });
			values.Add(Encoding.UTF8.GetBytes(value ?? string.Empty));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			multipart = true;
			fields.Add(new[] { fieldName, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
			values.Add(contents);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream s = new MemoryStream();
				for (int i = 0; i < fields.Count; i++)
				{
					if (multipart)
					{
						string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i][0] + "\"" +
							(fields[i][1] != null ? "; filename=\"" + fields[i][1] + "\"" : "") + "\r\nContent-Type: " + fields[i][2] + "\r\n\r\n";
						Write(s, head);
						s.Write(values[i], 0, values[i].Length);
						Write(s, "\r\n");
					}
					else
					{
						if (i > 0) Write(s, "&");
						Write(s, Uri.EscapeDataString(fields[i][0]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(values[i])));
					}
				}
				if (multipart) Write(s, "--" + boundary + "--\r\n");
				return s.ToArray();
			}
		}

		static void Write(Stream s, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			s.Write(b, 0, b.Length);
		}
	}
}
