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
		lines.Rows.Add(2, "Tofu");
		set.Relations.Add("OrderLines", orders.Columns["OrderID"], lines.Columns["OrderID"]);
		grid.DataSource = set;
		grid.DataBind();
		grid.Bands[0].Columns[1].Header.Caption = "Client";
		grid.Rows[0].Cells[1].Style.BackColor = System.Drawing.Color.Red;
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
