using System.Collections.Generic;
using System.Data;
using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>The in-memory tasks behind Cells.aspx's ObjectDataSource; it logs every write.</summary>
	public class CellStore
	{
		/// <summary>
		/// Static, so every instance the data source creates sees the same table and log.
		/// </summary>
		public static DataTable Table;
		public static List<string> Log = new List<string>();

		/// <summary>
		/// Must run before each test's page; Table is null until it does.
		/// </summary>
		public static void Reset()
		{
			Table = new DataTable("Tasks");
			Table.Columns.Add("ID", typeof(int));
			Table.Columns.Add("Done", typeof(bool));
			Table.Columns.Add("Name", typeof(string));
			Table.Rows.Add(1, false, "Alpha");
			Table.Rows.Add(2, true, "Bravo");
			Table.Rows.Add(3, false, "Charlie");
			Log.Clear();
		}

		public DataTable Select() { return Table; }

		/// <summary>
		/// Only Done is stored; Name is neither logged nor written.
		/// </summary>
		public void Update(int ID, bool Done, string Name)
		{
			Log.Add("db update " + ID + " " + Done);
			// Indexing [0] throws when no row has the ID.
			Table.Select("ID = " + ID)[0]["Done"] = Done;
		}
	}

	/// <summary>Editing in the browser: cells, added and deleted rows, check boxes and cell buttons, through a data source.</summary>
	[Collection("Browser")]
	public class EditingBrowserTests
	{
		readonly Browser b;

		public EditingBrowserTests(Browser browser) { b = browser; }

		IWebElement Cell(int row, int column)
		{
			// The +1 skips the cell in front of the first column.
			return b.Find("#Grid1_r_" + row).FindElements(By.TagName("td"))[column + 1];
		}

		/// <summary>Types into the open editor; Enter commits.</summary>
		void Type(string text)
		{
			// The active element is the editor that the preceding double click or add-new click
			// opened.
			b.Driver.SwitchTo().ActiveElement().SendKeys(text + Keys.Enter);
		}

		[Fact]
		public void ADoubleClickedCellTakesTheTypedValueAndTheDataSourceUpdatesIt()
		{
			b.Open("Edit.aspx?client=1");
			new Actions(b.Driver).DoubleClick(Cell(1, 2)).Perform();
			// The ampersand, plus sign and accented letter check that the typed text is posted and
			// decoded back unchanged.
			b.Submit(() => Type("B&ert+é"));
			Assert.Contains("UpdateCell Customer=B&ert+é", b.Find("#log").Text);
			Assert.Contains("db update 2/1 B&ert+é", b.Find("#log").Text);
			Assert.Equal("B&ert+é", Cell(1, 2).Text);
		}

		[Fact]
		public void AfterAClientSortAndColumnMoveAnEditReachesTheRowAndColumnShown()
		{
			b.Open("Edit.aspx?client=1&sort=1");
			// Two header clicks sort descending, which brings Chop-suey to the top.
			b.Find("#Grid1_c_0_2").Click();
			b.Find("#Grid1_c_0_2").Click();
			Assert.Equal("Chop-suey", Cell(0, 2).Text);
			// The Customer header is dropped before column 0, so the shown column 0 of row 0 is
			// that row's Customer cell.
			b.Drag(b.Find("#Grid1_c_0_2"), b.Find("#Grid1_c_0_0"), -5);
			new Actions(b.Driver).DoubleClick(Cell(0, 0)).Perform();
			b.Submit(() => Type("Edited"));
			Assert.Contains("UpdateCell Customer=Edited", b.Find("#log").Text);
			Assert.Contains("db update 3/1 Edited", b.Find("#log").Text);
		}

		[Fact]
		public void ARowDeletedBeforeAClientSortIsTheOneTheDataSourceDeletes()
		{
			// The row is deleted before sorting; the data source must delete the row as it was
			// when deleted, not the one shown there after the sort.
			b.Open("Edit.aspx?client=1&sort=1&wait=1");
			b.Find("#Grid1_l_0").Click();
			new Actions(b.Driver).SendKeys(Keys.Delete).Perform();
			b.Find("#Grid1_c_0_2").Click();
			b.Find("#Grid1_c_0_2").Click();
			b.Submit(() => b.Find("#send").Click());
			Assert.Contains("db delete 1/1", b.Find("#log").Text);
			Assert.Contains("Chop-suey", b.Text);
		}

		[Fact]
		public void ACellAfterAServerOnlyColumnIsEditedAsItsOwnColumn()
		{
			// The server-only column is not rendered, so shown column 1 must still map to
			// Customer.
			b.Open("Edit.aspx?client=1&serverOnly=1");
			new Actions(b.Driver).DoubleClick(Cell(1, 1)).Perform();
			b.Submit(() => Type("Bert"));
			Assert.Contains("UpdateCell Customer=Bert", b.Find("#log").Text);
		}

		[Fact]
		public void AClientSortOnACheckBoxColumnPutsTheUncheckedRowsFirst()
		{
			b.Open("Cells.aspx?sort=1");
			b.Find("#Grid1_c_0_1").Click();
			// Unchecked sorts before checked.
			Assert.Equal("False False True", string.Join(" ", b.Driver.FindElements(By.CssSelector("#G_Grid1 input[type=checkbox]")).Select(i => i.Selected)));
		}

		[Fact]
		public void TheAddNewBoxAddsARowThatReachesTheDataSourceWhenLeft()
		{
			b.Open("Edit.aspx?client=1");
			b.Find("#Grid1_an_0").Click();
			// The new row's first cell, then its other cells in row 3.
			Type("4");
			new Actions(b.Driver).DoubleClick(Cell(3, 1)).Perform();
			Type("1");
			new Actions(b.Driver).DoubleClick(Cell(3, 2)).Perform();
			Type("Dora");
			// Leaving the new row by clicking another one is what posts it.
			b.Submit(() => Cell(0, 2).Click());
			Assert.Contains("AddRow 4", b.Find("#log").Text);
			Assert.Contains("db insert 4/1 Dora", b.Find("#log").Text);
			Assert.Equal("Dora", Cell(3, 2).Text);
		}

		[Fact]
		public void DeleteRemovesTheSelectedRowAndTheDataSourceDeletesIt()
		{
			b.Open("Edit.aspx?client=1");
			b.Find("#Grid1_l_2").Click();
			// Delete on the selected row posts at once.
			b.Submit(() => new Actions(b.Driver).SendKeys(Keys.Delete).Perform());
			Assert.Contains("db delete 3/1", b.Find("#log").Text);
			Assert.DoesNotContain("Chop-suey", b.Text);
		}

		[Fact]
		public void ACheckBoxPostsItsValueAndACellButtonRaisesClickCellButton()
		{
			b.Open("Cells.aspx");
			b.Submit(() => Cell(0, 1).FindElement(By.TagName("input")).Click());
			// The check box posts on click and the store writes the new value.
			Assert.Equal("UpdateCell Done=True|db update 1 True", b.Find("#log").Text);
			Assert.True(Cell(0, 1).FindElement(By.TagName("input")).Selected);
			b.Submit(() => Cell(1, 2).FindElement(By.TagName("input")).Click());
			Assert.EndsWith("ClickCellButton 1/Name=Bravo", b.Find("#log").Text);
		}
	}
}
