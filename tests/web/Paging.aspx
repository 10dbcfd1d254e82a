<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	// Five customers, two a page; ?cancel=1 cancels every page change; ?viewstate=0 turns view state off, so the page
	// binds on every request.
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		EnableViewState = Request.QueryString["viewstate"] == null;
		grid = TestGrid.Create("Grid1");
		grid.DisplayLayout.Pager.AllowPaging = true;
		grid.DisplayLayout.Pager.PageSize = 2;
		grid.DisplayLayout.EnableInternalRowsManagement = true;
		grid.PageIndexChanged += (s, a) => {
			Response.Write("[Page " + a.NewPageIndex + " from " + a.OldPageIndex + "]");
			a.Cancel = Request.QueryString["cancel"] != null;
		};
		form1.Controls.Add(grid);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack && EnableViewState)
			return;
		DataTable table = new DataTable("Customers");
		table.Columns.Add("Name", typeof(string));
		foreach (string name in new[] { "Alfreds", "Berglunds", "Chop-suey", "Du-monde", "Ernst" })
			table.Rows.Add(name);
		grid.DataSource = table;
		grid.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"><input type="submit" id="refresh" value="Refresh" /></form></body></html>
