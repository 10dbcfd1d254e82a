using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class SortingTests
	{
		/// <summary>
		/// Original is the table's own order; the other two are by name.
		/// </summary>
		const string Original = "Chop-suey,Alfreds,Ernst,Berglunds", Ascending = "Alfreds,Berglunds,Chop-suey,Ernst", Descending = "Ernst,Chop-suey,Berglunds,Alfreds";

		static string Names(string html)
		{
			// Singleline lets .*? cross line breaks between the row tag and its first cell.
			return string.Join(",", Regex.Matches(html, "<tr id='Grid1_r_\\d+'.*?<td>([^<]*)</td>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Groups[1].Value));
		}

		static string Post(string previous, string argument, string query = null)
		{
			return WebHost.PostBack("Sorting.aspx", previous, new Dictionary<string, string> { { "__EVENTTARGET", "Grid1" }, { "__EVENTARGUMENT", argument } }, query);
		}

		static string PostSort(string previous, string level, string value, string query = null)
		{
			string state = "<StateChange Type=\"SortedColumns\" Level=\"" + level + "\" Value=\"" + value + "\"></StateChange>";
			return WebHost.PostBack("Sorting.aspx", previous, new Dictionary<string, string> { { "Grid1", System.Uri.EscapeDataString(state) } }, query);
		}

		static int Indicators(string html, string image)
		{
			// An indicator is counted by its image name followed by the closing quote and the
			// border attribute.
			return Regex.Matches(html, image + "' border").Count;
		}

		[Fact]
		public void HeaderSortPostbackOrdersRowsAscendingThenDescending()
		{
			string html = WebHost.Get("Sorting.aspx");
			Assert.Equal(Original, Names(html));
			Assert.Equal(0, Indicators(html, "asc.gif") + Indicators(html, "desc.gif"));

			// The first sort of a column is ascending; sorting it again flips it.
			html = Post(html, "Sort:0_0");
			Assert.Contains("[Sort 0_0]", html);
			Assert.Equal(Ascending, Names(html));
			Assert.Equal(1, Indicators(html, "asc.gif"));

			html = Post(html, "Sort:0_0");
			Assert.Equal(Descending, Names(html));
			Assert.Equal(1, Indicators(html, "desc.gif"));
			Assert.Equal(0, Indicators(html, "asc.gif"));
		}

		[Fact]
		public void PostedSortStateHeaderClickActionAndCancel()
		{
			// The client's posted sort: "cleared:indicator" with 1 ascending and 2 descending.
			string html = PostSort(WebHost.Get("Sorting.aspx"), "0_0", "true:1");
			Assert.Contains("[Sort 0_0]", html);
			Assert.Equal(Ascending, Names(html));
			html = PostSort(html, "0_0", "true:2");
			Assert.Equal(Descending, Names(html));
			Assert.Equal(1, Indicators(html, "desc.gif"));

			// SortMulti adds a column to the sort (City, then Name); SortSingle replaces it.
			html = Post(Post(WebHost.Get("Sorting.aspx", "multi=1"), "Sort:0_1", "multi=1"), "Sort:0_0:true", "multi=1");
			Assert.Equal("Alfreds,Chop-suey,Ernst,Berglunds", Names(html));
			Assert.Equal(2, Indicators(html, "asc.gif"));
			html = Post(Post(WebHost.Get("Sorting.aspx"), "Sort:0_1"), "Sort:0_0:true");
			Assert.Equal(Ascending, Names(html));
			Assert.Equal(1, Indicators(html, "asc.gif"));

			// A cancelling handler leaves rows and indicators as they were.
			html = Post(WebHost.Get("Sorting.aspx", "cancel=1"), "Sort:0_0", "cancel=1");
			Assert.Contains("[Sort 0_0]", html);
			Assert.Equal(Original, Names(html));
			Assert.Equal(0, Indicators(html, "asc.gif"));
		}

		[Fact]
		public void RebindingAKeptTableNeitherKeepsTheSortNorFailsOnAnUnboundColumn()
		{
			// The page binds the same table on every request; column 2 ("Note") is unbound.
			string query = "multi=1&cache=" + System.Guid.NewGuid().ToString("N");
			string html = Post(Post(WebHost.Get("Sorting.aspx", query), "Sort:0_0", query), "Sort:0_0", query);
			Assert.Equal(Descending, Names(html));
			// Adding the unbound column to the sort, then a plain postback, must keep the
			// Descending order and not fail.
			html = Post(html, "Sort:0_2:true", query);
			html = Post(html, "", query);
			Assert.Equal(Descending, Names(html));
			// The unbound column's header must render exactly once.
			Assert.Single(Regex.Matches(html, ">Note<|>Note <"));

			// A new visitor gets the table's own order.
			Assert.Equal(Original, Names(WebHost.Get("Sorting.aspx", query)));

			// Sorting by the unbound column alone keeps the order of a view sorted by City.
			query += "&view=1";
			html = Post(Post(WebHost.Get("Sorting.aspx", query), "Sort:0_2", query), "", query);
			Assert.Equal("Alfreds,Chop-suey,Ernst,Berglunds", Names(html));
		}
	}
}
