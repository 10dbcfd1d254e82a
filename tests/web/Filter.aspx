<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		bool cancel = Request.QueryString["cancel"] == "1";
		grid = TestGrid.Create("Grid1");
		// ?client=1 filters on the client; ?move=1 moves columns on the client.
		grid.DisplayLayout.AllowRowFilteringDefault = Request.QueryString["client"] == "1" ? RowFiltering.OnClient : RowFiltering.OnServer;
		if (Request.QueryString["move"] != null)
			grid.DisplayLayout.AllowColumnMovingDefault = AllowColumnMoving.OnClient;
		grid.InitializeDataSource += delegate { grid.DataSource = Orders(); };
		grid.RowFilterApplying += delegate(object s, FilterEventArgs a) { Log("Applying:" + a.ColumnFilter.Column.Key + "=" + a.FilterCondition.CompareValue); a.Cancel = cancel; };
		grid.RowFilterApplied += delegate(object s, FilterEventArgs a) { Log("Applied:" + a.ColumnFilter.Column.Key); };
		grid.FilterPopulating += delegate(object s, FilterDropDownEventArgs a) { Log("Populating:" + a.Column.Key); };
		grid.FilterPopulated += delegate(object s, FilterDropDownEventArgs a) { Log("Populated:" + a.Column.Key + ":" + string.Join(",", a.FilterList.ToArray())); };
		form1.Controls.Add(grid);
	}

	void Log(string text) { Response.Write("[" + text + "]"); }

	static DataTable Orders()
	{
		DataTable table = new DataTable("Orders");
		table.Columns.Add("OrderID", typeof(int));
		table.Columns.Add("Customer", typeof(string));
		table.Rows.Add(1, "Bottom");
		table.Rows.Add(2, "Alfreds");
		table.Rows.Add(3, "Bottom");
		return table;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
			grid.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
