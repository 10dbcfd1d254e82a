<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	// ?multi=1 lets a header click add to the sort; ?cancel=1 cancels every sort; ?cache=key binds
	// on every request a table kept between requests, with an unbound column "Note"; ?client=1 sorts on the
	// client and handles SortColumn only on postbacks, so that the page it renders does not submit a sort; ?view=1 binds
	// a view sorted by City.
	static readonly Hashtable cache = new Hashtable();
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		grid.DisplayLayout.ImageUrls.SortAscending = "asc.gif";
		grid.DisplayLayout.ImageUrls.SortDescending = "desc.gif";
		grid.DisplayLayout.HeaderClickActionDefault = Request.QueryString["multi"] != null ? HeaderClickAction.SortMulti : HeaderClickAction.SortSingle;
		if (Request.QueryString["client"] != null)
			grid.DisplayLayout.AllowSortingDefault = AllowSorting.OnClient;
		if (Request.QueryString["client"] == null || IsPostBack)
			grid.SortColumn += (s, a) => {
				Response.Write("[Sort " + a.BandNo + "_" + a.ColumnNo + "]");
				a.Cancel = Request.QueryString["cancel"] != null;
			};
		grid.InitializeLayout += (s, a) => {
			if (Request.QueryString["cache"] != null && grid.Bands[0].Columns.FromKey("Note") == null)
				grid.Bands[0].Columns.Add(new UltraGridColumn("Note", "Note", ColumnType.NotSet, null));
		};
		form1.Controls.Add(grid);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		string key = Request.QueryString["cache"];
		if (IsPostBack && key == null)
			return;
		DataTable table = (DataTable)cache[key ?? ""];
		if (table == null)
		{
			table = new DataTable("Customers");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("City", typeof(string));
			table.Rows.Add("Chop-suey", "Bern");
			table.Rows.Add("Alfreds", "Berlin");
			table.Rows.Add("Ernst", "Bern");
			table.Rows.Add("Berglunds", "Lulea");
			if (key != null)
				cache[key] = table;
		}
		grid.DataSource = Request.QueryString["view"] != null ? new DataView(table, "", "City", DataViewRowState.CurrentRows) : (object)table;
		grid.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
