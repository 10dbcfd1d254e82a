using System.Linq;
using System.Text.RegularExpressions;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class ClientEventsTests
	{
		[Fact]
		public void HandlerNamesImageUrlsAndScriptFileAppearInThePage()
		{
			string html = WebHost.Get("ClientEvents.aspx");
			string events = Regex.Match(html, @"igtbl_Grid1_Events = \[(.*?)\];", RegexOptions.Singleline).Groups[1].Value;
			// The handler name of each ["name", number] pair, kept in the order they were
			// rendered.
			string[] handlers = Regex.Matches(events, "\\[\"([^\"]*)\", \\d+\\]").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
			// The client knows each event by its slot.
			Assert.Equal("onGridRowActivate", handlers[5]);
			Assert.Equal("onGridCellClick", handlers[33]);
			Assert.Equal("onGridCorner", handlers.Last());
			// The corner handler is rendered inline on the corner header and given the grid's ID.
			Assert.Contains("<th onclick='onGridCorner(\"Grid1\");'><img src='/gridimages/corner.gif' border='0' />", html);
			Assert.Contains("<img src=\"/gridimages/open.gif\"", html);
			Assert.Contains("<img src='/gridimages/ig_tblBlank.gif'", html);
			Assert.Contains("\"/icons/up.gif\"", html);
			Assert.Contains("<script src=\"/scripts/grid_dom.js\"", html);
		}

		[Fact]
		public void ClonedImageUrlsKeepEveryImage()
		{
			// Clone runs after the initializer, so the copy must carry all three images.
			ImageUrls urls = new ImageUrls { FilterImage = "/f.gif", FilterAppliedImage = "/fa.gif", CurrentEditRowImage = "/e.gif" }.Clone();
			Assert.Equal(new[] { "/f.gif", "/fa.gif", "/e.gif" }, new[] { urls.FilterImage, urls.FilterAppliedImage, urls.CurrentEditRowImage });
		}
	}
}
