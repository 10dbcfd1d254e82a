using System.Collections.Generic;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class StateTests
	{
		// The client arrays and the grid's table; the rows count sent for XML loading is not kept.
		static string Grid(string html)
		{
			int start = html.IndexOf("igtbl_Grid1_GridProps");
			return html.Substring(start, html.IndexOf("igtbl_Grid1_XmlGridProps") - start);
		}

		[Fact]
		public void PostbacksWithoutRebindRenderTheSameGrid()
		{
			string first = WebHost.Get("State.aspx");
			string second = WebHost.PostBack("State.aspx", first, new Dictionary<string, string>());
			string third = WebHost.PostBack("State.aspx", second, new Dictionary<string, string>());
			foreach (string text in new[] { "\"Client\"", "<td style=\"background-color:Red;\">Alfreds</td>", "<td>Chai</td>", "<td>Tofu</td>" })
				Assert.Contains(text, Grid(first));
			Assert.Equal(Grid(first), Grid(second));
			Assert.Equal(Grid(first), Grid(third));
		}
	}
}
