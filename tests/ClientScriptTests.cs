using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>The core client script in a browser: expanding, selecting, sorting, client-side events, and its files.</summary>
	[Collection("Browser")]
	public class ClientScriptTests
	{
		readonly Browser b;

		public ClientScriptTests(Browser browser) { b = browser; }

		/// <summary>Clicks an element and waits for the page that the click submitted.</summary>
		void ClickAndWait(IWebElement element, bool ctrl = false)
		{
			// With Control held the click adds the row to the selection instead of replacing it.
			if (ctrl)
				b.Submit(() => new Actions(b.Driver).KeyDown(Keys.Control).Click(element).KeyUp(Keys.Control).Perform());
			else
				b.Submit(element.Click);
		}

		[Fact]
		public void TheExpansionImageShowsTheChildRowsAndTheServerHearsIt()
		{
			b.Open("Hierarchy.aspx?collapsed=1");
			// With collapsed=1 the child rows start hidden.
			Assert.False(b.Find("#Grid1_rh_0").Displayed);
			ClickAndWait(b.Find("#Grid1_r_0 img"));
			Assert.Contains("[Expand 1]", b.Text);
			Assert.True(b.Find("#Grid1_rh_0").Displayed);
			Assert.Contains("Anise", b.Find("#Grid1_rh_0").Text);
			// Only the clicked row's children are shown.
			Assert.False(b.Find("#Grid1_rh_1").Displayed);
		}

		[Fact]
		public void ARowSelectorClickSelectsTheRowOnTheServer()
		{
			b.Open("Select.aspx");
			ClickAndWait(b.Find("#Grid1_l_1"));
			// The server events fire in this order before the page writes out the resulting state.
			Assert.Equal("ActiveRowChange row 1|SelectedRowsChange 1|Click row 1|selected row 1|active row 1", b.Find("#log").Text);
			// The selection is kept in the page and posted again with the next change.
			ClickAndWait(b.Find("#Grid1_l_2"), ctrl: true);
			Assert.Equal("ActiveRowChange row 2|SelectedRowsChange 2|Click row 2|selected row 1|selected row 2|active row 2", b.Find("#log").Text);
		}

		[Fact]
		public void AHeaderClickSortsOnTheServerWithTheIndicator()
		{
			b.Open("Sorting.aspx");
			ClickAndWait(b.Find("#Grid1_c_0_0"));
			Assert.Contains("[Sort 0_0]", b.Text);
			Assert.Equal("Alfreds Berglunds Chop-suey Ernst", Names());
			Assert.EndsWith("asc.gif", b.Find("#Grid1_c_0_0 img").GetAttribute("src"));
			// A second click on the same header reverses the order.
			ClickAndWait(b.Find("#Grid1_c_0_0"));
			Assert.Equal("Ernst Chop-suey Berglunds Alfreds", Names());
			Assert.EndsWith("desc.gif", b.Find("#Grid1_c_0_0 img").GetAttribute("src"));
		}

		[Fact]
		public void WithoutViewStateThePageChangeIsPostedAgainByTheStartupScript()
		{
			b.Open("Paging.aspx?viewstate=0");
			// Without view state the page change reaches the server only after the refresh,
			// reported as moving from page 1.
			ClickAndWait(b.Driver.FindElement(By.LinkText("2")));
			ClickAndWait(b.Find("#refresh"));
			Assert.Contains("[Page 2 from 1]", b.Text);
			Assert.Equal("Chop-suey Du-monde", string.Join(" ", b.Driver.FindElements(By.CssSelector("#G_Grid1 tbody tr")).Select(r => r.FindElements(By.TagName("td"))[1].Text)));
		}

		string Names()
		{
			return string.Join(" ", b.Driver.FindElements(By.CssSelector("#G_Grid1 tbody tr")).Select(r => r.FindElements(By.TagName("td"))[1].Text));
		}

		[Fact]
		public void AClientHandlerGetsTheGridAndCellAndItsTrueStopsTheActivation()
		{
			b.Open("Select.aspx?client=1");
			// sessionStorage outlives the postback, so the handler's call log and the stop flag
			// carry over to the next page.
			b.Script("sessionStorage.calls = ''; sessionStorage.stop = '1';");
			ClickAndWait(b.Find("#Grid1_r_2").FindElements(By.TagName("td"))[2]);
			// The handler received the grid's ID and the cell's ID, row 2 column 1.
			Assert.Equal("Grid1 Grid1_rc_2_1;", b.Script("return sessionStorage.calls;"));
			Assert.DoesNotContain("ActiveCellChange", b.Find("#log").Text);

			b.Script("sessionStorage.stop = '0';");
			ClickAndWait(b.Find("#Grid1_r_2").FindElements(By.TagName("td"))[2]);
			Assert.StartsWith("ActiveCellChange cell 2/Customer=Chop-suey", b.Find("#log").Text);
		}

		[Fact]
		public void EveryScriptOfAGridPageIsServedAsScript()
		{
			b.Open("Hierarchy.aspx");
			// Attribute values are HTML-decoded, since a src may carry escaped ampersands.
			string[] urls = Regex.Matches(b.Driver.PageSource, "<script src=\"([^\"]+)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
			// A hierarchy page references exactly five scripts; each must be fetched directly and
			// served as JavaScript.
			Assert.Equal(5, urls.Length);
			foreach (string url in urls)
			{
				var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + b.Port + url);
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					Assert.Equal(HttpStatusCode.OK, response.StatusCode);
					Assert.StartsWith("text/javascript", response.ContentType);
				}
			}
		}
	}
}
