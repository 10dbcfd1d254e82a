// The example's start host: a plain stand-in for xsp4, which on Debian's Mono 6.8 stops at start-up
// (TypeLoadException: Mono.Security.Protocol.Tls.PrivateKeySelectionCallback). It serves a folder on one
// address and port through ASP.NET's own ApplicationHost, as xsp4 does.
// Usage: mono Serve.exe ROOT ADDRESS PORT
using System;
using System.IO;
using System.Net;
using System.Text;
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
		Serve host = (Serve)ApplicationHost.CreateApplicationHost(typeof(Serve), "/", root);
		Console.WriteLine("Serving " + root + " at http://" + args[1] + ":" + args[2] + "/");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			MemoryStream body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			byte[] page = Encoding.UTF8.GetBytes(host.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath.TrimStart('/'),
				context.Request.Url.Query.TrimStart('?'), context.Request.ContentType, context.Request.UserAgent, body.ToArray()));
			context.Response.ContentType = "text/html; charset=utf-8";
			context.Response.OutputStream.Write(page, 0, page.Length);
			context.Response.Close();
		}
	}

	/// <summary>Runs one request through ASP.NET and returns the response text.</summary>
	public string Process(string verb, string page, string query, string contentType, string userAgent, byte[] body)
	{
		StringWriter output = new StringWriter();
		HttpRuntime.ProcessRequest(new Worker(verb, page, query, contentType, userAgent, body, output));
		return output.ToString();
	}

	class Worker : SimpleWorkerRequest
	{
		readonly string verb, contentType, userAgent;
		readonly byte[] body;

		public Worker(string verb, string page, string query, string contentType, string userAgent, byte[] body, TextWriter output)
			: base(page, query, output)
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
	}
}
