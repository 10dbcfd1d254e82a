using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class HierarchyTests
	{
		static string Post(string previous, Dictionary<string, string> fields, string query = null)
		{
			return WebHost.PostBack("Hierarchy.aspx", previous, fields, query);
		}

		static Dictionary<string, string> Toggle(string path)
		{
			// The path follows an "x" in the argument.
			return new Dictionary<string, string> { { "__EVENTTARGET", "Grid1" }, { "__EVENTARGUMENT", "Toggle:x" + path } };
		}

		/// <summary>The texts of the child rows shown in the hidden row under the parent, or null when it is collapsed.</summary>
		static string Children(string html, int parent)
		{
			// Child rows are rendered in a hidden row "rh" under the parent; the lazy match ends
			// at its first closing table tag.
			Match m = Regex.Match(html, "<tr id='Grid1_rh_" + parent + "'([^>]*)>(.*?)</table>", RegexOptions.Singleline);
			if (!m.Success || m.Groups[1].Value.Contains("display:none"))
				return null;
			// Child names are cells holding one capitalised word.
			return string.Join(",", Regex.Matches(m.Groups[2].Value, "<td>([A-Z][a-z]+)</td>").Cast<Match>().Select(c => c.Groups[1].Value));
		}

		[Fact]
		public void RelationsAndListPropertiesGiveChildRowsThatToggleExpandsAndCollapses()
		{
			// A DataSet relation and a list property must give the same children.
			foreach (string query in new[] { null, "src=list" })
			{
				string page = WebHost.Get("Hierarchy.aspx", query);
				Assert.Equal("Anise,Basil", Children(page, 0));
				Assert.Equal("Cumin", Children(page, 1));
			}

			string html = Post(WebHost.Get("Hierarchy.aspx"), Toggle("0"));
			Assert.Contains("[Collapse 1]", html);
			Assert.Null(Children(html, 0));
			Assert.Equal("Cumin", Children(html, 1));

			html = Post(html, Toggle("0"));
			Assert.Contains("[Expand 1]", html);
			Assert.Equal("Anise,Basil", Children(html, 0));
		}

		[Fact]
		public void XmlSourceGivesAChildBandAndAnEmptyOneKeepsTheGrid()
		{
			string html = WebHost.Get("Hierarchy.aspx", "xml=1");
			// With xml=1 the XML gives a second band whose column header is P.
			Assert.Contains("id='Grid1_c_1_0' columnNo='0' height=''>P<", html);
			Assert.Matches("<tr id='Grid1_r_0_0'.*?<td>Anise</td>", html.Replace("\n", ""));

			// An empty XML source still renders a grid with one Note column.
			Assert.Contains("id='Grid1_c_0_0' columnNo='0' height=''>Note<", WebHost.Get("Hierarchy.aspx", "xml=0"));
		}

		[Fact]
		public void ManualLoadOnDemandFillsTheExpandedRow()
		{
			string html = WebHost.Get("Hierarchy.aspx", "lod=1");
			// With lod=1 no child rows are rendered, but both rows keep a toggle link.
			Assert.DoesNotContain("Grid1_rh_", html);
			Assert.Equal(2, Regex.Matches(html, "igtbl_toggleRow").Count);

			html = Post(html, Toggle("1"), "lod=1");
			Assert.Contains("[Expand 2]", html);
			Assert.Equal("Dill", Children(html, 1));
			// Only the toggled row gets its children loaded.
			Assert.DoesNotContain("Grid1_rh_0", html);

			// An expansion posted by the client loads on demand too.
			string state = "<StateChange Type=\"ExpandedRows\" Level=\"0\"></StateChange>";
			html = Post(html, new Dictionary<string, string> { { "Grid1", System.Uri.EscapeDataString(state) } }, "lod=1");
			Assert.Contains("[Expand 1]", html);
			Assert.Equal("Dill", Children(html, 0));
			Assert.Equal("Dill", Children(html, 1));
		}

		[Fact]
		public void HeadersLineUpWithTheRowCells()
		{
			// Each band's header row has as many cells as its rows: indentation, row selector, columns.
			string html = WebHost.Get("Hierarchy.aspx");
			foreach (string band in new[] { "G_Grid1", "Grid1_t_0" })
			{
				string table = html.Substring(html.IndexOf("id='" + band + "'"));
				// Counts the header cells, the col elements and the cells of the first row.
				int headers = Regex.Matches(Regex.Match(table, "<thead.*?</thead>", RegexOptions.Singleline).Value, "<th[ >]").Count;
				int cols = Regex.Matches(Regex.Match(table, "<colgroup>.*?</colgroup>", RegexOptions.Singleline).Value, "<col ").Count;
				string row = Regex.Match(table, "<tr id='Grid1_r_0[^']*'.*?</tr>", RegexOptions.Singleline).Value;
				int cells = Regex.Matches(row, "<td[ >]").Count;
				Assert.Equal(cells, headers);
				Assert.Equal(cells, cols);
			}
		}
	}
}
