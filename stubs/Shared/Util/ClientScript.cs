// Stand-in for the helper library's script and URL helper (Infragistics.WebUI.Shared.Util.
// ClientScript): resolves script, image and page URLs and registers script includes once per key.
// An application may name a script and an image directory in appSettings ("WebUI.ScriptDirectory",
// "WebUI.ImageDirectory"); without them the scripts come from the embedded web resources.
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;

namespace Infragistics.WebUI.Shared.Util
{
	/// <summary>
	/// Client script registration and URL resolution.
	/// </summary>
	public static class ClientScript
	{
		private const string ScriptDirectoryKey = "WebUI.ScriptDirectory";
		private const string ImageDirectoryKey = "WebUI.ImageDirectory";
		private const string CommonScriptName = "ig_shared.js";
		private const string CommonScriptResource = "Infragistics.WebUI.Shared.js.ig_shared.js";
		private const string CommonScriptKey = "IGSharedCommonJS";

		#region Callbacks

		/// <summary>
		/// Whether the control's page is handling a client callback.
		/// </summary>
		public static bool IsInsideOfCallBack(Control control)
		{
			return control != null && control.Page != null && control.Page.IsCallback;
		}

		#endregion

		#region URLs

		/// <summary>
		/// Whether the application configuration names a script directory.
		/// </summary>
		public static bool IsScriptDirectoryDefinedInConfig()
		{
			return !string.IsNullOrEmpty(WebConfigurationManager.AppSettings[ScriptDirectoryKey]);
		}

		/// <summary>
		/// Resolves a URL for the browser: "~" against the application path, a relative path
		/// against the control; rooted and absolute URLs are returned as they are.
		/// </summary>
		public static string ResolveUrl(string url, Control control)
		{
			if (string.IsNullOrEmpty(url))
				return url;
			url = url.Replace('\\', '/');
			if (url[0] == '~')
			{
				string appPath = HttpRuntime.AppDomainAppVirtualPath;
				if (string.IsNullOrEmpty(appPath))
					appPath = "/";
				if (!appPath.EndsWith("/"))
					appPath += "/";
				return appPath + url.Substring(url.StartsWith("~/") ? 2 : 1);
			}
			if (url[0] == '/' || url.IndexOf(':') >= 0 || control == null || HttpContext.Current == null)
				return url;
			return control.ResolveUrl(url);
		}

		/// <summary>
		/// Resolves an image directory to a browser URL ending in "/". An empty directory falls
		/// back to the configured image directory, else to an empty string.
		/// </summary>
		public static string ResolveImageDirectory(string directory, Control control)
		{
			if (string.IsNullOrEmpty(directory))
				directory = WebConfigurationManager.AppSettings[ImageDirectoryKey];
			if (string.IsNullOrEmpty(directory))
				return string.Empty;
			directory = directory.Replace('\\', '/');
			if (!directory.EndsWith("/"))
				directory += "/";
			return ResolveUrl(directory, control);
		}

		/// <summary>
		/// Resolves a script file name: a bare file name goes into the configured script
		/// directory when there is one; the result is resolved against the control.
		/// </summary>
		public static string ResolveJavaScriptFileName(string fileName, Control control)
		{
			if (string.IsNullOrEmpty(fileName))
				return fileName;
			fileName = fileName.Replace('\\', '/');
			string directory = WebConfigurationManager.AppSettings[ScriptDirectoryKey];
			if (!string.IsNullOrEmpty(directory) && fileName.IndexOf('/') < 0 && fileName.IndexOf(':') < 0)
				fileName = directory.TrimEnd('/', '\\') + "/" + fileName;
			return ResolveUrl(fileName, control);
		}

		#endregion

		#region Registration

		/// <summary>
		/// Registers the shared common script once per page: the named file when one is given,
		/// else the embedded resource.
		/// </summary>
		public static void RegisterCommonScriptResource(Page page, string fileName)
		{
			if (page == null || page.ClientScript.IsClientScriptIncludeRegistered(typeof(ClientScript), CommonScriptKey))
				return;
			string source = ResolveSource(page, page, string.Empty, CommonScriptResource, fileName, CommonScriptName, typeof(ClientScript));
			page.ClientScript.RegisterClientScriptInclude(typeof(ClientScript), CommonScriptKey, source);
		}

		/// <summary>
		/// Registers a script include once per key. The source is the custom file when one is
		/// set, else the script in the given directory url, else in the configured script
		/// directory, else the web resource of the type's assembly.
		/// </summary>
		public static void ResolveAndRegisterClientScriptInclude(string url, string resourceName, string customFile, string scriptName, Control control, string key, Type type)
		{
			Page page = control != null ? control.Page : null;
			if (page == null || page.ClientScript.IsClientScriptIncludeRegistered(type, key))
				return;
			string source = ResolveSource(page, control, url, resourceName, customFile, scriptName, type);
			page.ClientScript.RegisterClientScriptInclude(type, key, source);
		}

		private static string ResolveSource(Page page, Control control, string url, string resourceName, string customFile, string scriptName, Type type)
		{
			if (!string.IsNullOrEmpty(customFile))
				return ResolveJavaScriptFileName(customFile, control);
			if (!string.IsNullOrEmpty(url))
				return ResolveUrl(url.TrimEnd('/') + "/" + scriptName, control);
			if (IsScriptDirectoryDefinedInConfig())
				return ResolveJavaScriptFileName(scriptName, control);
			return page.ClientScript.GetWebResourceUrl(type, resourceName);
		}

		#endregion
	}
}
