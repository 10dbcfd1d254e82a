<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		grid.InitializeLayout += delegate(object s, LayoutEventArgs a)
		{
			a.Layout.ColFootersVisibleDefault = ShowMarginInfo.Yes;
			UltraGridColumn amount = a.Layout.Bands[0].Columns.FromKey("Amount");
			amount.Footer.Caption = "Total = ";
			amount.Footer.Total = SummaryInfo.Sum;
			a.Layout.Bands[0].Columns.FromKey("OrderID").Footer.Total = SummaryInfo.Count;
			a.Layout.Bands[1].Columns.FromKey("Qty").Footer.Caption = "Qty = ";
			a.Layout.Bands[1].Columns.FromKey("Qty").Footer.Total = SummaryInfo.Sum;
			if (Request.QueryString["group"] != null)
			{
				a.Layout.ViewType = ViewType.OutlookGroupBy;
				a.Layout.Bands[0].Columns.FromKey("Customer").IsGroupByColumn = true;
			}
		};
		grid.InitializeFooter += delegate(object s, FooterEventArgs a)
		{
			Response.Write("<p>InitializeFooter " + a.Rows.Count + "</p>");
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
		orders.Columns.Add("Amount", typeof(int));
		orders.Rows.Add(1, "Alfreds", 10);
		orders.Rows.Add(2, "Bottom-Dollar", 20);
		orders.Rows.Add(3, "Alfreds", 30);
		DataTable lines = set.Tables.Add("Lines");
		lines.Columns.Add("OrderID", typeof(int));
		lines.Columns.Add("Qty", typeof(int));
		lines.Rows.Add(1, 4);
		lines.Rows.Add(1, 5);
		lines.Rows.Add(2, 7);
		set.Relations.Add("OrderLines", orders.Columns["OrderID"], lines.Columns["OrderID"]);
		grid.DataSource = set;
		grid.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
