using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class PresetTests
	{
		[Fact]
		public void SavedLayoutLoadsIntoAnotherGrid()
		{
			foreach (string via in new[] { "writer", "stream", "file" })
			{
				string html = WebHost.Get("Preset.aspx", "via=" + via);
				// Only the text from Grid2_main on is checked, so Grid1's markup can't satisfy the
				// asserts.
				string grid2 = html.Substring(html.IndexOf("Grid2_main"));
				Assert.Matches(new Regex(@"\.Grid2-h\s*\{[^}]*background-color:Olive"), html);
				Assert.Contains("__doPostBack('Grid2','Page:2')", grid2);
				Assert.Contains("Bottom-Dollar", grid2);
				Assert.DoesNotContain("Chop-suey", grid2);
				Assert.DoesNotContain("Grid2_l_0", grid2);
			}
		}
	}
}
