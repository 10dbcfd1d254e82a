using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>The client script's layout and view features in a browser: client sorting, header drags, filtering, fixed headers.</summary>
	[Collection("Browser")]
	public class LayoutBrowserTests
	{
		readonly Browser b;

		public LayoutBrowserTests(Browser browser) { b = browser; }

		/// <summary>Submits the grid's state, as a pager link would, and waits for the new page.</summary>
		void Submit()
		{
			// The empty argument leaves the grid's state field as the only carrier of the client's
			// changes.
			b.Submit(() => b.Script("__doPostBack('Grid1', '');"));
		}

		/// <summary>The texts of a cell of the shown top-level rows.</summary>
		string Shown(int cell)
		{
			// Only displayed rows count, so rows hidden by a client filter drop out. The cell
			// index is the td position in each row.
			return string.Join(" ", b.Driver.FindElements(By.CssSelector("#G_Grid1 > tbody > tr")).Where(r => r.Displayed)
				.Select(r => r.FindElements(By.TagName("td"))[cell].Text));
		}

		[Fact]
		public void AClientSortReordersTheRowsWithoutARequestAndTheNextSubmitTellsTheServer()
		{
			b.Open("Sorting.aspx?client=1");
			// This wraps __doPostBack to count its calls, so the test can prove the client sort
			// sent no request. It must run after Open, because loading a page resets the window.
			b.Script("window.posts = 0; var post = __doPostBack; __doPostBack = function (t, a) { posts++; post(t, a); };");
			b.Find("#Grid1_c_0_0").Click();
			Assert.Equal("Alfreds Berglunds Chop-suey Ernst", Shown(1));
			Assert.EndsWith("asc.gif", b.Find("#Grid1_c_0_0 img").GetAttribute("src"));
			// Selenium returns whole JavaScript numbers as long, so the expected value must be 0L.
			Assert.Equal(0L, b.Script("return posts;"));
			Submit();
			Assert.Contains("[Sort 0_0]", b.Text);
			Assert.Equal("Alfreds Berglunds Chop-suey Ernst", Shown(1));
		}

		[Fact]
		public void AHeaderBorderDraggedSizesTheColumnAndTheServerHearsIt()
		{
			b.Open("Layout.aspx?size=1");
			IWebElement th = b.Find("#Grid1_c_0_1");
			int width = th.Size.Width;
			// The grab point is 2 pixels inside the header's right edge, measured from its centre,
			// so the drag catches the resize border. A 30 pixel drag must widen the column by
			// exactly 30: a 100 pixel header ends at 130.
			new Actions(b.Driver).MoveToElement(th, width / 2 - 2, 0).ClickAndHold().MoveByOffset(30, 0).Release().Perform();
			Assert.Equal(width + 30, th.Size.Width);
			Submit();
			Assert.Contains("[Size:Customer=" + (width + 30) + "px]", b.Text);
		}

		[Fact]
		public void AHeaderDroppedOnTheGroupByBoxGroupsTheRows()
		{
			b.Open("GroupBy.aspx");
			b.Submit(() => b.Drag(b.Find("#Grid1_c_0_1"), b.Find("#Grid1_groupBox")));
			Assert.Contains("[Group:Customer]", b.Text);
			Assert.Equal(2, b.Driver.FindElements(By.CssSelector("tr[id^='Grid1_sgr']")).Count);
			Assert.Contains("Customer : Bottom (2 items)", b.Text);
		}

		[Fact]
		public void AHeaderDroppedOnAnotherMovesTheColumnAndTheServerHearsIt()
		{
			b.Open("Layout.aspx?move=1");
			IWebElement city = b.Find("#Grid1_c_0_2");
			// The drop point is offset by a quarter of City's width, and the expected order puts
			// OrderID after City.
			b.Drag(b.Find("#Grid1_c_0_0"), city, city.Size.Width / 4);
			Assert.Equal("Customer City OrderID", city.FindElement(By.XPath("..")).Text);
			Assert.Equal("Alfreds Berlin 1", b.Find("#Grid1_nfr_0").Text);
			Submit();
			Assert.Contains("[Move:OrderID=2][Col:Customer,][Col:City,][Col:OrderID,]", b.Text);
		}

		[Fact]
		public void AFilterChoiceLeavesTheMatchingRowsAndTheServerAppliesIt()
		{
			b.Open("Filter.aspx?client=1");
			b.Find("#Grid1_c_0_1 img[imgType=filter]").Click();
			b.Driver.FindElements(By.CssSelector("#Grid1_filterList div")).First(d => d.Text == "Bottom").Click();
			Assert.Equal("1 3", Shown(1));
			Submit();
			Assert.Contains("[Applying:Customer=Bottom][Applied:Customer]", b.Text);
			Assert.Equal("1 3", Shown(1));
		}

		[Fact]
		public void AfterAClientColumnMoveTheFilterImageAndTheFilterKeepTheirColumn()
		{
			b.Open("Filter.aspx?client=1&move=1");
			b.Find("#Grid1_c_0_1 img[imgType=filter]").Click();
			b.Driver.FindElements(By.CssSelector("#Grid1_filterList div")).First(d => d.Text == "Bottom").Click();
			b.Drag(b.Find("#Grid1_c_0_1"), b.Find("#Grid1_c_0_0"), -5);
			b.Find("#Grid1_c_0_1 img[imgType=filter]").Click();
			b.Find("#Grid1_filterList div").Click();
			Assert.Equal("1 3", Shown(2));
			b.Find("#Grid1_c_0_0 img[imgType=filter]").Click();
			// The moved column now sits at position 0, and its filter list must still offer its
			// own values.
			Assert.Contains("Alfreds", b.Find("#Grid1_filterList").Text);
		}

		[Fact]
		public void AGridWithFixedHeadersShowsItsRowsUnderTheirHeaders()
		{
			b.Open("Layout.aspx");
			Assert.Contains("Chop-suey", b.Find("#Grid1_main").Text);
			// The row cell must line up with its header even though the two are in separate
			// tables.
			Assert.Equal(b.Find("#Grid1_c_0_2").Location.X, b.Find("#Grid1_nfr_2").FindElements(By.TagName("td"))[2].Location.X);
		}
	}
}
