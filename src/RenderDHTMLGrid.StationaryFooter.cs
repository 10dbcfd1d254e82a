/*
 * Builds the HTML for the stationary footer of the grid as one outer table row holding a div and a
 * nested table. The nested table holds a colgroup that matches the column widths, an optional
 * add-new row at the bottom, and a tfoot row. That row has an indentation cell, a row-selector
 * cell and the column footers. The footers come either from a custom FooterLayout or from one
 * RenderColumnFooter call per column; with fixed headers, the non-fixed columns go into an inner
 * wrapper table. The footer overloads set currentRows for the length of Footer.Render and fill in
 * the cell attributes, while GetNGRowsCount and GetNGRow flatten group-by rows into one count and
 * one index.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Resources;
using System.Web.Mail;
using System.Security.Cryptography;
using Infragistics.WebUI.Shared;
using Style = System.Web.UI.WebControls.Style;
using Infragistics.WebUI.UltraWebGrid.ClientSideRendering;   
namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid
	{
		#region Render for FooterStationary
		internal override void RenderFooterStationary()
		{
			// The outer row gets a height of 1% only when lo.FrameStyle.Height is set.
			siw("<tr"); 
			if( lo.FrameStyle.Height != Unit.Empty )
				w( " style='height:1%;'" );
			w(">");			
			int groupIndent;
			groupIndent = 0;
			int indx=0;
			
			// Counts the group-by columns that lead band 0's sorted order, adding one
			// IndentationResolved for each, and stops at the first column that is not group-by.
			// Example: two group-by columns and then a normal one, with an indentation of 22, give
			// groupIndent 44.
			while(indx< lo.Bands[0].SortedColumns.Count && lo.Bands[0].SortedColumns[indx++].IsGroupByColumn) 
				groupIndent += lo.Bands[0].IndentationResolved;
				
			
			
			// The left padding equals groupIndent only when band 0 is grouped,
			// StationaryMarginsOutlookGroupBy is on and groupIndent is positive. The div id is the
			// name plus "_fdiv", and position:relative is left out at design time.
			swl("<td align='left' style='overflow:hidden;width:100%;" + 
				(lo.Bands[0].IsGrouped() && lo.StationaryMarginsOutlookGroupBy && groupIndent>0 ? "padding-left:" + groupIndent + "px;" : String.Empty) + 
				"'>" + 
				"<div id='" + lo.Name + "_fdiv' " + 
				"style='overflow:hidden;width:100%;" + 
				( lo.Grid.IsDesign ? String.Empty : "position:relative;" ) +
				"'>" );
			
			indent();				
	
			
			// A result of -1 means no explicit width, so the width is left out of the style.
			int topTable = TopTableWidth();
			// border-collapse:collapse is added only when cell spacing is zero and
			// BorderCollapseResolved is not Separate.
			siw("<table border='0' cellpadding='" + currentBand.CellPaddingResolved + "' cellspacing='" + currentBand.CellSpacingResolved 
				+ "'" + (lo.Section508Compliant ? " summary=''" : "") + " style='position:relative;" + 
				(currentBand.CellSpacingResolved > 0 || currentBand.BorderCollapseResolved == BorderCollapse.Separate ? "" : "border-collapse:collapse;" )+ 
				"table-layout:fixed;height:100%;" + 
				(topTable!=-1 ? "width:" + topTable + "px;" : String.Empty)  +
				"'" + 
				" bandNo='0'" );

			// The table event is attached only when the add-new row is visible at the bottom.
			if( currentBand.AddNewRow.VisibleResolved == AddNewRowVisible.Yes
				&& currentBand.AddNewRow.ViewResolved == AddNewRowView.Bottom )
				RenderTableEvent();
			swl(">");
			indent();
		
			// Cols follow the same order as the cells: indentation, row selector, visible columns,
			// then hidden columns as one-pixel display:none cols. Group-by columns are skipped
			// unless GroupByColumnsHiddenResolved is No.
			siwl("<colgroup>");
			indent();
			// footerHeight is the number of footer layout rows; the indentation and selector cells
			// use it as their rowspan and as a height multiplier.
			int footerHeight = currentBand.FooterLayout.GetHeight();
			// The indentation col is still written when the indentation is 0, but hidden with
			// display:none.
			if (lo.Bands.Count > 1  && lo.ViewType != ViewType.Hierarchical )
				siwl( "<col width='" + lo.Rows.Band.GetIndentationString(true) + "'" +
					(lo.Rows.Band.IndentationResolved == 0 ? " style='display:none'" : String.Empty) + " />");
			
			if ( lo.Rows.Band.RowSelectorsResolved != RowSelectors.No )
				siwl( "<col width='" + lo.Rows.Band.GetRowSelectorWidthString() + "' />");
		
			foreach (UltraGridColumn column in currentBand.Columns)
				if (!column.ServerOnly && !column.Hidden)
				{
					if(!column.IsGroupByColumn || column.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No )
						siwl ("<col width='" + column.WidthResolved.ToString() + "'" + " />");
				}

			foreach (UltraGridColumn column in currentBand.Columns)
				if (column.Hidden && !column.ServerOnly)
				{
					if(!column.IsGroupByColumn || column.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No )
						siwl ("<col width='1' style='display:none;' />");
				}

			outdent();
			siwl("</colgroup>");

		
			// The bottom add-new row goes in its own tbody ahead of the tfoot, and only when the
			// band is not grouped.
			if( currentBand.AddNewRow.VisibleResolved == AddNewRowVisible.Yes
				&& currentBand.AddNewRow.ViewResolved == AddNewRowView.Bottom
				&& !currentBand.IsGrouped() )
				
			{
				siwl("<tbody>");
				indent();		
				RenderAddNewRowStationary(AddNewRowView.Bottom);		
				outdent();
				siwl("</tbody>");
			}

			// The tfoot start tag stays open here; its id and stationary attributes are added only
			// for ReadOnly.LevelTwo.
			siw("<tfoot");
			if(lo.ReadOnly == ReadOnly.LevelTwo )
			{
				wf(" id='{0}_foot'", lo.Name); 
				w(" stationary='true'");
			}
	
			// Set when any header in the header layout starts below the first layout row.
			bool bYOrigin=false;
			foreach ( HeaderBase hh in currentBand.HeaderLayout)
			{
				if (hh.RowLayoutColumnInfo.OriginY > 0)
				{
					bYOrigin=true;
					break;
				}
			}

			// The footer height comes first from the band's footer style, then from lo's footer
			// style, then from the band row height. The last is used only when bYOrigin is false;
			// otherwise the height stays empty and the row gets no height style.
			Unit footHeight = Unit.Empty;
			
			if ( currentBand.FooterStyleMerged.Height.IsEmpty )
			{
				if ( lo.FooterStyleMerged.Height.IsEmpty )
				{
					if ( !bYOrigin)
					{
						footHeight = currentBand.RowHeightResolved;
					}
				}
				else
					footHeight = lo.FooterStyleMerged.Height;
			}

			else
				footHeight = currentBand.FooterStyleMerged.Height;
			
			//RENDER ROW 
			swl( "><tr" );
 
			if( footHeight != Unit.Empty )
				w( " style=\"height:"  + footHeight + "\"" );
			w(">");  
			indent();	
						
			// The indentation header cell, written under the same condition as the indentation
			// col.
			if (lo.Bands.Count > 1  && lo.ViewType != ViewType.Hierarchical )
			{
				siw("<th");
						
				// Uses band 0's own header style class when it has one, otherwise the general
				// footer class.
				if (lo.Bands[0].HasHeaderStyle)
					RenderColumnNonSelFooterBandStyleClass(lo.Bands[0]);
				else
					RenderColumnNonSelFooterStyleClass();			
						
				
				if( currentBand.IndentationResolved == 0 && lo.IsNetscapeUpLevelBrowser() )
				{
					w( " style='display:none'" );
				}
						
				// With a multi-row footer layout the cell spans every layout row.
				if (currentBand.HasFooterLayout && footerHeight>1)
					w( " rowspan='" + footerHeight . ToString() + "'" );


				w(" width='" + currentBand.GetIndentationString(true) + "'"); 
				
				// The per-row height is multiplied by the number of footer rows, e.g. 20px with
				// footerHeight 3 gives 60px; other unit types are left unchanged.
				Unit height = currentBand.FooterStyleMerged.Height.IsEmpty ? currentBand.RowHeightResolved : currentBand.FooterStyleMerged.Height;
				if (footerHeight > 1)
				{
					switch (height.Type)
					{
						case UnitType.Percentage:
							height = Unit.Percentage(height.Value * footerHeight);
							break;
						case UnitType.Pixel:
							height = Unit.Pixel((int)height.Value * footerHeight);
							break;
						case UnitType.Point:
							height = Unit.Point((int)height.Value * footerHeight);
							break;
						default:
							break;
					}
				}
				
				if( !height.IsEmpty )
					w(" height='" + height + "'");

				
				// For the Netscape up-level browser, add sums the header's left and right padding
				// and its left and right border widths. Each border uses BorderDetails when that
				// is set and the general BorderWidth otherwise. Example: padding 2+2 and borders
				// 1+1 give add 6.
				int add = 0;

				if (lo.IsNetscapeUpLevelBrowser())
				{
					if (currentBand.HeaderStyleMerged.HasPadding)
					{
						if (!currentBand.HeaderStyleMerged.Padding.Left.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.Padding.Left.Value;
					} 
					if (currentBand.HeaderStyleMerged.HasPadding)
					{
						if (!currentBand.HeaderStyleMerged.Padding.Right.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.Padding.Right.Value;
					}
					if (currentBand.HeaderStyleMerged.HasBorderDetails)
					{
						if (!currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.Value;
						else 
						{
							if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
								add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
						}
					}
					else 
					{
						if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
					}

					if (currentBand.HeaderStyleMerged.HasBorderDetails)
					{
						if (!currentBand.HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthRight.Value;
						else 
						{
							if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
								add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
						}
					}
					else 
					{
						if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
					}
				}

				// The spacer image is hidden; its width is the indentation minus add, or 0 when
				// the indentation is not larger, and it is written only when add is positive.
				// Example: indentation 22 with add 6 gives 16px.
				swl ( "><img src='" + lo.ImageUrls.BlankImageResolved + "' border='0'" +
					(lo.Section508Compliant ? " alt=''" : "") + " imgType='blank'" +
					(add > 0 ? " width='" + (currentBand.IndentationResolved > add ? currentBand.IndentationResolved - add : 0) + "px'" : String.Empty) + 
					" style='visibility:hidden;' /></th>" );
			
			}	

			// The row-selector cell follows the same rowspan, height and padding steps as the
			// indentation cell.
			if ( lo.Bands[0].RowSelectorsResolved != RowSelectors.No )
			{
				siw("<th");
						
				if (lo.Bands[0].HasHeaderStyle)
					RenderColumnNonSelFooterBandStyleClass(lo.Bands[0]);
				else
					RenderColumnNonSelFooterStyleClass();			
						
				if (currentBand.HasFooterLayout && footerHeight>1)
					w( " rowspan='" + footerHeight . ToString() + "'" );

				w(" width='" + currentBand.GetRowSelectorWidthString() + "'");
				Unit height = 	currentBand.FooterStyleMerged.Height.IsEmpty ? currentBand.RowHeightResolved : currentBand.FooterStyleMerged.Height;
				if (footerHeight >1)
				{
					switch (height.Type)
					{
						case UnitType.Percentage:
							height = Unit.Percentage(height.Value * footerHeight);
							break;
						case UnitType.Pixel:
							height = Unit.Pixel((int)height.Value * footerHeight);
							break;
						case UnitType.Point:
							height = Unit.Point((int)height.Value * footerHeight);
							break;
						default:
							break;
					}
				}
				
				if( !height.IsEmpty )
					w(" height='" + height + "'");

				int add =0;

				if (lo.IsNetscapeUpLevelBrowser())
				{
					if (currentBand.HeaderStyleMerged.HasPadding)
					{
						if (!currentBand.HeaderStyleMerged.Padding.Left.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.Padding.Left.Value;
					} 
					if (currentBand.HeaderStyleMerged.HasPadding)
					{
						if (!currentBand.HeaderStyleMerged.Padding.Right.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.Padding.Right.Value;
					}
					if (currentBand.HeaderStyleMerged.HasBorderDetails)
					{
						if (!currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthLeft.Value;
						else 
						{
							if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
								add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
						}
					}
					else 
					{
						if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
					}

					if (currentBand.HeaderStyleMerged.HasBorderDetails)
					{
						if (!currentBand.HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderDetails.WidthRight.Value;
						else 
						{
							if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
								add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
						}
					}
					else 
					{
						if (!currentBand.HeaderStyleMerged.BorderWidth.IsEmpty)
							add += (int)currentBand.HeaderStyleMerged.BorderWidth.Value;
					}
				}
				// When the row-selector style width is in pixels and larger than add, the image
				// width is that width minus add, e.g. 30px with add 6 gives 24px; otherwise the
				// value is taken from the constant 22.
				swl ( "><img src='" + lo.ImageUrls.BlankImageResolved + "' border='0'" +
					(lo.Section508Compliant ? " alt=''" : "") + " imgType='blank'" +
					(add > 0 ? " width='" + (!currentBand.RowSelectorStyleMerged.Width.IsEmpty && currentBand.RowSelectorStyleMerged.Width.Type == UnitType.Pixel && currentBand.RowSelectorStyleMerged.Width.Value > add ? ((int)currentBand.RowSelectorStyleMerged.Width.Value - add) : (add>22?22:22-add)) + "px'" : String.Empty) + 
					" style='visibility:hidden;' /></th>" );
			
			}	

			// A custom footer layout renders itself with currentRows set to lo.Rows, which is
			// reset to null afterwards.
			if (!currentBand.FooterLayout.IsDefault())
			{
				currentRows = lo.Rows;
				currentBand.FooterLayout.Render(this);
				currentRows = null;
			}
			else
			{
				// allFixed starts as UseFixedHeaders and turns false at the first non-fixed
				// column. That column opens a th spanning it and every later column, a div with
				// the "_drs" id suffix, and an inner table with its own colgroup; later footer
				// cells go into that table's row. Example: 5 columns with the first non-fixed one
				// at index 2 give colspan 3 and cols for indexes 2 to 4.
				bool allFixed = lo.UseFixedHeaders;
		
				foreach (UltraGridColumn column in lo.Bands[0].Columns)
				{	
					if ( !column.Header.IsFixed )
					{
						if (allFixed == true)
						{
							// An explicit height is written only for XHTML 1.0 Transitional or at
							// design time, and width:100% is left out for XHTML 1.0 Transitional.
							siwl("<th colspan='" + (column.Band.Columns.Count - column.Index).ToString() + "' style='text-align:left;vertical-align:top;" + 
								((this.lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional || this.lo.Grid.IsDesign)? "height:" + column.GetHeaderHeightResolved( true ) .ToString() + ";" : string.Empty) +
					
								(this.lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional? string.Empty : "width:100%") +
								"'>");
							indent();
					
							// With a set footer height, overflow is hidden both ways; otherwise
							// only horizontal overflow is hidden.
							siwl("<div id='" + lo.Name + "_drs' style='" + (!footHeight.IsEmpty ? "overflow:hidden;" : "overflow-x:hidden;") +
								"height:100%;position:relative;'>");
							indent();
							siwl("<table border='0' cellspacing='0' cellpadding='0' style='position:relative;table-layout:fixed;' height='100%'",
								(lo.IsNetscapeUpLevelBrowser() ? " width='1'" : String.Empty), 
								">");
					
							indent();
							siwl("<colgroup>");
							indent();
						
							for ( int i = column.Index;  i < column.Band.Columns.Count ; i++ )
							{
								UltraGridColumn cc = column.Band.Columns[i];
						
								if (!cc.ServerOnly && !cc.Hidden)
								{
									if(!cc.IsGroupByColumn || cc.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No )
										siwl ("<col width='" + cc.WidthResolved.ToString() + "'" + " />");
								}
							}
							
							for ( int i = column.Index;  i < column.Band.Columns.Count ; i++ )
							{
								UltraGridColumn cc = column.Band.Columns[i];

								if (!cc.ServerOnly && cc.Hidden)
								{
									if(!cc.IsGroupByColumn || cc.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No )
										siwl ("<col width='1px' style='display:none;' />");
								}
							}
							outdent();
							siwl("</colgroup>");

							siwl("<tr>");
							indent();
							allFixed = false;
						}
					}
					// Fixed columns met before the wrapper opens are rendered into the outer row,
					// and the rest into the inner table row.
					RenderColumnFooter( lo.Rows, column );			
				}
			
				// The wrapper is closed only if it was opened; when every column is fixed,
				// allFixed stays true and nothing is closed.
				if (lo.UseFixedHeaders && !allFixed )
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

			// Closes the row, tfoot, table and outer container, stepping back one indent level for
			// each.
			outdent();
			siwl("</tr></tfoot>");
			outdent();
			siwl("</table>");
			outdent();
			siwl("</div></td></tr>");
		}

		#endregion 

		#region RenderColumnFooter(RowsCollection rows, UltraGridColumn column)
		internal override void RenderColumnFooter(RowsCollection rows, UltraGridColumn column)
		{
			// currentRows is set only while the footer renders and is reset to null afterwards.
			currentRows = rows;
			column.Footer.Render(this);
			currentRows = null;
		}
		#endregion

		#region RenderColumnFooter(StringBuilder res, UltraGridColumn column)
		internal override void RenderColumnFooter(StringBuilder res, UltraGridColumn column)
		{
			// The prefix is level copies of inchar, e.g. three for level 3; it stays empty for
			// Netscape or compact rendering.
			string spaces = "";
			if ( !lo.IsNetscape() && !lo.CompactRendering)
				for (int i = 0; i < level; i++)
					spaces += inchar;
			
			column.Footer.Render( res, this, spaces );
		}
		#endregion

		#region RenderColumnFooterPreArea
		internal override void RenderColumnFooterPreArea(RowsCollection rows, UltraGridColumn column)
		{
			// The shared sbRender buffer is cleared, filled by the StringBuilder overload and then
			// written out.
			sbRender.Remove( 0, sbRender.Length );
			RenderColumnFooterPreArea( sbRender, column );
			w( sbRender.ToString() );
		}
		#endregion

		#region RenderColumnFooterPreArea(StringBuilder res, UltraGridColumn column)
		internal override void RenderColumnFooterPreArea(StringBuilder res, UltraGridColumn column)
		{
			StringBuilder sb = res;
			
			// The id has the form name_f_band_column, e.g. "<name>_f_0_3" for column 3 of band 0.
			sb.Append( " id='" + lo.Name + "_f_" + currentBand.Index + "_" + column.Index + "'");

		
			res.Append( ResolveColumnFooterStyleString(column) );
				
			if( column.Hidden )
				res.Append( " style='display:none;'" );

			// A width is written only when the stationary margins include the footer.
			if( lo.StationaryMargins==StationaryMargins.Footer ||
				lo.StationaryMargins==StationaryMargins.HeaderAndFooter )
				{
					if( column.WidthResolved != Unit.Empty )
						res.Append( " width='" + column.WidthResolved + "'" );
				}
				
			// The height starts as the footer style height or the row height. When the header's
			// SpanY is greater than 1 it is multiplied by the footer's SpanY, e.g. 20px with SpanY
			// 2 gives 40px.
			Unit height = 	column.Band.FooterStyleMerged.Height.IsEmpty ? column.Band.RowHeightResolved : currentBand.FooterStyleMerged.Height;



			if( column.Band.HasHeaderLayout && column.Header.RowLayoutColumnInfo.SpanY > 1 )
			{
				switch( height.Type )
				{
					case UnitType.Percentage:
						height = Unit.Percentage( height.Value * column.Footer.RowLayoutColumnInfo.SpanY );
						break;
					case UnitType.Pixel:
						height = Unit.Pixel( (int)height.Value * column.Footer.RowLayoutColumnInfo.SpanY );
						break;
					case UnitType.Point:
						height = Unit.Point( (int)height.Value * column.Footer.RowLayoutColumnInfo.SpanY );
						break;
					default:
						break;
				}
			}

			// The height attribute is always appended, even when the unit is empty.
			res.Append( " height='" + height + "'" );
		}
		#endregion

		#region NG Render
		/// <summary>
		/// Reads rows[0], so the collection must not be empty. Group-by rows are summed
		/// recursively, e.g. groups of 3 and 4 give 7. For band 0 under XML load-on-demand,
		/// serverRowsLength is returned instead of rows.Count.
		/// </summary>
		private static int GetNGRowsCount( RowsCollection rows )
		{			
			if( rows[0] is GroupByRow )
			{						
				int sum = 0;
				for( int i = 0; i < rows.Count; i++ )
				{
					sum += GetNGRowsCount( rows[i].Rows );
				}
				return sum;
			}
			UltraGridLayout layout = rows.Band.Layout;
			if( rows.Band.Index == 0 && layout.LoadOnDemand == LoadOnDemand.Xml )
				return layout.Grid.serverRowsLength;
			return rows.Count;
		}

		/// <summary>
		/// Maps a flat index to a leaf row by subtracting each group's count until the index falls
		/// inside a group. Example: with groups of 3 and 4, rowNo 5 becomes row 2 of the second
		/// group.
		/// </summary>
		private static UltraGridRow GetNGRow( RowsCollection rows, int rowNo )
		{
			if( rows[0] is GroupByRow )
			{
				for( int i = 0; i < rows.Count; i++ )
				{
					int rowsCount = GetNGRowsCount( rows[i].Rows );
					if( rowNo < rowsCount )
					{						
						return GetNGRow( rows[i].Rows, rowNo );											
					}
					else
						rowNo -= rowsCount; 
				}
			}			
			return rows[rowNo]; 
		}

		#endregion NG Render
 
	}
}
