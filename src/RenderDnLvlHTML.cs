using System;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Renders the grid for down-level browsers as a plain HTML table: the headers, the rows with
	/// the child rows of expanded rows nested and indented, the footers and the pager. It sends no
	/// grid script; sorting, expanding, ungrouping, paging and row clicks go to the server as
	/// ordinary postbacks of the page.
	/// </summary>
	internal class RenderDnLvlHTML : GridRendererBase
	{
		/// <summary>
		/// Creates a down-level renderer of the layout.
		/// </summary>
		public RenderDnLvlHTML(UltraGridLayout lo) : base(lo)
		{
		}

		/// <summary>
		/// The page's postback of the argument to the grid. A printing-friendly grid, the design
		/// surface and a grid outside a page post nothing back.
		/// </summary>
		internal override string PostBackEventReference(string argument)
		{
			UltraWebGrid grid = this.lo.Grid;
			if (grid.Page == null || grid.IsDesign || this.lo.ReadOnly == ReadOnly.PrintingFriendly)
				return null;
			return grid.Page.ClientScript.GetPostBackEventReference(grid, argument, true);
		}
	}
}
