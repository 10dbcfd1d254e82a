using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// RowEditItem class
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RowEditItem : System.Web.UI.Control, System.Web.UI.INamingContainer
	{
		private UltraGridBand band;

		/// <summary>
		/// Initializes a new instance of the RowEditItem class
		/// </summary>
		public RowEditItem(UltraGridBand band)
		{
			this.band = band;
		}
		
	}
}
