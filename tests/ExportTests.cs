using System.Data;
using System.Text;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>Two customers with their orders: a DataSet with a relation.</summary>
	public static class CustomerOrders
	{
		public static DataSet Create()
		{
			DataSet set = new DataSet();
			DataTable customers = set.Tables.Add("Customers");
			customers.Columns.Add("CustomerID", typeof(int));
			customers.Columns.Add("Name", typeof(string));
			customers.Rows.Add(1, "Alfreds");
			customers.Rows.Add(2, "Bottom-Dollar");
			DataTable orders = set.Tables.Add("Orders");
			orders.Columns.Add("OrderID", typeof(int));
			orders.Columns.Add("CustomerID", typeof(int));
			orders.Rows.Add(10, 1);
			orders.Rows.Add(11, 1);
			orders.Rows.Add(20, 2);
			// The relation makes the orders a child band, so the exporter sees two bands.
			set.Relations.Add("CustomerOrders", customers.Columns["CustomerID"], orders.Columns["CustomerID"]);
			return set;
		}
	}

	/// <summary>Writes down what the grid hands it; stops at the row whose first cell is <c>stopAt</c>.</summary>
	public class RecordingExporter : IUltraGridExporter
	{
		readonly string stopAt;
		public readonly StringBuilder Log = new StringBuilder();

		public RecordingExporter(string stopAt) { this.stopAt = stopAt; }

		public void BeginExport(UltraGridLayout layout, RowsCollection rows)
		{
			Log.Append("begin:").Append(layout.Bands.Count).Append(" bands,").Append(rows.Count).Append(" rows;");
		}

		public void ProcessRow(UltraGridRow row, ProcessRowParams processRowParams)
		{
			string first = row.Cells[0].Text;
			Log.Append(row.Band.Index).Append(':').Append(first).Append(';');
			// Stopping takes effect after this row has been logged, so the stopping row still
			// appears.
			processRowParams.TerminateExport = first == stopAt;
		}

		public void EndExport(bool cancelled)
		{
			Log.Append("end:").Append(cancelled);
		}
	}

	public class ExportTests
	{
		static string Export(string query)
		{
			string html = WebHost.Get("Export.aspx", query);
			int start = html.IndexOf("<pre id='export'>");
			Assert.True(start >= 0, html);
			// 17 is the length of "<pre id='export'>".
			return html.Substring(start + 17, html.IndexOf("</pre>", start) - start - 17);
		}

		[Fact]
		public void ExporterReceivesLayoutThenEveryRowParentsBeforeChildren()
		{
			// Band index and first cell per row: each customer is followed by its own orders
			// before the next customer.
			Assert.Equal("begin:2 bands,2 rows;0:1;1:10;1:11;0:2;1:20;end:False", Export(null));
		}

		[Fact]
		public void ExporterStoppingEndsTheExportAsCancelled()
		{
			// Stopping at order 10 skips order 11 and customer 2, and EndExport receives true.
			Assert.Equal("begin:2 bands,2 rows;0:1;1:10;end:True", Export("stop=10"));
		}
	}
}
