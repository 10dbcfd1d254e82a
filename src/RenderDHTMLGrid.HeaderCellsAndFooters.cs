/*
 * Emits the HTML for grid column headers and footers in the DHTML renderer: attributes on each
 * header cell, a group-by icon link before header text, CSS class attributes for footer cells, and
 * the whole tfoot section of a band. The wrapper overloads clear the shared sbRender buffer, fill
 * it through the StringBuilder overload, then hand it to w. RenderColumnsFooters(rows) sets
 * currentRows only for the call to the StringBuilder overload, which reads it to skip footers over
 * group-by rows. In the footer section the indent string and the indent()/outdent() calls have to
 * stay balanced between opened and closed tags.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Xml.Serialization;
using Infragistics.WebUI.Shared;
using Style = System.Web.UI.WebControls.Style;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.UltraWebGrid.WebDataInput;	

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid
	{
		internal override void RenderColumnHeaderPreArea(StringBuilder res, UltraGridColumn column)
		{
			// The id joins the grid name, band index and column index, so column 3 of band 0 in a
			// grid named G1 gets "G1_c_0_3".
			res.Append(" id='" + lo.Name + "_c_" +  column.Band.Index.ToString() + "_" + column.Index.ToString() + "'");

			if (column.Header.Title != null && column.Header.Title.Length > 0)
				res.Append(" title=\"" + column.ConvertToBrowserFriendly(column.Header.Title, true) + "\"");
			res.Append(" columnNo='" + column.Index.ToString() + "'");

			if (lo.StationaryMargins == StationaryMargins.Header || lo.StationaryMargins == StationaryMargins.HeaderAndFooter)
				if (column.WidthResolved != Unit.Empty)
					res.Append(" width='" + column.WidthResolved.ToString() + "'");

			// When the band's merged header style has no height, the header falls back to the
			// band's resolved row height.
			Unit height = column.Band.HeaderStyleMerged.Height;

			Unit headerHeight = height.IsEmpty ? column.Band.RowHeightResolved : currentBand.HeaderStyleMerged.Height;

			// A header that spans several layout rows is made as tall as all of them. Pixel and
			// point values are truncated to int before multiplying, so 20.5px with SpanY 3 becomes
			// 60px. A percentage is multiplied as is, and any other unit type is left unchanged.
			if (column.Band.HasHeaderLayout && column.Header.RowLayoutColumnInfo.SpanY > 1)
			{
				switch (headerHeight.Type)
				{
					default:
						if (headerHeight.Type != UnitType.Percentage)
							break;
						headerHeight = Unit.Percentage(headerHeight.Value * column.Header.RowLayoutColumnInfo.SpanY);
						break;
					case UnitType.Pixel:
						headerHeight = Unit.Pixel((int)headerHeight.Value * column.Header.RowLayoutColumnInfo.SpanY);
						break;
					case UnitType.Point:
						headerHeight = Unit.Point((int)headerHeight.Value * column.Header.RowLayoutColumnInfo.SpanY);
						break;
				}
			}

			// The height attribute is written even when no height was resolved.
			res.Append(" height='"+headerHeight.ToString()+"'");

			// newLine is shared renderer state, so it is saved and restored to keep any change
			// ResolveStyleString makes from reaching later output.
			string prev = newLine;
			res.Append(ResolveStyleString(column));
			newLine = prev;

			// The resizable and sortable markers are only emitted in the LevelOne and LevelTwo
			// read-only modes. The sortable value carries "band_column" so the cell can be matched
			// to its column.
			if (lo.ReadOnly == ReadOnly.LevelOne || lo.ReadOnly == ReadOnly.LevelTwo)
				if (column.AllowResizeResolved == Infragistics.WebUI.UltraWebGrid.AllowSizing.Free)
					res.Append(" resizable='true'");

			if (lo.ReadOnly == ReadOnly.LevelOne || lo.ReadOnly == ReadOnly.LevelTwo)
				if (column.HeaderClickActionResolved == HeaderClickAction.SortMulti || column.HeaderClickActionResolved == HeaderClickAction.SortSingle)
					res.Append(" sortable='" + column.Band.Index.ToString() + "_" + column.Index.ToString() + "'");
		}

		internal override void RenderColumnHeaderBeforeText(UltraGridColumn column)
		{
			this.sbRender.Remove(0, this.sbRender.Length);

			this.RenderColumnHeaderBeforeText(this.sbRender, column);

			this.w(this.sbRender.ToString());
		}

		/// <summary>
		/// Adds a clickable group-by icon ahead of the header text, but only for group-by-enabled
		/// columns in OutlookGroupBy view on a middle-level browser.
		/// </summary>
		internal override void RenderColumnHeaderBeforeText(StringBuilder res, UltraGridColumn column)
		{
			if (	column.AllowGroupBy == Infragistics.WebUI.UltraWebGrid.AllowGroupBy.Yes 
				&&	this.lo.ViewType == ViewType.OutlookGroupBy && lo.IsMiddleLevelBrowser() )
			{
				// Counts the group-by columns at the front of SortedColumns and stops at the first
				// one that isn't. Because i++ runs inside the index, the loop advances even when
				// it breaks.
				int groupByColumnsCount = 0;
				int i = 0;
				while ( i < column.Band.SortedColumns.Count )
				{
					if ( ! column.Band.SortedColumns[i++].IsGroupByColumn )
						break;
					groupByColumnsCount++;
				}
				// The icon is offered only while fewer than Columns.Count - 1 columns are grouped.
				// With 4 columns and 3 already grouped, 3 < 3 fails and no icon is shown.
				if ( groupByColumnsCount < column.Band.Columns.Count - 1 )
				{
					// The link posts back "GroupByDrop:group:band:column:true:band:currentBand"
					// through igtbl_doPostBack. onmouseup cancels the event so the click isn't
					// also taken as a header click. The alt text is added only in Section 508
					// mode.
					res.Append("<a href=\"javascript:igtbl_doPostBack('" + lo.Grid.UniqueID 
						+ "','GroupByDrop:group:" + column.Band.Index.ToString() + ":" 
						+ column.Index.ToString() + ":true:band:" + currentBand.Index.ToString() 
						+ "');\"><img src=\"" + lo.ImageUrls.GroupByImageResolved + "\" border='0'" 
						+ (lo.Section508Compliant ? " alt='" + SR.GetString("S508Group") + "'" : "" ) 
						+ " onmouseup=\"return igtbl_cancelEvent(event);\" imgType='group' /></a>");
				}
			}
		}

		internal override void RenderColumnNonSelFooterStyleClass()
		{
			this.sbRender.Remove(0, this.sbRender.Length);

			this.RenderColumnNonSelFooterStyleClass(this.sbRender);

			if (this.sbRender.Length > 0)
				this.w(this.sbRender.ToString());
		}

		/// <summary>
		/// Writes nothing when the grid's merged footer style is empty. Otherwise it names the
		/// style from the grid name plus the footer class suffix and writes a class attribute only
		/// if that name is non-empty.
		/// </summary>
		internal override void RenderColumnNonSelFooterStyleClass(StringBuilder res)
		{
			if (this.lo.FooterStyleMerged.IsEmpty())
				return;

			GridItemStyle style = this.lo.FooterStyleMerged;
			string cssClass = GetStyleName(style, lo.Name + DASH + footerClassStr);
			if (cssClass.Length>0)
				res.Append(" class='"+cssClass+"'");
		}

		internal override void RenderColumnNonSelFooterBandStyleClass(UltraGridBand band)
		{
			this.sbRender.Remove(0, this.sbRender.Length);

			this.RenderColumnNonSelFooterBandStyleClass(this.sbRender, band);

			if (this.sbRender.Length > 0)
				this.w(this.sbRender.ToString());
		}

		/// <summary>
		/// Same as the grid-level version, except the band index goes into the style name, so each
		/// band's footer gets its own class.
		/// </summary>
		internal override void RenderColumnNonSelFooterBandStyleClass(StringBuilder res, UltraGridBand band)
		{
			if (band.FooterStyleMerged.IsEmpty())
				return;

			GridItemStyle style = band.FooterStyleMerged;
			string cssClass = GetStyleName(style, lo.Name + DASH + band.Index.ToString() + DASH + footerClassStr);

			if (cssClass.Length > 0)
				res.Append(" class='"+cssClass+"'");
		}
		internal override void RenderColumnsFooters(RowsCollection rows)
		{
			StringBuilder sb = new StringBuilder();

			string indent = "";

			// Indentation is one inchar per nesting level, and it is left empty for Netscape or
			// compact rendering. An empty indent turns off the newlines and indent growth in the
			// overload.
			if (!lo.IsNetscape() && !lo.CompactRendering)
				for (int i = 0; i < level; i++) indent += inchar;

			// currentRows is set only for this call so the overload can check whether the first
			// row is a GroupByRow, and it is cleared afterward.
			currentRows = rows;
			this.RenderColumnsFooters(sb, rows.Band, indent);
			currentRows = null;
			w(sb.ToString());
		}
		
		internal override void RenderColumnsFooters(StringBuilder res, UltraGridBand band, string indent)
		{
			bool ind = (indent != null && indent.Length > 0);

			// Footers are rendered only when three things hold: the rows are not group-by rows in
			// OutlookGroupBy view, the band shows column footers, and either the band has no
			// stationary footer or ReadOnly is set to something other than LevelTwo.
			if ( ! (lo.ViewType == ViewType.OutlookGroupBy 
						&& currentRows != null && currentRows[0] is GroupByRow) )
            if (band.ColFootersVisibleResolved == ShowMarginInfo.Yes)
            if (band.HasStationaryFooter == false || (lo.ReadOnly != ReadOnly.NotSet && lo.ReadOnly != ReadOnly.LevelTwo))
            {
				this.ws(res, "<tfoot", indent);

				if (band.FooterStyleMerged.Height != Unit.Empty)
					res.Append(" style='height:" + band.FooterStyleMerged.Height.ToString() + ";'");

				// Fully interactive grids get the complete igtbl_ header mouse and context-menu
				// handlers. The LevelOne and LevelTwo read-only modes get the reduced igtblro_
				// set, and any other mode gets none.
				if (lo.ReadOnly == ReadOnly.NotSet)
				{
					res.Append(" onmousedown='igtbl_headerClickDown(event,\"" + lo.Name + "\");'");
					res.Append(" onmouseup='igtbl_headerClickUp(event,\"" + lo.Name + "\");'");
					res.Append(" onmouseout='igtbl_headerMouseOut(event,\"" + lo.Name + "\");'");
					res.Append(" onmousemove='igtbl_headerMouseMove(event,\"" + lo.Name + "\");'");
					res.Append(" onmouseover='igtbl_headerMouseOver(event,\"" + lo.Name + "\");'");
					res.Append(" oncontextmenu='igtbl_headerContextMenu(event,\"" + lo.Name + "\");'");
				} 
				else if ( lo.ReadOnly == ReadOnly.LevelOne || lo.ReadOnly == ReadOnly.LevelTwo )
				{
					res.Append(" onmousedown='igtblro_headerClickDown(event);'");
			        res.Append(" onmouseup='igtblro_headerClickUp(event,\"" + lo.Grid.UniqueID + "\");'");
					res.Append(" onmousemove='igtblro_headerMouseMove(event);'");
				}

				res.Append(">");
				res.Append("<tr>");

				if (ind)
					res.Append(newLine);

				if (ind)
					indent += inchar;

				// For HierarchicalGrid
				int footerRowsCount = (band.FooterLayout.GetHeight());
                // footerHeight is read later to pick the overflow style of the fixed-header div,
                // so it keeps whatever the expansion or row-selector cell resolved, or stays
                // empty.
                Unit footerHeight = Unit.Empty;

				// The placeholder cell for the expansion column appears only with more than one
				// band and a non-flat view. It is hidden on Netscape uplevel browsers when the
				// band has no indentation.
				if (lo.Bands.Count > 1 && lo.ViewType != ViewType.Flat)
				{
					this.ws(res, "<th", indent);

        			if ( band.HasHeaderStyle )
						RenderRowExpAreaBandStyleClass(res, band);
					else
						RenderRowExpAreaStyleClass(res);

					if (band.IndentationResolved == 0 && lo.IsNetscapeUpLevelBrowser())
						res.Append(" style='display:none'");

					// With a multi-row footer layout, this cell spans every footer row.
					if (	band.HasFooterLayout
						&&	footerRowsCount > 1)
						res.Append(" rowspan='" + footerRowsCount.ToString() + "'");

					Unit footerRowHeight =  band.FooterStyleMerged.Height;
					
					footerHeight = footerRowHeight.IsEmpty ? band.RowHeightResolved : band.FooterStyleMerged.Height;

					// A multi-row footer is scaled the same way as a spanning header: 20px over 2
					// rows gives 40px, and 50% gives 100%.
					if (footerRowsCount > 1)
					{
						switch (footerHeight.Type)
						{
							default:
								if (footerHeight.Type != UnitType.Percentage)
									break;
								footerHeight = Unit.Percentage(footerHeight.Value * footerRowsCount);
								break;
							case UnitType.Pixel:
								footerHeight = Unit.Pixel((int)footerHeight.Value * footerRowsCount);
								break;
							case UnitType.Point:
								footerHeight = Unit.Point((int)footerHeight.Value * footerRowsCount);
								break;
						}
					}
					
					if (!footerHeight.IsEmpty)
						res.Append(" height='" + footerHeight.ToString() + "'");

					res.Append(">&nbsp;</th>");
					
					if (ind)
						res.Append(newLine);
				}

				// The row-selector placeholder holds a hidden blank image and is sized and spanned
				// exactly like the expansion cell.
				if (band.RowSelectorsResolved != RowSelectors.No)
				{
					this.ws(res, "<th", indent);

					if ( band.HasHeaderStyle )
						RenderColumnNonSelFooterBandStyleClass(res, band);
					else
						RenderColumnNonSelFooterStyleClass(res);
					
					if (	band.HasFooterLayout
						&&	footerRowsCount > 1)
						res.Append(" rowspan='" + footerRowsCount.ToString() + "'");

                    Unit footerRowHeight = band.FooterStyleMerged.Height;
                    footerHeight = footerRowHeight.IsEmpty ? band.RowHeightResolved : band.FooterStyleMerged.Height;

					if (footerRowsCount > 1)
					{
						switch (footerHeight.Type)
						{
							default:
								if (footerHeight.Type != UnitType.Percentage)
									break;
								footerHeight = Unit.Percentage(footerHeight.Value * footerRowsCount);
								break;
							case UnitType.Pixel:
								footerHeight = Unit.Pixel((int)footerHeight.Value * footerRowsCount);
								break;
							case UnitType.Point:
								footerHeight = Unit.Point((int)footerHeight.Value * footerRowsCount);
								break;
						}
					}

					if (!footerHeight.IsEmpty)
						res.Append(" height='" + footerHeight.ToString() + "'");

					res.Append(">");
					res.Append("<img src='" + lo.ImageUrls.BlankImageResolved + "' border='0'" + 
						(lo.Section508Compliant ? " alt=''" : "" ) + " imgType='blank' style='visibility:hidden;' />");
					res.Append("</th>");
					
                    if (ind)
						res.Append(newLine);
				}

				// With stationary footer margins, template rendering is turned off while the
				// footer cells are written and turned back on after the section.
				if (lo.StationaryMargins == StationaryMargins.Footer || lo.StationaryMargins == StationaryMargins.HeaderAndFooter)
					noTemplateRendering = true;

				// A customized footer layout renders all its own cells. Otherwise the columns are
				// walked in order.
				if (!band.FooterLayout.IsDefault())
				{
					band.FooterLayout.Render(res, this, indent);
				}

				else
				{
					// With fixed headers, the first non-fixed column opens a wrapper th that spans
					// the remaining columns (Count - Index). Inside it go a scrolling div, a
					// fixed-layout table, a colgroup and a row. Each later column's footer lands
					// in that inner row.
					bool startHeaderDiv = lo.UseFixedHeaders;

					foreach (UltraGridColumn column in band.Columns) 
					{
						if (!column.Header.IsFixed)
						{
							if (startHeaderDiv)
							{
								// The height is set inline only for XHTML 1.0 Transitional or at
								// design time. The 100% width is skipped for XHTML Transitional.
								wsl(res, "<th colspan='" + (column.Band.Columns.Count-column.Index).ToString() + "' style='text-align:left;vertical-align:top;" 
									+ ((lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional || lo.Grid.IsDesign) ? "height:" + column.GetHeaderHeightResolved(true).ToString() + ";" : string.Empty)
									+ (lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? string.Empty : "width:100%")
									+ "'>", indent);

								if (ind)
									indent += inchar;
								
								// Every tag opened here adds one inchar when indenting and one
								// indent() call. The matching closing code removes them in the
								// same count, so the two stay in step.
								this.indent();
						
								// DIV
								wsl(res, "<div id='" + lo.Name + "_drs' style='" + (footerHeight.IsEmpty ? "overflow-x:hidden;" : "overflow:hidden;")
									+ "height:100%;"
									+ (lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? string.Empty : "width:100%;")
									+ "position:relative;"
									+ "'>", indent);

								if (ind)
									indent += inchar;
								
								this.indent();

								// TABLE
								wsl(res, "<table border='0' cellspacing='0' cellpadding='0' style='position:relative;table-layout:fixed;' height='100%'"
									+ (lo.IsNetscapeUpLevelBrowser() ? " width='1'" : string.Empty)
									+ ">", indent);

								if (ind)
									indent += inchar;
								
								this.indent();

								// COLGROUP
								wsl(res, "<colgroup>", indent);

								if (ind)
									indent += inchar;
								
								this.indent();

								// Visible, non-server-only columns get a col sized to their width
								// first. Group-by columns are left out unless group-by columns are
								// shown.
								for (int icol = column.Index; icol < column.Band.Columns.Count; icol++)
								{
									UltraGridColumn column2 = column.Band.Columns[icol];
									if (!column2.ServerOnly)
										if (!column2.Hidden)
											if (!column2.IsGroupByColumn || column2.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No)
												wsl(res, "<col width='" + column2.WidthResolved.ToString() + "'"
													+ " />", indent);
								}

								// Hidden columns are added after the visible ones as 1px cols with
								// display:none.
								for (int icol = column.Index; icol < column.Band.Columns.Count; icol++)
								{
									UltraGridColumn column2 = column.Band.Columns[icol];
									if (!column2.ServerOnly)
										if (column2.Hidden)
											if (!column2.IsGroupByColumn || column2.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No)
												wsl(res, "<col width='1px' style='display:none;' />", indent);
								}

								if (ind)
									indent = indent.Substring(0, indent.Length - 1);
						
								outdent();
								wsl(res, "</colgroup>", indent);

								// TR start
								wsl(res, "<tr>", indent);
								if (ind)
									indent += inchar;
								
								this.indent();

								// Clearing the flag makes sure the wrapper is opened only once per
								// footer.
								startHeaderDiv = false;
							}
						}
							
						// Fixed columns are rendered straight into the outer row before the
						// wrapper opens.
						this.RenderColumnFooter(res, column);
					}

					// Closes the row, table, div and th of the wrapper in reverse order. Each step
					// removes one inchar and calls outdent(), which undoes the four levels still
					// open.
					if (lo.UseFixedHeaders && !startHeaderDiv)
					{
						if (ind)
							indent = indent.Substring(0, indent.Length - 1);
						outdent();
						wsl(res, "</tr>", indent);

						if (ind)
							indent = indent.Substring(0, indent.Length - 1);
						outdent();
						wsl(res, "</table>", indent);

						if (ind)
							indent = indent.Substring(0, indent.Length - 1);
						outdent();
						wsl(res, "</div>", indent);

						if (ind)
							indent = indent.Substring(0, indent.Length - 1);
						outdent();
						wsl(res, "</th>", indent);
					}
				}
					
				noTemplateRendering = false;
				
				// Removes the inchar added after the opening tr so the closing tags line up with
				// it.
				if (ind)
					indent = indent.Substring(0, indent.Length - 1);

				wsl(res, "</tr></tfoot>", indent);
			}
		}
	}
}
