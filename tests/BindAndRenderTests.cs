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
	}
}
