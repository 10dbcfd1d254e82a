using System.Collections.Generic;
using System.Xml;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class BrowserLevelTests
	{
		[Fact]
		public void DownLevelGetsAPlainHtmlGridAndXmlLevelGetsTheXmlForm()
		{
			string html = WebHost.Get("BrowserLevel.aspx", "level=DownLevel");
			int table = html.IndexOf("<table id=\"Grid1_main\"");
			Assert.True(table >= 0, html);
			foreach (string text in new[] { "<th>Customer</th>", "<td>Customer-1</td>", "<td>Customer-2</td>", "<th>Item</th>", "<td>Item-2</td>", "<td>Customer-3</td>" })
				Assert.True(html.IndexOf(text, table) > table, text + " missing in:\n" + html);
			// Only child rows of expanded rows are shown, so Item-1 must not appear.
			Assert.DoesNotContain("<td>Item-1</td>", html);
			Assert.DoesNotContain("igtbl", html);

			// The XML form is only given to the IE user agent.
			string page = WebHost.Get("BrowserLevel.aspx", "level=Xml", WebHost.IEUserAgent);
			int start = page.IndexOf("<UltraWebGrid"), end = page.IndexOf("</UltraWebGrid>");
			Assert.True(start >= 0 && end > start, page);
			var xml = new XmlDocument();
			// The grid's XML is cut out of the page and parsed alone; LoadXml throws if it is not
			// well-formed.
			xml.LoadXml(page.Substring(start, end - start + "</UltraWebGrid>".Length));
			var texts = new List<string>();
			// Column 1 of every top row, plus column 1 of the child rows of expanded rows, in
			// document order.
			foreach (XmlNode cell in xml.SelectNodes("/UltraWebGrid/Rows/Row/Cell[@column='1'] | /UltraWebGrid/Rows/Row[@expanded='true']/Rows/Row/Cell[@column='1']"))
				texts.Add(cell.InnerText);
			Assert.Equal("Customer-1|Customer-2|Item-2|Customer-3", string.Join("|", texts));
			Assert.DoesNotContain("igtbl", page);
		}
	}
}
