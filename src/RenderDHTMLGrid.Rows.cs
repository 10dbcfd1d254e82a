/*
 * Writes the DHTML table markup for grid rows: data rows, group-by rows, the hidden container rows
 * that hold child rows, and column headers. RenderRowData emits each cell through RenderCell and,
 * with fixed headers, wraps the non-fixed cells in a nested td/div/table so they can scroll apart
 * from the fixed ones. RenderRowGroupBy writes a group row's own header table and then calls
 * RenderHiddenRow, which calls RenderTable for the children. RenderHiddenRow moves the shared
 * currentBand forward before rendering a data row's children and back afterwards, so nested calls
 * rely on that order. Every indent must be matched by an outdent and a closing tag in reverse
 * order.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
    using System;
    using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Text;
	using System.Drawing;
	using System.Web;
	using System.ComponentModel;
	
	using Infragistics.Shared;

    /// <summary>
    /// Summary description for RenderDHTMLGrid.
    /// </summary>
	internal partial class RenderDHTMLGrid
	{

		/// <summary>
		/// Only closes the row at the end: the opening tr and its indent are expected to be written
		/// by the caller.
		/// </summary>
		internal override void RenderRowData(UltraGridRow row)
		{
			// Starts true only with fixed headers and is cleared once the nested wrapper is
			// opened, so the wrapper is opened at most once per row, at the first non-fixed
			// column.
			bool needNewTable = this.lo.UseFixedHeaders;
			Unit rowHeight;

			foreach (UltraGridColumn col in row.Band.Columns) 
			{
				
				if (!col.Header.IsFixed) 
				{
                    if (needNewTable)
					{
						rowHeight = row.GetHeightResolvedDTD(true); 
						// start scrollable row
                        this.siwl(@"<td colspan='" + (col.Band.Columns.Count - col.Index).ToString() + 
							"' style='" + 
							"height:" + rowHeight.ToString() +
							(!row.Band.OptSelectRow ? ";vertical-align:top;" : @"' class='" + this.lo.Name + "-no") + 
							@"'>");
                        this.indent();

						this.siw(@"<div id='" + this.lo.Name + "_drs" +
							@"' style='overflow:hidden;" +
							(this.lo.Grid.IsDesign ? "height:" + rowHeight.ToString() + ";" : "height:100%;") +
							(this.lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? "" : "width:100%;") +
							"position:relative;" +
							"'>");
                        this.indent();

						this.siwl(@"<table border='0' cellspacing='0' cellpadding='0' " +
							@"style='position:relative;table-layout:fixed;' height='100%'" +
							(this.lo.IsNetscapeUpLevelBrowser() ? " width='1'" : "") +
							">");
                        this.indent();
						// render COL tags to specify column width information per column.
						this.siwl(@"<colgroup>");
						this.indent();
						// Col tags for visible columns come first, then hidden ones with
						// display:none; group-by columns are skipped unless GroupByColumnsHidden
						// is No.
						for (int i=col.Index; i < col.Band.Columns.Count; i++) 
						{
							UltraGridColumn tCol = col.Band.Columns[i];
                            if (!tCol.ServerOnly && !tCol.Hidden)
                            {
                                if (!tCol.IsGroupByColumn || tCol.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No)
                                    this.siwl(@"<col width='" + tCol.WidthResolved.ToString() + "'" + " />");
                            }
						}

                        for (int i = col.Index; i < col.Band.Columns.Count; i++)
                        {
                            UltraGridColumn tCol = col.Band.Columns[i];
                            if (!tCol.ServerOnly && tCol.Hidden)
                            {
                                if (!tCol.IsGroupByColumn || tCol.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No)
                                    this.siwl(@"<col width='1px' style='display:none;' />");
                            }
                        }
						this.outdent();
						this.siwl("</colgroup>");

						string rowStyle = "";
						// A height style is added only when the row has a resolved height; the
						// inner check repeats the outer one.
						if(row.HeightResolved != Unit.Empty)
						{
							rowStyle += " style='";

							if (row.HeightResolved != Unit.Empty)
								rowStyle += "height:" + row.HeightResolved.ToString() + GridRendererBase.SEMICOLON;

							rowStyle += "'";
						}

						if (row.isAddNewRow) 
						{
							// use the parent row's Level, as the TR for the fixed header may not have been rendered
							this.siwl(@"<tr id='" + this.lo.Name + "_anfr" + (row.ParentRow == null ? "" : row.ParentRow.GetRowLevel(true)) + "'" + rowStyle + ">");
						} 
						else 
						{
							// Ordinary rows get an _nfr id from their own level.
							this.siwl(@"<tr id='" + this.lo.Name + "_nfr" + row.GetRowLevel() + "'" + rowStyle + ">");
						}
                        this.indent();
						needNewTable = false;
					}
				}
				// Runs for every column: cells before the first non-fixed column stay in the outer
				// row, and all later cells, fixed or not, land inside the nested table.
				RenderCell(row, col);
			}
			// Closes tr, table, div and td in reverse of their opening; if every column is fixed,
			// nothing was opened and nothing is closed here.
			if (this.lo.UseFixedHeaders && !needNewTable) {
				// close all previously opened tags.
                this.outdent();
				this.siwl("</tr>");
                this.outdent();
				this.siwl("</table>");
                this.outdent();
				this.siwl("</div>");
                this.outdent();
				this.siwl("</td>");
			}
            this.outdent();
			this.siwl("</tr>");
		}

        internal void RenderGroupByRowImage(GroupByRow row)
		{
			// Renders the image only when a non-empty URL is set.
			if (row != null && row.Image != null && row.Image.Url != null && row.Image.Url.Length > 0)
                    row.Image.Render(this.o);
		}

		internal override void RenderRowGroupBy(GroupByRow row, int width) 
		{

			// The client object is registered before any markup for the row is written.
			RegisterRowClientObject(row);
			this.siw("<tr");
			string rowLevel = row.GetRowLevel(true);
			this.w(" id='" + this.lo.Name + "_gr" + rowLevel + "'");

			// The style attribute appears for a height, a hidden row, or XHTML 1.0 Transitional
			// output; in the last case it can be empty when fixed headers are off.
			if ((row.HeightResolved != Unit.Empty) || (row.Hidden) || this.lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional) 
			{
				this.w(" style='");
				if (row.HeightResolved != Unit.Empty) {
					this.w("height:" + row.HeightResolved.ToString() + GridRendererBase.SEMICOLON);
				}
				if (row.Hidden) 
					this.w("display:none;");
				if (this.lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional && this.lo.UseFixedHeaders)
					this.w("position:relative;");
				this.w("'");
			}

            // For XML load-on-demand on Netscape, the data key is URL-encoded with '+' turned back
            // into spaces; array keys and null keys give an empty value.
            if (lo.LoadOnDemand == LoadOnDemand.Xml && lo.IsNetscape()) this.wf(" {0}DataKey='{1}'", litPrefix, row.DataKey is object[]?"":(row.DataKey != null?UrlEncode(row.DataKey.ToString()).Replace("+", " "):""));
			this.w(" groupRow='" + row.Column.Id + "'");
			this.swl("><td>");
			indent();
			string attrSt="";
			// The band's group-by back color wins; the layout default is used only when the band
			// has none, and Empty or Transparent colors write no bgcolor.
			if (row.Band.HasGroupByRowStyle && !row.Band.GroupByRowStyle.BackColor.Equals(Color.Empty) && !row.Band.GroupByRowStyle.BackColor.Equals(Color.Transparent))
			{
				attrSt+=" bgcolor='#"+tohex(row.Band.GroupByRowStyle.BackColor.ToArgb())+"'";
			}
			else if (row.Band.Layout.HasGroupByRowStyleDefault && !row.Band.Layout.GroupByRowStyleDefault.BackColor.Equals(Color.Empty) && !row.Band.Layout.GroupByRowStyleDefault.BackColor.Equals(Color.Transparent))
			{
				attrSt+=" bgcolor='#"+tohex(row.Band.Layout.GroupByRowStyleDefault.BackColor.ToArgb())+"'";
			}
			// A width of 0 means full width; otherwise the width is written in pixels.
			this.siw("<table width='" + (width == 0 ? "100%" : width.ToString() + "px") + 
				"' height='100%' border='0' cellpadding='0' cellspacing='0'" + 
				(this.lo.Section508Compliant ? " summary=''" : "") +
				attrSt);
			if (this.lo.TableLayout== TableLayout.Fixed)
				this.w(" style='table-layout:fixed;'");
			this.w(" bandNo='" + currentBand.Index +"'>");

			this.w("<tr id='" + this.lo.Name + "_sgr" + rowLevel + "'");

			if (this.lo.SelectedRows.Contains(row))
				this.w(" selected='true'");

			this.w(" groupRow='" + row.Column.Id + "'");

			this.w("><td id='" + this.lo.Name + "_grc" + rowLevel + "_0' groupRow='" + row.Column.Id + "'");
			RenderGroupByRowStyleClass(row);
			string value = "";
			// A null value shows the band's null text and writes no cellValue; uV with the raw
			// value is written only when the column has a format string.
			if( row.Value == null )
				value = row.Band.NullTextResolved;
			else 
			{
				value = row.Column.GetFormattedText(row.Value);
				this.w(" cellValue=\""+ System.Web.HttpUtility.HtmlEncode(value) +"\"");
				if(row.Column.Format!=null && row.Column.Format.Length>0)
					this.w(" uV=\"" + System.Web.HttpUtility.HtmlEncode(row.Value.ToString()) + "\"");

			}
			this.swl(">");
			indent();
			// The expansion image shows when load-on-demand is set and the row wants it, or when
			// the row has children and the band is expandable, either directly or by the layout
			// default when the band is NotSet.
			if((this.lo.LoadOnDemand != LoadOnDemand.NotSet && row.ShowExpand)||
				(row.Rows.Count > 0 && 
				(this.lo.Bands[currentBand.Index].Expandable == Expandable.Yes || 
					(this.lo.Bands[currentBand.Index].Expandable == Expandable.NotSet && this.lo.ExpandableDefault == Expandable.Yes)))) 
				// show group by expansion indicator
			{
				string expImgLocation="";
				string s508Exp = SR.GetString("S508ExpandButton");
				
				// An expanded row shows the collapse image and a collapsed one the expand image,
				// each taken from the band first and from the layout's image URLs otherwise.
				if (row.Expanded) 
				{
					if (currentBand.CollapseImage == null || currentBand.CollapseImage.Length == 0)
						expImgLocation=this.lo.ImageUrls.CollapseImageResolved;
					else
						expImgLocation=currentBand.CollapseImageResolved;
				} 
				else 
				{
					if (currentBand.ExpandImage == null || currentBand.ExpandImage.Length == 0)
						expImgLocation=this.lo.ImageUrls.ExpandImageResolved;
					else
						expImgLocation=currentBand.ExpandImageResolved;
				}
				if (expImgLocation == null) 
					expImgLocation="";

				// The click toggles the row by its _sgr id; mouse down and up events are
				// cancelled.
				this.siw("<img src=\"" + expImgLocation + @""" border='0' onclick=""igtbl_toggleRow('"+this.lo.Name+"','"+this.lo.Name+"_sgr" + rowLevel + "');\" onmousedown=\"return igtbl_cancelEvent(event);\" onmouseup=\"return igtbl_cancelEvent(event);\"" +
					(!this.lo.Section508Compliant ? "" : @" alt='" + s508Exp + @"'") +" />&nbsp;");
			}

			this.RenderGroupByRowImage(row);
			this.swl(row.Column.ConvertToBrowserFriendly(row.Text));
			outdent();
			this.siwl("</td></tr>");
			// The children go into a hidden row inside the group row's own table, below its header
			// row.
			this.RenderHiddenRow(row);
			this.siwl("</table>");
			outdent();
			this.siwl("</td></tr>");
		}

		/// <summary>
		/// In design mode no style is written, so the row is always shown; otherwise it is hidden
		/// when collapsed or filtered out.
		/// </summary>
		internal override void RenderHiddenRow(UltraGridRow row) 
		{
			this.siw("<tr");
			bool filteredOut;
			int colSpan;
			this.w(" id='" + this.lo.Name + "_rh" + row.GetRowLevel(true) + "'");
			if (!this.lo.Grid.IsDesign)  
			{
				filteredOut = row.IsFilteredOut();
				if (!row.Expanded || this.lo.ReadOnly != ReadOnly.PrintingFriendly || filteredOut) 
				{
					this.w(" style='");
					if (!row.Expanded || filteredOut )
						this.w("display:none;");
					// position:relative is added except in printing-friendly mode or XHTML 1.1
					// Strict output.
					if (this.lo.ReadOnly != ReadOnly.PrintingFriendly && this.lo.Grid.DocumentType != RenderDtdType.Xhtml11Strict)
						this.w("position:relative;");
					this.w("'");
				}
			}
			this.swl(
				" hiddenRow='true'" + 
				(!row.HasChildRows || !(row.Rows[0] is GroupByRow) ? "" : @" groupRow='" + ((GroupByRow)row.Rows[0]).Column.Id + "'") + 
				">");

			this.indent();

			this.siw("<td");
			// For data rows, non-flat indentation writes blank expansion-area and row-selector
			// cells before the child cell; flat indentation instead widens the child cell, e.g.
			// row selectors on and 4 shown columns gives colspan 1+1+4 = 6.
			if(!(row is GroupByRow))
			{
				colSpan = 0;
				if (currentBand.IndentationTypeResolved != IndentationType.Flat) 
				{
				
					if(row.Band.HasHeaderStyle || row.Band.HasRowExpAreaStyle)
						RenderRowExpAreaBandStyleClass( row.Band);
					else	
						this.RenderRowExpAreaStyleClass();

					this.swl(">" + 
						"<img src='" + this.lo.ImageUrls.BlankImageResolved + 
						@"' border='0' imgType='blank' style='visibility:hidden;'" +
						(this.lo.Section508Compliant ? " alt=''" : "") + @" />" + "</td>");
					if (row.Band.RowSelectorsResolved != RowSelectors.No) 
					{
						
						this.siw(@"<td ");
						this.RenderRowLabelStyleClass(row);
					
						this.swl(">" + 
							"<img src='" + this.lo.ImageUrls.BlankImageResolved + 
							@"' border='0' imgType='blank' style='visibility:hidden;'" +
							(this.lo.Section508Compliant ? " alt=''" : "") + @" />" +
							"</td>");

					}
						this.siw("<td");
					
				} 
				else 
				{
					colSpan++;
					if (row.Band.RowSelectorsResolved != RowSelectors.No) 
						colSpan++;
				}
				foreach (UltraGridColumn col in row.Band.Columns)
				{
					if (!col.IsGroupByColumn || col.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No)
						colSpan++;
				}
				this.swl(" colspan='" + colSpan.ToString() + "' style=\"width:100%;overflow:auto;border:0;\">");
				// Children of a data row belong to the next band; the band is stepped back after
				// the children are rendered.
				this.currentBand = this.lo.Bands[currentBand.Index + 1];
			} 
            else
            {
				// Group-by children stay in the same band and are only shifted by the band's
				// indentation, or not at all when flat.
				if (currentBand.IndentationTypeResolved == IndentationType.Flat)
					this.swl(@" style='padding-left:0px;'>");
				else

					this.swl(@" style='padding-left:" + this.currentBand.GetIndentationString(false) + @";'>");
				
            }
			this.RenderTable(row.Rows);
			
			this.siwl("</td>");

			this.outdent();
			this.siwl("</tr>");
			if(!(row is GroupByRow))
				this.currentBand = this.lo.Bands[currentBand.Index - 1];
		}

		internal override void RenderColumnsHeaders(RowsCollection rows) 
		{
			StringBuilder sb = new StringBuilder();
			string indent = "";
			// The indent prefix is level copies of inchar, and stays empty for Netscape or compact
			// rendering.
			if (!this.lo.IsNetscape() && !this.lo.CompactRendering)
			{
				for (int i = 0; i < level; i++) 
				{
					indent += inchar;
				}
			}
            // currentRows is set only for the length of the StringBuilder overload and cleared
            // afterwards.
            this.currentRows = rows;
			RenderColumnsHeaders(sb, rows.Band, indent);
            this.currentRows = null;

			this.w(sb.ToString());
			
		}

		/// <summary>
		/// Appends text after the indent prefix, with no line break.
		/// </summary>
		private void ws(StringBuilder where, string what, string indent)
		{
			if (indent!=null && indent.Length > 0)
				where.Append(indent);

			where.Append(what);
		}

		/// <summary>
		/// A newline is added only with a non-empty indent, so compact output is written without
		/// line breaks.
		/// </summary>
		private void wsl(StringBuilder where, string what, string indent)
		{
			if (indent!=null && indent.Length > 0)
				where.Append(indent);

			where.Append(what);

			if (indent!=null && indent.Length>0)
				where.Append(newLine);
		}
	}
}
