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
		grid.DisplayLayout.ClientSideEvents.CellClickHandler = "onGridCellClick";
		grid.DisplayLayout.ClientSideEvents.AfterRowActivateHandler = "onGridRowActivate";
		grid.DisplayLayout.ClientSideEvents.GridCornerImageClickHandler = "onGridCorner";
		grid.ImageUrls.ImageDirectory = "~/gridimages";
		grid.ImageUrls.ExpandImage = "open.gif";
		grid.ImageUrls.SortAscending = "/icons/up.gif";
		grid.ImageUrls.GridCornerImage = "corner.gif";
		grid.JavaScriptFileName = "~/scripts/grid.js";
		if (IsPostBack)
			return;
		grid.DataSource = CustomerOrders.Create();
		grid.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
