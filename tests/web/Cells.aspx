<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	// A check box column and a button column over CellStore's ObjectDataSource; the log shows the server events and writes.
	// ?sort=1 sorts on the client by a header click.
	protected void Page_Init(object sender, EventArgs e)
	{
		if (!IsPostBack)
			CellStore.Reset();
		UltraWebGrid grid = TestGrid.Create("Grid1");
		grid.DataSourceID = "Tasks";
		grid.DisplayLayout.AllowUpdateDefault = AllowUpdate.Yes;
		if (Request.QueryString["sort"] != null)
		{
			grid.DisplayLayout.AllowSortingDefault = AllowSorting.OnClient;
			grid.DisplayLayout.HeaderClickActionDefault = HeaderClickAction.SortSingle;
		}
		grid.InitializeLayout += (s, a) =>
		{
			a.Layout.Bands[0].DataKeyField = "ID";
			a.Layout.Bands[0].Columns.FromKey("Done").Type = ColumnType.CheckBox;
			a.Layout.Bands[0].Columns.FromKey("Name").Type = ColumnType.Button;
			a.Layout.Bands[0].Columns.FromKey("Name").CellButtonDisplay = CellButtonDisplay.Always;
		};
		grid.UpdateCell += (s, a) => CellStore.Log.Add("UpdateCell " + a.Cell.Column.Key + "=" + a.Cell.Value);
		grid.ClickCellButton += (s, a) => CellStore.Log.Add("ClickCellButton " + a.Cell.Row.Index + "/" + a.Cell.Column.Key + "=" + a.Cell.Value);
		form1.Controls.Add(grid);
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		log.Text = "<pre id='log'>" + string.Join("|", CellStore.Log) + "</pre>";
	}
</script>
<html><body><form id="form1" runat="server">
<asp:ObjectDataSource ID="Tasks" runat="server" TypeName="Pelvalio.WebUI.UltraWebGrid.Tests.CellStore" SelectMethod="Select" UpdateMethod="Update" />
<asp:Literal ID="log" runat="server" />
</form></body></html>
