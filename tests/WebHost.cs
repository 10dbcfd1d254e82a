using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

// Requests run one at a time: the host is created once, and Mono's first requests (browser
// capabilities, for one) are not safe to run at the same time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>
	/// An in-process ASP.NET host over a copy of the tests' web folder: real page lifecycles,
	/// postbacks and callbacks, with GET and form POST.
	/// </summary>
	public class WebHost : MarshalByRefObject
	{
		static WebHost instance;

		/// <summary>The one host, shared by all tests.</summary>
		public static WebHost Instance
		{
			get
			{
				if (instance == null)
				{
					string bin = AppDomain.CurrentDomain.BaseDirectory;
					string dir = Path.Combine(Path.GetTempPath(), "gridweb-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(Path.Combine(dir, "bin"));
					foreach (string f in Directory.GetFiles(Path.Combine(bin, "web")))
						File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
					foreach (string f in Directory.GetFiles(bin, "*.dll"))
						File.Copy(f, Path.Combine(dir, "bin", Path.GetFileName(f)));
					instance = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", dir);
				}
				return instance;
			}
		}

		/// <summary>The browser the requests come from.</summary>
		public const string UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US; rv:1.8.1) Gecko/20061010 Firefox/2.0";

		/// <summary>A browser that is not Netscape-like, for the renderers the grid keeps for others.</summary>
		public const string IEUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";

		public override object InitializeLifetimeService() { return null; }

		/// <summary>Requests a page; a non-null body is posted as a form. The browser is <see cref="UserAgent"/> unless another is given.</summary>
		public string Request(string page, string query, string body, string userAgent = null)
		{
			var output = new StringWriter();
			HttpRuntime.ProcessRequest(new Worker(page, query ?? "", body, output, userAgent ?? UserAgent));
			return output.ToString();
		}

		public static string Get(string page, string query = null, string userAgent = null)
		{
			return Instance.Request(page, query, null, userAgent);
		}

		/// <summary>Posts back the hidden fields of a previous response with the given fields.</summary>
		public static string PostBack(string page, string previous, IDictionary<string, string> fields, string query = null, string userAgent = null)
		{
			var all = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(previous, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				all[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
			foreach (var f in fields)
				all[f.Key] = f.Value;
			var body = new StringBuilder();
			foreach (var f in all)
				body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(f.Key)).Append('=').Append(HttpUtility.UrlEncode(f.Value));
			return Instance.Request(page, query, body.ToString(), userAgent);
		}

		class Worker : SimpleWorkerRequest
		{
			readonly byte[] body;
			readonly string userAgent;

			public Worker(string page, string query, string body, TextWriter output, string userAgent) : base(page, query, output)
			{
				this.body = body == null ? null : Encoding.UTF8.GetBytes(body);
				this.userAgent = userAgent;
			}

			public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }

			public override string GetKnownRequestHeader(int index)
			{
				if (body != null && index == HeaderContentType)
					return "application/x-www-form-urlencoded";
				if (body != null && index == HeaderContentLength)
					return body.Length.ToString();
				if (index == HeaderUserAgent)
					return userAgent;
				return base.GetKnownRequestHeader(index);
			}

			public override byte[] GetPreloadedEntityBody() { return body; }

			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		}
	}
}
