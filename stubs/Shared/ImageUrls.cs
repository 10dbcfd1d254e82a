// Stand-in for the helper library's shared images (Infragistics.WebUI.Shared.ImageUrls): the URL
// of the progress indicator image embedded in this assembly.
using System.Web.UI;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// URLs of the images the shared library serves.
	/// </summary>
	public static class ImageUrls
	{
		private const string ProgressIndicatorResource = "Infragistics.WebUI.Shared.img.ig_progressIndicator.gif";

		/// <summary>
		/// Returns the web resource URL of the progress indicator image, or an empty string
		/// without a page.
		/// </summary>
		public static string getProgressIndicatorImage(Page page)
		{
			if (page == null)
				return string.Empty;
			return page.ClientScript.GetWebResourceUrl(typeof(ImageUrls), ProgressIndicatorResource);
		}
	}
}
