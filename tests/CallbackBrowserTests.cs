using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>The client script's XML callbacks (rows on demand, virtual scrolling, edits) and the read-only levels.</summary>
	[Collection("Browser")]
	public class CallbackBrowserTests
	{
		readonly Browser b;

		public CallbackBrowserTests(Browser browser) { b = browser; }

		/// <summary>Waits for LoadOnDemand.aspx's log of callback answers to hold the text.</summary>
		void WaitForLog(string text)
		{
			b.Wait(d => ((string)b.Script("return document.getElementById('log').textContent;")).Contains(text));
		}

		/// <summary>True while the page opened or marked last is still shown (no submit happened).</summary>
		bool SamePage { get { return (bool)b.Script("return window.igtblTestOldPage == true;"); } }

		[Fact]
		public void ExpandingARowFetchesItsChildrenByCallback()
		{
			b.Open("LoadOnDemand.aspx?client=1");
			b.MarkPage();
			b.Find("#Grid1_r_1 img").Click();
			WaitForLog("Grid1_r_1 Xml:LoadChildRows;");
			Assert.True(b.Find("#Grid1_rh_1").Displayed);
			Assert.Equal("Item-2a", b.Find("#Grid1_r_1_0").FindElements(By.TagName("td"))[3].Text);
			Assert.Contains("Item-2b", b.Find("#Grid1_t_1").Text);
			Assert.True(SamePage);
		}

		/// <summary>Turns the mouse wheel down over the grid's scroll area.</summary>
		void Wheel()
		{
			new Actions(b.Driver).ScrollFromOrigin(new WheelInputDevice.ScrollOrigin { Element = b.Find("#Grid1_divscr") }, 0, 500).Perform();
		}

		[Fact]
		public void ScrollingAVirtualGridToTheEndFetchesTheNextRows()
		{
			b.Open("LoadOnDemand.aspx?virtual=1&client=1");
			b.MarkPage();
			Assert.Empty(b.Driver.FindElements(By.Id("Grid1_r_2")));
			Wheel();
			WaitForLog("Xml:LoadMoreRows;");
			Wheel();
			Assert.Contains("Customer-3", b.Find("#Grid1_r_2").Text);
			Assert.True(SamePage);
		}

		[Fact]
		public void AnEditedCellReachesUpdateCellByCallback()
		{
			b.Open("LoadOnDemand.aspx?ds=1&edit=1&client=1");
			b.MarkPage();
			new Actions(b.Driver).DoubleClick(b.Find("#Grid1_r_1 td:last-child")).Perform();
			new Actions(b.Driver).SendKeys("NewName" + Keys.Enter).Perform();
			WaitForLog("Grid1_r_1 Xml:UpdateCell;Cell:NewName;Update:2=NewName;");
			Assert.Equal("NewName", b.Find("#Grid1_r_1 td:last-child").Text);
			Assert.True(SamePage);
		}

		[Fact]
		public void TheFilterListOffersTheValuesTheServerFilledIn()
		{
			// Chromium's own agent gets the XML answer, which carries the conditions; a Firefox agent gets HTML without them.
			b.AsChromium(() =>
			{
				b.Open("LoadOnDemand.aspx?filter=1");
				b.Find("#Grid1_c_0_1 img[imgType=filter]").Click();
				b.Wait(d => d.FindElements(By.Id("Grid1_filterList")).Count > 0);
				Assert.Contains("Added", b.Find("#Grid1_filterList").Text);
			});
		}

		[Fact]
		public void AChildBandBuiltFromAnXmlAnswerFiltersByItsHeadersFilterImage()
		{
			b.AsChromium(() =>
			{
				b.Open("LoadOnDemand.aspx?filter=1");
				b.Find("#Grid1_r_0 img").Click();
				b.Wait(d => d.FindElements(By.CssSelector("#Grid1_t_0 #Grid1_c_1_1 img[imgType=filter]")).Count > 0);
				b.Find("#Grid1_t_0 #Grid1_c_1_1 img[imgType=filter]").Click();
				b.Wait(d => d.FindElements(By.Id("Grid1_filterList")).Count > 0);
				b.Driver.FindElements(By.CssSelector("#Grid1_filterList div")).First(d => d.Text == "Item-1a").Click();
				Assert.True(b.Find("#Grid1_r_0_0").Displayed);
				Assert.False(b.Find("#Grid1_r_0_1").Displayed);
			});
		}

		[Fact]
		public void AReadOnlyGridExpandsRowsAndSortsByAHeaderClick()
		{
			// No igtbl_initGrid runs at the read-only levels, so the page is awaited by its own script.
			const string loaded = "return document.readyState == 'complete' && typeof igtblro_toggleRow == 'function' && window.igtblTestOldPage == null;";
			b.Driver.Navigate().GoToUrl("http://127.0.0.1:" + b.Port + "/BrowserLevel.aspx?level=UpLevel&ro=LevelOne");
			b.Wait(d => b.Script(loaded));
			Assert.False(b.Find("#Grid1_rh_0").Displayed);
			b.Find("#Grid1_r_0 img").Click();
			Assert.True(b.Find("#Grid1_rh_0").Displayed);
			Assert.Contains("Item-1", b.Find("#Grid1_rh_0").Text);

			for (int click = 0; click < 2; click++)
			{
				b.MarkPage();
				b.Find("#Grid1_c_0_1").Click();
				b.Wait(d => b.Script(loaded));
			}
			Assert.Contains("[Sort 0_1]", b.Text);
			Assert.Contains("Customer-3", b.Find("#Grid1_r_0").Text);
		}
	}
}
