using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>Outlook group-by through postbacks and posted state.</summary>
	public class GroupByTests
	{
		static string Post(string previous, string key, string value, string query = null)
		{
			// The "Grid1" key posts client state in the grid's field; anything else is sent as a
			// postback event to the grid.
			var fields = key == "Grid1" ? new Dictionary<string, string> { { key, Uri.EscapeDataString(value) } }
				: new Dictionary<string, string> { { "__EVENTTARGET", "Grid1" }, { "__EVENTARGUMENT", value } };
			return WebHost.PostBack("GroupBy.aspx", previous, fields, query);
		}

		/// <summary>The argument of the page's postback link that starts with the given text.</summary>
		static string Link(string html, string start)
		{
			// The start text goes into the pattern unescaped; the link is taken from the rendered
			// page, so the test follows its argument format.
			Match m = Regex.Match(html, "igtbl_doPostBack\\('Grid1','(" + start + "[^']*)'\\)");
			Assert.True(m.Success, start + " link missing");
			return m.Groups[1].Value;
		}

		[Fact]
		public void GroupLinkGathersRowsUnderGroupRowsAndUngroupRestoresThem()
		{
			string html = WebHost.Get("GroupBy.aspx");
			string grouped = Post(html, null, Link(html, "GroupByDrop:group:0:1:"));
			Assert.Contains("[Group:Customer][Sorted:Customer][GroupRow:Alfreds][GroupRow:Bottom]", grouped);
			Assert.Contains("Customer : Alfreds (1 item)", grouped);
			Assert.Contains("Customer : Bottom (2 items)", grouped);
			Assert.Contains("<td level=\"0_0_0\">2</td>", grouped);
			Assert.Contains("<td level=\"1_1_0\">3</td>", grouped);

			string ungrouped = Post(grouped, null, Link(grouped, "GroupByDrop:ungroup:0:1"));
			Assert.Contains("[UnGroup:Customer]", ungrouped);
			Assert.DoesNotContain("Customer : ", ungrouped);
			// Ungrouping also drops the sort that grouping added.
			Assert.DoesNotContain("[Sorted:", ungrouped);
			foreach (string row in new[] { "<td>2</td><td>Alfreds</td>", "<td>1</td><td>Bottom</td>", "<td>3</td><td>Bottom</td>" })
				Assert.Contains(row, ungrouped);
		}

		[Fact]
		public void PostedGroupCancelRollsBackAndShortGroupFormsGroup()
		{
			string html = WebHost.Get("GroupBy.aspx");
			string sorted = Post(html, null, "Sort:0_1");
			string change = "<StateChange Type=\"ColumnGroup\" Level=\"0_1\" Value=\"group:0:1:true:band:0\"/>";
			// With cancel=1 the grouping is rolled back; the earlier sort stays and is reported
			// only once.
			string cancelled = Post(sorted, "Grid1", change, "cancel=1");
			Assert.Contains("[Group:Customer][Sorted:Customer]", cancelled);
			Assert.Single(Regex.Matches(cancelled, "Sorted:"));
			Assert.DoesNotContain("Customer : ", cancelled);

			Assert.Contains("Customer : Bottom (2 items)", Post(html, "Grid1", change));
			// The shorter Value and the link without trailing parts must still group.
			Assert.Contains("Customer : Bottom (2 items)", Post(html, "Grid1", change.Replace(":true:band:0", "")));
			Assert.Contains("Customer : Bottom (2 items)", Post(html, null, "GroupByDrop:group:0:1"));
		}
	}
}
