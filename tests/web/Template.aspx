<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	UltraWebGrid grid;

	class Template : ITemplate
	{
		string kind;
		public Template(string kind) { this.kind = kind; }

		public void InstantiateIn(Control container)
		{
			if (kind != "cell")
			{
				container.Controls.Add(new LiteralControl("<i>" + kind + "-template</i>"));
				return;
			}
			Button button = new Button();
			button.ID = "Pick";
			button.CommandName = "Pick";
			button.DataBinding += delegate
			{
				CellsCollection cells = ((CellItem)container).Cell.Row.Cells;
				button.CommandArgument = cells[cells.Count - 1].Text;
				button.Text = "Pick " + button.CommandArgument;
			};
			container.Controls.Add(button);
		}
	}

	// The bands and the templated column are made on every request, as markup would declare them;
	// ?band=1 puts the column in the child band.
	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		grid.DisplayLayout.ColFootersVisibleDefault = ShowMarginInfo.Yes;
		grid.Bands.Add(new UltraGridBand());
		grid.Bands.Add(new UltraGridBand());
		UltraGridBand band = grid.Bands[Request.QueryString["band"] == "1" ? 1 : 0];
		band.RowEditTemplate = new Template("edit");
		TemplatedColumn column = new TemplatedColumn();
		column.Key = "Action";
		column.CellTemplate = new Template("cell");
		column.HeaderTemplate = new Template("header");
		column.FooterTemplate = new Template("footer");
		band.Columns.Add(column);
		grid.ItemCommand += delegate(object s, UltraWebGridCommandEventArgs a)
		{
			Response.Write("<p>ItemCommand " + a.CommandName + " " + a.CommandArgument + "</p>");
		};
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
		orders.Rows.Add(1, "Alfreds");
		orders.Rows.Add(2, "Bottom-Dollar");
		DataTable lines = set.Tables.Add("Lines");
		lines.Columns.Add("OrderID", typeof(int));
		lines.Columns.Add("Product", typeof(string));
		lines.Rows.Add(1, "Chai");
		lines.Rows.Add(1, "Chang");
		lines.Rows.Add(2, "Tofu");
		set.Relations.Add("OrderLines", orders.Columns["OrderID"], lines.Columns["OrderID"]);
		grid.DataSource = set;
		grid.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
