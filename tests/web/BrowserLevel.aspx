<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	// The grid's Browser level comes from the query, e.g. "level=DownLevel". Order 2 is expanded.
	// "ro=LevelOne" (or LevelTwo, with a stationary header) makes it read-only, with sorting and
	// free column sizing; the page notes SortColumn.
	UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		grid.Browser = (BrowserLevel)Enum.Parse(typeof(BrowserLevel), Request.QueryString["level"]);
		if (Request.QueryString["ro"] != null)
		{
			grid.DisplayLayout.ReadOnly = (ReadOnly)Enum.Parse(typeof(ReadOnly), Request.QueryString["ro"]);
			grid.DisplayLayout.HeaderClickActionDefault = HeaderClickAction.SortSingle;
			grid.DisplayLayout.AllowColSizingDefault = AllowSizing.Free;
			grid.DisplayLayout.StationaryMargins = StationaryMargins.Header;
			grid.Height = Unit.Pixel(80);
			grid.SortColumn += (s, a) => Response.Write("[Sort " + a.BandNo + "_" + a.ColumnNo + "]");
		}
		form1.Controls.Add(grid);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			return;
		DataSet set = new DataSet();
		DataTable orders = set.Tables.Add("Orders");
		orders.Columns.Add("OrderID", typeof(int));
		orders.Columns.Add("Customer", typeof(string));
		DataTable lines = set.Tables.Add("Lines");
		lines.Columns.Add("OrderID", typeof(int));
		lines.Columns.Add("Item", typeof(string));
		for (int i = 1; i <= 3; i++)
		{
			orders.Rows.Add(i, "Customer-" + i);
			lines.Rows.Add(i, "Item-" + i);
		}
		set.Relations.Add("OrderLines", orders.Columns[0], lines.Columns[0]);
		grid.DataSource = set;
		grid.DataBind();
		grid.Rows[1].Expanded = true;
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
