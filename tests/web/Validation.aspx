<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid;

	protected void Page_Init(object sender, EventArgs e)
	{
		grid = TestGrid.Create("Grid1");
		form1.Controls.AddAt(0, grid);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			DataTable table = new DataTable("Orders");
			table.Columns.Add("OrderID", typeof(int));
			table.Columns.Add("Quantity", typeof(string));
			table.Rows.Add(1, "5");
			table.Rows.Add(2, "7");
			grid.DataSource = table;
			grid.DataBind();
		}
		UltraGridColumn quantity = grid.Columns.FromKey("Quantity");
		if (quantity.Validators.Count == 0)
		{
			quantity.Validators.Add(new ValidatorItem("DigitsOnly"));
			quantity.Validators.Add(new ValidatorItem("Required"));
		}
		if (IsPostBack)
		{
			Validate();
			Response.Write("<pre id='valid'>" + DigitsOnly.IsValid + "," + Required.IsValid + "," + grid.Rows[1].Cells[1].Text + "</pre>");
		}
	}
</script>
<html><body><form id="form1" runat="server">
<asp:RegularExpressionValidator ID="DigitsOnly" runat="server" ControlToValidate="Grid1" ValidationExpression="\d+" EnableClientScript="false" />
<asp:RequiredFieldValidator ID="Required" runat="server" ControlToValidate="Grid1" EnableClientScript="false" />
</form></body></html>
