/*
 * Generates the grid's client-side startup JavaScript. RenderClientSideEventsArray writes a
 * positional array of client event handler names, each paired with a numeric flag.
 * RenderPostJavaScript builds the script block that calls igtbl_initGrid, or igtblro_initGrid for
 * read-only modes, and embeds the properties array built by RenderGridAddnlPropertiesArray.
 * Depending on the context, that block is written straight to the output during a callback,
 * registered as a page startup script, or kept on the grid for drop-down combos.
 * ComposeExpandedRowsInfo recursively collects quoted ids of expanded rows, limited to the current
 * page at the top level.
 */
using System;
using System.Text;
using System.Xml;
using Infragistics.WebUI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Summary description for RenderDHTMLGrid.
	/// </summary>
	internal partial class RenderDHTMLGrid
	{
		#region Private Methods
		#region RenderClientSideEventsArray
		/// <summary>
		/// Writes "igtbl_&lt;Name&gt;_Events = [" followed by one [name, flag] entry per client
		/// event. Entries carry no keys, so the order of the wf calls fixes each entry's index in
		/// the emitted array, and inserting or moving a line shifts every later index. A flag of 1
		/// marks that the matching grid.XHandled() check returned true; 0 is written where no check
		/// is made.
		/// </summary>
		internal override void RenderClientSideEventsArray()
		{
			UltraWebGrid grid = lo.Grid;
			ClientSideEvents clientSideEvents = lo.ClientSideEvents;
            iwl("igtbl_" + lo.Name + "_Events = [");
			indent();
			wi();
			// The handler name is placed between double quotes exactly as given. Every entry, the
			// last included, ends with a comma, so the literal closes with a trailing comma before
			// "]".
			const string _FUNCTION_DATA_FORMAT_ = "[\"{0}\", {1}],";
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterCellUpdateHandler, grid.UpdateCellHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterColumnMoveHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterColumnSizeChangeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterEnterEditModeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterExitEditModeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowActivateHandler, grid.ActiveRowChangeHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowCollapsedHandler, grid.CollapseRowHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowDeletedHandler, grid.DeleteRowHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowTemplateCloseHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowTemplateOpenHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowExpandedHandler, grid.ExpandRowHandled() ? 1 : 0});
			// Bit flags are summed: 1 when AddRowHandled() is true and 2 when MoveRowHandled() is
			// true, so both together give 3.
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowInsertHandler, (grid.AddRowHandled() ? 1 : 0) + (grid.MoveRowHandled() ? 2 : 0)});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowSizeChangeHandler, 0});
			// A three-bit mask: 1 for selected cells, 2 for rows, 4 for columns. For example, rows
			// and columns both handled gives 2 + 4 = 6.
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterSelectChangeHandler, (grid.SelectedCellsChangeHandled() ? 1 : 0) + (grid.SelectedRowsChangeHandled() ? 2 : 0) + (grid.SelectedColumnsChangeHandled() ? 4 : 0)});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterSortColumnHandler, grid.SortColumnHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeCellChangeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeCellUpdateHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeColumnMoveHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeColumnSizeChangeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeEnterEditModeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeExitEditModeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowActivateHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowCollapsedHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowDeletedHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowTemplateCloseHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowTemplateOpenHandler, 0});
			// This flag comes from the load-on-demand setting rather than from a handled check: it
			// is 1 for any mode other than NotSet.
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowExpandedHandler, ((lo.LoadOnDemand == LoadOnDemand.NotSet) ? 0 : 1)});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowInsertHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowSizeChangeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeSelectChangeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeSortColumnHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.ClickCellButtonHandler, grid.ClickCellButtonHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.CellChangeHandler, grid.ActiveCellChangeHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.CellClickHandler, grid.ClickHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.ColumnDragHandler, 0});
			// ClickHandled() feeds three entries: cell click, column header click and row selector
			// click.
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.ColumnHeaderClickHandler, grid.ClickHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.DblClickHandler, grid.DblClickHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.EditKeyDownHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.EditKeyUpHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.InitializeLayoutHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.InitializeRowHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.KeyDownHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.KeyUpHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.MouseDownHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.MouseOverHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.MouseOutHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.MouseUpHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.RowSelectorClickHandler, grid.ClickHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.TemplateUpdateCellsHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.TemplateUpdateControlsHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.ValueListSelChangeHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeRowUpdateHandler, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterRowUpdateHandler, grid.UpdateRowHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.BeforeXmlHttpRequest, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.AfterXmlHttpResponseProcessed, 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.XmlHTTPResponseHandler, grid.XmlHTTPRequestHandled() ? 1 : 0});
			wf(_FUNCTION_DATA_FORMAT_, new object[] {clientSideEvents.XmlVirtualScrollHandler, 0});
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.BeforeFilterDroppedDown, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.BeforeFilterPopulated, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.BeforeFilterClosed, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.AfterFilterDroppedDown, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.AfterFilterPopulated, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.AfterFilterClosed, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.BeforeRowFilterApplied, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.AfterRowFilterApplied, 0 });
            wf(_FUNCTION_DATA_FORMAT_, new object[] { clientSideEvents.GridCornerImageClickHandler, 0 });      
			outdent();
			iwl("];");
		}
		#endregion // RenderClientSideEvents

		#region RenderPostJavaScript
		/// <summary>
		/// Read-only grids take the first branch and then return at the column check. Grids that
		/// are not read-only get the full init script, unless they have no bands or columns or this
		/// is an XmlHttp request.
		/// </summary>
		internal override void RenderPostJavaScript()
		{
			StringBuilder output = new StringBuilder();
			#region initializing grid properties if grid is ReadOnly
			// PrintingFriendly is left out here, and it is also stopped by the ReadOnly test
			// below, so it gets no init script at all.
			if (lo.ReadOnly != ReadOnly.NotSet && lo.ReadOnly != ReadOnly.PrintingFriendly)
			{
				// During a callback the tag uses single quotes and no HTML comment wrapper.
				// Otherwise the script body is wrapped in <!-- and // -->.
				iwl(output, insideOfCallBack ? "<script type='text/javascript'>" : "<script type=\"text/javascript\">\r\n<!--");
				iwl(output, gridReadOnlyInitCode);
				iwl(output, String.Concat("var o", lo.Name, " = igtblro_initGrid(\"", lo.Name, "\");"));
				iwl(output, insideOfCallBack ? "</script>" : "// --> \r\n</script>");
				// Both the read-only path and the full path register under the same key,
				// Name_startup. Only one of them runs per call, because any ReadOnly value other
				// than NotSet returns at the next check.
				if (insideOfCallBack)
					o.Write(output.ToString());
				else
					lo.Grid.Page.RegisterStartupScript(String.Concat(lo.Name, "_startup"), output.ToString());
			}
			#endregion
			// Because the read-only block runs only when ReadOnly is set, and such grids return
			// here, output is still empty when the full script begins to be appended below.
			if(lo.Grid.Bands.Count == 0 || lo.Grid.Bands[0].Columns == null
				|| lo.Grid.Bands[0].Columns.Count == 0 || lo.ReadOnly != ReadOnly.NotSet)
				return;
			// XmlHttp requests get no startup script.
			if(lo.Grid.IsXmlHttpRequest)
				return;
			iwl(output, insideOfCallBack ? "<script type='text/javascript'>" : "<script type=\"text/javascript\">\r\n<!--");
			indent();
			iwl(output, RenderGridAddnlPropertiesArray());
			iwl(output, String.Concat("var o", lo.Name, " = igtbl_initGrid(\"", lo.Name, "\");"));
			
			// Page indexes are 1-based, so page 1 needs nothing. For page 3 with view state off on
			// either the grid or the page, this emits "var
			// igtbl_pageChangeSC=o<Name>._recordChange("PageChanged",o<Name>,3);".
			if(lo.Pager.AllowPaging && lo.Pager.CurrentPageIndex > 1)
			{
				if(!lo.Grid.EnableViewState || !lo.Grid.Page.EnableViewState)
					iwl(output, String.Concat("var igtbl_pageChangeSC=o", lo.Name, "._recordChange(\"PageChanged\",o", lo.Name, ",", lo.Pager.CurrentPageIndex, ");"));
			}
			outdent();
			iwl(output, insideOfCallBack ? "</script>" : "// --> \r\n</script>");
			// Drop-down combo grids do not emit the script themselves; the builder is handed to
			// the grid through RenderedPostJavaScript.
			if(lo.Grid.DropDownCombo == false)
			{				
				if(insideOfCallBack)
					o.Write(output.ToString());
				else
					lo.Grid.Page.RegisterStartupScript(String.Concat(lo.Name, "_startup"), output.ToString());
			}
			else
				lo.Grid.RenderedPostJavaScript = output;
		}
		#endregion // RenderPostJavaScript

		#region RenderGridAddnlPropertiesArray
		/// <summary>
		/// Renders the additional properties array for the client-side.
		/// </summary>
		internal override string RenderGridAddnlPropertiesArray()
		{
			// Collects sorted column ids as "<Name>_c_<band>_<column index>;". For example, the
			// third column of band 0 gives "G_c_0_2;". Sorted columns that IndexOf cannot find in
			// the band's Columns are skipped.
			StringBuilder addnlProps = new StringBuilder();
			
			int i, j, k;
			for (i = 0; i < lo.Bands.Count; i++)
			{
				for (j = 0; j < lo.Bands[i].SortedColumns.Count; j++)
				{
					k = lo.Bands[i].Columns.IndexOf(lo.Bands[i].SortedColumns[j]);
					if (k != -1)
						addnlProps.Append(lo.Name + "_c_" + i + "_" + k + ";");
				}
			}

			// Stays null when nothing is selected, which renders as "[]". ServerOnly columns are
			// left out, and the remaining ids are quoted and comma-separated.
			StringBuilder selectedColumnsInfo = null;
			if (lo.SelectedColumns.Count > 0)
			{
				selectedColumnsInfo = new StringBuilder();
				for (i = 0; i < lo.SelectedColumns.Count; i++)
				{
					UltraGridColumn column = lo.SelectedColumns[i];
					if (!column.ServerOnly)
					{
						if (selectedColumnsInfo.Length > 0)
							selectedColumnsInfo.Append(COMMA);
						selectedColumnsInfo.Append(QUOTE + lo.Name + "_c_" + column.Band.Index + "_" + column.Index + QUOTE);
					}
				}
			}

			// The stylesheet URL has three sources. When a script file name is set, its resolved
			// folder is reused: "/s/ig_WebGrid.js" gives "/s/ig_WebGrid.xslt", and with no slash
			// the bare name stays. Otherwise a script directory from config is used, and failing
			// that the URL of the embedded web resource.
			string cssFile = "ig_WebGrid.xslt";
			string readyStateFunc = string.Empty;
			string scriptFile = lo.JavaScriptFileName;
			if (scriptFile != null)
			{
				scriptFile = Infragistics.WebUI.Shared.Util.ClientScript.ResolveJavaScriptFileName(scriptFile, lo.Grid);
				int lastSlash = scriptFile.LastIndexOf("/");
				if (lastSlash > -1)
					cssFile = scriptFile.Substring(0, lastSlash + 1) + cssFile;
			}
			else if (Infragistics.WebUI.Shared.Util.ClientScript.IsScriptDirectoryDefinedInConfig())
				cssFile = Infragistics.WebUI.Shared.Util.ClientScript.ResolveJavaScriptFileName(cssFile, lo.Grid);
			else
				cssFile = lo.Grid.Page.ClientScript.GetWebResourceUrl(typeof(UltraWebGrid), "Infragistics.WebUI.UltraWebGrid.xsl." + cssFile);

			// Only an XML-level browser combined with XML load on demand gets a callback reference
			// that targets igtbl_onReadyStateChange. Otherwise an empty quoted string is emitted.
			if (lo.Grid.Browser == BrowserLevel.Xml && lo.LoadOnDemand == LoadOnDemand.Xml)
				readyStateFunc = lo.Grid.Page.ClientScript.GetCallbackEventReference(lo.Grid, 
					"arg", "igtbl_onReadyStateChange", "'" + lo.Name + "'");
			
			#region CSR Enhancements
			// The brackets are added to the FilteredRowsInfo builder itself, not to a copy, so its
			// contents change each time this runs. When it is null, nothing is written after the
			// final comma.
			if (this.FilteredRowsInfo != null)
			{
                FilteredRowsInfo.Insert(0, "[");
                FilteredRowsInfo.Append("]");
			}
			#endregion //CSR Enhancements           

			#region Rows Update
			// Slots are positional: server row count, rows range, end row (rowToStart + RowsRange,
			// e.g. 20 + 50 = 70), expanded rows, selected rows, selected cells, active cell id,
			// active row id, sorted columns string, scroll left, scroll top, stylesheet,
			// ready-state callback, selected columns, filtered rows. A null info builder renders
			// as an empty array.
			return String.Concat("igtbl_", lo.Name, "_XmlGridProps = [",
				lo.Grid.serverRowsLength,COMMA,
				lo.RowsRange,COMMA,													//get the rows range (maxrows instead of pagesize)
				(lo.Grid.rowToStart + lo.RowsRange) ,COMMA,									// number of rows rendered

				"[", expandedRowsInfo == null ? "" : expandedRowsInfo.ToString(), "]", COMMA,
				"[", selectedRowsInfo == null ? "" : selectedRowsInfo.ToString(), "]", COMMA,
				"[", selectedCellsInfo == null ? "" : selectedCellsInfo.ToString(), "]", COMMA,
				QUOTE, lo.ActiveCell == null ? "" : lo.ActiveCell.GetId(), QUOTE, COMMA,
				QUOTE, lo.ActiveRow == null ? "" : lo.ActiveRow.GetRowId(), QUOTE, COMMA,
				QUOTE, addnlProps.ToString(), QUOTE, COMMA,
				lo.ScrollLeft, COMMA,
				lo.ScrollTop, COMMA,
				QUOTE, cssFile, QUOTE, COMMA,		// main stylesheet
				QUOTE, readyStateFunc, QUOTE, COMMA,
				"[", selectedColumnsInfo == null ? "" : selectedColumnsInfo.ToString(), "]", COMMA,
				FilteredRowsInfo == null ? "" : FilteredRowsInfo.ToString(), "];");
			#endregion
		}
		#endregion // RenderGridAddnlPropertiesArray

		#region ComposeExpandedRowsInfo
		/// <summary>
		/// Returns a builder holding rowsInfo followed by the quoted ids of matching rows,
		/// recursing into the child rows of every row in range. A pageEnd of -1 means no limit.
		/// Only a parentless collection with paging and internal rows management gets a page
		/// window; child collections are scanned in full.
		/// </summary>
		private System.Text.StringBuilder ComposeExpandedRowsInfo(RowsCollection rows, string rowsInfo)
		{
			int pageStart = 0, pageEnd = -1, pageSize = 10;
			StringBuilder sb = new StringBuilder(rowsInfo);
			bool isParentLess = rows.Owner == null;
			if (isParentLess && this.lo.Pager.AllowPaging && lo.EnableInternalRowsManagement)
			{
				int pageIndex = this.lo.Pager.CurrentPageIndex;
				pageSize = this.lo.Pager.PageSize;
				// Page 3 with size 10 gives rows 20 to 29. Custom paging resets the start to 0,
				// covering the first pageSize rows.
				pageStart = (pageIndex-1) * pageSize;
				if (lo.Pager.AllowCustomPaging)
					pageStart = 0;
				pageEnd = pageStart + pageSize;
			}
			
			for (int i = 0; i < rows.Count; i++)
			{
				// && binds tighter than ||, so a row passes when it lies in the window or when
				// there is no window at all.
				if (i >= pageStart && i < pageEnd || pageEnd == -1)
				{
					// Only expanded, visible rows are listed. The recursion below runs whatever
					// the row's state, so an expanded child under a collapsed parent is still
					// visited.
					if (rows[i].Expanded && rows[i].IsVisible())
					{
						
						string rowId = rows[i].GetRowLevel(true);
						// A comma is added only when the builder is not empty, which includes text
						// carried in from the seed string.
						sb.Append(sb.Length > 0 ? "," : "");
						sb.Append(QUOTE);
						sb.Append(lo.Name);
						// Group-by rows are prefixed "_sgr" and other rows "_r", followed by
						// GetRowLevel(true).
						if (rows[i] is GroupByRow)
							sb.Append("_sgr");
						else
							sb.Append("_r");
						sb.Append(rowId);
						sb.Append(QUOTE);
					}
					if (rows[i].Rows.Count > 0)
						sb = ComposeExpandedRowsInfo(rows[i].Rows, sb.ToString());
				}
			}
			return sb;
		}
		#endregion // ComposeExpandedRowsInfo

		#endregion
	}
}
