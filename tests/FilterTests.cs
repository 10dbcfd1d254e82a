using System;
using System.Collections.Generic;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>Row filtering through posted state and filter callbacks.</summary>
	public class FilterTests
	{
		static string Post(string previous, string key, string value, string query = null, string agent = null)
		{
			// Values are posted escaped, as the page expects to read them.
			var fields = new Dictionary<string, string> { { key, Uri.EscapeDataString(value) } };
			// A callback also needs __CALLBACKID naming the grid.
			if (key == "__CALLBACKPARAM")
				fields["__CALLBACKID"] = "Grid1";
			return WebHost.PostBack("Filter.aspx", previous, fields, query, agent);
		}

		static string FilterCustomer(string previous, string query = null)
		{
			// The Value attribute is escaped here, then escaped again together with the whole
			// state in Post.
			string value = Uri.EscapeDataString("1\u0001Bottom\u0001\u0001\u0001client");
			return Post(previous, "Grid1", "<StateChange Type=\"FilterColumn\" Level=\"0_1\" Value=\"" + value + "\"/>", query);
		}

		// Callbacks answer in XML only to browsers outside the Netscape family.
		[Fact]
		public void PostedFilterHidesOtherRowsAndDropDownOffersColumnValues()
		{
			string html = WebHost.Get("Filter.aspx");
			string filtered = FilterCustomer(html);
			Assert.Contains("[Applying:Customer=Bottom][Applied:Customer]", filtered);
			Assert.Contains("<tr id='Grid1_r_0' class='Grid1-0-i'>", filtered);
			// Only the row not matching the filter is hidden; the other two stay shown.
			Assert.Contains("<tr id='Grid1_r_1' class='Grid1-0-i' style='display:none;'>", filtered);
			Assert.Contains("<tr id='Grid1_r_2' class='Grid1-0-i'>", filtered);

			// The drop-down callback answers with the distinct values of the column.
			string list = Post(html, "__CALLBACKPARAM", "FilterDropFill\u00010_1", null, WebHost.IEUserAgent);
			Assert.Contains("<Condition>Alfreds</Condition><Condition>Bottom</Condition></FilterConditions>", list);
			Assert.Matches(@"\[Populated:Customer:[^\]]*Alfreds,Bottom\]", list);
		}

		[Fact]
		public void FilterCallbackAnswersMatchingRowsAndCancelKeepsAll()
		{
			string html = WebHost.Get("Filter.aspx");
			string xml = Post(html, "__CALLBACKPARAM", "Filter\u00010_1\u0001\u0001\u00010_1\u00021\u0002Bottom\u0002true", null, WebHost.IEUserAgent);
			Assert.Contains("<Rows band=\"0\"><Row index=\"0\" level=\"0\"><Cell column=\"0\">1</Cell><Cell column=\"1\">Bottom</Cell></Row>"
				+ "<Row index=\"1\" level=\"1\"><Cell column=\"0\">3</Cell><Cell column=\"1\">Bottom</Cell></Row></Rows>", xml);

			// With cancel=1 the filter event is raised but nothing is applied, so no row is
			// hidden.
			string cancelled = FilterCustomer(html, "cancel=1");
			Assert.Contains("[Applying:Customer=Bottom]", cancelled);
			Assert.DoesNotContain("[Applied:", cancelled);
			Assert.DoesNotContain("display:none", cancelled);
		}

		[Fact]
		public void CopiedFilterOptionsTakeEveryValueOfTheSource()
		{
			var target = new FilterOptions();
			target.FilterHighlightRowStyle.BackColor = System.Drawing.Color.Red;
			// CopyFrom overwrites every value, so the red back color set on the target becomes
			// empty again.
			target.CopyFrom(new FilterOptions { DropDownRowCount = 5, GatherFilterData = DefaultableBoolean.True });
			Assert.Equal(5, target.DropDownRowCount);
			Assert.Equal(DefaultableBoolean.True, target.GatherFilterData);
			Assert.True(target.FilterHighlightRowStyle.BackColor.IsEmpty);
		}
	}
}
