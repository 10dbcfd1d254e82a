using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class TemplateTests
	{
		static string Click(string query, string text)
		{
			string html = WebHost.Get("Template.aspx", query);
			// The button is found by its value, and its name must fall under Grid1's naming
			// container.
			Match button = Regex.Match(html, "name=\"([^\"]*)\" value=\"Pick " + text + "\"");
			Assert.True(button.Success, html);
			Assert.StartsWith("Grid1$", button.Groups[1].Value);
			// This posts the button's name and value the way a submit button would.
			string after = WebHost.PostBack("Template.aspx", html, new Dictionary<string, string> { { button.Groups[1].Value, "Pick " + text } }, query);
			Assert.Contains("<p>ItemCommand Pick " + text + "</p>", after);
			// The first page is returned, not the postback's answer, so callers can check the
			// rendered templates.
			return html;
		}

		[Fact]
		public void TemplatesRenderAndButtonRaisesItemCommand()
		{
			string html = Click("band=0", "Bottom-Dollar");
			Assert.Contains("value=\"Pick Alfreds\"", html);
			foreach (string part in new[] { "header", "footer", "edit" })
				Assert.Contains("<i>" + part + "-template</i>", html);
		}

		[Fact]
		public void ButtonOfLastChildRowRaisesItemCommand()
		{
			Click("band=1", "Tofu");
		}
	}
}
