/*
 * Renders the stationary header of the grid as HTML: one table row whose cell holds a div with id
 * Name plus "_hdiv", wrapping a fixed-layout table that carries a colgroup, a thead of header
 * cells and, when the add-new row sits at the top, a tbody for it. The steps run strictly in
 * order, and every indent() is matched by a later outdent(), so the nesting of tags and
 * indentation must stay balanced when steps are moved. Column and header settings come from
 * currentBand and Bands[0], while individual header cells are delegated to each column's
 * Header.Render through the RenderColumnHeader overloads.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Text;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Infragistics.WebUI.Shared;

	internal partial class RenderDHTMLGrid
	{
		#region RenderHeader methods
		internal override void RenderHeaderStationary()
		{
			// open header row
			siw("<tr");
			// The 1% row height is emitted only when FrameStyle has an explicit height; otherwise
			// the row gets no height style at all.
			if( !lo.FrameStyle.Height.IsEmpty )
				w( " style='height:1%;'" );

			// groupIndent sums one band-0 indentation per leading group-by column in
			// SortedColumns.
			int groupIndent = 0;
			// Because i++ sits inside the loop condition, the loop stops at the first column that
			// is not group-by. For example, two leading group-by columns with an indentation of 22
			// give groupIndent 44.
			int i = 0;
			// just for Outlook group by stationary header because here start index of bands is 0, not 1
			while( i < lo.Bands[0].SortedColumns.Count && lo.Bands[0].SortedColumns[i++].IsGroupByColumn )groupIndent += lo.Bands[0].IndentationResolved;

			// The padding-left uses groupIndent only when band 0 is grouped,
			// StationaryMarginsOutlookGroupBy is set and the sum is positive. Relative positioning
			// on the inner div is left out in design mode.
			swl( "><td align='left' style='overflow:hidden;width:100%;" + (lo.IsNetscapeUpLevelBrowser() ?  "height:100%;" : "") + (lo.Bands[0].IsGrouped() && lo.StationaryMarginsOutlookGroupBy && groupIndent > 0 ? "padding-left:" + groupIndent + "px;" : string.Empty) + "'><div id='" + lo.Name + "_hdiv' style='overflow:hidden;width:100%;" + ( lo.Grid.IsDesign ? string.Empty : "position:relative;")  + "'>");
			indent();

			// TopTableWidth returns -1 when no width should be set, and in that case the width
			// style is omitted.
			int width = TopTableWidth();
			siw("<table border='0' cellpadding='" + currentBand.CellPaddingResolved + "' cellspacing='" + this.currentBand.CellSpacingResolved + "'" + ( this.lo.Section508Compliant ? " summary=''" : "" ) + " style='position:relative;" + ((currentBand.CellSpacingResolved > 0 || ( currentBand.BorderCollapseResolved == BorderCollapse.Separate )) ? "" : "border-collapse:collapse;")+ "table-layout:fixed;height:100%;" + ( width != -1 ? "width:" + width + "px;" : string.Empty) + "' bandNo='0'");

			// RenderTableEvent runs before the closing ">" of the table tag, so whatever it
			// produces lands inside the opening tag. It only runs when the add-new row is visible
			// and shown at the top.
			if (currentBand.AddNewRow.VisibleResolved == AddNewRowVisible.Yes &&
				currentBand.AddNewRow.ViewResolved == AddNewRowView.Top)
			{
				RenderTableEvent();
			}

			// close header table's tag 
			swl(">");
			indent();
			// columns
			siwl("<colgroup>");
			indent();
			// The cols must line up one for one with the th cells rendered below. That means an
			// indentation col when several bands exist outside OutlookGroupBy view (hidden when
			// indentation is 0), then a row-selector col, then the visible columns.
			if (lo.Bands.Count > 1 && lo.ViewType != ViewType.OutlookGroupBy)
				siwl("<col width='" + lo.Rows.Band.GetIndentationString(true) + "'" + (lo.Rows.Band.IndentationResolved == 0 ? " style='display:none'" : string.Empty) + " />");
			if (lo.Rows.Band.RowSelectorsResolved != RowSelectors.No)
				siwl("<col width='" + lo.Rows.Band.GetRowSelectorWidthString() + "' />");
			
			foreach (UltraGridColumn c in currentBand.Columns)
				if (!c.ServerOnly && !c.Hidden && 
					(!c.IsGroupByColumn || c.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No))
					siwl("<col width='" + c.WidthResolved + "'" + " />");

			// Hidden, non-server-only columns each get a 1-wide col with display:none, placed
			// after all visible ones.
			foreach (UltraGridColumn c in currentBand.Columns)    // Extra, invisible col to avoid the header's column expansion in the end body table.
				if (c.Hidden && !c.ServerOnly && 
						(!c.IsGroupByColumn || c.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No))
					siwl("<col width='1' style='display:none;' />");

			// End columns
			outdent();
			siwl("</colgroup>");

			// columns headers
			siw("<thead");
			// When ReadOnly is NotSet, the full client handlers receive the grid Name. Any other
			// ReadOnly value gets the reduced igtblro handlers plus an id and a stationary
			// attribute.
			if (lo.ReadOnly == ReadOnly.NotSet)
			{
				w(" onmousedown='igtbl_headerClickDown(event,\"" + lo.Name + "\");' onmouseup='igtbl_headerClickUp(event,\"" + lo.Name + "\");' onmouseout='igtbl_headerMouseOut(event,\"" + lo.Name + "\");' onmousemove='igtbl_headerMouseMove(event,\"" + lo.Name + "\");' onmouseover='igtbl_headerMouseOver(event,\"" + lo.Name + "\");'" );
				w(" oncontextmenu='igtbl_headerContextMenu(event,\"" + lo.Name + "\");'" );
				w(" ondblclick='igtbl_cellDblClick(event,\"" + lo.Name + "\");'" );
			}
			else
			{
				w(" onmousedown='igtblro_headerClickDown(event);'" );
				w(" onmouseup='igtblro_headerClickUp(event,\"" + lo.Grid.UniqueID + "\");'" );
				w(" onmousemove='igtblro_headerMouseMove(event);'" );
				wf(" id='{0}_head'",lo.Name);
				w(" stationary='true'");
			}

			// close thead
			w("><tr");
			Unit height = Unit.Empty;
			// A header row height is only set when fixed headers are in use. Band header height
			// wins, then the grid header style height, and row height is used only when no header
			// sits below the first layout row.
			if (lo.UseFixedHeaders)
			{
				// IsFixed becomes true as soon as any header in the layout has OriginY above 0,
				// meaning the layout spans more than one row.
				bool IsFixed = false;
				foreach (HeaderBase headerCol in currentBand.HeaderLayout)
					if (headerCol.RowLayoutColumnInfo.OriginY > 0)
					{
						IsFixed = true;
						break;
					}
				// Set the height of the header row. Calculate it from the header first row 
				// height or header height or row height
				if ( currentBand.HeaderStyleMerged.Height.IsEmpty )
				{
					if ( lo.HeaderStyleMerged.Height.IsEmpty )
					{
						if ( !IsFixed )
							height = currentBand.RowHeightResolved;
					}
					else
						height = lo.HeaderStyleMerged.Height;
				}
				else
					height = currentBand.HeaderStyleMerged.Height;

				if ( height != Unit.Empty )
					w(" height='" + height + "'");
			}

			// close tr
			swl(">");
			indent();

			// isRowSelHeaderPrinted records that the indentation cell was rendered. The corner
			// image is then placed there rather than in the row selector cell.
			bool isRowSelHeaderPrinted = false;
			// headerHeight is the number of rows in the header layout. The rowspan is only applied
			// when the band has a header layout and the value exceeds 1.
			int headerHeight = currentBand.HeaderLayout.GetHeight();
			// render first indentation cell
			if (lo.Bands.Count > 1 && lo.ViewType != ViewType.OutlookGroupBy)
			{
				isRowSelHeaderPrinted = true;

				// open th
				siw("<th");
				// class
				if( lo.Bands[0].HasHeaderStyle )
					RenderColumnNonSelHeaderBandStyleClass( lo.Bands[0] );
				else
					RenderColumnNonSelHeaderStyleClass( );
				
				// For up-level Netscape browsers, a zero indentation hides this cell.
				if (currentBand.IndentationResolved == 0 && lo.IsNetscapeUpLevelBrowser())
					w(" style='display:none'");

				// rowspan
				if (this.currentBand.HasHeaderLayout && headerHeight > 1)
					w(" rowspan='" + headerHeight + "'");

				// width
				w(" width='" + currentBand.GetIndentationString(true) + "'");
				// height
				Unit headerAdjustedPercentHeight = currentBand.HeaderStyleMerged.Height.IsEmpty ? currentBand.RowHeightResolved : currentBand.HeaderStyleMerged.Height;
				
				// The base height is multiplied by the number of header rows. For example, 20px
				// with headerHeight 3 becomes 60px, and 10% becomes 30%. Unit types other than
				// pixel, percentage and point keep the single-row value.
				if (headerHeight > 1 && !headerAdjustedPercentHeight.IsEmpty)
				{
					switch(headerAdjustedPercentHeight.Type)
					{
						case System.Web.UI.WebControls.UnitType.Pixel		: headerAdjustedPercentHeight = System.Web.UI.WebControls.Unit.Pixel((int) headerAdjustedPercentHeight.Value * headerHeight); break;
						case System.Web.UI.WebControls.UnitType.Percentage	: headerAdjustedPercentHeight = System.Web.UI.WebControls.Unit.Percentage(headerAdjustedPercentHeight.Value * headerHeight); break;
						case System.Web.UI.WebControls.UnitType.Point		: headerAdjustedPercentHeight = System.Web.UI.WebControls.Unit.Point((int) headerAdjustedPercentHeight.Value * headerHeight); break;
					}
				}

				if ( !headerAdjustedPercentHeight.IsEmpty ) 
					w(" height='" + headerAdjustedPercentHeight + "'");

				// close tag
				w(">");

				// print image cell
				if (lo.ImageUrls.GridCornerImage != null)
				{
					w("<img src='" + lo.ImageUrls.GridCornerImageResolved + "'" + ( this.lo.Section508Compliant ? " alt=''" : "" ) + " border='0'" + (lo.ClientSideEvents.GridCornerImageClickHandler==null?"":" onclick='"+lo.ClientSideEvents.GridCornerImageClickHandler+"(\""+lo.Name+"\");'") + " />");
				}
				else
				{
					// extend indentation image width by subtracting paddings and borders from the header indentation width
					int innerDelta = 0;
					// The padding and border widths are only subtracted for up-level Netscape
					// browsers. Left and right borders use BorderDetails when set, and otherwise
					// fall back to BorderWidth on each side.
					if ( lo.IsNetscapeUpLevelBrowser() )
					{
						if ( currentBand.HeaderStyleMerged.HasPadding && !currentBand.HeaderStyleMerged.Padding.Left.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.Padding.Left.Value;

						if ( currentBand.HeaderStyleMerged.HasPadding && !currentBand.HeaderStyleMerged.Padding.Right.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.Padding.Right.Value;

						if ( currentBand.HeaderStyleMerged.HasBorderDetails && !currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.Value;
						else if ( !currentBand.HeaderStyleMerged.BorderWidth.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;

						if ( currentBand.HeaderStyleMerged.HasBorderDetails && !currentBand.HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthRight.Value;
						else if ( !currentBand.HeaderStyleMerged.BorderWidth.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
					}
					
					// print image cell with setted width
					w("<img src='" + lo.ImageUrls.BlankImageResolved + "'" + ( this.lo.Section508Compliant ? " alt=''" : "" ) + " border='0'" +  (innerDelta > 0 ? " width='" + ((currentBand.IndentationResolved > innerDelta) ? (currentBand.IndentationResolved - innerDelta) : 0) + "px'" : "") + " imgType='blank' style='visibility:hidden;' />");
				}
				swl("");
			}

			// print row selector
			if (lo.Bands[0].RowSelectorsResolved != RowSelectors.No)
			{
				// open th
				siw("<th");
                // class
				if( lo.Bands[0].HasHeaderStyle )
					RenderColumnNonSelHeaderBandStyleClass( lo.Bands[0] );
				else
					RenderColumnNonSelHeaderStyleClass( );

				// Same rowspan rule as the indentation cell, so both side cells cover every header
				// layout row.
				if (currentBand.HasHeaderLayout && headerHeight > 1)
					w(" rowspan='" + headerHeight + "'");

				w(" width='" + currentBand.GetRowSelectorWidthString() + "'");
				
				// height
				Unit headerAdjustedPixelHeight = currentBand.HeaderStyleMerged.Height.IsEmpty ? currentBand.RowHeightResolved : currentBand.HeaderStyleMerged.Height;
				// Same per-row height scaling as the indentation cell.
				if (headerHeight > 1 && !headerAdjustedPixelHeight.IsEmpty)
				{
					switch(headerAdjustedPixelHeight.Type)
					{
						case System.Web.UI.WebControls.UnitType.Pixel		: headerAdjustedPixelHeight = System.Web.UI.WebControls.Unit.Pixel((int) headerAdjustedPixelHeight.Value * headerHeight); break;
						case System.Web.UI.WebControls.UnitType.Percentage	: headerAdjustedPixelHeight = System.Web.UI.WebControls.Unit.Percentage(headerAdjustedPixelHeight.Value * headerHeight); break;
						case System.Web.UI.WebControls.UnitType.Point		: headerAdjustedPixelHeight = System.Web.UI.WebControls.Unit.Point((int) headerAdjustedPixelHeight.Value * headerHeight); break;
					}
				}

				if (!headerAdjustedPixelHeight.IsEmpty)
					w(" height='" + headerAdjustedPixelHeight + "'");

				// close tag
				w(">");

				// print image cell
				if (!isRowSelHeaderPrinted && lo.ImageUrls.GridCornerImage != null)
				{
					w("<img src='" + lo.ImageUrls.GridCornerImageResolved + "'" + ( this.lo.Section508Compliant ? " alt=''" : "" ) + " border='0'" + (lo.ClientSideEvents.GridCornerImageClickHandler == null ? "" : " onclick='" + lo.ClientSideEvents.GridCornerImageClickHandler + "(\"" + lo.Name + "\");'") + " />");
				}
				else
				{
					// extend row selector image width by subtracting paddings and borders from the header row selector width
					int innerDelta = 0;
					// Padding and border subtraction follows the same rule as the indentation
					// image.
					if ( lo.IsNetscapeUpLevelBrowser() )
					{
						if ( currentBand.HeaderStyleMerged.HasPadding && !currentBand.HeaderStyleMerged.Padding.Left.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.Padding.Left.Value;

						if ( currentBand.HeaderStyleMerged.HasPadding && !currentBand.HeaderStyleMerged.Padding.Right.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.Padding.Right.Value;

						if ( currentBand.HeaderStyleMerged.HasBorderDetails && !currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.Value;
						else if ( !currentBand.HeaderStyleMerged.BorderWidth.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;

						if ( currentBand.HeaderStyleMerged.HasBorderDetails && !currentBand.HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthRight.Value;
						else if ( !currentBand.HeaderStyleMerged.BorderWidth.IsEmpty )
							innerDelta += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
					}
					
					// print image cell narrowed by the header's paddings and borders
					w("<img src='" + lo.ImageUrls.BlankImageResolved + "'" + ( this.lo.Section508Compliant ? " alt=''" : "" ) + " border='0'" + (innerDelta > 0 ? " width='" + ((!currentBand.RowSelectorStyleMerged.Width.IsEmpty && currentBand.RowSelectorStyleMerged.Width.Type == UnitType.Pixel && currentBand.RowSelectorStyleMerged.Width.Value > innerDelta) ? ((int) currentBand.RowSelectorStyleMerged.Width.Value - innerDelta) : (innerDelta > 22) ? 0 : 22 - innerDelta) + "px'" : "") + " imgType='blank' style='visibility:hidden;' />");
				}
				swl("");
			}

			//
			// Layout
			//
			if (!currentBand.HeaderLayout.IsDefault())
				currentBand.HeaderLayout.Render(this);
			else
			{
				// print columns headers
				bool FixedInProgress = lo.UseFixedHeaders;
				// FixedInProgress starts true under fixed headers. Fixed headers render directly
				// in the outer row until the first non-fixed column, which opens a scrolling
				// wrapper just once, and every later header goes inside that wrapper.
				foreach (UltraGridColumn column in lo.Bands[0].Columns)
				{
					if (!column.Header.IsFixed)
					{
						if (FixedInProgress)
						{
							// Find the number of fixed headers in a run.
							// Break, when we encounter one that isn't fixed.
							siwl("<th colspan='" + (column.Band.Columns.Count - column.Index) + "' style='text-align:left;vertical-align:top;" + ((lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional || lo.Grid.IsDesign)? "height:" + column.GetHeaderHeightResolved( true ) + ";" : string.Empty) + (lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? string.Empty : "width:100%" ) + "'>");
							indent();
							// The div with id Name plus "_drs" clips only horizontally when no
							// header row height was set, and clips both directions otherwise.
							siwl("<div id='" + lo.Name + "_drs' style='" +(height.IsEmpty ? "overflow-x:hidden;" : "overflow:hidden;") + "height:100%;position:relative;'>");
							indent();
							siwl("<table border='0' cellspacing='0' cellpadding='0' style='position:relative;table-layout:fixed;' height='100%'" + (lo.IsNetscapeUpLevelBrowser() ? " width='1'" : string.Empty) + ">");
							indent();
							siwl("<colgroup>");
							indent();
							// The inner colgroup repeats the outer visible-then-hidden col order,
							// starting at the first non-fixed column.
							for( i = column.Index; i < column.Band.Columns.Count; ++i )
							{
								UltraGridColumn col = column.Band.Columns[i];
								if (!col.ServerOnly && !col.Hidden && 
									(!col.IsGroupByColumn || col.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No))
									siwl("<col width='" + col.WidthResolved + "'" + " />");
							}
							for( i = column.Index; i < column.Band.Columns.Count; ++i )
							{
								UltraGridColumn col = column.Band.Columns[i];
								if (!col.ServerOnly && col.Hidden && 
									(!col.IsGroupByColumn || col.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No))
									siwl("<col width='1px' style='display:none;' />");
							}
							outdent();
							siwl("</colgroup>");
							siwl("<tr>");
							indent();
							// Clearing the flag keeps the wrapper from opening again, and it also
							// tells the closing step below that the wrapper exists.
							FixedInProgress = false;
						}
						RenderColumnHeader(column);			
					}
					else
						RenderColumnHeader(column);
				}

				// close fixed tables
				if ((lo.UseFixedHeaders == true) && (FixedInProgress == false))
				{
					outdent();
					siwl("</tr>");
					outdent();
					siwl("</table>");
					outdent();
					siwl("</div>");
					outdent();
					siwl("</th>");
				}
			}

			// close tr
			outdent();

			// close thead
			siwl("</tr></thead>");
			outdent();
			
			//AddNewRow
			if (currentBand.AddNewRow.VisibleResolved == AddNewRowVisible.Yes &&
				currentBand.AddNewRow.ViewResolved == AddNewRowView.Top)
			{
				// The tbody is emitted whenever the add-new row is at the top, but the row itself
				// is rendered only when the band is not grouped.
				siwl("<tbody>");
				indent();
				if (!currentBand.IsGrouped())
					RenderAddNewRowStationary(AddNewRowView.Top);
				outdent();
				siwl("</tbody>");
			}
			
			//
			// close header table
			//
			siwl("</table>");
			outdent();
			// close header inner div
			siwl("</div></td></tr>");
			
		}


		#endregion RenderHeader methods



		
		internal override void RenderColumnHeader(UltraGridColumn column)
		{
			// Hands the whole header cell to the column's Header, together with the current rows
			// collection.
			column.Header.Render(this, this.currentRows);
		}

		internal override void RenderColumnHeader(StringBuilder res, UltraGridColumn column)
		{
			// The offset holds level copies of inchar, built only when the browser is not Netscape
			// and rendering is not compact. The for loop is the body of that if, and otherwise the
			// offset stays empty.
			String offset = "";
			if ( !lo.IsNetscape( ) && !lo.CompactRendering )
				
			for ( int i = 0; i < level; i++ )
				offset += inchar;

			column.Header.Render(res, this, offset, this.currentRows);
		}

		internal override void RenderColumnHeaderPreArea(UltraGridColumn column)
		{
			// sbRender is a shared builder, so it is emptied before the StringBuilder overload
			// fills it and its text is written out.
			sbRender.Remove( 0, sbRender.Length );
			RenderColumnHeaderPreArea( sbRender, column );
			w( sbRender.ToString( ) );
		}
	}
}
