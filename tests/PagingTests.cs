using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class PagingTests
	{
		static string Names(string html)
		{
			// Only the first cell of each row is taken, the one whose level ends in _0.
			return string.Join(",", Regex.Matches(html, "<td level=\"\\d+_0\">([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		static string PageLink(string previous, int page, string query = null)
		{
			var fields = new Dictionary<string, string> { { "__EVENTTARGET", "Grid1" }, { "__EVENTARGUMENT", "Page:" + page } };
			return WebHost.PostBack("Paging.aspx", previous, fields, query);
		}

		static string PageState(string previous, int page, string query = null)
		{
			// This is the client's form of a page change, unlike the pager link's "Page:n"
			// argument.
			string state = "<StateChange Type=\"PageChanged\" Level=\"\" Value=\"" + page + "\"></StateChange>";
			return WebHost.PostBack("Paging.aspx", previous, new Dictionary<string, string> { { "Grid1", System.Uri.EscapeDataString(state) } }, query);
		}

		[Fact]
		public void OnlyTheCurrentPageRendersAndThePagerLinkChangesIt()
		{
			string html = WebHost.Get("Paging.aspx");
			Assert.Equal("Alfreds,Berglunds", Names(html));
			Assert.Contains("<b>1</b>", html);
			// At two rows per page, five names make three pages: Alfreds,Berglunds /
			// Chop-suey,Du-monde / Ernst.
			Assert.Contains("__doPostBack('Grid1','Page:3')", html);

			html = PageLink(html, 2);
			Assert.Contains("[Page 2 from 1]", html);
			Assert.Equal("Chop-suey,Du-monde", Names(html));
			Assert.Contains("<b>2</b>", html);
		}

		[Fact]
		public void PostedPageChangeRaisesTheEventAndACancelKeepsThePage()
		{
			string html = PageState(WebHost.Get("Paging.aspx"), 3);
			Assert.Contains("[Page 3 from 1]", html);
			Assert.Equal("Ernst", Names(html));
			Assert.Contains("<b>3</b>", html);

			string first = WebHost.Get("Paging.aspx", "cancel=1");
			// The link and the posted state take different paths, and a cancel must keep page 1 on
			// both. The event is still logged.
			foreach (string changed in new[] { PageLink(first, 2, "cancel=1"), PageState(first, 3, "cancel=1") })
			{
				Assert.Contains("[Page", changed);
				Assert.Equal("Alfreds,Berglunds", Names(changed));
				Assert.Contains("<b>1</b>", changed);
			}
		}
	}
}
