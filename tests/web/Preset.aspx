<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	UltraWebGrid source, target;

	protected void Page_Init(object sender, EventArgs e)
	{
		source = TestGrid.Create("Grid1");
		target = TestGrid.Create("Grid2");
		form1.Controls.Add(source);
		form1.Controls.Add(target);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		source.DisplayLayout.Pager.AllowPaging = true;
		source.DisplayLayout.Pager.PageSize = 2;
		source.DisplayLayout.RowSelectorsDefault = RowSelectors.No;
		source.DisplayLayout.HeaderStyleDefault.BackColor = System.Drawing.Color.Olive;
		string via = Request.QueryString["via"];
		if (via == "file")
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			source.SavePreset(path, "Mine", "A test preset", PresetType.All);
			target.LoadPreset(path, true);
			File.Delete(path);
		}
		else if (via == "stream")
		{
			MemoryStream stream = new MemoryStream();
			source.SavePreset(stream, "Mine", "A test preset", PresetType.All);
			stream.Position = 0;
			target.LoadPreset(stream, true);
		}
		else
		{
			StringWriter writer = new StringWriter();
			source.SavePreset(writer, "Mine", "A test preset", PresetType.All);
			target.LoadPreset(new StringReader(writer.ToString()), true);
		}
		DataTable table = new DataTable("Orders");
		table.Columns.Add("OrderID", typeof(int));
		table.Columns.Add("Customer", typeof(string));
		table.Rows.Add(1, "Alfreds");
		table.Rows.Add(2, "Bottom-Dollar");
		table.Rows.Add(3, "Chop-suey");
		target.DataSource = table;
		target.DataBind();
	}
</script>
<html><body><form id="form1" runat="server"></form></body></html>
