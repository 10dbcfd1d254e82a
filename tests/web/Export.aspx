<%@ Page Language="C#" EnableEventValidation="false" %>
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
		grid.DataSource = CustomerOrders.Create();
		grid.DataBind();
		RecordingExporter exporter = new RecordingExporter(Request.QueryString["stop"]);
		grid.Export(exporter);
		Response.Write("<pre id='export'>" + exporter.Log + "</pre>");
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
