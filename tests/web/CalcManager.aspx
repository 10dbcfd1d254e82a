<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;
	FakeUltraWebCalcManager manager = new FakeUltraWebCalcManager();

	protected void Page_Init(object sender, EventArgs e)
	{
		form1.Controls.Add(manager);
		grid = TestGrid.Create("Grid1");
		form1.Controls.Add(grid);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable("Orders");
		table.Columns.Add("OrderID", typeof(int));
		table.Columns.Add("Customer", typeof(string));
		table.Rows.Add(1, "Alfreds");
		grid.DataSource = table;
		grid.DataBind();
	}

	protected void Page_PreRenderComplete(object sender, EventArgs e)
	{
		Response.Write("<pre id='calc'>" + manager.Describe(grid) + "</pre>");
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
