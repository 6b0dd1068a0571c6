// Stand-in for the game's web services: an HTTP server on 127.0.0.1 answering GET and POST for the paths a run
// supplies (JSON bodies, or bytes given in base64), 404 otherwise; it records every request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace WebServices
{
	public class WebServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, string> answers = new Dictionary<string, string>();

		/// <summary>Every request received: "METHOD /path?query" and, when there is one, a line with the body.</summary>
		public List<string> Requests { get; } = new List<string>();

		public WebServer(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			listener.BeginGetContext(OnRequest, null);
		}

		/// <summary>Answers every later GET or POST of path (without its query string) with body, as application/json
		/// ("base64:..." answers those bytes, e.g. an image).</summary>
		public void Answer(string path, string body) { lock (answers) answers[path] = body; }

		void OnRequest(IAsyncResult ar)
		{
			HttpListenerContext ctx;
			try { ctx = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
			catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd(), answer;
			lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + (body == "" ? "" : "\n" + body));
			lock (answers) answers.TryGetValue(ctx.Request.Url.AbsolutePath, out answer);
			var res = ctx.Response;
			if (answer == null || (ctx.Request.HttpMethod != "GET" && ctx.Request.HttpMethod != "POST")) { res.StatusCode = 404; answer = ""; }
			else res.ContentType = "application/json";
			var bytes = answer.StartsWith("base64:") ? Convert.FromBase64String(answer.Substring(7)) : Encoding.UTF8.GetBytes(answer);
			res.ContentLength64 = bytes.Length;
			res.OutputStream.Write(bytes, 0, bytes.Length);
			res.Close();
		}

		public void Dispose() { listener.Close(); }
	}
}
