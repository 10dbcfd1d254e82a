using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class FooterTests
	{
		static string Footers(string html)
		{
			// The id gives band_column; the text stops at the first tag or entity.
			return string.Join("|", Regex.Matches(html, "<th id='Grid1_f_(\\d_\\d)'[^>]*>([^<&]+)").Cast<Match>()
				.Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
		}

		[Fact]
		public void FootersShowTotalsPerBandAndPerGroup()
		{
			string html = WebHost.Get("Footer.aspx");
			Assert.Equal("1_1 Qty = 9|1_1 Qty = 7|0_0 3|0_2 Total = 60", Footers(html));
			Assert.Contains("<p>InitializeFooter 3</p>", html);

			html = WebHost.Get("Footer.aspx", "group=1");
			// With group=1 each group gets its own band-1 and band-0 footers.
			Assert.Equal("1_1 Qty = 9|0_0 2|0_2 Total = 40|1_1 Qty = 7|0_0 1|0_2 Total = 20", Footers(html));
		}
	}
}
