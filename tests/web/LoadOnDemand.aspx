<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	// Xml load on demand. "ds" binds orders through a data source control, otherwise orders with
	// their lines come from InitializeDataSource; "cancel" cancels DeleteRow. The events and the
	// data source writes are noted in the callback answer's tag. "virtual" loads two rows at a time
	// by scrolling; "edit" allows updates; "client" logs each callback answer's row and tag in #log; "filter" filters
	// on the client at the UpLevel browser level, and FilterPopulating adds "Added" to the filter list.
	UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		if (Request.QueryString["filter"] != null)
		{
			grid.Browser = BrowserLevel.UpLevel;
			grid.DisplayLayout.AllowRowFilteringDefault = RowFiltering.OnClient;
			grid.FilterPopulating += delegate(object s, FilterDropDownEventArgs a) { a.FilterList.Add("Added"); };
		}
		grid.DisplayLayout.LoadOnDemand = LoadOnDemand.Xml;
		if (Request.QueryString["virtual"] != null)
		{
			grid.DisplayLayout.XmlLoadOnDemandType = XmlLoadOnDemandType.Virtual;
			grid.DisplayLayout.RowsRange = 2;
			grid.Height = Unit.Pixel(40);
		}
		if (Request.QueryString["ds"] != null)
		{
			ObjectDataSource source = new ObjectDataSource(typeof(LodOrders).FullName, "Select");
			source.ID = "Orders";
			source.UpdateMethod = "Update";
			source.DeleteMethod = "Delete";
			source.Updating += delegate(object s, ObjectDataSourceMethodEventArgs a) { Note("Update:" + a.InputParameters["OrderID"] + "=" + a.InputParameters["Customer"]); };
			source.Deleting += delegate(object s, ObjectDataSourceMethodEventArgs a) { Note("Delete:" + a.InputParameters["OrderID"]); };
			form1.Controls.Add(source);
			grid.DataSourceID = "Orders";
		}
		else
			grid.InitializeDataSource += delegate { grid.DataSource = Data(); };
		if (Request.QueryString["edit"] != null)
			grid.DisplayLayout.AllowUpdateDefault = AllowUpdate.Yes;
		if (Request.QueryString["client"] != null)
		{
			grid.DisplayLayout.ClientSideEvents.XmlHTTPResponseHandler = "xmlLog";
			form1.Controls.Add(new LiteralControl("<pre id='log'></pre><script>function xmlLog(gn, rowId, response) { " +
				"document.getElementById('log').textContent += rowId + ' ' + response.Tag + '\\n'; }</scr" + "ipt>"));
		}
		grid.XmlHTTPRequest += delegate(object s, XmlHTTPRequestEventArgs a) { Note("Xml:" + a.Type); };
		grid.UpdateCell += delegate(object s, CellEventArgs a) { Note("Cell:" + a.Cell.Text); };
		grid.DeleteRow += delegate(object s, RowEventArgs a) { Note("Del:" + a.Row.Cells[0].Text); a.Cancel = Request.QueryString["cancel"] != null; };
		form1.Controls.Add(grid);
	}

	void Note(string text)
	{
		grid.ClientResponse.Tag += text + ";";
	}

	DataSet Data()
	{
		DataSet set = new DataSet();
		set.Tables.Add(new LodOrders().Select());
		DataTable lines = set.Tables.Add("Lines");
		lines.Columns.Add("OrderID", typeof(int));
		lines.Columns.Add("Item", typeof(string));
		for (int i = 1; i <= 3; i++)
		{
			lines.Rows.Add(i, "Item-" + i + "a");
			lines.Rows.Add(i, "Item-" + i + "b");
		}
		set.Relations.Add("OrderLines", set.Tables[0].Columns[0], lines.Columns[0]);
		return set;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack && Request.QueryString["ds"] == null)
		{
			grid.DataSource = Data();
			grid.DataBind();
		}
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
