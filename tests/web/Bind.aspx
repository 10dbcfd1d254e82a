<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		form1.Controls.Add(grid);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			return;
		DataTable table = new DataTable("Orders");
		table.Columns.Add("OrderID", typeof(int));
		table.Columns.Add("Customer", typeof(string));
		table.Rows.Add(1, "Alfreds");
		table.Rows.Add(2, "Bottom-Dollar");
		table.Rows.Add(3, "Chop-suey");
		grid.DataSource = table;
		grid.DataBind();
		// ?serveronly=1: every column stays on the server, in a header layout of two rows.
		if (Request.QueryString["serveronly"] == "1")
		{
			foreach (Infragistics.WebUI.UltraWebGrid.UltraGridColumn c in grid.Columns)
				c.ServerOnly = true;
			grid.Columns[0].Header.RowLayoutColumnInfo.SpanY = 2;
		}
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
