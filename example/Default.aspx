<%@ Page Language="C#" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Pelvalio.WebUI.UltraWebGrid.v6.2" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			return;
		DataTable table = new DataTable("Products");
		table.Columns.Add("ProductID", typeof(int));
		table.Columns.Add("Name", typeof(string));
		table.Columns.Add("Price", typeof(decimal));
		table.Rows.Add(1, "Chai", 18m);
		table.Rows.Add(2, "Chang", 19m);
		table.Rows.Add(3, "Aniseed Syrup", 10m);
		Grid1.DataSource = table;
		Grid1.DataBind();
	}
</script>
<html>
<head><title>Grid example</title></head>
<body>
	<form id="form1" runat="server">
		<igtbl:UltraWebGrid ID="Grid1" runat="server" />
	</form>
</body>
</html>
