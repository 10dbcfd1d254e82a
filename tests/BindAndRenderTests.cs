using System;
using System.Data;
using System.Globalization;
using System.Threading.Tasks;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class BindAndRenderTests
	{
		[Fact]
		public void DataTableRendersHeadersCellsAndClientArrays()
		{
			string html = WebHost.Get("Bind.aspx");
			int table = html.IndexOf("<table");
			Assert.True(table >= 0, html);
			foreach (string text in new[] { "OrderID", "Customer", "Alfreds", "Bottom-Dollar", "Chop-suey" })
				Assert.True(html.IndexOf(text, table) > table, text + " missing in:\n" + html);
			Assert.Contains("igtbl_Grid1_GridProps", html);
			Assert.Contains("igtbl_Grid1_Bands", html);
		}

		[Fact]
		public void ServerOnlyColumnsInAHeaderLayoutRenderNoCells()
		{
			string html = WebHost.Get("Bind.aspx", "serveronly=1");
			Assert.Contains("igtbl_Grid1_Bands", html);
			Assert.DoesNotContain("Alfreds", html);
		}

		/// <summary>A grid bound in the test itself, to three customers and an order date.</summary>
		static Infragistics.WebUI.UltraWebGrid.UltraWebGrid BoundGrid()
		{
			var grid = TestGrid.Create("Grid1");
			DataTable table = new DataTable("Orders");
			table.Columns.Add("Customer", typeof(string));
			table.Columns.Add("Ordered", typeof(DateTime));
			table.Rows.Add("Alfreds", new DateTime(2006, 1, 2, 15, 4, 5, 5));
			// The last two rows have no date, so only the first row carries milliseconds.
			table.Rows.Add("Bottom-Dollar", null);
			table.Rows.Add("Alpha", null);
			grid.DataSource = table;
			grid.DataBind();
			return grid;
		}

		[Fact]
		public void DateCellTextKeepsItsMilliseconds()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// The expected text uses the en-US date order and AM/PM, so the culture is pinned here
			// and restored even when the assert fails.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			try
			{
				Assert.Equal("1/2/2006 3:04:05.005 PM", BoundGrid().Rows[0].Cells[1].Text);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ColumnFindsTheNextMatchingCell()
		{
			var grid = BoundGrid();
			UltraGridColumn customer = grid.Bands[0].Columns.FromKey("Customer");
			// Matching ignores case; FindNext with "AL" then moves past Alfreds to Alpha.
			Assert.Equal("Alfreds", customer.Find("al").Text);
			UltraGridCell alpha = customer.FindNext("AL");
			Assert.Equal("Alpha", alpha.Text);
			// Once the last match's row is removed, the search starts again from the first row.
			grid.Rows.Remove(alpha.Row);
			// Run on a task with a timeout, so a search that never ends fails the test instead of
			// hanging the run.
			Task<UltraGridCell> next = Task.Run(() => customer.FindNext());
			Assert.True(next.Wait(10000), "FindNext did not end");
			Assert.Equal("Alfreds", next.Result.Text);
		}
	}
}
