using System;
using System.Linq;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class XPathTests
	{
		[Fact]
		public void QueryFindsLayoutBandsRowsAndCells()
		{
			string[] queries =
			{
				"string(/Layout/@name)", "count(/Layout/Band)", "string(/Layout/Band[2]/@key)",
				"count(/Layout/Rows/Row)", "count(//Row)", "string(/Layout/Rows/Row[1]/Rows/Row[2]/Cells/C[1])",
				"string(//Row[Cells/C[1]='20']/../../Cells/C[2])",
			};
			// Each query is a separate, escaped q parameter.
			string html = WebHost.Get("XPath.aspx", string.Join("&", queries.Select(q => "q=" + Uri.EscapeDataString(q))));
			// Zip pairs each query with its answer, so both arrays must keep the same order and
			// length. The page prints one query=answer line each, in request order.
			Assert.Contains("<pre id='xpath'>" + string.Join("\n", queries.Zip(new[] { "Grid1", "2", "Orders", "2", "5", "11", "Bottom-Dollar" }, (q, a) => q + "=" + a)) + "\n</pre>", html);
		}
	}
}
