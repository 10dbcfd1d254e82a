using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Xml;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>The orders of LoadOnDemand.aspx's data source control; the page notes its writes.</summary>
	public class LodOrders
	{
		public DataTable Select()
		{
			DataTable orders = new DataTable("Orders");
			orders.Columns.Add("OrderID", typeof(int));
			orders.Columns.Add("Customer", typeof(string));
			// The primary key lets rows be found by key. Each call builds a fresh table of three
			// rows.
			orders.PrimaryKey = new[] { orders.Columns[0] };
			for (int i = 1; i <= 3; i++)
				orders.Rows.Add(i, "Customer-" + i);
			return orders;
		}

		/// <summary>
		/// These do nothing; the page itself notes each write.
		/// </summary>
		public void Update(int OrderID, string Customer) { }

		public void Delete(int OrderID) { }
	}

	public class LoadOnDemandTests
	{
		/// <summary>Loads the page, then sends the command as the grid's callback; returns the answer.</summary>
		static XmlDocument Callback(string query, string command)
		{
			// The callback posts back the fields of a page fetched with the same query and user
			// agent.
			string page = WebHost.Get("LoadOnDemand.aspx", query, WebHost.IEUserAgent);
			string answer = WebHost.PostBack("LoadOnDemand.aspx", page, new Dictionary<string, string>
				{ { "__CALLBACKID", "Grid1" }, { "__CALLBACKPARAM", HttpUtility.UrlEncode(command) } }, query, WebHost.IEUserAgent);
			// The answer is shown if the check fails. Anything before the first '<' is cut off so
			// the rest parses as XML.
			Assert.True(answer.IndexOf("<UltraWebGrid") >= 0, answer);
			var xml = new XmlDocument();
			xml.LoadXml(answer.Substring(answer.IndexOf('<')));
			return xml;
		}

		static string Select(XmlDocument xml, string xpath)
		{
			var texts = new List<string>();
			foreach (XmlNode node in xml.SelectNodes(xpath))
				texts.Add(node.InnerText);
			return string.Join("|", texts);
		}

		[Fact]
		public void CallbacksAnswerWithTheRequestedRowsAndTheAppliedEditAsXml()
		{
			XmlDocument lines = Callback(null, "LODXml\u00011");
			Assert.Equal("Xml:LoadChildRows;", Select(lines, "/UltraWebGrid/Response/@tag"));
			Assert.Equal("Item-2a|Item-2b", Select(lines, "/UltraWebGrid/Rows[@parent='1']/Row/Cell[@column='1']"));

			// UpdateCell: band 0, column 1, row 1, key 2, value, cell path.
			XmlDocument edit = Callback("ds=1", "UpdateCell\u00010\u00021\u00021\u00022\u0002NewName\u00021_1\u0002");
			Assert.Equal("Xml:UpdateCell;Cell:NewName;Update:2=NewName;", Select(edit, "/UltraWebGrid/Response/@tag"));
			Assert.Equal("NewName", Select(edit, "/UltraWebGrid/Response/Row[@key='2']/Cell[@column='1']"));
		}

		[Fact]
		public void DeleteRowCallbackDeletesFromTheDataSourceUnlessCancelled()
		{
			// DeleteRow: band 0, row 1, key 2, row path 1.
			const string delete = "DeleteRow\u00010\u00021\u00022\u00021";
			// When the handler cancels, the Del event is still logged, but the data source's
			// Delete is never reached.
			Assert.Equal("Xml:DeleteRow;Del:2;Delete:2;", Select(Callback("ds=1", delete), "/UltraWebGrid/Response/@tag"));
			Assert.Equal("Xml:DeleteRow;Del:2;", Select(Callback("ds=1&cancel=1", delete), "/UltraWebGrid/Response/@tag"));
		}
	}
}
