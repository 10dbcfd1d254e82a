using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>The in-memory orders behind Edit.aspx's ObjectDataSource; it logs every write.</summary>
	public class EditStore
	{
		public static DataTable Table;
		public static List<string> Log = new List<string>();

		public static void Reset()
		{
			Table = new DataTable("Orders");
			Table.Columns.Add("OrderID", typeof(int));
			Table.Columns.Add("LineNo", typeof(int));
			Table.Columns.Add("Customer", typeof(string));
			Table.Rows.Add(1, 1, "Alfreds");
			Table.Rows.Add(2, 1, "Bottom-Dollar");
			Table.Rows.Add(3, 1, "Chop-suey");
			Log.Clear();
		}

		static DataRow Find(int orderID, int lineNo)
		{
			return Table.Select("OrderID = " + orderID + " AND LineNo = " + lineNo)[0];
		}

		public DataTable Select() { return Table; }

		public void Update(int OrderID, int LineNo, string Customer)
		{
			Log.Add("db update " + OrderID + "/" + LineNo + " " + Customer);
			Find(OrderID, LineNo)["Customer"] = Customer;
		}

		public void Insert(int OrderID, int LineNo, string Customer)
		{
			Log.Add("db insert " + OrderID + "/" + LineNo + " " + Customer);
			Table.Rows.Add(OrderID, LineNo, Customer);
		}

		public void Delete(int OrderID, int LineNo)
		{
			Log.Add("db delete " + OrderID + "/" + LineNo);
			Find(OrderID, LineNo).Delete();
		}
	}

	public class EditTests
	{
		const string Edit = "<StateChange Type=\"ChangedCells\" Level=\"1_2\" Value=\"Bert\"/>";
		const string Add = "<StateChange Type=\"AddedRows\" Level=\"3\"/><StateChange Type=\"ChangedCells\" Level=\"3_0\" Value=\"4\"/>"
			+ "<StateChange Type=\"ChangedCells\" Level=\"3_1\" Value=\"1\"/><StateChange Type=\"ChangedCells\" Level=\"3_2\" Value=\"Dora\"/>";
		const string Delete = "<StateChange Type=\"DeletedRows\" Level=\"2\"/>";

		/// <summary>Binds Edit.aspx afresh, posts the changes and returns the page's log and the grid's HTML.</summary>
		static string[] Post(string changes, string cancel = "", string query = "")
		{
			string html = WebHost.Get("Edit.aspx", query);
			Assert.Contains("Chop-suey", html.Substring(html.IndexOf("<table")));
			string state = "<WEBGRID><ScrollLeft value=\"0\"></ScrollLeft><ScrollTop value=\"0\"></ScrollTop></WEBGRID>" + changes;
			html = WebHost.PostBack("Edit.aspx", html, new Dictionary<string, string> { { "Grid1", Uri.EscapeDataString(state) } }, "cancel=" + cancel + "&" + query);
			Match m = Regex.Match(html, "<pre id='log'>(.*?)</pre>(.*)", RegexOptions.Singleline);
			Assert.True(m.Success, html);
			return new[] { m.Groups[1].Value, m.Groups[2].Value };
		}

		[Fact]
		public void PostedEditsChangeCellsRaiseEventsAndReachTheDataSource()
		{
			string[] page = Post(Edit + Add + Delete);
			Assert.Equal("UpdateCell Customer=Bert|UpdateCellBatch Customer|AddRow 4|AddRowBatch 4|UpdateCell OrderID=4|UpdateCellBatch OrderID"
				+ "|UpdateCell LineNo=1|UpdateCellBatch LineNo|UpdateCell Customer=Dora|UpdateCellBatch Customer|DeleteRow 3|DeleteRowBatch 3"
				+ "|db delete 3/1|UpdateRow 2|UpdateRowBatch 2|db update 2/1 Bert|UpdateRow 4|UpdateRowBatch 4|db insert 4/1 Dora|UpdateGrid", page[0]);
			Assert.Contains("Bert", page[1]);
			Assert.Contains("Dora", page[1]);
			Assert.DoesNotContain("Chop-suey", page[1]);

			// A column that HTML-encodes its cells takes its posted text back from that form.
			page = Post(Edit.Replace("Bert", Uri.EscapeDataString("AT&amp;T")), "", "encode=1");
			Assert.Contains("db update 2/1 AT&T|", page[0]);
		}

		[Fact]
		public void CancelInAHandlerRollsBack()
		{
			// A cancelled add or delete leaves the data source alone; the edit still goes through.
			string[] page = Post(Edit + Add + Delete, "AddRow.DeleteRow");
			Assert.Contains("db update 2/1 Bert", page[0]);
			Assert.DoesNotContain("db insert", page[0]);
			Assert.DoesNotContain("db delete", page[0]);
			Assert.Contains("Chop-suey", page[1]);
			Assert.DoesNotContain("Dora", page[1]);

			// A cancelled row update puts the old values back and writes nothing, not even the added row.
			page = Post(Edit + Add, "UpdateRow");
			Assert.DoesNotContain("db ", page[0]);
			Assert.Contains("Bottom-Dollar", page[1]);
			Assert.DoesNotContain("Bert", page[1]);
		}

		[Fact]
		public void DataSourceFailuresReachThePage()
		{
			// A write that breaks the store's unique customers, or a select that fails, is an error, not a success.
			string html = WebHost.PostBack("Edit.aspx", WebHost.Get("Edit.aspx"), new Dictionary<string, string> { { "Grid1", Uri.EscapeDataString(Edit.Replace("Bert", "Alfreds")) } }, "unique=1");
			Assert.Contains("ConstraintException", html);
			Assert.DoesNotContain("UpdateGrid", html);
			Assert.Contains("SyntaxErrorException", WebHost.Get("Edit.aspx", "filter=" + Uri.EscapeDataString("Customer = ")));
		}

		[Fact]
		public void PendingInsertionAndCustomEditor()
		{
			// ApplyPendingInsertion returns the added row wherever its AddRow handler moved it.
			string html = WebHost.PostBack("Edit.aspx", WebHost.Get("Edit.aspx"), new Dictionary<string, string>(), "pending=1");
			Assert.Contains("pending row at 0", html);
			// A custom editor that is a plain HTML input is hidden until the grid shows it.
			Assert.Matches("<input name=\"Editor\"[^>]* style=\"display:none;\"", WebHost.Get("Edit.aspx", "editor=1"));
		}
	}
}
