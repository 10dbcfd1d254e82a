/*
 * Writes the DHTML markup for a grid's data tables: group-by box band items, the table element for
 * each rows collection, its body rows and row-label cells, and the status-line area below the
 * grid. RenderTable opens the table, writes headers, fills the tbody through RenderTableData, then
 * writes footers. RenderTableData chooses which rows to emit and, for each plain row, calls
 * RenderRowPreArea to open the tr, RenderRowLabel for the expansion and row-selector cells, and
 * RenderRowData. FilteredRowsInfo, expandedRowsInfo and selectedRowsInfo keep growing across calls
 * as comma-separated lists, while sbRender is a scratch buffer that is cleared before each use.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using Infragistics.WebUI.Shared;
    using System.ComponentModel;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

	internal partial class RenderDHTMLGrid
	{

		/// <summary>
		/// Writes one band entry of the group-by box as a div. For lo.Name "G1" and band 2, the id
		/// is 'G1_bg_2', groupInfo is 'band:2', and the caption is wrapped in non-breaking spaces.
		/// </summary>
		internal override void RenderGroupByBoxItemBand(UltraGridBand band)
        {
            w("<div id='" + lo.Name + "_bg_" + band.Index + "'");
            RenderGroupByBoxBandLabelStyleClass();
            w(" groupInfo='band:" + band.Index + "'>");
            w("&nbsp;" + band.AddButtonCaption + "&nbsp;");
            w("</div>");
        }

        /// <summary>
        /// Returns the pixel width of the top band's table, or -1 when it can't be summed. For two
        /// bands with non-flat indentation, row selectors on, and visible columns of 100px and
        /// 50px, the result is 22 + 22 + 150 = 194.
        /// </summary>
        private int TopTableWidth()
        {
            int width = 0;
            int i = 0;

            if (lo.Bands.Count > 1 && lo.Bands[0].IndentationTypeResolved != IndentationType.Flat)
            {
                width += 22;    // 1 indentation + 16 for expand/collapse image
            }

            // Only band 0 is measured, because RenderTable calls this only for the top-level band.
            UltraGridBand band = lo.Bands[0];

            if (band.RowSelectorsResolved == RowSelectors.Yes)
            {
                width += 22; // 1 for row selectors + 16 for collapse/expand images
            }

            for (i = 0; i < band.Columns.Count; i++)
            {
                UltraGridColumn col = band.Columns[i];

                // 1) columns without predefined width AND
                // 2) columns with percentage width: in those cases in IE we don't need predefined table width
                if (col.WidthResolved.IsEmpty
                    ||
                    col.WidthResolved.Type != UnitType.Pixel
                    )
                {
                    // The width test runs before the hidden test, so even a hidden or server-only
                    // column with no pixel width stops the sum. Leaving i below the column count
                    // makes the return statement give -1.
                    break;
                }

                if (col.Hidden || col.ServerOnly)
                {
                    continue;
                }

                // Group-by columns add their width only when the band shows group-by columns
                // (GroupByColumnsHidden.No).
                if (!col.IsGroupByColumn || band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No)
                {
                    width += (int)col.WidthResolved.Value;
                }
            }

            // if there are columns without width set, we can't sum up their widths - so no predefind table width is needed
            return (i < band.Columns.Count) ? -1 : width;
        }

		internal override void RenderTable(RowsCollection rows)
		{
			indent();

			// Fixed layout is the default. It changes to auto when the first row is a group-by
			// row, or when TableLayout isn't Fixed outside design time.
			string				sTableLayout = "table-layout:fixed;";

			if( rows[0] != null && rows[0] is GroupByRow )
			{
				sTableLayout = "table-layout:auto;";
			}
			if( lo.TableLayout != TableLayout.Fixed && ! lo.Grid.IsDesign )
			{
				sTableLayout = "table-layout:auto;";
			}

			siw("<table");
			// The top-level table gets id 'G_' + name. A child table gets name + '_t' + its owner
			// row's level, so each nested table has its own id.
			if( rows.Owner == null )
			{
				w(" id='G_" + lo.Name + "'");
			}
			else
			{
				w(" id='" + lo.Name + "_t" + ((UltraGridRow)rows.Owner).GetRowLevel(true) + "'");
			}

			w(" bandNo='" + currentBand.Index + "'");

			if( lo.Grid.Browser == BrowserLevel.UpLevel &&
				lo.StationaryMarginsOutlookGroupBy)
			{
				w(" StationaryMarginsOutlookGroupBy='" + lo.StationaryMarginsOutlookGroupBy + "'");
			}

            // The summary attribute is written only in Section 508 mode, and holds the band's base
            // table name or an empty string.
            w(!lo.Section508Compliant ? "" : " summary='" + (currentBand.BaseTableName != null ? currentBand.BaseTableName : "") + "'");

			// Group-by tables stretch to 100% width. Height 100% is written only when the band and
			// the default row height are both unset and the frame height is set.
			w(	(((rows[0] != null && rows[0] is GroupByRow)) ? " width='100%'" : "")
				+ ( 
					( 
						currentBand.DefaultRowHeight != System.Web.UI.WebControls.Unit.Empty 
						||
						lo.RowHeightDefault != System.Web.UI.WebControls.Unit.Empty
						||
						lo.FrameStyle.Height == System.Web.UI.WebControls.Unit.Empty
					) 
					? "" : " height='100%'"
				  )
				+ " border='0' cellpadding='" + currentBand.CellPaddingResolved + "' cellspacing='" + currentBand.CellSpacingResolved + "'");

			// This opens the style attribute, which stays open until the closing quote after the
			// position step. Cells collapse their borders only when cell spacing is 0 and the
			// band's border collapse isn't Separate.
			w(
				" style='" + sTableLayout
				+ (currentBand.CellSpacingResolved > 0 || currentBand.BorderCollapseResolved == BorderCollapse.Separate  ? "" : "border-collapse:collapse;")
				);
			// The top band gets its summed pixel width, or 100% when TopTableWidth returns -1. It
			// also gets height 100% when the grid has no height of its own.
			if( currentBand.Index == 0 )
			{
				int tableWidthPx =  TopTableWidth();
				if( tableWidthPx != -1 )
				{
					w("width:" + tableWidthPx.ToString() + "px;");
				}
				else
				{
					w("width:100%;");
				}
				if( lo.Grid.Height.IsEmpty )
				{
					w("height:100%;");
				}
			}
			if( lo.ReadOnly != ReadOnly.PrintingFriendly && lo.Grid.DocumentType != RenderDtdType.Xhtml11Strict )
            {
                    // unncessesary to set position:relative for XHTML 1.1 due to XHTML 1.1 requirements.
                w("position:relative;");
            }
            w("'");

			// Mouse and selection handlers go only on the top-level table; nested tables don't
			// repeat them.
			if( rows.Owner == null )
			{
				RenderTableEvent();
			}

			swl(">");
			indent();

			RenderColumnsHeaders(rows);
            
            siw("<tbody");

            // The rows collection may carry a columnFilters attribute. Its first and last
            // characters (the ';' delimiters) are cut, so ";a;b;" becomes "a;b". Then it is added
            // to FilteredRowsInfo, with a comma between the entries of successive tables.
            IXPathDataNavigable xpNav = rows;
            string columnFilters = null;
            if (xpNav.HasAttributes)
            {
                columnFilters = xpNav.GetAttribute("columnFilters");
                if (null != columnFilters && columnFilters.Length > 0)
                {
                    // remove trailing ';'
                    columnFilters = columnFilters.Remove(columnFilters.Length - 1, 1);
                    // remove starting ';'
                    columnFilters = columnFilters.Substring(1);
                    if (FilteredRowsInfo == null)
                        FilteredRowsInfo = new StringBuilder();
                    if (FilteredRowsInfo.Length > 0)
                        FilteredRowsInfo.Append(",");
                    FilteredRowsInfo.Append(columnFilters);
                }
            }
            swl(">");
			indent();

			RenderTableData(rows);
			outdent();
			siwl("</tbody>");

			// Footers are written after the tbody closes but inside the table, so the table's
			// closing tag comes last.
			RenderColumnsFooters(rows);
			outdent();

			siwl("</table>");
			outdent();
		}

        /// <summary>
        /// Writes what follows the table. The stationary footer appears only when the band has one
        /// and ReadOnly is NotSet or LevelTwo. The group-by box appears in OutlookGroupBy view when
        /// it is placed at the bottom and visible. The add-new box appears when addNewIncl is set
        /// and the box is placed at the bottom.
        /// </summary>
        internal override void RenderStatusLineArea()
        {
            if (currentBand.HasStationaryFooter)
                if (lo.ReadOnly == ReadOnly.NotSet || lo.ReadOnly == ReadOnly.LevelTwo)
                    RenderFooterStationary();

            if ((lo.ViewType == ViewType.OutlookGroupBy) &&
                (lo.GroupByBox.Location == Infragistics.WebUI.Shared.Location.Bottom) &&
                (lo.GroupByBox.Hidden == false))
                RenderGroupByBox();

            if (addNewIncl && (lo.AddNewBox.Location == Infragistics.WebUI.Shared.Location.Bottom))
            {
                RenderAddNewBox();
            }
        }

        internal override void RenderTableData(RowsCollection rows)
        {
            int index = 0, highIndex = 0;
            // A start of -1 means no page window applies, so every row passes the filter below.
            int start = -1;
            int pageSize = 10;

            bool isTopLevel = rows.Owner == null;
            // Intelligent Paging - render only rows on current page
            if (isTopLevel && lo.Pager.AllowPaging && !lo.Pager.AllowCustomPaging)
            {
                int currentPageIndex = lo.Pager.CurrentPageIndex;
                pageSize = lo.Pager.PageSize;

                // The page index is treated as 1-based. Page 3 with size 10 gives start 20 and
                // highIndex 30, so rows at positions 20 through 29 are written.
                start = (currentPageIndex - 1) * pageSize;
                if (lo.Pager.AllowCustomPaging)
                    start = 0;
                highIndex = start + pageSize;
            }

            allowClientSort = true;

            // The group-by row width is worked out once per collection and passed to every
            // group-by row below.
            int grpWidth = CalcGroupedColWidth( rows );

            int i = 0;
            // A top add-new row is written only for an ungrouped band whose add-new row is visible
            // with view Top. At the top level it is also skipped when the band has a stationary
            // header.
            if (!rows.Band.IsGrouped() && rows.Band.AddNewRow.VisibleResolved == AddNewRowVisible.Yes && rows.Band.AddNewRow.ViewResolved == AddNewRowView.Top)
            {
                if (rows.Owner != null || !rows.Band.HasStationaryHeader)
                {                    
                    // A temporary row with each column's default value is inserted at position 0,
                    // passed through the same three render calls as a real row, and then removed.
                    // This leaves the collection with the rows it had before.
                    UltraGridRow row = new UltraGridRow();
                    row.isAddNewRow = true;
                    for (i = 0; i < rows.Band.Columns.Count; i++)
                    {
                        row.Cells.Add(new UltraGridCell(rows.Band.Columns[i].DefaultValue));
                    }

                    // Pass false - we don't want band corresponding to the rows collection to be resolved again.
                    //
                    rows.Insert(0, row, false);

                    RenderRowPreArea(row);
                    RenderRowLabel(row);
                    RenderRowData(row);

                    rows.RemoveAt(0);
                }
            }
            foreach (UltraGridRow row in rows)
            {
                // && binds tighter than ||, so a row is written when it is inside the page window,
                // when there is no window, or when internal row management is off and its position
                // is below pageSize. With no window and management off, start == -1 already admits
                // every row.
                if (index >= start && index < highIndex || start == -1
                    // another case when we render all rows. but not all in the case of intelligent paging
                    || !lo.EnableInternalRowsManagement && index < pageSize)
                {
                    if (!(row is GroupByRow))
                    {
                        RenderRowPreArea(row);

                        RenderRowLabel(row);

                        RenderRowData(row);

                        // A hidden child-row block follows a row only when the row has children,
                        // the next band exists and isn't hidden, and the view isn't Flat.
                        if (row.Rows.Count > 0 && lo.Bands[currentBand.Index + 1] != null && !lo.Bands[currentBand.Index + 1].Hidden && lo.ViewType != ViewType.Flat)
                        {
                            RenderHiddenRow(row);
                        }
                    }
                    else
                    {
                        RenderRowGroupBy((GroupByRow)row, grpWidth);
                    }
                }
                // The index counts every row, including skipped ones, so the page window goes by
                // position in the collection.
                index++;
            }

            // This mirrors the top add-new row for view Bottom, checking the stationary footer
            // instead. It appends the temporary row and removes it by reference.
            if (!rows.Band.IsGrouped() && rows.Band.AddNewRow.VisibleResolved == AddNewRowVisible.Yes && rows.Band.AddNewRow.ViewResolved == AddNewRowView.Bottom)
            {
                if (rows.Owner != null || !rows.Band.HasStationaryFooter)
                {
                    UltraGridRow row = new UltraGridRow();
                    row.isAddNewRow = true;
                    for (i = 0; i < rows.Band.Columns.Count; i++)
                    {
                        row.Cells.Add(new UltraGridCell(rows.Band.Columns[i].DefaultValue));
                    }                    

                    // Pass false for addInDataSource - we don't want band corresponding to the rows collection to be resolved again
                    rows.Add(row,false, false);

                    RenderRowPreArea(row);

                    RenderRowLabel(row);

                    RenderRowData(row);
                    
                    rows.Remove(row);
                }
            }
        }

        // in non IE we need width specified on each row.
        // to get group-by's row width for non-ie we need to sum up all col. widths and indentation widths
        // for all cols and indentations up to the col corresponding to the rows collection
        //
        internal int CalcGroupedColWidth(RowsCollection rows)
        {
            UltraGridBand band = rows.Band;
            UltraGridLayout layout = band.Layout;

            int grpWidth = 0;

            int i = 0;
            if (rows.Count > 0 && rows[0] is GroupByRow)
            {
                Unit frmWidth = layout.FrameStyle.Width;

                if (frmWidth.Type != UnitType.Percentage)
                {
                    if (layout.Bands.Count > 1 && rows.Band.IndentationTypeResolved != IndentationType.Flat)
                    {
                        grpWidth += 22;    // 1 indentation + 16 for expand/collapse image
                    }

                    if (band.RowSelectorsResolved == RowSelectors.Yes)
                    {
                        grpWidth += 22;    // 1 for row selectors + 16 for collapse/expand images
                    }

                    for (i = 0; i < band.Columns.Count; i++)
                    {
                        // if any of columns doesn't have predefined width or its defined not in pixels 
                        // (then we know the exact row width) - no need for manual calculations 
                        //
                        if (band.Columns[i].WidthResolved.IsEmpty
                            ||
                            band.Columns[i].WidthResolved.Type != UnitType.Pixel)
                        {
                            grpWidth = 0;
                            break;
                        }

                        if (band.Columns[i].Hidden || band.Columns[i].ServerOnly ||
                            (band.Columns[i].IsGroupByColumn && band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No))
                        {
                            continue;
                        }

                        grpWidth += (int)band.Columns[i].WidthResolved.Value;
                    }

                    // Indentation starts at one level. Then SortedColumns are walked from last to
                    // first, adding one level for each hidden group-by column until the column
                    // this group-by row groups on is reached. With indentation 20, sorted columns
                    // A, B, C all grouped and hidden, and rows grouped on B: C adds 20 for 40,
                    // then B stops the loop.
                    if (grpWidth > 0)
                    {
                        int indWidth = band.IndentationResolved;
                        // if column is not created in SortedColumns - AddNewColumn for it wasn't called -
                        // so - not visible - we don't need to compare it with.
                        for (i = band.SortedColumns.Count - 1; i >= 0; i--)
                        {
                            // we need to sum indentation only for group-by columns
                            //
                            if (band.SortedColumns[i].IsGroupByColumn && band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No)
                            {
                                if (((GroupByRow)rows[0]).Column == band.SortedColumns[i])
                                {
                                    break;
                                }

                                indWidth += band.IndentationResolved;
                            }
                        }

                        grpWidth += indWidth;
                    }
                }
            }

            return grpWidth;
        }

        /// <summary>
        /// Writes client event attributes only when ReadOnly is NotSet. Each handler is passed the
        /// browser event and the grid name. The mouse-wheel handler is added only with fixed
        /// headers or XML load-on-demand.
        /// </summary>
        internal override void RenderTableEvent()
        {
            if (lo.ReadOnly != ReadOnly.NotSet)
                return;

            w(" onSelectStart='igtbl_selectStart(event,\"" + lo.Name + "\");'");
            w(" onmousedown='igtbl_cellClickDown(event,\"" + lo.Name + "\");'");
            w(" onmouseup='igtbl_cellClickUp(event,\"" + lo.Name + "\");'");
            w(" oncontextmenu='igtbl_cellContextMenu(event,\"" + lo.Name + "\");'");
            w(" onmousemove='igtbl_cellMouseMove(event,\"" + lo.Name + "\");'");
            w(" onmouseover='igtbl_cellMouseOver(event,\"" + lo.Name + "\");'");
            w(" onmouseout='igtbl_cellMouseOut(event,\"" + lo.Name + "\");'");
            w(" ondblclick='igtbl_cellDblClick(event,\"" + lo.Name + "\");'");
            if (lo.UseFixedHeaders || useXmlLoadOnDemandType)
            {
                w(" onmousewheel='igtbl_mouseWheel(event,\"" + lo.Name + "\");'");
            }
        }

        /// <summary>
        /// Opens the row's tr with its attributes and raises the indent; this method does not close
        /// the row.
        /// </summary>
        internal override void RenderRowPreArea(UltraGridRow row)
		{
            siw("<tr");
            string rowID = string.Empty;
            // An add-new row gets id name + '_anr' + its parent row's level, or just name + '_anr'
            // at the top level. A regular row gets name + '_r' + its own level.
            if (row.isAddNewRow)
            {
                if (row.ParentRow != null)
                {
                    rowID = row.ParentRow.GetRowLevel(true);
                }
                w(" id='" + lo.Name + "_anr" + rowID + "'");
            }
            else
            {
                rowID = row.GetRowLevel();
                w(" id='" + lo.Name + "_r" + rowID + "'");
            }
            // With OptSelectRow, the row's class comes from ResolveRowCSSName. Otherwise, under
            // client-side sorting, the row's own CSS class goes into a rowClass attribute.
            if (row.Band.OptSelectRow)
            {
                StringBuilder res = new StringBuilder();

                ResolveRowCSSName(res, row);

                if (res.Length != 0)
                    w(" class='" + res.ToString() + "'");
            }
            else if (row.Band.AllowSortingResolved == AllowSorting.OnClient && row.HasStyle && row.Style.CssClass.Length > 0)
            {
                w(" rowClass='");
                w(row.Style.CssClass);
                w("'");
            }

            bool isFilteredOut = row.IsFilteredOut();
            // A style attribute is written only when there is a height to set or the row must be
            // hidden; filtered-out rows are hidden like Hidden rows.
            if (row.HeightResolved != Unit.Empty || row.Hidden || isFilteredOut)
            {
                w(" style='");
                if (row.HeightResolved != Unit.Empty)
                {
                    w("height:" + row.HeightResolved.ToString() + ";");
                }
                if (row.Hidden || isFilteredOut)
                {
                    w("display:none;");
                }
                w("'");
            }

            // An object-array key is joined with U+0007 between items, with null items written as
            // empty. For {5, null, "x"} the key is "5", U+0007, U+0007, "x". The result of
            // UrlEncode then has each '+' replaced with a space.
            if (row.DataKey != null)
            {
                string key = string.Empty;
                if (row.DataKey is object[])
                {
                    object[] objArr = (object[])row.DataKey;
                    char END_OF_ITEM = '\u0007';
                    string szEndOfItem = END_OF_ITEM.ToString();
                    for (int cnt = 0; cnt < objArr.Length; cnt++)
                    {
                        if (cnt > 0)
                            key += szEndOfItem;
                        key += (objArr[cnt] == null ? "" : objArr[cnt].ToString());
                    }
                }
                else
                {
                    key = row.DataKey == null ? "" : row.DataKey.ToString();
                }

                wf(" {0}DataKey='{1}'", litPrefix, UrlEncode(key).Replace("+", " "));
            }
            if (lo.SelectedRows.Contains(row))
            {
                w(" selected='true'");
            }
            if (lo.HasRowAlternateStyleDefault && row.IsAlternate())
            {
                w(" alt='true'");
            }
            // The level attribute drops the first character of the page row level. It is written
            // in OutlookGroupBy view, or when paging is on and the page index is above 0.
            if (lo.ViewType == ViewType.OutlookGroupBy ||
                (lo.Pager.AllowPaging && lo.Pager.CurrentPageIndex > 0))
            {
                w(" level='" + row.GetPageRowLevel(lo).Substring(1) + "'");
            }

            // Sizing is written as its numeric enum value, and only when it differs from both
            // Default and the band's resolved sizing.
            if (RowSizing.Default != row.Sizing && row.Sizing != row.Band.RowSizingResolved)
                w(" sizing='" + ((int)row.Sizing).ToString() + "'");

            // A row with no children still gets showExpand when the next band allows adding with a
            // visible add-new row, so it can be expanded to add child rows.
            if (row.ShowExpand || 
                (!row.HasChildRows &&        
                  row.Band.Index < lo.Bands.Count - 1 &&
                  lo.Bands[row.Band.Index + 1].AllowAddResolved != AllowAddNew.No &&
                  lo.Bands[row.Band.Index + 1].AddNewRow.VisibleResolved != AddNewRowVisible.No
                ))
            {
                w(" showExpand='true'");
            }

            if (row.isAddNewRow)
            {
                w(" addNewRow='true'");
            }

            RenderRowEvent(row);

            swl(">");
            indent();
        }

        /// <summary>
        /// Adds the row to the client lists. An expanded row adds QUOTE + id + SEMICOLON + level
        /// (first character dropped) + QUOTE, and a selected row adds QUOTE + id + QUOTE. Entries
        /// are separated by COMMA.
        /// </summary>
        private void RegisterRowClientObject(UltraGridRow row)
        {
            if (row.Expanded)
            {
                if (expandedRowsInfo == null)
                    expandedRowsInfo = new StringBuilder();

                if (expandedRowsInfo.Length > 0)
                    expandedRowsInfo.Append(COMMA);

                expandedRowsInfo.Append(QUOTE);
                expandedRowsInfo.Append(row.GetRowId());
                expandedRowsInfo.Append(SEMICOLON);
                expandedRowsInfo.Append(row.GetRowLevel(true).Substring(1));
                expandedRowsInfo.Append(QUOTE);
            }

            if (row.Selected)
            {
                if (selectedRowsInfo == null)
                    selectedRowsInfo = new StringBuilder();

                if (selectedRowsInfo.Length > 0)
                    selectedRowsInfo.Append(COMMA);
                selectedRowsInfo.Append(QUOTE);
                selectedRowsInfo.Append(row.GetRowId());
                selectedRowsInfo.Append(QUOTE);
            }
        }

        /// <summary>
        /// Registers the row for the client first, then writes up to two cells. The expansion cell
        /// appears only with more than one band outside Flat view. The row-selector cell appears
        /// unless row selectors are No.
        /// </summary>
        internal override void RenderRowLabel(UltraGridRow row)
        {
            RegisterRowClientObject(row);

            string rowLevel = row.GetRowLevel();

            if (lo.Bands.Count > 1 && lo.ViewType != ViewType.Flat)
            {
                siw("<td");
                UltraGridBand band = row.Band;
                if (band.HasHeaderStyle || band.HasRowExpAreaStyle) 
                    RenderRowExpAreaBandStyleClass(band);
                else 
                    RenderRowExpAreaStyleClass();
                // With zero indentation, the expansion cell is hidden for Netscape up-level
                // browsers, and no width is written.
                if (currentBand.IndentationResolved == 0 && lo.IsNetscapeUpLevelBrowser())
                    w(" style='display:none'");
                if (currentBand.IndentationResolved > 0)
                    wf(" width='{0}'", currentBand.GetIndentationString(false));
                if (row.HeightResolved != Unit.Empty)
                    wf(" height='{0}'", row.HeightResolved.ToString());

                w(">");
                // An expand image is shown when load-on-demand applies and the row shows expand.
                // It is also shown when the row has children, the band is expandable and the next
                // band is visible. Finally, it is shown when the next band allows a visible
                // add-new row and this row isn't itself an add-new row. Otherwise a hidden blank
                // image fills the cell.
                if ((lo.LoadOnDemand != LoadOnDemand.NotSet && row.ShowExpand) ||
                    (lo.Bands[currentBand.Index + 1] != null &&
                     ((row.Rows.Count > 0 &&
                       (currentBand.Expandable == Expandable.Yes || (currentBand.Expandable == Expandable.NotSet && lo.ExpandableDefault == Expandable.Yes)) &&
                       !lo.Bands[currentBand.Index + 1].Hidden) ||
                      (lo.Bands[row.Band.Index + 1].AllowAddResolved != AllowAddNew.No &&
                       lo.Bands[currentBand.Index + 1].AddNewRow.VisibleResolved != AddNewRowVisible.No &&
                       !row.isAddNewRow))))
                {
                    string imgsrc = "";
                    string srcExpand = "";
                    string srcCollapse = "";
                    string altExpand = SR.GetString("S508ExpandButton");

                    // The band's images override the grid-wide defaults only when they are
                    // non-empty.
                    if (currentBand.ExpandImage == null || currentBand.ExpandImage.Length == 0)
                    {
                        srcExpand = lo.ImageUrls.ExpandImageResolved;
                    }
                    else
                    {
                        srcExpand = currentBand.ExpandImageResolved;
                    }

                    if (currentBand.CollapseImage == null || currentBand.CollapseImage.Length == 0)
                    {
                        srcCollapse = lo.ImageUrls.CollapseImageResolved;
                    }
                    else
                    {
                        srcCollapse = currentBand.CollapseImageResolved;
                    }

                    // In design time the collapse image is always shown, as if the row were
                    // expanded.
                    if (row.Expanded || lo.Grid.IsDesign)
                    {
                        imgsrc = srcCollapse;
                    }
                    else
                    {
                        imgsrc = srcExpand;
                    }

                    if (imgsrc == null)
                        imgsrc = "";

                    // A click handler is added unless ReadOnly is LevelZero or PrintingFriendly.
                    // With NotSet it calls igtbl_toggleRow('G1','G1_rX') for name G1 and row level
                    // X. Other levels call igtblro_toggleRow and also pass both image URLs so the
                    // image can be swapped.
                    w("<img src=\"" + imgsrc + "\" border='0'" +
                        ((lo.ReadOnly != ReadOnly.LevelZero && lo.ReadOnly != ReadOnly.PrintingFriendly) ? (" onclick=\"" + (lo.ReadOnly == ReadOnly.NotSet ? "igtbl_toggleRow" : "igtblro_toggleRow") + "('" + lo.Name + "'" + ",'" + lo.Name + "_r" + rowLevel + "'" + (lo.ReadOnly == ReadOnly.NotSet ? "" : (",'" + srcExpand + "','" + srcCollapse + "'"))) + ");\"" : "") +
                        (!lo.Section508Compliant ? "" : " alt='" + altExpand + "'") +
                        " />"
                        );
                }
                else
                {
                    wf("<img src='{0}' border='0' imgType='blank' style='visibility:hidden;'{1} />", lo.ImageUrls.BlankImageResolved, lo.Section508Compliant ? " alt=''" : "");
                }
                swl("");
            }

            // The selector cell id uses '_anl' plus the parent level for add-new rows, or '_l'
            // plus the row level, matching the '_anr' and '_r' row ids.
            if (row.Band.RowSelectorsResolved != RowSelectors.No)
            {
                siw("<td");

                if (row.isAddNewRow)
                {
                    w(" id='" + lo.Name + "_anl" + (row.ParentRow != null ? row.ParentRow.GetRowLevel(true) : string.Empty) + "'");
                }
                else
                {
                    w(" id='" + lo.Name + "_l" + rowLevel + "'");
                }

                RenderRowLabelStyleClass(row);

                // The selector width falls back to 22px when the merged row-selector style has no
                // width.
                wf(" width='{0}'", row.Band.RowSelectorStyleMerged.Width.IsEmpty ? "22px" : row.Band.RowSelectorStyleMerged.Width.ToString());
                if (row.HeightResolved != Unit.Empty)
                    wf(" height='{0}'", row.HeightResolved.ToString());

                w(">");

                string szNewRowImg = lo.ImageUrls.NewRowImageResolved;

                // Cell content in order of choice: the row number (only if numbering is on, the
                // row isn't add-new, and the number isn't negative), then the new-row image for
                // add-new rows, then the row-label blank image if one is set, then a hidden blank
                // image.
                if (RowNumbering.None != row.Band.AllowRowNumberingResolved && !row.isAddNewRow)
                {
                    long rowNumber = row.GetRowNumber();
                    if (rowNumber > -1)
                    {
                        w(rowNumber.ToString());
                    }
                }
                else if (row.isAddNewRow)
                {
                    wf("<img src='{0}' border='0' imgType='newRow'{1} />", szNewRowImg, lo.Section508Compliant ? " alt=''" : "");
                }
                else if (lo.ImageUrls.RowLabelBlankImage != null)
                {
                    wf("<img src='{0}' border='0' imgType='blank'{1} />", lo.ImageUrls.RowLabelBlankImageResolved, lo.Section508Compliant ? " alt=''" : "");
                }
                else
                {
                    wf("<img src='{0}' border='0' imgType='blank' style='visibility:hidden;'{1} />", lo.ImageUrls.BlankImageResolved, lo.Section508Compliant ? " alt=''" : "");
                }
                swl("");
            }
        }

        /// <summary>
        /// Clears the shared sbRender before filling it, so earlier contents can't leak into the
        /// class attribute.
        /// </summary>
        internal override void RenderRowExpAreaStyleClass()
        {
            sbRender.Remove(0, sbRender.Length);
            RenderRowExpAreaStyleClass(sbRender);
            if (sbRender.Length > 0)
                w(sbRender.ToString());
        }

        /// <summary>
        /// Appends a class attribute only when the merged expansion-area style is non-empty and
        /// GetStyleName returns a name; the name is keyed on lo.Name, DASH and expAreaClassStr.
        /// </summary>
        internal override void RenderRowExpAreaStyleClass(StringBuilder res)
        {
            if (lo.RowExpAreaStyleMerged.IsEmpty())
                return;

            string str = GetStyleName(lo.RowExpAreaStyleMerged, lo.Name + DASH + expAreaClassStr);
            if (str.Length > 0)
                res.Append(string.Format(" class='{0}'", str));
        }

        internal override void RenderRowExpAreaBandStyleClass(UltraGridBand band)
        {
            sbRender.Remove(0, sbRender.Length);
            RenderRowExpAreaBandStyleClass(sbRender, band);
            if (sbRender.Length > 0)
                w(sbRender.ToString());
        }

        internal override void RenderRowExpAreaBandStyleClass(StringBuilder res, UltraGridBand band)
        {
            if (band.RowExpAreaStyleMerged.IsEmpty())
                return;

            // The band's key adds the band index, so each band gets its own expansion-area class.
            string str = GetStyleName(band.RowExpAreaStyleMerged, lo.Name + DASH + band.Index.ToString() + DASH + expAreaClassStr);
            if (str.Length > 0)
                res.Append(string.Format(" class='{0}'", str));
        }

        internal override void RenderRowLabelStyleClass(UltraGridRow row)
        {
            w(ResolveRowLabelStyleString(row));
        }
	}
}
