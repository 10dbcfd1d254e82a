<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;
	bool cancel;

	protected void Page_Init(object sender, EventArgs e)
	{
		cancel = Request.QueryString["cancel"] == "1";
		grid = TestGrid.Create("Grid1");
		grid.DisplayLayout.ViewType = ViewType.OutlookGroupBy;
		grid.GroupColumn += delegate(object s, ColumnEventArgs a) { Log("Group:" + a.Column.Key); a.Cancel = cancel; };
		grid.UnGroupColumn += delegate(object s, ColumnEventArgs a) { Log("UnGroup:" + a.Column.Key); a.Cancel = cancel; };
		grid.InitializeGroupByRow += delegate(object s, RowEventArgs a) { Log("GroupRow:" + ((GroupByRow)a.Row).Value); };
		form1.Controls.Add(grid);
	}

	void Log(string text) { log.Text += "[" + text + "]"; }

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			return;
		DataTable table = new DataTable("Orders");
		table.Columns.Add("OrderID", typeof(int));
		table.Columns.Add("Customer", typeof(string));
		table.Rows.Add(1, "Bottom");
		table.Rows.Add(2, "Alfreds");
		table.Rows.Add(3, "Bottom");
		grid.DataSource = table;
		grid.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		foreach (UltraGridColumn c in grid.Bands[0].SortedColumns)
			Log("Sorted:" + c.Key);
	}
</script>
<html><body><form id="form1" runat="server"><asp:Literal id="log" runat="server" EnableViewState="false" /></form></body></html>
