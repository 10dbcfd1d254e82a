// Stand-in for the helper library's string table (Infragistics.WebUI.Shared.SR): looks a key up
// in the SR.resx resources embedded beside it.
using System.Globalization;
using System.Resources;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// Gives the localised strings of the shared library.
	/// </summary>
	public static class SR
	{
		private static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.Shared.SR", typeof(SR).Assembly);

		/// <summary>
		/// Returns the string stored under the key, or null when there is none.
		/// </summary>
		public static string GetString(string key)
		{
			return resources.GetString(key, CultureInfo.CurrentUICulture);
		}
	}
}
