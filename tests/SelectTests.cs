using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class SelectTests
	{
		/// <summary>
		/// Each Post continues from the page the last one returned. xUnit builds a new instance per
		/// test, so each test starts from a fresh page.
		/// </summary>
		string html = WebHost.Get("Select.aspx");

		static string Change(string type, string level, string value = "true")
		{
			return "<StateChange Type=\"" + type + "\" Level=\"" + level + "\" Value=\"" + value + "\"/>";
		}

		/// <summary>Posts a postback argument and state changes (null: no grid state); returns what the page logged.</summary>
		string Post(string argument, string changes, string cancel = "")
		{
			// A null changes value posts an empty grid field. Otherwise the changes follow a state
			// with both scroll positions at zero.
			string state = changes == null ? "" : Uri.EscapeDataString("<WEBGRID><ScrollLeft value=\"0\"></ScrollLeft><ScrollTop value=\"0\"></ScrollTop></WEBGRID>" + changes);
			// The cancel query names the kinds of change a handler cancels, separated by dots.
			html = WebHost.PostBack("Select.aspx", html, new Dictionary<string, string> {
				{ "__EVENTTARGET", argument == null ? "" : "Grid1" }, { "__EVENTARGUMENT", argument ?? "" }, { "Grid1", state } }, "cancel=" + cancel);
			// Without Singleline the log must sit on one line, which is why its entries are joined
			// by "|".
			Match m = Regex.Match(html, "<pre id='log'>(.*?)</pre>");
			Assert.True(m.Success, html);
			return m.Groups[1].Value;
		}

		[Fact]
		public void ClicksAndSelectionsRaiseEventsAndPersist()
		{
			// The change events come first, then the click, then the selection and active row as
			// they end up.
			Assert.Equal("ActiveRowChange row 1|SelectedRowsChange 1|Click row 1|selected row 1|active row 1",
				Post("RowClick:Grid1_r_1", Change("SelectedRows", "1") + Change("ActiveRow", "1", "")));
			Assert.Contains("<tr id='Grid1_r_1' class='Grid1-0-i' selected='true'>", html);
			Assert.Equal("ActiveCellChange cell 2/Customer=Chop-suey|ActiveRowChange row 2|SelectedCellsChange 1|SelectedRowsChange 1"
				+ "|Click cell 2/Customer=Chop-suey|selected row 1|selected cell 2/Customer=Chop-suey|active cell 2/Customer=Chop-suey",
				Post("CellClick:Grid1_rc_2_1", Change("SelectedRows", "1") + Change("SelectedCells", "2_1") + Change("ActiveCell", "2_1", "")));
			// A header click clears the selected cells and rows.
			Assert.StartsWith("SelectedColumnsChange 1|SelectedCellsChange 0|SelectedRowsChange 0|Click column Customer|selected column Customer|",
				Post("HeaderClick:Grid1_c_0_1", Change("SelectedColumns", "0_1")));
			Assert.StartsWith("SelectedColumnsChange 0|ClickCellButton cell 0/Customer=Alfreds|", Post("CellButtonClick:Grid1_rc_0_1", ""));
			Assert.Equal("SelectedRowsChange 1|selected row 2|active row 2", Post("SelectRow:x2", ""));
			// A postback without grid changes keeps the selection and the active row.
			Assert.Equal("selected row 2|active row 2", Post(null, null));
			Assert.Contains("<tr id='Grid1_r_2' class='Grid1-0-i' selected='true'>", html);
		}

		[Fact]
		public void CancelledSelectionAndActivationRollBack()
		{
			const string before = "selected row 1|selected cell 0/OrderID=1|selected column Customer|active cell 1/Customer=Bottom-Dollar";
			Assert.EndsWith(before, Post(null, Change("SelectedRows", "1") + Change("SelectedColumns", "0_1") + Change("SelectedCells", "0_0") + Change("ActiveCell", "1_1", "")));
			// Cancelling all four kinds of change leaves the state exactly as before.
			Assert.EndsWith(before, Post(null, Change("SelectedRows", "2") + Change("SelectedCells", "2_0") + Change("ActiveCell", "2_0", ""),
				"SelectedRows.SelectedColumns.SelectedCells.ActiveCell"));
			// Moving from the active cell to another row raises ActiveRowChange; its cancel restores the cell.
			string log = Post(null, Change("SelectedRows", "2") + Change("ActiveRow", "2", ""), "SelectedRows.ActiveRow");
			Assert.Contains("ActiveRowChange row 2", log);
			Assert.EndsWith("selected row 1|active cell 1/Customer=Bottom-Dollar", log);

			// With no earlier selection (an empty grid whose posted state starts with a sort), a cancel clears the new one.
			html = WebHost.Get("Select.aspx", "empty=1");
			// The cancel value also carries &empty=1 into the query.
			Assert.EndsWith("SelectedColumnsChange 1|active none", Post(null, Change("SortedColumns", "0_0", "true:1") + Change("SelectedColumns", "0_1"), "SelectedColumns&empty=1"));
		}
	}
}
