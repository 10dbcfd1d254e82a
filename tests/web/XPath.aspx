<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.Xml.XPath" %>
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
		grid.DataSource = CustomerOrders.Create();
		grid.DataBind();
		XPathNavigator navigator = ((IXPathNavigable)grid).CreateNavigator();
		Response.Write("<pre id='xpath'>");
		foreach (string query in Request.QueryString.GetValues("q"))
			Response.Write(query + "=" + navigator.Evaluate(query) + "\n");
		Response.Write("</pre>");
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
