using System;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Xml.Serialization;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid : GridRendererBase
	{
		#region CSS Rendering

		internal override void RenderCSSClasses()
		{
			// Asynchronous requests skip the style block; it is written only on a full page
			// render.
			if (grid.Grid.IsXmlHttpRequest) return;

			BandsCollection bands = grid.Grid.Bands;
			UltraGridBand band1 = bands[0];
			// A grid whose first band has no columns gets no style block at all.
			if (bands.Count == 0 || band1.Columns == null || band1.Columns.Count == 0)
				return;

			// The rules are wrapped in HTML comment markers inside the style element.
			wl(newLine);

			// Begin the style tag
			iwl("<style type=\"text/css\"><!--");

			// Style the AddNew box image and button.
			if (this.grid.HasAddNewBox && this.addNewIncl)
			{
				RenderCSSClass(this.grid.AddNewBox.ButtonStyleMerged, addNewBoxButtonClassStr);
			}

			RenderFilterOptionClass();

			// These flags start from the grid defaults and are raised inside the loop by any band
			// or column lacking its own style, so the grid-level fallback class is written after
			// the loop.
			bool hasCell = grid.AllowUpdateDefault == AllowUpdate.Yes;
			bool hasHeader = grid.ColHeadersVisibleDefault != ShowMarginInfo.No;
			bool hasFooter = grid.ColFootersVisibleDefault == ShowMarginInfo.Yes;
			bool hasRowLabel = grid.RowSelectorsDefault != RowSelectors.No;
			bool hasFixedCellStyle = false;
			bool hasCalcReference = grid.HasCalcReference;

			int barIndex = 0;
			// Flat view renders classes for band 0 only.
			for (; barIndex < ((grid.ViewType == ViewType.Flat)?1:grid.Bands.Count); barIndex++)
			{
				UltraGridBand band = grid.Bands[barIndex];
				// The band index prefixes every per-band class name, for example band 2 gives "2"
				// + DASH + itemClassStr.
				String bend = barIndex.ToString();
				GridItemStyle rowStyle = band.RowStyleMerged;
				GridItemStyle rAltStyle = band.RowAlternateStyleMerged;
				GridItemStyle sStyle = band.SelectedRowStyleMerged;

				StringBuilder commonProp = new StringBuilder();

				// store the grid line style in each band's class selector
				// and get rid of borders if not necessary
				if (band.GridLinesResolved != UltraGridLines.NotSet)
				{
					// Each case zeroes the border widths its grid-line mode hides. Both adds only
					// whitespace, yet that makes commonProp non-empty, which enables the
					// grid-level fallbacks below. NotSet leaves it empty.
					switch (band.GridLinesResolved)
					{
						case UltraGridLines.None: 
							commonProp.Append(" border-left-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n ");
							commonProp.Append("border-top-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n ");
							commonProp.Append("border-right-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n ");
							commonProp.Append("border-bottom-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n");
							break;

						case UltraGridLines.Horizontal:

							commonProp.Append(" border-left-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n ");
							commonProp.Append("border-right-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n");
							break;

						case UltraGridLines.Vertical:

							commonProp.Append(" border-top-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n ");
							commonProp.Append("border-bottom-width:0px;");
							commonProp.Append(grid.CompactRendering ? "" : "\n");
							break;

						case UltraGridLines.Both:
							commonProp.Append(grid.CompactRendering ? " " : "\n");
							break;
					}
				}

				// Render row style
				if (barIndex == 0)
					RenderItemCSSClass();
				// The grid-level item class is written once, during the first band.
				if (band.HasRowStyle)
				{
					RenderCSSClass(band.RowStyleMerged, bend + DASH + itemClassStr, commonProp.ToString(), band.OptSelectRow?"TR.{0} TD":null);
				}
				else if (!grid.RowStyleMerged.IsEmpty(true) && commonProp.Length > 0)
				{
					RenderCSSClass(grid.RowStyleMerged, bend + DASH + itemClassStr, commonProp.ToString(), grid.OptSelectRow?"TR.{0} TD":null);
				}

				// Render alternate row style
				if (barIndex == 0)
					RenderAlternativeItemCSSClass();
				if (band.HasRowAlternateStyle)
				{
					RenderCSSClass(band.RowAlternateStyleMerged, bend + DASH + altItemClassStr, commonProp.ToString(), band.OptSelectRow?"TR.{0} TD":null);
				}
				else if (grid.HasRowAlternateStyleDefault && commonProp.Length > 0)
				{
					RenderCSSClass(grid.RowAlternateStyleMerged, bend + DASH + altItemClassStr, commonProp.ToString(), grid.OptSelectRow?"TR.{0} TD":null);
				}

				// Render selected row style
				if (barIndex == 0)
					RenderSelectedItemCSSClass();

				if (grid.HasRowAlternateStyleDefault || grid.HasRowStyleDefault)
				{
					String rnString = band.HasRowStyle ? grid.Name + DASH + bend + DASH + itemClassStr : grid.Name + DASH + itemClassStr;
					String raString = band.HasRowAlternateStyle ? grid.Name + DASH + bend + DASH + altItemClassStr : grid.Name + DASH + altItemClassStr;
					String sString = band.HasSelectedRowStyle ? grid.Name + DASH + bend + DASH + selectedItemClassStr : grid.Name + DASH + selectedItemClassStr;
					// Each part of the selector uses the band-prefixed class when the band has
					// that style, else the grid-level class. The resulting class name has no band
					// prefix.
					RenderCSSClass(band.RowSelectorStyleMerged, rowLabelClassStr, "text-align:center;", (!band.OptSelectRow?null:"TR." + rnString + " TD.{0}, TR." + raString + " TD.{0}, TR."+sString+" TD.{0}, .{0}"));
				}

				if (band.HasRowSelectorStyle || band.HasHeaderStyle)
				{
					String rnString = band.HasRowStyle ? grid.Name + DASH + bend + DASH + itemClassStr : grid.Name + DASH + itemClassStr;
					String raString = band.HasRowAlternateStyle ? grid.Name + DASH + bend + DASH + altItemClassStr : grid.Name + DASH + altItemClassStr;
					String sString = band.HasSelectedRowStyle ? grid.Name + DASH + bend + DASH + selectedItemClassStr : grid.Name + DASH + selectedItemClassStr;

					// Render row selector style
					RenderCSSClass(band.RowSelectorStyleMerged, bend + DASH + rowLabelClassStr, "text-align:center;", (!band.OptSelectRow?null:"TR." + rnString + " TD.{0}, TR." + raString + " TD.{0}, TR."+sString+" TD.{0}, .{0}"));
				}
				else if (band.RowSelectors == RowSelectors.Yes)
				{
					// No band-level selector class is written, so the grid-level one rendered
					// after the loop must cover this band.
					hasRowLabel = true;
				}

				// Render header style
				if (band.HasHeaderStyle)
				{
					RenderCSSClass(band.HeaderStyleMerged, bend + DASH + headerClassStr);
				}
				else if (band.ColHeadersVisible != ShowMarginInfo.No)
					hasHeader = true;

				// Render footer style
				if (band.HasFooterStyle || band.HasHeaderStyle)
				{
					RenderCSSClass(band.FooterStyleMerged, bend + DASH + footerClassStr);
				}
				else if (band.ColFootersVisible == ShowMarginInfo.Yes)
					hasFooter = true;

				// Render cell style
				if (band.HasEditCellStyle)
				{
					RenderCSSClass(band.EditCellStyleMerged, bend + DASH + editCellClassStr);
				}
				else if (band.AllowUpdate == AllowUpdate.Yes)
					hasCell = true;

				// Render selected row style
				if (band.HasSelectedRowStyle)
				{
					RenderCSSClass(band.SelectedRowStyle, bend + DASH + selectedItemClassStr);
				}

				// Render selected header style
				if (band.HasSelectedHeaderStyle)
				{
					RenderCSSClass(band.SelectedHeaderStyle, bend+ DASH + selectedHeaderClassStr);
				}

				// Render expansion area style
				if (barIndex == 0)
					RenderExpAreaCSSClass();
				RenderExpAreaBandCSSClass(band);

				// The GroupByRow styles are not inherited. 
				// We need to render the same styles below for the Outlook band.
				if (barIndex == 0 && grid.ViewType == ViewType.OutlookGroupBy)
				{
					RenderCSSClass(grid.GroupByRowStyleMerged, groupByRowClassStr);
					RenderCSSClass(grid.GroupByBox.BandLabelStyleMerged, groupByBoxBandLabelClassStr);
					RenderCSSClass(grid.SelectedGroupByRowStyleMerged, selectedGroupByRowClassStr);
				}

				if (grid.ViewType == ViewType.OutlookGroupBy)
				{
					if (band.HasGroupByRowStyle)
					{
						RenderCSSClass(band.GroupByRowStyleMerged, bend + DASH + groupByRowClassStr);
					}

					if (band.HasSelectedGroupByRowStyle)
					{
						RenderCSSClass(band.SelectedGroupByRowStyle, bend + DASH + selectedGroupByRowClassStr);
					}
				}

				// Render column styles
				bool hasFixedHeader = false;
				int index; 
				int cnt;
				for (index=0, cnt = band.Columns.Count; index < cnt; index++)
				{
					UltraGridColumn col = band.Columns[index];
					String colIndex = index.ToString();

					// Set before any class is rendered, on the column's own header style.
					if (col.HasHeaderStyle)
						col.HeaderStyle.renderNoBold = true;

					if (col.AllowUpdate == AllowUpdate.Yes) hasCell = true;

					// A value list gets a class only when it has a style and at least one item.
					if (col.HasValueList && col.ValueList.HasStyle && col.ValueList.ValueListItems.Count > 0)
						RenderCSSClass(col.ValueList.Style, valueListClassStr + DASH + bend + DASH + colIndex);

					if (col.HasCellButtonStyle && col.Type == ColumnType.Button)
						RenderCSSClass(col.CellButtonStyle, bend + DASH+ colIndex + DASH + cellButtonClassStr);
					
					if (col.HasSelectedCellStyle)
						RenderCSSClass(col.SelectedCellStyle, bend + DASH+ colIndex+ DASH + selectedColumnItemClassStr);

					if (col.HasSelectedHeaderStyle)
						RenderCSSClass(col.SelectedHeaderStyle, bend+ DASH + colIndex+ DASH + selectedColumnHeaderClassStr);

					// Error classes are written only when the grid has a calc reference; a footer
					// also needs its own calc reference and an active formula.
					if (hasCalcReference)
					{
						if (col.HasFormulaErrorStyle && col.FormulaHolder.HasActiveFormula)
						{
							RenderCSSClass(col.FormulaErrorStyleMerged, bend+ DASH + colIndex + DASH + calcErrorClassStr);
						}

						if (col.HasFooter)
						{
							ColumnFooter footer = col.Footer;
							if (footer.HasFormulaErrorStyle && footer.HasCalcReference && footer.FormulaHolder.HasActiveFormula)
							{
								RenderCSSClass(footer.FormulaErrorStyleMerged, bend+ DASH + colIndex + DASH + footerErrorClassStr);
							}
						}
					}

					// Check if there are fixed columns in this band
					hasFixedHeader |= col.Header.IsFixed;

				}

				// A single fixed column in the band is enough to write its fixed cell, header and
				// footer classes.
				if (hasFixedHeader)
				{
					// The row-based selector here depends on the grid's OptSelectRow, not the
					// band's.
					if (grid.Bands[barIndex].HasFixedCellStyle)
						RenderCSSClass(grid.Bands[barIndex].FixedCellStyleMerged, barIndex.ToString() + DASH + fixedCellClassStr, commonProp.ToString(), (!grid.OptSelectRow?null:"TR." + grid.Name + DASH + barIndex.ToString() + DASH + itemClassStr + " TD.{0}, TR." + grid.Name + DASH + barIndex.ToString() + DASH + altItemClassStr + " TD.{0}, TR." + grid.Name + DASH + barIndex.ToString() + DASH + selectedItemClassStr + " TD.{0}, .{0}"));
					else if (grid.HasFixedCellStyleDefault && commonProp.Length > 0)
						RenderCSSClass(grid.FixedCellStyleMerged, barIndex.ToString() + DASH + fixedCellClassStr, commonProp.ToString(), (!grid.OptSelectRow?null:"TR." + grid.Name + DASH + barIndex.ToString() + DASH + itemClassStr + " TD.{0}, TR." + grid.Name + DASH + barIndex.ToString() + DASH + altItemClassStr + " TD.{0}, TR." + grid.Name + DASH + barIndex.ToString() + DASH + selectedItemClassStr + " TD.{0}, .{0}"));

					if (grid.Bands[barIndex].HasFixedHeaderStyle)
						RenderCSSClass(grid.Bands[barIndex].FixedHeaderStyleMerged, barIndex.ToString()+ DASH + fixedHeaderClassStr, commonProp.ToString());
					else if (grid.HasFixedHeaderStyleDefault && commonProp.Length > 0)
						RenderCSSClass(grid.FixedHeaderStyleMerged, barIndex.ToString()+ DASH + fixedHeaderClassStr, commonProp.ToString());

					if (grid.Bands[barIndex].HasFixedFooterStyle)
						RenderCSSClass(grid.Bands[barIndex].FixedFooterStyleMerged, barIndex.ToString() + DASH + fixedFooterClassStr, commonProp.ToString());
					else if (grid.HasFixedFooterStyleDefault && commonProp.Length > 0)
						RenderCSSClass(grid.FixedFooterStyleMerged, barIndex.ToString() + DASH + fixedFooterClassStr, commonProp.ToString());
				}

				// Accumulated across bands so the grid-level fixed classes after the loop are
				// written once, only if some band has a fixed column.
				hasFixedCellStyle |= hasFixedHeader;
			}

			if (hasFixedCellStyle)
			{
				if (grid.HasFixedCellStyleDefault)
					RenderCSSClass(grid.FixedCellStyleMerged, fixedCellClassStr, string.Empty, (!grid.OptSelectRow?null:"TR." + grid.Name + DASH + itemClassStr + " TD.{0}, TR." + grid.Name + DASH + altItemClassStr + " TD.{0}, TR." + grid.Name + DASH + selectedItemClassStr + " TD.{0}, .{0}"));

				if (grid.HasFixedHeaderStyleDefault)
					RenderCSSClass(grid.FixedHeaderStyleMerged, fixedHeaderClassStr);

				if (grid.HasFixedFooterStyleDefault)
					RenderCSSClass(grid.FixedFooterStyleMerged, fixedFooterClassStr);
			}

			if (hasCell)
			{
				if (grid.HasEditCellStyleDefault)
					RenderCSSClass(grid.EditCellStyleDefault, editCellClassStr);
			}

			if( hasRowLabel)
			{
				RenderCSSClass(grid.RowSelectorStyleMerged, rowLabelClassStr, "text-align:center;padding:0px;margin:0px;" , (!grid.OptSelectRow? null:"TR." + grid.Name + DASH + itemClassStr + " TD.{0}, TR." + grid.Name + DASH + altItemClassStr + " TD.{0}, TR." + grid.Name + DASH + selectedItemClassStr + " TD.{0}, .{0}"));
			}

			if (hasHeader)
			{
				RenderCSSClass(grid.HeaderStyleMerged, headerClassStr);
				RenderCSSClass(grid.SelectedHeaderStyleMerged, selectedHeaderClassStr);
			}

			if (hasFooter)
			{
				RenderCSSClass(grid.FooterStyleMerged, footerClassStr);
			}

			// Per side, a style, width or color set in BorderDetails wins over the general border
			// value; only the top and bottom edges are written.
			if (grid.ActivationObject.AllowActivation && grid.OptSelectRow)
			{
				siwl( "TR." + this.grid.Name + DASH + "ao TD");
				siwl("{");
				if (grid.ActivationObject.HasBorderDetails && grid.ActivationObject.BorderDetails.StyleTop != BorderStyle.NotSet)
					siwl("border-top-style:" + grid.ActivationObject.BorderDetails.StyleTop.ToString() + ";");
				else if (grid.ActivationObject.BorderStyle != BorderStyle.NotSet)
					siwl("border-top-style:" + grid.ActivationObject.BorderStyle.ToString() + ";");
				if (grid.ActivationObject.HasBorderDetails && grid.ActivationObject.BorderDetails.StyleBottom != BorderStyle.NotSet)
					siwl("border-bottom-style:" + grid.ActivationObject.BorderDetails.StyleBottom.ToString() + ";");
				else if (grid.ActivationObject.BorderStyle != BorderStyle.NotSet)
					siwl("border-bottom-style:" + grid.ActivationObject.BorderStyle.ToString() + ";");

				if (grid.ActivationObject.HasBorderDetails && grid.ActivationObject.BorderDetails.WidthTop != Unit.Empty)
					siwl("border-top-width:" + grid.ActivationObject.BorderDetails.WidthTop.ToString() + ";");
				else if (grid.ActivationObject.BorderWidth != Unit.Empty)
					siwl("border-top-width:" + grid.ActivationObject.BorderWidth.ToString() + ";");
				if (grid.ActivationObject.HasBorderDetails && grid.ActivationObject.BorderDetails.WidthBottom != Unit.Empty)
					siwl("border-bottom-width:" + grid.ActivationObject.BorderDetails.WidthBottom.ToString() + ";");
				else if (grid.ActivationObject.BorderWidth != Unit.Empty)
					siwl("border-bottom-width:" + grid.ActivationObject.BorderWidth.ToString() + ";");
  								
				if (grid.ActivationObject.HasBorderDetails && !grid.ActivationObject.BorderDetails.ColorTop.IsEmpty)
					siwl("border-top-color:" + writeColor(grid.ActivationObject.BorderDetails.ColorTop) + ";");
				else if (!grid.ActivationObject.BorderColor.IsEmpty)
					siwl("border-top-color:" + writeColor(grid.ActivationObject.BorderColor) + ";");
				if (grid.ActivationObject.HasBorderDetails && !grid.ActivationObject.BorderDetails.ColorBottom.IsEmpty)
					siwl("border-bottom-color:" + writeColor(grid.ActivationObject.BorderDetails.ColorBottom) + ";");
				else if (!grid.ActivationObject.BorderColor.IsEmpty)
					siwl("border-bottom-color:" + writeColor(grid.ActivationObject.BorderColor) + ";");
				siwl("}");
			}

			// Set the padding, margin, and border to 0. Otherwise you can get 
			// outlines on Netscape because NE doesn't compute the cell heights 
			// right when there are border and padding on it. Setting the padding
			// to 0 is really not needed.
			//
			if ( grid.UseFixedHeaders && grid.OptSelectRow )
			{
				// The "no" cell class inside normal, alternate and selected rows, used with fixed
				// headers and row-based selection.
				siwl("TR." + grid.Name + DASH + itemClassStr + " TD." + grid.Name + DASH + "no, TR." + this.grid.Name + DASH + altItemClassStr + " TD." + grid.Name + DASH + "no, TR." + this.grid.Name + DASH + selectedItemClassStr + " TD." + grid.Name + DASH + "no");
				siwl( "{" );
				siwl( "border-width:0px;" );
				siwl( "padding:0px;" );
				siwl( "margin:0px;" );

				// Set the vertical alignment to top. Also added background-color:transparent so 
				// this class doesn't override the background color of the <td> w/ the locked rows
				// 
				siwl( "vertical-align:top;" );
				siwl( "background-color:transparent;" );

				// IE 7 doesn't like width="100%" on the table element.
				if ( grid.Grid.DocumentType != Infragistics.WebUI.UltraWebGrid.RenderDtdType.Xhtml10Transitional )
					siwl("width:100%;");

				siwl( "}" );
			}

			wl();

			// End the style tag
			iwl("-->");
			iwl("</style>");
		}

		private void RenderRowCellCSSClasses(RowsCollection rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				String rowLevel = rows[i].GetRowLevel();
				// Drops the first character of the level string, which therefore must not be
				// empty; the rest prefixes the row's selector class.
				rowLevel = rowLevel.Substring(1, rowLevel.Length-1);

				// Render row selector style
				if (rows[i].HasRowSelectorStyle && rows.Band.RowSelectorsResolved == RowSelectors.Yes)
					RenderCSSClass(rows[i].RowSelectorStyleMerged, rowLevel + DASH+ rowLabelClassStr, "text-align:center;");

				if (rows[i].HasChildRows)
				{
					// Recurses depth-first into child rows, so every nested row's selector class
					// is written.
					RenderRowCellCSSClasses(rows[i].Rows);
				}
			}
		}

		internal override void RenderCSSClass(GridItemStyle style, string name)
		{
			RenderCSSClass(style, name, string.Empty, null);
		}

		internal void RenderCSSClass(GridItemStyle style, string name, string addString)
		{
			RenderCSSClass(style, name, addString, null);
		}
	
		protected void RenderCSSClass(GridItemStyle style, string name, string addString, string frmt)
		{
			// An empty style produces no rule at all, even when addString carries border or
			// alignment declarations, so a band's grid-line border rules are dropped if its merged
			// style is empty.
			if (style.IsEmpty(true)) return;
			// With a format, {0} receives the full class name (grid name, DASH, name), so "TR.{0}
			// TD" styles the cells of rows carrying that class; without one, a plain class
			// selector is written.
			if ( frmt!=null && frmt.Length>0 )
				swl(String.Format(frmt, grid.Name + DASH+ name));
			else 
				swl("." + grid.Name + DASH + name);
			swl("{");

			// Compact rendering writes the declarations without newlines between them.
			w(writeStyles(style, this.UseCompactRendering()?"":newLine));

			if (addString != null && addString.Length > 0)
				w(addString);

			swl("}");
			
		}
		
		#endregion //CSS Rendering
	}
}
