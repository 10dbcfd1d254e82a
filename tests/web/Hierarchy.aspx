<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	// ?src=list binds objects with a list property; ?lod=1 binds the orders only and fills lines on
	// demand; ?xml=1 binds an XML data source with orders and lines, ?xml=0 an empty one, both with
	// a declared column "Note"; ?collapsed=1 leaves the rows collapsed.
	public class Line { public string Product { get; set; } }
	public class Order { public int OrderID { get; set; } public List<Line> Lines { get; set; } }
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		grid.DisplayLayout.ViewType = ViewType.Hierarchical;
		grid.ExpandRow += (s, a) => Response.Write("[Expand " + a.Row.Cells[0].Text + "]");
		grid.CollapseRow += (s, a) => Response.Write("[Collapse " + a.Row.Cells[0].Text + "]");
		grid.DemandLoad += (s, a) => {
			UltraGridRow line = new UltraGridRow(true);
			a.Row.Rows.Add(line, true, true);
			line.Cells.Add().Value = "Dill";
		};
		form1.Controls.Add(grid);
		if (Request.QueryString["xml"] == null)
			return;
		form1.Controls.Add(new XmlDataSource { ID = "Xml1", EnableCaching = false,
			Data = Request.QueryString["xml"] == "1" ? "<Orders><Order ID='1'><Line P='Anise'/></Order></Orders>" : "<Orders/>" });
		grid.DataSourceID = "Xml1";
		grid.Bands[0].Columns.Add(new UltraGridColumn("Note", "Note", ColumnType.NotSet, null));
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack || Request.QueryString["xml"] != null)
			return;
		DataSet ds = new DataSet();
		DataTable o = ds.Tables.Add("Orders");
		o.Columns.Add("OrderID", typeof(int));
		o.Rows.Add(1); o.Rows.Add(2);
		DataTable l = ds.Tables.Add("Lines");
		l.Columns.Add("OrderID", typeof(int));
		l.Columns.Add("Product", typeof(string));
		l.Rows.Add(1, "Anise"); l.Rows.Add(1, "Basil"); l.Rows.Add(2, "Cumin");
		ds.Relations.Add("OrderLines", o.Columns["OrderID"], l.Columns["OrderID"]);
		if (Request.QueryString["lod"] != null)
		{
			grid.DisplayLayout.LoadOnDemand = LoadOnDemand.Manual;
			grid.DataSource = o.Copy(); // outside the DataSet, so without the relation
			grid.DataBind();
			UltraGridBand lines = new UltraGridBand(true);
			grid.Bands.Add(lines);
			lines.Columns.Add(new UltraGridColumn("Product", "Product", ColumnType.NotSet, null));
			foreach (UltraGridRow row in grid.Rows)
				row.ShowExpand = true;
			return;
		}
		if (Request.QueryString["src"] == "list")
			grid.DataSource = new List<Order> {
				new Order { OrderID = 1, Lines = new List<Line> { new Line { Product = "Anise" }, new Line { Product = "Basil" } } },
				new Order { OrderID = 2, Lines = new List<Line> { new Line { Product = "Cumin" } } } };
		else
		{
			grid.DataSource = ds;
			grid.DataMember = "Orders";
		}
		grid.DataBind();
		if (Request.QueryString["collapsed"] == null)
			grid.ExpandAll();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
