// The example's start host: a plain stand-in for xsp4, which on Debian's Mono 6.8 stops at start-up
// (TypeLoadException: Mono.Security.Protocol.Tls.PrivateKeySelectionCallback). It serves a folder on one
// address and port through ASP.NET's own ApplicationHost, as xsp4 does: each response goes out as ASP.NET
// writes it, and the host is created again when ASP.NET restarts the application.
// Usage: mono Serve.exe ROOT ADDRESS PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

public class Serve : MarshalByRefObject
{
	public static void Main(string[] args)
	{
		string root = Path.GetFullPath(args[0]);
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://" + args[1] + ":" + args[2] + "/");
		listener.Start();
		Serve host = null;
		Console.WriteLine("Serving " + root + " at http://" + args[1] + ":" + args[2] + "/");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			HttpListenerRequest request = context.Request;
			MemoryStream body = new MemoryStream();
			request.InputStream.CopyTo(body);
			int status = 500;
			string[] headers = new string[0];
			byte[] page = null;
			for (int attempt = 0; page == null; attempt++)
			{
				try
				{
					if (host == null)
						host = (Serve)ApplicationHost.CreateApplicationHost(typeof(Serve), "/", root);
					page = host.Process(request.HttpMethod, request.Url.AbsolutePath.TrimStart('/'), request.Url.Query.TrimStart('?'),
						request.ContentType, request.UserAgent, body.ToArray(), out status, out headers);
				}
				catch (Exception e) when (attempt == 0 && (e is AppDomainUnloadedException || e is System.Runtime.Remoting.RemotingException))
				{
					host = null;
				}
			}
			// The response goes out on a thread of its own, so that a browser that drops or stalls a connection holds up
			// only that connection.
			System.Threading.ThreadPool.QueueUserWorkItem(delegate { Send(context, status, headers, page); });
		}
	}

	/// <summary>Writes a response as ASP.NET wrote it; a browser that went away gets nothing.</summary>
	static void Send(HttpListenerContext context, int status, string[] headers, byte[] page)
	{
		try
		{
			context.Response.StatusCode = status;
			for (int i = 0; i < headers.Length; i += 2)
			{
				if (headers[i] == "Content-Type")
					context.Response.ContentType = headers[i + 1];
				else if (headers[i] != "Content-Length" && headers[i] != "Transfer-Encoding" && headers[i] != "Connection")
					context.Response.AddHeader(headers[i], headers[i + 1]);
			}
			context.Response.KeepAlive = false;
			context.Response.ContentLength64 = page.Length;
			context.Response.OutputStream.Write(page, 0, page.Length);
			context.Response.Close();
		}
		catch (Exception)
		{
			// The browser went away before its answer.
		}
	}

	public override object InitializeLifetimeService() { return null; }

	/// <summary>Runs one request through ASP.NET and returns the response body, its status and its headers (name, value, ...).</summary>
	public byte[] Process(string verb, string page, string query, string contentType, string userAgent, byte[] body, out int status, out string[] headers)
	{
		Worker worker = new Worker(verb, page, query, contentType, userAgent, body);
		HttpRuntime.ProcessRequest(worker);
		worker.Done.WaitOne();
		status = worker.Status;
		headers = worker.Headers.ToArray();
		return worker.Output.ToArray();
	}

	class Worker : SimpleWorkerRequest
	{
		readonly string verb, contentType, userAgent;
		readonly byte[] body;
		public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);
		public readonly MemoryStream Output = new MemoryStream();
		public readonly List<string> Headers = new List<string>();
		public int Status = 200;

		public Worker(string verb, string page, string query, string contentType, string userAgent, byte[] body)
			: base(page, query, TextWriter.Null)
		{
			this.verb = verb;
			this.contentType = contentType;
			this.userAgent = userAgent;
			this.body = body;
		}

		public override string GetHttpVerbName() { return verb; }

		public override string GetKnownRequestHeader(int index)
		{
			if (index == HeaderContentType) return contentType;
			if (index == HeaderContentLength) return body.Length.ToString();
			if (index == HeaderUserAgent) return userAgent;
			return base.GetKnownRequestHeader(index);
		}

		public override byte[] GetPreloadedEntityBody() { return body; }

		public override bool IsEntireEntityBodyIsPreloaded() { return true; }

		public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }

		public override void SendKnownResponseHeader(int index, string value)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			Headers.Add(name);
			Headers.Add(value);
		}

		public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (FileStream file = File.OpenRead(filename))
			{
				file.Position = offset;
				byte[] data = new byte[length < 0 ? file.Length - offset : length];
				file.Read(data, 0, data.Length);
				Output.Write(data, 0, data.Length);
			}
		}

		public override void EndOfRequest() { Done.Set(); }
	}
}
