/*
 * Emits the HTML for grid cells and the script tags the grid needs on the client. RenderCellButton
 * and RenderCellCheckbox return finished markup strings for button and checkbox cells.
 * RenderCellPreArea and the style-class methods pass attribute text for the current cell, group-by
 * row or group-by box label to the writer helpers. RenderCellPreArea also builds selectedCellsInfo
 * across calls, creating it on first use. RenderGeneralJavaScript picks which script files to
 * register from the layout's settings, and RenderSpecificJavaScript wraps the per-grid data arrays
 * in a script element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.WebUI;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid
	{
	    /// <summary>
	    /// Builds an input button whose value is the cell text made browser friendly. The shared
	    /// cellButtonRenderer buffer is emptied first, so each call starts clean and the string
	    /// returned by ToString does not change when later calls reuse the buffer.
	    /// </summary>
	    internal virtual string RenderCellButton(UltraGridCell cell)
		{
			UltraGridColumn ugc = cell.Column;

			string buttonText = ugc.ConvertToBrowserFriendly(cell.GetText());

			cellButtonRenderer.Remove(0, cellButtonRenderer.Length);
			cellButtonRenderer.Append("<input type=\"button\"");

			// On IE5, when the column's button style sets a width or height, no inline style is
			// emitted. Otherwise a style attribute fills the cell in each dimension the button
			// style leaves empty.
			if (this.lo.Browser == BrowserTarget.IE5 && ugc.HasCellButtonStyle == true && ((!ugc.CellButtonStyle.Width.IsEmpty) || !ugc.CellButtonStyle.Height.IsEmpty))
			{
				cellButtonRenderer.Append("");
			}
			else
			{
				cellButtonRenderer.Append(" style=\"");

				// position:relative is added only when a default row height is set and the grid is
				// not rendering at the Xml browser level.
				if (!this.lo.RowHeightDefault.IsEmpty && this.lo.Grid.Browser != BrowserLevel.Xml)
				{
					cellButtonRenderer.Append("position:relative;");
				}

				// Width and height default to 100% independently. For example, a button style with
				// only Width set yields height:100%; and no width rule.
				if (ugc.CellButtonStyle.Width.IsEmpty)						
					cellButtonRenderer.Append("width:100%;");
				
				if (ugc.CellButtonStyle.Height.IsEmpty)						
					cellButtonRenderer.Append("height:100%;");
				
				cellButtonRenderer.Append("\"");
			}			
			
			cellButtonRenderer.Append(" value=\"");
			cellButtonRenderer.Append(buttonText);
			// The click handler receives the event, the grid name as a quoted string, null, and
			// the element returned by igtbl_srcElement.
			cellButtonRenderer.Append("\" onclick=\"igtbl_colButtonClick(event,'");			
			cellButtonRenderer.Append(this.lo.Name);
			cellButtonRenderer.Append("',");
			cellButtonRenderer.Append("null, igtbl_srcElement(event));\"");

			if (ugc.HasCellButtonStyle == true)
			{      
				// The class list is the optional user CssClass followed by a generated name. For
				// grid name G, band 0 and column 3, the generated name is G, 0, 3 and
				// cellButtonClassStr, each separated by DASH.
				cellButtonRenderer.Append(" class=\"");

				if (ugc.CellButtonStyle.CssClass.Length > 0)
					cellButtonRenderer.Append(ugc.CellButtonStyle.CssClass + " ");

				cellButtonRenderer.Append(this.lo.Name);
				cellButtonRenderer.Append(DASH);				
				cellButtonRenderer.Append(ugc.Band.Index);
				cellButtonRenderer.Append(DASH);				
				cellButtonRenderer.Append(ugc.Index);
				cellButtonRenderer.Append(DASH);				
				cellButtonRenderer.Append(cellButtonClassStr);
				cellButtonRenderer.Append("\"");
			}

			// tabindex -1 keeps the button out of the keyboard tab order.
			cellButtonRenderer.Append(" tabindex=\"-1\"");

            // For Section 508 output, the title pairs the header text, converted with the second
            // flag set, with the already converted button text.
            if (this.lo.Section508Compliant)
            {
                cellButtonRenderer.Append(" title=\"");
                cellButtonRenderer.Append(ugc.ConvertToBrowserFriendly(ugc.HeaderText, true));
                cellButtonRenderer.Append(": ");
                cellButtonRenderer.Append(buttonText);
                cellButtonRenderer.Append("\"");
            }

			cellButtonRenderer.Append(" />");
            
			return cellButtonRenderer.ToString();
		}

		/// <summary>
		/// Returns checkbox markup built in one concat call. cellValue decides the checked
		/// attribute, and a non-editable cell gets disabled.
		/// </summary>
		internal virtual string RenderCellCheckbox(UltraGridCell cell, bool cellValue)
		{
			UltraGridColumn ugc = cell.Column;

			// The class attribute is written only when the column has a button style that is not
			// empty, and it reuses the cell button class naming.
			bool bCssClass = (ugc.HasCellButtonStyle == true && !ugc.CellButtonStyle.IsEmpty() == true);

			// IE5 and IE6 get onpropertychange and other browsers get onchange as the event that
			// calls igtbl_chkBoxChange. Because the attributes use single quotes, the grid name
			// sits in escaped double quotes inside the handler.
			return
			concat(
				"<input type='checkbox'",																			//	<input type='checkbox'
				cell.IsEditable() ? "" : " disabled",																//	disabled
				(this.lo.Browser == BrowserTarget.IE5 || this.lo.Browser == BrowserTarget.IE6) ? " onpropertychange" : " onchange",
																													//	onpropertychange | onchange
				"='igtbl_chkBoxChange(event,\"",																	//	='igtbl_chkBoxChange(event,"
				this.lo.Name,																						//	{0}
				"\");'",																							//	");'
				cellValue ? " checked" : "",																		//	checked
				bCssClass ? concat(" class='",																		//	class='
											ugc.CellButtonStyle.CssClass.Length > 0 ? concat(ugc.CellButtonStyle.CssClass, " ") : "", 
																													//	class-del
											this.lo.Name,															//	GridName
											DASH,																	//	-
											ugc.Band.Index.ToString(),												//	band.Index
										    DASH,																	//	-
											ugc.Index.ToString(),													//	column.Index
											DASH,																	//	-
											cellButtonClassStr,														//	igtbl_cbtn
											"'") : "",																//	'
				" tabindex='-1' />"																					//	 tabindex='-1' />
				);
		}

		/// <summary>
		/// A band-specific group-by style takes priority. When the row's band has one, the class
		/// comes from the band's merged style with a name that includes the band index; otherwise
		/// it comes from the layout-wide merged style.
		/// </summary>
		internal override void RenderGroupByRowStyleClass(UltraGridRow row)
		{
			if (row.Band.HasGroupByRowStyle == true)
			{
				// write group by row band-specific style class
				GridItemStyle style = row.Band.GroupByRowStyleMerged;
				// GetStyleName receives the merged style and a name joining grid name, band index
				// and groupByRowClassStr with DASH. An empty result adds no class attribute.
				string strClass = GetStyleName(style, concat(this.lo.Name, DASH, row.Band.Index.ToString(), DASH, groupByRowClassStr));
		
				if (strClass.Length > 0) wf(" class='{0}'", strClass);
			}
			else
			{
				// write general group by row style class
				GridItemStyle style = lo.GroupByRowStyleMerged;
				string strClass = GetStyleName(style, concat(this.lo.Name, DASH, groupByRowClassStr));
		
				if (strClass.Length > 0) wf(" class='{0}'", strClass);
			}

			// write group by row-specific style
			if (row.HasStyle == true && !row.Style.IsEmpty())
				wf(" style='{0}'", writeStyles(row.Style, ""));
		}

		internal override void RenderGroupByBoxBandLabelStyleClass()
		{
			// write group by box band label style class
			GridItemStyle style = lo.GroupByBox.BandLabelStyleMerged;
			// The label class comes from the layout's merged band label style and a name joining
			// grid name and groupByBoxBandLabelClassStr with DASH.
			string strClass = GetStyleName(style, concat(this.lo.Name, DASH, groupByBoxBandLabelClassStr));
		
			if (strClass.Length > 0) wf(" class='{0}'", strClass);
		}

 
		/// <summary>
		/// Produces the attributes of one cell's opening tag: id, spans, style, edit flag, level,
		/// underlying value, title and target URL, each depending on row kind and column type.
		/// </summary>
		internal override void RenderCellPreArea(UltraGridRow row, UltraGridColumn column)
		{
			string levelStr = string.Empty;
			string cellId = string.Empty;
			UltraGridCell cell = row.Cells[column.Index];
			
			// Add-new row cells get ids of the form Name_anc{level}_{column}, using the parent
			// row's level, which stays empty for a top-level add-new row. Other cells use
			// Name_rc{level}_{column} with their own level, so grid G, level L, column 3 gives
			// G_rcL_3.
			if ( row.isAddNewRow )
			{
				if (row.ParentRow != null)
				{
					levelStr = row.ParentRow.GetRowLevel (true);
				}
				cellId = String.Format("{0}_anc{1}_{2}", this.lo.Name, levelStr, column.Index);
			}
			else
			{
				levelStr = row.GetRowLevel ();
				cellId = String.Format("{0}_rc{1}_{2}", this.lo.Name, levelStr, column.Index);
			}
			
			// The id is written only when cells or columns are merged or the row is an add-new
			// row. cellId is still built in every case because selected cells need it below.
			if (this.mergedCells.Count > 0 || row.isAddNewRow || this.mergedColumns.Count > 0)
			{
				if (cellId.Length > 0)
					wf(" id='{0}'", cellId);
			}
			
			// Selected cell ids accumulate in selectedCellsInfo, each wrapped in QUOTE and
			// separated by COMMA. The builder persists across cells, so two selected cells give
			// two quoted ids joined by COMMA.
			if (cell.Selected == true)
			{
				if (this.selectedCellsInfo == null)
					this.selectedCellsInfo = new StringBuilder();
				if (this.selectedCellsInfo.Length > 0)
					this.selectedCellsInfo.Append(COMMA);
				this.selectedCellsInfo.Append(QUOTE);
				this.selectedCellsInfo.Append(cellId);
				this.selectedCellsInfo.Append(QUOTE);
			}
			
			// For merged columns, the loop counts following siblings whose value in this column
			// equals this cell's, with both null also counting. It stops at the end of the
			// collection, at the first differing value, when paging with internal rows management
			// reaches CurrentPageIndex times PageSize, or (outside flat view) at a row whose
			// previous row has children. Values A, A, A, B starting at the first A give rowspan 3.
			if (column.MergeCells == true)
			{
				int rowSpan = 1;
				for (int j = row.Index + 1; row.ParentCollection[j] != null && 
					(!this.lo.EnableInternalRowsManagement || !this.lo.Pager.AllowPaging || j < this.lo.Pager.CurrentPageIndex * this.lo.Pager.PageSize) &&
					(this.lo.ViewType == ViewType.Flat || !row.ParentCollection[j].PrevRow.HasChildRows) && 
					((row.ParentCollection[j].Cells[column.Index].Value == null && cell.Value == null) || 
					(cell.Value != null && cell.Value.Equals(row.ParentCollection[j].Cells[column.Index].Value))); j++ )
				{
					rowSpan++;
				}
				
				// A span of one adds no attribute.
				if (rowSpan > 1)
					wf(" rowspan='{0}'", rowSpan);
			}
			else if (cell.ColSpan > 1 || cell.RowSpan > 1)
			{
				// Explicit spans apply only to columns that are not merged. colspan is written as
				// given, while the requested RowSpan is capped by the same sibling, paging and
				// hierarchy stops. For example, RowSpan 4 with only two following siblings yields
				// rowspan 3.
				if (cell.ColSpan > 1)
					wf(" colspan='{0}'", cell.ColSpan);
				
				if (cell.RowSpan > 1)
				{
					int rowSpan = 1;
					for (int j = row.Index + 1; row.ParentCollection[j] != null && 
						(!this.lo.EnableInternalRowsManagement || !this.lo.Pager.AllowPaging || j < this.lo.Pager.CurrentPageIndex * this.lo.Pager.PageSize) && 
						(this.lo.ViewType == ViewType.Flat || !row.ParentCollection[j].PrevRow.HasChildRows) && rowSpan < cell.RowSpan; j++, rowSpan++ );
					
					if (rowSpan > 1) 
						wf(" rowspan='{0}'", rowSpan);
				}
			}
			
			w(ResolveStyleString(cell));

			// Buttons that always show get a mousedown handler returning igtbl_cancelEvent's
			// result, but only when the layout's ReadOnly is NotSet.
			if (column.Type == ColumnType.Button && column.CellButtonDisplay == CellButtonDisplay.Always && this.lo.ReadOnly == ReadOnly.NotSet)
			{
				w(" onmousedown='return igtbl_cancelEvent(event);'");
			}

			// allowedit appears only for a cell-level setting, lowercased with the current
			// culture.
			if (cell.AllowEditing != AllowEditing.NotSet) wf(" allowedit='{0}'", cell.AllowEditing.ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture));
			
			// A level attribute is added in OutlookGroupBy view or past the first page. It is the
			// page row level without its first character, followed by an underscore and the column
			// index.
			if (this.lo.ViewType == ViewType.OutlookGroupBy || (this.lo.Pager.AllowPaging && this.lo.Pager.CurrentPageIndex>0))
				wf(" level='{0}_{1}'", row.GetPageRowLevel(this.lo).Substring(1), column.Index.ToString());

			// get cell value
			object ov = cell.Value;			
			// The value text is produced with the en-US culture whatever the server culture is,
			// then made browser friendly. A null result becomes empty.
			string strValue = column.ConvertToBrowserFriendly(column.GetCulturedText(ov, System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));			

			
			if (strValue == null) strValue = String.Empty;
			
			if (ov != null)
			{
				bool bRenderedFormat = false;

				// By operator precedence, uV is written when the column has a Format or an editor
				// control that can render its data type and is not a drop-down list. It is also
				// written when the current culture is not en-US and the value is a DateTime,
				// Single, Double or Decimal.
				if ((column.Format != null && column.Format.Length!=0 || ((column.editorControl != null) && column.editorControl.CanRenderType(Type.GetType(column.DataType))) ) &&
					column.Type != ColumnType.DropDownList || 
					((System.Globalization.CultureInfo.CurrentCulture.Name != "en-US") && 
					((cell.Value is System.DateTime) || 
					(cell.Value is System.Single) || (cell.Value is System.Double) || 
					(cell.Value is System.Decimal))) 
					)
				{
					// With a Format and no editor able to render the type, the format MM/dd/yyyy
					// replaces strValue with GetFormattedText of the row's cell value. Other
					// formats and the editor case keep the en-US text. uV is HTML encoded, while
					// iCT for templated columns is written as is.
					if ((column.Format != null) && ((column.editorControl == null) || column.editorControl.CanRenderType(Type.GetType(column.DataType)) == false))
					{
						if (column.Format.Equals("MM/dd/yyyy") == true)
						{
							strValue = column.GetFormattedText(row.GetCellValue(column));
							wf(" uV=\"{0}\"", HttpUtility.HtmlEncode(strValue));
							
							if (column is TemplatedColumn && ((TemplatedColumn)column).CellTemplate != null)
								wf(" iCT='{0}'", strValue);					
						}
						else
						{
							wf(" uV=\"{0}\"", HttpUtility.HtmlEncode(strValue));

							if (column is TemplatedColumn && ((TemplatedColumn)column).CellTemplate != null)
								wf(" iCT=\"{0}\"", strValue);					
						}
					}
					else
					{						
						wf(" uV=\"{0}\"", HttpUtility.HtmlEncode(strValue));

						if (column is TemplatedColumn && ((TemplatedColumn)column).CellTemplate != null)
							wf(" iCT=\"{0}\"", strValue);					
					}

					// bRenderedFormat stops the whitespace check below from writing uV a second
					// time.
					bRenderedFormat = true;
				}
				else if (column is TemplatedColumn && ((TemplatedColumn)column).CellTemplate != null)
				{
					// When no uV was written, templated columns with a cell template still get
					// iCT.
					wf(" iCT='{0}'", strValue);					
				}
				else if ((column.Type == ColumnType.DropDownList) && cell.Value.ToString() != row.GetCellText(column))
				{
					// A drop-down list cell whose value text differs from GetCellText records the
					// value in iDV, for example a value 2 whose text is Two.
					wf(" iDV='{0}'", strValue);
				}

				// A non-empty value made only of whitespace still gets an unencoded uV when none
				// was written above.
				if (bRenderedFormat == false && strValue.Length > 0 && strValue.Trim() == String.Empty)
				{
					wf(" uV=\"{0}\"", strValue);
				}
			}
			else
				if (column.Type == ColumnType.DropDownList)
			{
				// A null drop-down value still writes an empty iDV.
				wf(" iDV='{0}'", "");
			}

			// An explicit cell title wins. Otherwise, Section 508 output builds a title of header
			// text, a colon and the formatted value.
			if (cell.Title != null && cell.Title.Length > 0)
			{
				wf(" title=\"{0}\"", cell.Column.ConvertToBrowserFriendly(cell.Title, true));
			}
            else if (this.lo.Section508Compliant)
            {
                wf(" title=\"{0}: {1}\"", cell.Column.ConvertToBrowserFriendly(column.HeaderText, true), cell.Column.ConvertToBrowserFriendly(column.GetFormattedText(cell.Value), true));
            }
            // A cell-level TargetURL is written and ends the method. Hyperlink columns without one
            // use the cell text as targetURL only when it starts with @, and that text gets no
            // further conversion.
            if (cell.TargetURL != null && cell.TargetURL.Length > 0)
			{
				wf(" targetURL=\"{0}\"", cell.Column.ConvertToBrowserFriendly(cell.TargetURL, true));
				return;
			}
			else
				if (cell.Column.Type == ColumnType.HyperLink && strValue.StartsWith("@"))
				{
					wf(" targetURL=\"{0}\"", strValue);
				}
		}

        /// <summary>
        /// Ignores the page argument and delegates to the static overload for this renderer's grid.
        /// </summary>
        public override string RenderGeneralJavaScript(System.Web.UI.Page page)
        {
            return RenderGeneralJavaScript(this.lo.Grid);
        }
        
        /// <summary>
        /// Registers the client script includes the grid needs. It returns null when there are no
        /// bands, the first band has no columns, or ReadOnly is LevelZero or PrintingFriendly; it
        /// returns empty for XmlHttp requests; otherwise it returns whatever ss last held.
        /// </summary>
        public static string RenderGeneralJavaScript(UltraWebGrid grid)
		{
            UltraGridLayout layout = grid.DisplayLayout;
			System.Web.UI.Page page = grid.Page;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			if (layout.Grid.Bands.Count==0 || layout.Grid.Bands[0].Columns == null)
				return null;

			if (layout.Grid.IsXmlHttpRequest)
			{
				return string.Empty;
			}
			
			// When JavaScriptFileName has a dot after its first character, each feature script
			// path is derived by inserting a suffix before the last dot, so grid.js becomes
			// grid_dom.js. Otherwise dotIndex stays -1 and ss keeps its earlier value.
			string tmpUrl = string.Empty, lastPart = string.Empty;
			int dotIndex = -1;
			string ss = string.Empty;
			string scriptName = string.Empty;
			string url = string.Empty;

			Type gtype = typeof(UltraWebGrid);

			if (layout.ReadOnly==ReadOnly.LevelZero || layout.ReadOnly == ReadOnly.PrintingFriendly)
				return null;

			// Read-only levels one and two register only the _ro script, plus _ro2 for level two.
			// They then return early without the common resource or any feature scripts.
			if (layout.ReadOnly == ReadOnly.LevelOne || layout.ReadOnly == ReadOnly.LevelTwo)
			{
				if (layout.JavaScriptFileName != null && layout.JavaScriptFileName.Length > 0)
				{
					dotIndex = layout.JavaScriptFileName.LastIndexOf('.');
				}

				if (dotIndex > 0)
				{
					tmpUrl = layout.JavaScriptFileName.Substring(0, dotIndex);
					lastPart = layout.JavaScriptFileName.Substring(dotIndex);

					ss = GridRendererBase.concat(sb, tmpUrl, "_ro", lastPart);
				}
					
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_ro",".js");
				url = string.Empty;				
				
				// Each registration passes an empty url, a name prefixed with the
				// Infragistics.WebUI.UltraWebGrid.js. path, the derived file path, the script file
				// name, the grid, a key unique to that script, and the grid type.
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_ro",gtype);

				if (layout.ReadOnly == ReadOnly.LevelTwo)
				{
					if (dotIndex > 0)
					{
						ss = GridRendererBase.concat(sb, tmpUrl, "_ro2", lastPart);
					}
					
					scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_ro2",".js");
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
						GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
						ss,scriptName,layout.Grid,"IGUltraWebGridJS_ro2",gtype);
				}
				return ss;
			}
			
			// In the full-featured path, the common script resource is registered before any grid
			// script.
			Infragistics.WebUI.Shared.Util.ClientScript.RegisterCommonScriptResource(page, layout.JavaScriptFileNameCommon);


			if (layout.JavaScriptFileName != null && layout.JavaScriptFileName.Length > 0)
			{
				dotIndex = layout.JavaScriptFileName.LastIndexOf('.');
			}

			if (dotIndex > 0)
			{
				tmpUrl = layout.JavaScriptFileName.Substring(0, dotIndex);
				lastPart = layout.JavaScriptFileName.Substring(dotIndex);

				ss = GridRendererBase.concat(sb,tmpUrl, "_dom", lastPart);
			}
			
			scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_dom",".js");
			url = String.Empty;
			
			Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
				GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
				ss,scriptName,layout.Grid,"IGUltraWebGridJS_dom",gtype);

			// The loop stops at the first band that resolves sorting to OnClient. Because
			// enableClientSideSorting lives on the grid, a true value set earlier skips the loop
			// and still brings in _srt.
			for (int i=0;i<layout.Bands.Count && grid.enableClientSideSorting == false;i++)
			{
                if (layout.Bands[i].AllowSortingResolved == AllowSorting.OnClient)
				{
                    grid.enableClientSideSorting = true;
				}
			}
					
			if (grid.enableClientSideSorting)
			{
				if (dotIndex > 0)
				{
					ss = GridRendererBase.concat(sb,tmpUrl, "_srt", lastPart);
				}
			
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_srt",".js");
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_srt",gtype);
			}

			// The _cb script is registered in every non-read-only render.
			if (dotIndex > 0)
			{
				ss = GridRendererBase.concat(sb, tmpUrl, "_cb", lastPart);
			}
			
			scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_cb",".js");
			Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
				GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
				ss,scriptName,layout.Grid,"IGUltraWebGridJS_cb",gtype);

			
			// addNewIncl starts from the layout default and becomes true if any band has AllowAdd
			// set to Yes. The loop ends at the first such band.
			grid.addNewIncl = layout.AllowAddNewDefault == AllowAddNew.Yes;
			for (int i=0;i<layout.Bands.Count && grid.addNewIncl == false;i++)
			{
				grid.addNewIncl = (layout.Bands[i].AllowAdd == AllowAddNew.Yes);
			}
			
			if (grid.addNewIncl)
			{
				if (dotIndex > 0)
				{
					ss = GridRendererBase.concat(sb,tmpUrl, "_an", lastPart);
				}
				
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_an",".js");
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_an",gtype);
			}

						
			// Activation
			if (layout.ActivationObject.AllowActivation)
			{
				if (dotIndex > 0)
				{
					ss = GridRendererBase.concat(sb,tmpUrl, "_kb", lastPart);
				}
				
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_kb",".js");
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_kb",gtype);
			}

			// group by
			bool bColumnMoving = false;
			// Flat view checks only the first band for column moving, while other views check
			// every band. OnServer or OnClient moving pulls in _gb, as does OutlookGroupBy view.
			for (int i=0;i<(layout.ViewType == ViewType.Flat ? 1 : layout.Bands.Count) && bColumnMoving == false; i++)
			{
				if (layout.Bands[i].AllowColumnMovingResolved == AllowColumnMoving.OnServer ||
                    layout.Bands[i].AllowColumnMovingResolved == AllowColumnMoving.OnClient)
				{
					bColumnMoving = true;
				}
			}

			if (layout.ViewType == ViewType.OutlookGroupBy || bColumnMoving)
			{
				if (dotIndex > 0)
				{
					ss = GridRendererBase.concat(sb,tmpUrl, "_gb", lastPart);
				}
				
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_gb",".js");
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_gb",gtype);
			}

			// format
			bool bFormat = false;
			// _ft is needed when any column in the checked bands (only band 0 in flat view) has a
			// non-empty Format.
			for (int i=0;i<(layout.ViewType == ViewType.Flat ? 1 : layout.Bands.Count) && bFormat == false;i++)			
			{
				for (int j=0;j<layout.Bands[i].Columns.Count && bFormat == false; j++)
				{
					if (layout.Bands[i].Columns[j].Format != null && 
						layout.Bands[i].Columns[j].Format.Length > 0)
					{
						bFormat = true;
					}
				}
			}
			
			if (bFormat)
			{
				if (dotIndex > 0)
				{
					ss = GridRendererBase.concat(sb,tmpUrl, "_ft", lastPart);
				}
				
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_ft",".js");
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_ft",gtype);
			}

			// _xml is registered for the Xml browser level, or for Netscape with XML load on
			// demand.
			if (layout.Grid.Browser == BrowserLevel.Xml || ( layout.IsNetscape() && layout.LoadOnDemand == LoadOnDemand.Xml) )
			{
				if (dotIndex > 0)
				{
					ss = GridRendererBase.concat(sb,tmpUrl, "_xml", lastPart);
				}
				
				scriptName = GridRendererBase.concat(sb, "ig_WebGrid","_xml",".js");
                
				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
					GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.",scriptName),
					ss,scriptName,layout.Grid,"IGUltraWebGridJS_xml",gtype);
			}

			url = String.Empty;
			// The main script is registered last, using JavaScriptFileName directly as its path.
			Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(url,
				GridRendererBase.concat(sb,"Infragistics.WebUI.UltraWebGrid.js.","ig_WebGrid",".js"),layout.JavaScriptFileName,
				GridRendererBase.concat(sb,"ig_WebGrid",".js"),
				layout.Grid,"IGUltraWebGridJS",gtype);

			// trial version alert
			if (layout.trial)
			{
				// When the trial flag is set, the alert block is registered only if the current
				// second is divisible by five. In that case ss holds the block and becomes the
				// return value.
				System.DateTime dt = System.DateTime.Now;
				int s = dt.Second;
				if (s % 5 == 0)
				{
					ss =
						GridRendererBase.concat(sb, "\r\n<script type=\"text/javascript\">\r\n",
						"\talert(\"UltraWebGrid Trial Version.  Copyright 2002-",
						"2006", " Infragistics, Inc.  All rights reserved.\");",
						"</script>\r\n");
					page.RegisterClientScriptBlock("IGUltraWebGridTrial", ss);
				}
			}
			return ss;
		}


	    /// <summary>
	    /// Writes the per-grid script element only for grids with ReadOnly NotSet, at least one
	    /// column on the first band, and outside XmlHttp requests. The four arrays are rendered in
	    /// fixed order between the indented tags.
	    /// </summary>
	    public override void RenderSpecificJavaScript()
		{			
			if (this.lo.Grid.Bands.Count==0 || 
				this.lo.Grid.Bands[0].Columns == null || 
				this.lo.Grid.Bands[0].Columns.Count == 0 || 
				this.lo.ReadOnly != ReadOnly.NotSet)
				return;

			if (this.lo.Grid.IsXmlHttpRequest)
			{
				return;
			}
			
			// Inside a callback the tags are plain. On a normal page, the script body is wrapped
			// in HTML comment markers.
			this.iwl(insideOfCallBack ? 
				"<script type='text/javascript'>" :
				"<script type=\"text/javascript\">\r\n<!--" );

			this.indent();
			
			RenderGridPropertiesArray();
			RenderBandsArray();
			RenderColumnsArrays();
			RenderClientSideEventsArray();
			
            this.outdent();
			this.wl();

			this.iwl(insideOfCallBack ? 
				"</script>" :
				"// --> \r\n</script>" );
		}
	}
}
