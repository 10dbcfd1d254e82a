<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	UltraWebGrid grid;
	System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();

	protected void Page_Init(object sender, EventArgs e)
	{
		string cancel = Request.QueryString["cancel"] ?? "";
		grid = TestGrid.Create("Grid1");
		grid.Click += (s, a) => events.Add("Click " + Name(a.Row, a.Column, a.Cell));
		grid.ClickCellButton += (s, a) => events.Add("ClickCellButton " + Name(null, null, a.Cell));
		grid.ActiveRowChange += (s, a) => { events.Add("ActiveRowChange " + Name(a.Row, null, null)); a.Cancel = cancel.Contains("ActiveRow"); };
		grid.ActiveCellChange += (s, a) => { events.Add("ActiveCellChange " + Name(null, null, a.Cell)); a.Cancel = cancel.Contains("ActiveCell"); };
		grid.SelectedRowsChange += (s, a) => { events.Add("SelectedRowsChange " + a.SelectedRows.Count); a.Cancel = cancel.Contains("SelectedRows"); };
		grid.SelectedCellsChange += (s, a) => { events.Add("SelectedCellsChange " + a.SelectedCells.Count); a.Cancel = cancel.Contains("SelectedCells"); };
		grid.SelectedColumnsChange += (s, a) => { events.Add("SelectedColumnsChange " + a.SelectedColumns.Count); a.Cancel = cancel.Contains("SelectedColumns"); };
		grid.DisplayLayout.SelectTypeRowDefault = SelectType.Extended;
		grid.DisplayLayout.SelectTypeCellDefault = SelectType.Extended;
		grid.DisplayLayout.SelectTypeColDefault = SelectType.Extended;
		// ?client=1 names a client-side handler, which the page's script below defines.
		if (Request.QueryString["client"] != null)
			grid.DisplayLayout.ClientSideEvents.BeforeCellChangeHandler = "onBeforeCellChange";
		form1.Controls.Add(grid);
	}

	static string Name(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
	{
		if (cell != null)
			return "cell " + cell.Row.Index + "/" + cell.Column.Key + "=" + cell.Value;
		if (column != null)
			return "column " + column.Key;
		return row == null ? "none" : "row " + row.Index;
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			return;
		DataTable table = new DataTable("Orders");
		table.Columns.Add("OrderID", typeof(int));
		table.Columns.Add("Customer", typeof(string));
		// ?empty=1 binds no rows.
		if (Request.QueryString["empty"] == null)
		{
			table.Rows.Add(1, "Alfreds");
			table.Rows.Add(2, "Bottom-Dollar");
			table.Rows.Add(3, "Chop-suey");
		}
		grid.DataSource = table;
		grid.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		UltraGridLayout lo = grid.DisplayLayout;
		foreach (UltraGridRow row in lo.SelectedRows) events.Add("selected " + Name(row, null, null));
		foreach (UltraGridCell cell in lo.SelectedCells) events.Add("selected " + Name(null, null, cell));
		foreach (UltraGridColumn col in lo.SelectedColumns) events.Add("selected " + Name(null, col, null));
		events.Add("active " + (lo.ActiveCell != null ? Name(null, null, lo.ActiveCell) : Name(lo.ActiveRow, null, null)));
		log.Text = "<pre id='log'>" + string.Join("|", events) + "</pre>";
	}
</script>
<html><body>
<script type="text/javascript">
	// Keeps each call across page loads; returns true (stop) when the test asks for it.
	function onBeforeCellChange(gridName, cellId)
	{
		sessionStorage.calls = (sessionStorage.calls || "") + gridName + " " + cellId + ";";
		return sessionStorage.stop == "1";
	}
</script><form id="form1" runat="server"><asp:Literal ID="log" runat="server" /></form></body></html>
