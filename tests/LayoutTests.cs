using System;
using System.Collections.Generic;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>Column and row sizes, order, scrolling and fixed headers.</summary>
	public class LayoutTests
	{
		/// <summary>
		/// Changes go in the grid's escaped state field, and the query goes on the URL.
		/// </summary>
		static string Post(string previous, string changes, string query = null)
		{
			return WebHost.PostBack("Layout.aspx", previous, new Dictionary<string, string> { { "Grid1", Uri.EscapeDataString(changes) } }, query);
		}

		static string Change(string type, string level, string value)
		{
			return "<StateChange Type=\"" + type + "\" Level=\"" + level + "\" Value=\"" + value + "\"/>";
		}

		[Fact]
		public void PostedLayoutChangesApplyRaiseEventsAndFixMovesColumnFirst()
		{
			string html = WebHost.Get("Layout.aspx");
			string changed = Post(html, Change("ColumnMove", "0_0", "2") + Change("MoveRow", "2", "_:0")
				+ Change("ResizedColumns", "0_2", "150") + Change("ResizedRows", "1", "40")
				+ Change("ScrollLeft", "", "30") + Change("ScrollTop", "", "12"));
			Assert.Contains("[Move:OrderID=2][MoveRow:Chop-suey=0][Size:OrderID=150px][RowSize:Alfreds=40px]"
				+ "[Col:Customer,][Col:City,][Col:OrderID,150px][Row:Chop-suey,][Row:Alfreds,40px][Row:Bottom,]", changed);
			// ResizedColumns 0_2 sizes OrderID, so posted levels name positions after the move
			// listed before them.
			Assert.Contains("<colgroup><col width='' /><col width='' /><col width='150px' /></colgroup>", changed);
			Assert.Contains("<tr id='Grid1_r_1' class='Grid1-0-i' style='height:40px;'>", changed);
			// The scroll positions come back escaped inside the grid's state field.
			Assert.Contains("%3CScrollLeft%20value%3D%2230%22%3E%3C/ScrollLeft%3E%3CScrollTop%20value%3D%2212%22%3E", changed);

			// Fix:0:1 fixes City, which sits at position 1 after the move. The fixed column moves
			// first and gets a header with its own colspan.
			string fixedCity = WebHost.PostBack("Layout.aspx", changed, new Dictionary<string, string> { { "__EVENTTARGET", "Grid1" }, { "__EVENTARGUMENT", "Fix:0:1" } });
			Assert.Contains("[Col:City,fixed,][Col:Customer,][Col:OrderID,150px]", fixedCity);
			Assert.Contains("<th id='Grid1_c_0_0' columnNo='0' height=''>City", fixedCity);
			Assert.Contains("<th colspan='2'", fixedCity);
		}

		[Fact]
		public void CancelledLayoutChangesRollBack()
		{
			string html = WebHost.Get("Layout.aspx");
			// With cancel=1 the events are still raised, but the columns, rows and sizes stay as
			// loaded.
			string cancelled = Post(html, Change("ColumnMove", "0_1", "2") + Change("MoveRow", "2", "_:1")
				+ Change("ResizedColumns", "0_0", "150") + Change("ResizedRows", "0", "40"), "cancel=1");
			Assert.Contains("[Move:Customer=2][MoveRow:3=1][Size:OrderID=150px][RowSize:1=40px]"
				+ "[Col:OrderID,][Col:Customer,][Col:City,][Row:1,][Row:2,][Row:3,]", cancelled);
		}
	}
}
