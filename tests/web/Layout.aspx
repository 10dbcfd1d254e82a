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
		grid.DisplayLayout.UseFixedHeaders = true;
		// ?move=1 moves columns on the client; ?size=1 lets them be sized by drag.
		if (Request.QueryString["move"] == "1")
			grid.DisplayLayout.AllowColumnMovingDefault = AllowColumnMoving.OnClient;
		if (Request.QueryString["size"] == "1")
			grid.DisplayLayout.AllowColSizingDefault = AllowSizing.Free;
		grid.ColumnSizeChange += delegate(object s, ColumnEventArgs a) { Log("Size:" + a.Column.Key + "=" + a.Column.Width); a.Cancel = cancel; };
		grid.RowSizeChange += delegate(object s, RowEventArgs a) { Log("RowSize:" + a.Row.Cells[0].Text + "=" + a.Row.Height); a.Cancel = cancel; };
		grid.ColumnMove += delegate(object s, ColumnEventArgs a) { Log("Move:" + a.Column.Key + "=" + a.Data); a.Cancel = cancel; };
		grid.MoveRow += delegate(object s, RowEventArgs a) { Log("MoveRow:" + a.Row.Cells[0].Text + "=" + a.Row.Index); a.Cancel = cancel; };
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
		table.Columns.Add("City", typeof(string));
		table.Rows.Add(1, "Alfreds", "Berlin");
		table.Rows.Add(2, "Bottom", "Tsawassen");
		table.Rows.Add(3, "Chop-suey", "Bern");
		grid.DataSource = table;
		grid.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		foreach (UltraGridColumn c in grid.Columns)
			Log("Col:" + c.Key + (c.Header.Fixed ? ",fixed" : "") + "," + c.Width);
		foreach (UltraGridRow r in grid.Rows)
			Log("Row:" + r.Cells[0].Text + "," + r.Height);
	}
</script>
<html><body><form id="form1" runat="server"><asp:Literal id="log" runat="server" EnableViewState="false" /></form></body></html>
