<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="Infragistics.WebUI.UltraWebGrid" %>
<%@ Import Namespace="Pelvalio.WebUI.UltraWebGrid.Tests" %>
<script runat="server">
	UltraWebGrid grid;
	string cancel;

	protected void Page_Init(object sender, EventArgs e)
	{
		cancel = Request.QueryString["cancel"];
		if (!IsPostBack)
			EditStore.Reset();
		grid = TestGrid.Create("Grid1");
		grid.DataSourceID = "Orders";
		grid.InitializeBand += (s, a) => a.Band.DataKeyField = "OrderID, LineNo";
		grid.UpdateCell += (s, a) => Log("UpdateCell " + a.Cell.Column.Key + "=" + a.Cell.Value, a);
		grid.UpdateCellBatch += (s, a) => Log("UpdateCellBatch " + a.Cell.Column.Key, a);
		grid.UpdateRow += (s, a) => Log("UpdateRow " + a.Row.Cells[0].Value, a);
		grid.UpdateRowBatch += (s, a) => Log("UpdateRowBatch " + a.Row.Cells[0].Value, a);
		grid.AddRow += (s, a) => Log("AddRow " + a.Row.Cells[0].Value, a);
		grid.AddRowBatch += (s, a) => Log("AddRowBatch " + a.Row.Cells[0].Value, a);
		// ?wait=1 handles no deletes, so that a deletion waits for the next submit.
		if (Request.QueryString["wait"] == null)
		{
			grid.DeleteRow += (s, a) => Log("DeleteRow " + a.Row.Cells[0].Value, a);
			grid.DeleteRowBatch += (s, a) => Log("DeleteRowBatch " + a.Row.Cells[0].Value, a);
		}
		grid.UpdateGrid += (s, a) => EditStore.Log.Add("UpdateGrid");
		// ?client=1 lets a browser user edit, add and delete rows.
		if (Request.QueryString["client"] != null)
		{
			grid.DisplayLayout.AllowUpdateDefault = AllowUpdate.Yes;
			grid.DisplayLayout.AllowAddNewDefault = AllowAddNew.Yes;
			grid.DisplayLayout.AllowDeleteDefault = AllowDelete.Yes;
			grid.DisplayLayout.SelectTypeRowDefault = SelectType.Single;
		}
		// ?sort=1 sorts by a header click and moves columns on the client; ?serverOnly=1 keeps OrderID on the server.
		if (Request.QueryString["sort"] != null)
		{
			grid.DisplayLayout.AllowSortingDefault = AllowSorting.OnClient;
			grid.DisplayLayout.HeaderClickActionDefault = HeaderClickAction.SortSingle;
			grid.DisplayLayout.AllowColumnMovingDefault = AllowColumnMoving.OnClient;
		}
		if (Request.QueryString["serverOnly"] != null)
			grid.InitializeLayout += (s, a) => a.Layout.Bands[0].Columns.FromKey("OrderID").ServerOnly = true;
		// ?editor=1 edits Customer in a plain HTML input; ?filter=x sets the data source's filter expression; ?unique=1
		// keeps the customers in the store unique.
		EditStore.Table.Columns["Customer"].Unique = Request.QueryString["unique"] != null;
		if (Request.QueryString["editor"] != null)
		{
			form1.Controls.Add(new HtmlInputText { ID = "Editor" });
			grid.InitializeLayout += (s, a) => { a.Layout.Bands[0].Columns.FromKey("Customer").Type = ColumnType.Custom; a.Layout.Bands[0].Columns.FromKey("Customer").EditorControlID = "Editor"; };
		}
		Orders.FilterExpression = Request.QueryString["filter"];
		// ?encode=1 shows the customers HTML-encoded.
		if (Request.QueryString["encode"] != null)
			grid.InitializeLayout += (s, a) => a.Layout.Bands[0].Columns.FromKey("Customer").HTMLEncodeContent = true;
		form1.Controls.Add(grid);
	}

	// ?pending=1 adds a row on a postback through ApplyPendingInsertion; its AddRow handler moves it to the top.
	protected void Page_Load(object sender, EventArgs e)
	{
		if (Request.QueryString["pending"] == null || !IsPostBack)
			return;
		grid.AddRow += (s, a) => { RowsCollection rows = a.Row.ParentCollection; rows.Remove(a.Row); rows.Insert(0, a.Row); };
		EditStore.Log.Add("pending row at " + grid.ApplyPendingInsertion(null, false, -1).Index);
	}

	void Log(string text, System.ComponentModel.CancelEventArgs a)
	{
		EditStore.Log.Add(text);
		a.Cancel = cancel != null && Array.IndexOf(cancel.Split('.'), text.Split(' ')[0]) >= 0;
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		log.Text = "<pre id='log'>" + string.Join("|", EditStore.Log) + "</pre>";
	}
</script>
<html><head><meta charset="utf-8" /></head><body><form id="form1" runat="server">
<asp:ObjectDataSource ID="Orders" runat="server" TypeName="Pelvalio.WebUI.UltraWebGrid.Tests.EditStore"
	SelectMethod="Select" UpdateMethod="Update" InsertMethod="Insert" DeleteMethod="Delete" />
<asp:Literal ID="log" runat="server" />
<input type="submit" id="send" value="Submit" />
</form></body></html>
