/*
 * Writes the grid's CSS classes as one inline style block, and writes nothing on XmlHttp requests
 * or when the first band has no columns. RenderCSSClasses walks the bands, building border-width
 * overrides for each band from its grid-line setting and sending band, column and fixed-column
 * styles through the RenderCSSClass overloads, which all reach the four-argument form. Flags such
 * as hasHeader, hasCell, hasRowLabel and hasFooter start from the grid defaults and can only turn
 * true inside the loop. After the loop they decide which grid-wide classes are written.
 * RenderRowCellCSSClasses recurses through child rows to write per-row selector classes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Xml.Serialization;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid
	{
		#region CSS Rendering

		internal override void RenderCSSClasses()
		{
			// Asynchronous requests return before any markup is written, so no style block is
			// emitted for them.
			if (lo.Grid.IsXmlHttpRequest) return;

			BandsCollection bands = lo.Grid.Bands;
			UltraGridBand firstBand = bands[0];
			// No style block is written unless there is a band and the first band has at least one
			// column.
			if (bands.Count == 0 || firstBand.Columns == null || firstBand.Columns.Count == 0)
				return;

			wl(newLine);

			// Begin the style tag
			iwl("<style type=\"text/css\"><!--");

			// Style the AddNew box image and button.
			if (this.lo.HasAddNewBox && this.addNewIncl)
			{
				RenderCSSClass(this.lo.AddNewBox.ButtonStyleMerged, addNewBoxButtonClassStr);
			}

			RenderFilterOptionClass();

			// These flags are seeded from grid-level defaults; the band loop only ever sets them
			// to true, never back to false, and they gate the grid-wide classes written after the
			// loop.
			bool hasCell = lo.AllowUpdateDefault == AllowUpdate.Yes;
			bool hasHeader = lo.ColHeadersVisibleDefault != ShowMarginInfo.No;
			bool hasFooter = lo.ColFootersVisibleDefault == ShowMarginInfo.Yes;
			bool hasRowLabel = lo.RowSelectorsDefault != RowSelectors.No;
			bool hasFixedCellStyle = false;
			bool hasCalcReference = lo.HasCalcReference;

			int bandIndex = 0;
			// Flat view styles only band 0; other views style every band, so with three bands the
			// band-specific classes get the prefixes "0", "1" and "2".
			for (; bandIndex < ((lo.ViewType == ViewType.Flat)?1:lo.Bands.Count); bandIndex++)
			{
				UltraGridBand band = lo.Bands[bandIndex];
				String bandIndexStr = bandIndex.ToString();
				GridItemStyle rowStyle = band.RowStyleMerged;
				GridItemStyle rAltStyle = band.RowAlternateStyleMerged;
				GridItemStyle sStyle = band.SelectedRowStyleMerged;

				// commonProp collects the border-width overrides for this band and is appended to
				// its row, alternate row and fixed cell, header and footer classes.
				StringBuilder commonProp = new StringBuilder();

				// store the grid line style in each band's class selector
				// and get rid of borders if not necessary
				if (band.GridLinesResolved != UltraGridLines.NotSet)
				{
					// None zeroes all four borders, Horizontal zeroes left and right, Vertical
					// zeroes top and bottom. Both adds only whitespace, which still makes
					// commonProp non-empty. With NotSet commonProp stays empty, so the grid-level
					// fallback branches below are skipped.
					switch (band.GridLinesResolved)
					{
						case UltraGridLines.None: 
							commonProp.Append(" border-left-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n ");
							commonProp.Append("border-top-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n ");
							commonProp.Append("border-right-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n ");
							commonProp.Append("border-bottom-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n");
							break;

						case UltraGridLines.Horizontal:

							commonProp.Append(" border-left-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n ");
							commonProp.Append("border-right-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n");
							break;

						case UltraGridLines.Vertical:

							commonProp.Append(" border-top-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n ");
							commonProp.Append("border-bottom-width:0px;");
							commonProp.Append(lo.CompactRendering ? "" : "\n");
							break;

						case UltraGridLines.Both:
							commonProp.Append(lo.CompactRendering ? " " : "\n");
							break;
					}
				}

				// Render row style
				if (bandIndex == 0)
					RenderItemCSSClass();
				if (band.HasRowStyle)
				{
					// With row selection optimized, the format "TR.{0} TD" applies the style to
					// the cells of rows carrying the class rather than to the class itself.
					RenderCSSClass(band.RowStyleMerged, bandIndexStr + DASH + itemClassStr, commonProp.ToString(), band.OptSelectRow?"TR.{0} TD":null);
				}
				else if (!lo.RowStyleMerged.IsEmpty(true) && commonProp.Length > 0)
				{
					// Without its own row style, the band still gets a class copied from the grid
					// row style, but only when there are border overrides to carry.
					RenderCSSClass(lo.RowStyleMerged, bandIndexStr + DASH + itemClassStr, commonProp.ToString(), lo.OptSelectRow?"TR.{0} TD":null);
				}

				// Render alternate row style
				if (bandIndex == 0)
					RenderAlternativeItemCSSClass();
				if (band.HasRowAlternateStyle)
				{
					RenderCSSClass(band.RowAlternateStyleMerged, bandIndexStr + DASH + altItemClassStr, commonProp.ToString(), band.OptSelectRow?"TR.{0} TD":null);
				}
				else if (lo.HasRowAlternateStyleDefault && commonProp.Length > 0)
				{
					RenderCSSClass(lo.RowAlternateStyleMerged, bandIndexStr + DASH + altItemClassStr, commonProp.ToString(), lo.OptSelectRow?"TR.{0} TD":null);
				}

				// Render selected row style
				if (bandIndex == 0)
					RenderSelectedItemCSSClass();

				// The row-selector rule is scoped to the cells of this band's normal, alternate
				// and selected row classes. A band-specific name is used where the band has its
				// own style; otherwise the grid-level name is used.
				if (lo.HasRowAlternateStyleDefault || lo.HasRowStyleDefault)
				{
					String rnString = band.HasRowStyle ? lo.Name + DASH + bandIndexStr + DASH + itemClassStr : lo.Name + DASH + itemClassStr;
					String raString = band.HasRowAlternateStyle ? lo.Name + DASH + bandIndexStr + DASH + altItemClassStr : lo.Name + DASH + altItemClassStr;
					String sString = band.HasSelectedRowStyle ? lo.Name + DASH + bandIndexStr + DASH + selectedItemClassStr : lo.Name + DASH + selectedItemClassStr;
					RenderCSSClass(band.RowSelectorStyleMerged, rowLabelClassStr, "text-align:center;", (!band.OptSelectRow?null:"TR." + rnString + " TD.{0}, TR." + raString + " TD.{0}, TR."+sString+" TD.{0}, .{0}"));
				}

				if (band.HasRowSelectorStyle || band.HasHeaderStyle)
				{
					String rnString = band.HasRowStyle ? lo.Name + DASH + bandIndexStr + DASH + itemClassStr : lo.Name + DASH + itemClassStr;
					String raString = band.HasRowAlternateStyle ? lo.Name + DASH + bandIndexStr + DASH + altItemClassStr : lo.Name + DASH + altItemClassStr;
					String sString = band.HasSelectedRowStyle ? lo.Name + DASH + bandIndexStr + DASH + selectedItemClassStr : lo.Name + DASH + selectedItemClassStr;

					// Render row selector style
					RenderCSSClass(band.RowSelectorStyleMerged, bandIndexStr + DASH + rowLabelClassStr, "text-align:center;", (!band.OptSelectRow?null:"TR." + rnString + " TD.{0}, TR." + raString + " TD.{0}, TR."+sString+" TD.{0}, .{0}"));
				}
				else if (band.RowSelectors == RowSelectors.Yes)
				{
					// No band-specific selector class was written, so the grid default
					// row-selector class must be emitted after the loop.
					hasRowLabel = true;
				}

				// Render header style
				if (band.HasHeaderStyle)
				{
					// The header, footer and edit-cell blocks follow the same pattern: write a
					// band class if the band has its own style, otherwise mark the grid default as
					// needed.
					RenderCSSClass(band.HeaderStyleMerged, bandIndexStr + DASH + headerClassStr);
				}
				else if (band.ColHeadersVisible != ShowMarginInfo.No)
					hasHeader = true;

				// Render footer style
				if (band.HasFooterStyle || band.HasHeaderStyle)
				{
					// The footer class is written whenever the band has either a footer or a
					// header style of its own.
					RenderCSSClass(band.FooterStyleMerged, bandIndexStr + DASH + footerClassStr);
				}
				else if (band.ColFootersVisible == ShowMarginInfo.Yes)
					hasFooter = true;

				// Render cell style
				if (band.HasEditCellStyle)
				{
					RenderCSSClass(band.EditCellStyleMerged, bandIndexStr + DASH + editCellClassStr);
				}
				else if (band.AllowUpdate == AllowUpdate.Yes)
					hasCell = true;

				// Render selected row style
				if (band.HasSelectedRowStyle)
				{
					RenderCSSClass(band.SelectedRowStyle, bandIndexStr + DASH + selectedItemClassStr);
				}

				// Render selected header style
				if (band.HasSelectedHeaderStyle)
				{
					RenderCSSClass(band.SelectedHeaderStyle, bandIndexStr+ DASH + selectedHeaderClassStr);
				}

				// Render expansion area style
				if (bandIndex == 0)
					RenderExpAreaCSSClass();
				// The shared expansion-area class is written once at band 0; the band-specific one
				// is written for every band.
				RenderExpAreaBandCSSClass(band);

				// The GroupByRow styles are not inherited. 
				// We need to render the same styles below for the Outlook band.
				if (bandIndex == 0 && lo.ViewType == ViewType.OutlookGroupBy)
				{
					RenderCSSClass(lo.GroupByRowStyleMerged, groupByRowClassStr);
					RenderCSSClass(lo.GroupByBox.BandLabelStyleMerged, groupByBoxBandLabelClassStr);
					RenderCSSClass(lo.SelectedGroupByRowStyleMerged, selectedGroupByRowClassStr);
				}

				// Band-level group-by classes are written for every band in OutlookGroupBy view,
				// in addition to the grid-level ones written at band 0.
				if (lo.ViewType == ViewType.OutlookGroupBy)
				{
					if (band.HasGroupByRowStyle)
					{
						RenderCSSClass(band.GroupByRowStyleMerged, bandIndexStr + DASH + groupByRowClassStr);
					}

					if (band.HasSelectedGroupByRowStyle)
					{
						RenderCSSClass(band.SelectedGroupByRowStyle, bandIndexStr + DASH + selectedGroupByRowClassStr);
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

					// This sets a flag on the column's own header style object, so anything that
					// reads that style later sees it.
					if (col.HasHeaderStyle)
						col.HeaderStyle.renderNoBold = true;

					// One updatable column is enough to require the grid's default edit-cell
					// class.
					if (col.AllowUpdate == AllowUpdate.Yes) hasCell = true;

					// A value-list class is named by the band and column indexes joined with DASH.
					// It is written only when the list has a style and at least one item.
					if (col.HasValueList && col.ValueList.HasStyle && col.ValueList.ValueListItems.Count > 0)
						RenderCSSClass(col.ValueList.Style, valueListClassStr + DASH + bandIndexStr + DASH + colIndex);

					if (col.HasCellButtonStyle && col.Type == ColumnType.Button)
						RenderCSSClass(col.CellButtonStyle, bandIndexStr + DASH+ colIndex + DASH + cellButtonClassStr);
					
					if (col.HasSelectedCellStyle)
						RenderCSSClass(col.SelectedCellStyle, bandIndexStr + DASH+ colIndex+ DASH + selectedColumnItemClassStr);

					if (col.HasSelectedHeaderStyle)
						RenderCSSClass(col.SelectedHeaderStyle, bandIndexStr+ DASH + colIndex+ DASH + selectedColumnHeaderClassStr);

					// Formula error classes are considered only when the grid has a calc
					// reference, and each one only when its formula is active.
					if (hasCalcReference)
					{
						if (col.HasFormulaErrorStyle && col.FormulaHolder.HasActiveFormula)
						{
							RenderCSSClass(col.FormulaErrorStyleMerged, bandIndexStr+ DASH + colIndex + DASH + calcErrorClassStr);
						}

						if (col.HasFooter)
						{
							ColumnFooter footer = col.Footer;
							if (footer.HasFormulaErrorStyle && footer.HasCalcReference && footer.FormulaHolder.HasActiveFormula)
							{
								RenderCSSClass(footer.FormulaErrorStyleMerged, bandIndexStr+ DASH + colIndex + DASH + footerErrorClassStr);
							}
						}
					}

					// Check if there are fixed columns in this band
					hasFixedHeader |= col.Header.IsFixed;

				}

				// Fixed cell, header and footer classes follow the row-style pattern: the band
				// style wins, and the grid default is copied under the band name only when
				// commonProp is non-empty. Only the cell class gets the TR-scoped format.
				if (hasFixedHeader)
				{
					if (lo.Bands[bandIndex].HasFixedCellStyle)
						RenderCSSClass(lo.Bands[bandIndex].FixedCellStyleMerged, bandIndex.ToString() + DASH + fixedCellClassStr, commonProp.ToString(), (!lo.OptSelectRow?null:"TR." + lo.Name + DASH + bandIndex.ToString() + DASH + itemClassStr + " TD.{0}, TR." + lo.Name + DASH + bandIndex.ToString() + DASH + altItemClassStr + " TD.{0}, TR." + lo.Name + DASH + bandIndex.ToString() + DASH + selectedItemClassStr + " TD.{0}, .{0}"));
					else if (lo.HasFixedCellStyleDefault && commonProp.Length > 0)
						RenderCSSClass(lo.FixedCellStyleMerged, bandIndex.ToString() + DASH + fixedCellClassStr, commonProp.ToString(), (!lo.OptSelectRow?null:"TR." + lo.Name + DASH + bandIndex.ToString() + DASH + itemClassStr + " TD.{0}, TR." + lo.Name + DASH + bandIndex.ToString() + DASH + altItemClassStr + " TD.{0}, TR." + lo.Name + DASH + bandIndex.ToString() + DASH + selectedItemClassStr + " TD.{0}, .{0}"));

					if (lo.Bands[bandIndex].HasFixedHeaderStyle)
						RenderCSSClass(lo.Bands[bandIndex].FixedHeaderStyleMerged, bandIndex.ToString()+ DASH + fixedHeaderClassStr, commonProp.ToString());
					else if (lo.HasFixedHeaderStyleDefault && commonProp.Length > 0)
						RenderCSSClass(lo.FixedHeaderStyleMerged, bandIndex.ToString()+ DASH + fixedHeaderClassStr, commonProp.ToString());

					if (lo.Bands[bandIndex].HasFixedFooterStyle)
						RenderCSSClass(lo.Bands[bandIndex].FixedFooterStyleMerged, bandIndex.ToString() + DASH + fixedFooterClassStr, commonProp.ToString());
					else if (lo.HasFixedFooterStyleDefault && commonProp.Length > 0)
						RenderCSSClass(lo.FixedFooterStyleMerged, bandIndex.ToString() + DASH + fixedFooterClassStr, commonProp.ToString());
				}

				// This records whether any band had a fixed column, which gates the grid-level
				// fixed classes below.
				hasFixedCellStyle |= hasFixedHeader;
			}

			// The grid-level fixed classes get no border overrides because they are not tied to a
			// band.
			if (hasFixedCellStyle)
			{
				if (lo.HasFixedCellStyleDefault)
					RenderCSSClass(lo.FixedCellStyleMerged, fixedCellClassStr, string.Empty, (!lo.OptSelectRow?null:"TR." + lo.Name + DASH + itemClassStr + " TD.{0}, TR." + lo.Name + DASH + altItemClassStr + " TD.{0}, TR." + lo.Name + DASH + selectedItemClassStr + " TD.{0}, .{0}"));

				if (lo.HasFixedHeaderStyleDefault)
					RenderCSSClass(lo.FixedHeaderStyleMerged, fixedHeaderClassStr);

				if (lo.HasFixedFooterStyleDefault)
					RenderCSSClass(lo.FixedFooterStyleMerged, fixedFooterClassStr);
			}

			if (hasCell)
			{
				if (lo.HasEditCellStyleDefault)
					RenderCSSClass(lo.EditCellStyleDefault, editCellClassStr);
			}

			if( hasRowLabel)
			{
				// The default row-selector class also zeroes padding and margin and is scoped to
				// the grid-level row classes when row selection is optimized.
				RenderCSSClass(lo.RowSelectorStyleMerged, rowLabelClassStr, "text-align:center;padding:0px;margin:0px;" , (!lo.OptSelectRow? null:"TR." + lo.Name + DASH + itemClassStr + " TD.{0}, TR." + lo.Name + DASH + altItemClassStr + " TD.{0}, TR." + lo.Name + DASH + selectedItemClassStr + " TD.{0}, .{0}"));
			}

			if (hasHeader)
			{
				RenderCSSClass(lo.HeaderStyleMerged, headerClassStr);
				RenderCSSClass(lo.SelectedHeaderStyleMerged, selectedHeaderClassStr);
			}

			if (hasFooter)
			{
				RenderCSSClass(lo.FooterStyleMerged, footerClassStr);
			}

			// The activation rule targets cells of rows with the "ao" class. For each of top and
			// bottom style, width and color, the per-side border detail wins over the general
			// value. A property is omitted when neither is set, and left and right are never
			// written.
			if (lo.ActivationObject.AllowActivation && lo.OptSelectRow)
			{
				siwl( "TR." + this.lo.Name + DASH + "ao TD");
				siwl("{");
				if (lo.ActivationObject.HasBorderDetails && lo.ActivationObject.BorderDetails.StyleTop != BorderStyle.NotSet)
					siwl("border-top-style:" + lo.ActivationObject.BorderDetails.StyleTop.ToString() + ";");
				else if (lo.ActivationObject.BorderStyle != BorderStyle.NotSet)
					siwl("border-top-style:" + lo.ActivationObject.BorderStyle.ToString() + ";");
				if (lo.ActivationObject.HasBorderDetails && lo.ActivationObject.BorderDetails.StyleBottom != BorderStyle.NotSet)
					siwl("border-bottom-style:" + lo.ActivationObject.BorderDetails.StyleBottom.ToString() + ";");
				else if (lo.ActivationObject.BorderStyle != BorderStyle.NotSet)
					siwl("border-bottom-style:" + lo.ActivationObject.BorderStyle.ToString() + ";");

				if (lo.ActivationObject.HasBorderDetails && lo.ActivationObject.BorderDetails.WidthTop != Unit.Empty)
					siwl("border-top-width:" + lo.ActivationObject.BorderDetails.WidthTop.ToString() + ";");
				else if (lo.ActivationObject.BorderWidth != Unit.Empty)
					siwl("border-top-width:" + lo.ActivationObject.BorderWidth.ToString() + ";");
				if (lo.ActivationObject.HasBorderDetails && lo.ActivationObject.BorderDetails.WidthBottom != Unit.Empty)
					siwl("border-bottom-width:" + lo.ActivationObject.BorderDetails.WidthBottom.ToString() + ";");
				else if (lo.ActivationObject.BorderWidth != Unit.Empty)
					siwl("border-bottom-width:" + lo.ActivationObject.BorderWidth.ToString() + ";");
  								
				if (lo.ActivationObject.HasBorderDetails && !lo.ActivationObject.BorderDetails.ColorTop.IsEmpty)
					siwl("border-top-color:" + writeColor(lo.ActivationObject.BorderDetails.ColorTop) + ";");
				else if (!lo.ActivationObject.BorderColor.IsEmpty)
					siwl("border-top-color:" + writeColor(lo.ActivationObject.BorderColor) + ";");
				if (lo.ActivationObject.HasBorderDetails && !lo.ActivationObject.BorderDetails.ColorBottom.IsEmpty)
					siwl("border-bottom-color:" + writeColor(lo.ActivationObject.BorderDetails.ColorBottom) + ";");
				else if (!lo.ActivationObject.BorderColor.IsEmpty)
					siwl("border-bottom-color:" + writeColor(lo.ActivationObject.BorderColor) + ";");
				siwl("}");
			}

			// Set the padding, margin, and border to 0. Otherwise you can get 
			// outlines on Netscape because NE doesn't compute the cell heights 
			// right when there are border and padding on it. Setting the padding
			// to 0 is really not needed.
			//
			if ( lo.UseFixedHeaders && lo.OptSelectRow )
			{
				// This rule targets cells with the "no" class inside normal, alternate and
				// selected rows and removes their borders, padding and margin.
				siwl("TR." + lo.Name + DASH + itemClassStr + " TD." + lo.Name + DASH + "no, TR." + this.lo.Name + DASH + altItemClassStr + " TD." + lo.Name + DASH + "no, TR." + this.lo.Name + DASH + selectedItemClassStr + " TD." + lo.Name + DASH + "no");
				siwl( "{" );
				siwl( "border-width:0px;" );
				siwl( "padding:0px;" );
				siwl( "margin:0px;" );

				// Set the vertical alignment to top. Also added background-color:transparent so 
				// this class doesn't override the background color of the <td> w/ the locked rows
				// 
				siwl( "vertical-align:top;" );
				// A transparent background keeps this rule from overriding the cell's own
				// background color.
				siwl( "background-color:transparent;" );

				// IE 7 doesn't like width="100%" on the table element.
				if ( lo.Grid.DocumentType != Infragistics.WebUI.UltraWebGrid.RenderDtdType.Xhtml10Transitional )
					siwl("width:100%;");

				siwl( "}" );
			}

			// The closing marker and tag must match the opening written before the first class, or
			// the rest of the page would sit inside the comment.
			wl();

			// End the style tag
			iwl("-->");
			iwl("</style>");
		}

		/// <summary>
		/// Recurses depth first through rows and their child rows. Each row level, minus its first
		/// character, becomes the class prefix, so the level string must not be empty.
		/// </summary>
		private void RenderRowCellCSSClasses(RowsCollection rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				String rowLevel = rows[i].GetRowLevel();
				rowLevel = rowLevel.Substring(1, rowLevel.Length-1);

				// Render row selector style
				if (rows[i].HasRowSelectorStyle && rows.Band.RowSelectorsResolved == RowSelectors.Yes)
					RenderCSSClass(rows[i].RowSelectorStyleMerged, rowLevel + DASH+ rowLabelClassStr, "text-align:center;");

				if (rows[i].HasChildRows)
				{
					// Child rows are handled before moving to the next sibling, so classes come
					// out in document order of the rows.
					RenderRowCellCSSClasses(rows[i].Rows);
				}
			}
		}

		/// <summary>
		/// This overload and the next pass an empty or given add-string and no format to the
		/// four-argument form.
		/// </summary>
		internal override void RenderCSSClass(GridItemStyle style, string name)
		{
			RenderCSSClass(style, name, string.Empty, null);
		}

		internal void RenderCSSClass(GridItemStyle style, string name, string addString)
		{
			RenderCSSClass(style, name, addString, null);
		}
	
		/// <summary>
		/// Writes nothing at all, not even the selector, when the style is empty. The selector is
		/// the format with {0} set to Name, DASH and name, or else "." plus that same text. The
		/// style text and then addString are written inside one brace pair.
		/// </summary>
		protected void RenderCSSClass(GridItemStyle style, string name, string addString, string frmt)
		{
			if (style.IsEmpty(true)) return;
			if ( frmt!=null && frmt.Length>0 )
				swl(String.Format(frmt, lo.Name + DASH+ name));
			else 
				swl("." + lo.Name + DASH + name);
			swl("{");

			// Compact rendering writes the style properties with no newlines between them.
			w(writeStyles(style, this.UseCompactRendering()?"":newLine));

			if (addString != null && addString.Length > 0)
				w(addString);

			swl("}");
			
		}
		
		#endregion //CSS Rendering
	}
}
