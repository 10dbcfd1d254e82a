/*
 * Builds the stylesheet rules and HTML markup for a web grid: CSS rules for filter drop-downs,
 * plain, alternate and selected rows, and row-expansion cells, plus the add-new box with one
 * button per band. The CSS methods follow one pattern: return early when the relevant style is
 * unset, build a selector from lo.Name and a class suffix, write the style body through
 * writeStyles, then append zero border widths according to GridLinesDefault. Output goes through
 * the w/swl/siw/siwl helpers, and indent/outdent must be called in pairs to keep nesting.
 * ResolveStyle picks a cell or header style through a fixed order of precedence, and
 * ResolveStyleString turns the resolved class and inline text into attribute markup.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;

namespace Infragistics.WebUI.UltraWebGrid
{
    internal partial class RenderDHTMLGrid
    {
		/// <summary>
		/// Compact mode needs both the CompactRendering flag and a browser target of IE6, IE5 or
		/// Auto. With any other target, style bodies keep their newline separators even when the
		/// flag is set.
		/// </summary>
		private bool UseCompactRendering()
		{
			return (lo.CompactRendering && (lo.Browser == BrowserTarget.IE6 || (lo.Browser == BrowserTarget.Auto || lo.Browser == BrowserTarget.IE5)));
		}
        
		/// <summary>
		/// Writes up to two independent rules, each only when its style has been set. For a grid
		/// named G1 the selector is ".G1-" followed by the class suffix.
		/// </summary>
		protected void RenderFilterOptionClass()
		{
			if (lo.FilterOptionsDefault.HasFilterDropDownStyle) 
			{
			
				string selector = ".{0}-{1}";
				swl(string.Format(selector, lo.Name, filterDropDownClassString));
			
				swl("{");
				// In compact mode an empty separator is passed, so the properties run together on
				// one line.
				w(writeStyles(lo.FilterOptionsDefault.FilterDropDownStyle, UseCompactRendering() ? "" : newLine));
				swl("}");
			}
			if (lo.FilterOptionsDefault.HasFilterHighlightRowStyle) {
				string selector = ".{0}-{1}";
				swl(string.Format(selector, lo.Name, filterHighlightRowClassString));
			
				swl("{");
				w(writeStyles(lo.FilterOptionsDefault.FilterHighlightRowStyle, UseCompactRendering() ? "" : newLine));
				swl("}");
			}
		}

        protected void RenderItemCSSClass()
        {

			// An empty merged row style skips the whole rule, including the grid-line border
			// overrides below.
			if(lo.RowStyleMerged.IsEmpty(true))
				return;
			string stExtraStyle = "";
			// Both leaves borders alone. None zeroes all four widths, Horizontal zeroes left and
			// right so only horizontal lines remain, and Vertical zeroes top and bottom.
			if (lo.GridLinesDefault != UltraGridLines.Both)
			{
				switch(lo.GridLinesDefault) 
				{
					case UltraGridLines.None:
						stExtraStyle += " border-left-width:0px;" + (UseCompactRendering() ? "" : "\n ") + "border-top-width:0px;" + (UseCompactRendering() ? "" : "\n ") + "border-right-width:0px;" + (UseCompactRendering() ? "" : "\n ") + "border-bottom-width:0px;" + (UseCompactRendering() ? "" : "\n");
						break;
					case UltraGridLines.Horizontal:
						stExtraStyle += " border-left-width:0px;" + (UseCompactRendering() ? "" : "\n ") + "border-right-width:0px;" + (UseCompactRendering() ? "" : "\n");
						break;
					case UltraGridLines.Vertical:
						stExtraStyle += " border-top-width:0px;" + (UseCompactRendering() ? "" : "\n ") + "border-bottom-width:0px;" + (UseCompactRendering() ? "" : "\n");
						break;
				}
			}


			string selector = ".{0}-{1}";
			// When row selection is on for both the grid and the first band, the rule targets TD
			// elements inside rows that carry the class, for example "TR.G1-<item> TD", rather
			// than elements carrying the class directly.
			if(lo.OptSelectRow && lo.Bands[0].OptSelectRow)
				selector = "TR.{0}-{1} TD";


			swl(string.Format(selector, lo.Name, itemClassStr));
			swl("{");
			w(writeStyles(lo.RowStyleMerged, UseCompactRendering() ? "" : newLine));
			// The overrides follow the style body inside the same rule, so they win over any
			// border widths that writeStyles emitted.
			w(stExtraStyle);
			
			swl("}");
        }
        protected void RenderAlternativeItemCSSClass()
        {
			// Unlike the item rule, this checks a Has flag rather than emptiness of the merged
			// style.
			if(! lo.HasRowAlternateStyleDefault)
				return;

			bool bCompact = UseCompactRendering();
			
			// Builds the same border overrides as the item rule, using a StringBuilder.
			System.Text.StringBuilder stExtraStyle = new System.Text.StringBuilder();
			if (lo.GridLinesDefault != UltraGridLines.Both) 
			{
				switch (lo.GridLinesDefault) 
				{
					case UltraGridLines.None:
						stExtraStyle.Append(" border-left-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n ");
						stExtraStyle.Append("border-top-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n ");
						stExtraStyle.Append("border-right-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n ");
						stExtraStyle.Append("border-bottom-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n");
						break;
					case UltraGridLines.Horizontal:
						stExtraStyle.Append(" border-left-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n ");
						stExtraStyle.Append("border-right-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n");
						break;
					case UltraGridLines.Vertical:
                        stExtraStyle.Append(" border-top-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n ");
						stExtraStyle.Append("border-bottom-width:0px;");
						stExtraStyle.Append(bCompact ? "" : "\n");
						break;
				}
			}

			string selector = ".{0}-{1}";
			if(lo.OptSelectRow && lo.Bands[0].OptSelectRow)
				selector = "TR.{0}-{1} TD";


			swl(string.Format(selector, lo.Name, altItemClassStr));
			
            swl("{");
			w(writeStyles(lo.RowAlternateStyleMerged, bCompact ? "" : newLine));
			w(stExtraStyle.ToString());
			swl("}");
        }
        protected void RenderSelectedItemCSSClass()
        {
			// Emptiness is tested on SelectedRowStyleDefault, and that same style, not a merged
			// one, is written as the body.
			if(lo.SelectedRowStyleDefault.IsEmpty(true))
				return;

			bool bCompact = UseCompactRendering();

			string stExtraStyle = "";

			if (lo.GridLinesDefault != UltraGridLines.Both) 
			{
				switch (lo.GridLinesDefault) 
				{
					case UltraGridLines.None:
						stExtraStyle += " border-left-width:0px;" + (bCompact ? "" : "\n ") + "border-top-width:0px;" + (bCompact ? "" : "\n ") + "border-right-width:0px;" + (bCompact ? "" : "\n ") + "border-bottom-width:0px;" + (bCompact ? "" : "\n");
						break;
					case UltraGridLines.Horizontal:
						stExtraStyle += " border-left-width:0px;" + (bCompact ? "" : "\n ") + "border-right-width:0px;" + (bCompact ? "" : "\n");
						break;
					case UltraGridLines.Vertical:
						stExtraStyle += " border-top-width:0px;" + (bCompact ? "" : "\n ") + "border-bottom-width:0px;" + (bCompact ? "" : "\n");
						break;
				}
			}
			string selector = ".{0}-{1}";
			if(lo.OptSelectRow && lo.Bands[0].OptSelectRow)
				selector = "TR.{0}-{1} TD, .{0}-{1}";


			swl(string.Format(selector, lo.Name, selectedItemClassStr));
			swl("{");
			w(writeStyles(lo.SelectedRowStyleDefault, bCompact ? "" : newLine));
			w(stExtraStyle);
			swl("}");
        }

        protected void RenderExpAreaCSSClass()
        {
			
			if(lo.RowExpAreaStyleMerged.IsEmpty(true))
				return;
			// Expansion cells are styled only when there are at least two bands and the view is
			// not flat.
			if(lo.Bands.Count <2 || lo.ViewType == ViewType.Flat)
				return;

            
            string selector = ".{0}-{1}";
			// In row-select mode the expansion TD is matched inside item, alternate and selected
			// rows. Chaining the row class onto the TD selector makes the rule more specific than
			// the plain "TR.x TD" row rules, so it wins over them.
			if(lo.OptSelectRow && lo.Bands[0].OptSelectRow)
				selector = "TR.{0}-" + itemClassStr + " TD.{0}-{1}, TR.{0}-" + altItemClassStr + " TD.{0}-{1}, TR.{0}-" + selectedItemClassStr + " TD.{0}-{1}, .{0}-{1}";

			swl(string.Format(selector, lo.Name, expAreaClassStr));
			swl("{");
			w(writeStyles(lo.RowExpAreaStyleMerged, UseCompactRendering() ? "" : "\n"));
			// Row-select mode also strips borders and padding from the expansion cell and centres
			// its content.
			if(lo.OptSelectRow && lo.Bands[0].OptSelectRow)
			{
				w("border-width:0px;");
				if(! UseCompactRendering())
					wl();
				w("text-align:center;");
				if(! UseCompactRendering())
					wl();
				w("padding:0px;");
				if(! UseCompactRendering())
					wl();
				w("padding:0px;");
				if(! UseCompactRendering())
					wl();
			}
			swl("}");
        }


		/// <summary>
		/// Band-level form of the expansion rule, using three placeholders: grid name, band index
		/// and suffix. For band 2 of G1 the selector is ".G1-2-&lt;exp&gt;".
		/// </summary>
		protected void RenderExpAreaBandCSSClass(UltraGridBand band)
		{
			if(band.RowExpAreaStyleMerged.IsEmpty(true))
				return;
			if(lo.Bands.Count <2 || lo.ViewType == ViewType.Flat)
				return;

			
			string selector = ".{0}-{1}-{2}";
			// Returns unless the band itself defines an expansion-area or header style, even when
			// its merged expansion style is non-empty.
			if(! (band.HasRowExpAreaStyle || band.HasHeaderStyle) )
				return;
			if(band.OptSelectRow)
			{

				string stTrItem;
				string stTrAlt;
				string stTrSel;

				string stTrTemplate = "TR.{0}-{1}-";
				string stTrTemplateWoBand = "TR.{0}-";
				// The row prefix includes the band index only when the band defines its own style
				// of that row kind. For example, band 1 with its own row style gives
				// "TR.G1-1-<item> TD.G1-1-<exp>", and without one it gives "TR.G1-<item>
				// TD.G1-1-<exp>".
				if(band.HasRowStyle)
					stTrItem = stTrTemplate;
				else 
					stTrItem = stTrTemplateWoBand;

				if(band.HasRowAlternateStyle)
					stTrAlt = stTrTemplate;
				else 
					stTrAlt = stTrTemplateWoBand;

				if(band.HasSelectedRowStyle)
					stTrSel = stTrTemplate;
				else 
					stTrSel = stTrTemplateWoBand;
							
				// Every part shares the same placeholders, so the single string.Format below fills
				// in item, alternate, selected and bare selectors at once.
				selector = stTrItem + itemClassStr + " TD" + selector + ", " + stTrAlt + altItemClassStr + " TD" + selector + ", " + stTrSel + selectedItemClassStr + " TD" + selector + ", " + selector + "";
			}

			swl(string.Format(selector, lo.Name, band.Index.ToString(), expAreaClassStr));
			swl("{");
			w(writeStyles(band.RowExpAreaStyleMerged, UseCompactRendering() ? "" : "\n"));
			if(band.OptSelectRow)
			{
				w("border-width:0px;");
				if(! UseCompactRendering())
					wl();
				w("text-align:center;");
				if(! UseCompactRendering())
					wl();
				w("padding:0px;");
				if(! UseCompactRendering())
					wl();
				w("padding:0px;");
				if(! UseCompactRendering())
					wl();
			}
			swl("}");

		}


        /// <summary>
        /// Writes a table row whose cell, with id Name_addBox, holds an inner table. That table has
        /// a prompt cell and a cell containing the button table, laid out either as a staircase or
        /// as a single row.
        /// </summary>
        internal override void RenderAddNewBox()
		{

			siw("<tr");

			// Whenever the add-new box style sets a height, the row takes it. When it does not,
			// the row gets height:1% only if the frame has a fixed height, and no height style
			// otherwise.
			if(lo.FrameStyle.Height == Unit.Empty)
			{
				if(lo.AddNewBox.Style.Height != Unit.Empty)
				{
					w(" style='");
					writeStyle(
						lo.AddNewBox.StyleMerged, 
						"height"
						);
					w("'");
				}
			}
			else if(lo.AddNewBox.Style.Height != Unit.Empty)
			{
				w(" style='");
				writeStyle(
					lo.AddNewBox.StyleMerged, 
					"height"
					);
				w("'");
			}
			else 
			{
				w(" style='height:1%;'");
			}
			
			// The cell copies selected properties from the merged box style one at a time, each
			// call naming a single property.
			w("><td id=\"" + lo.Name + "_addBox\" align='left' style=\"overflow:auto;");
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"font"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"background"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-color"
				);
			
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-left-color"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-top-color"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-right-color"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-bottom-color"
				);
			

			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"color"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-style"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-width"
				);
			
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-left-width"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-top-width"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-right-width"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"border-bottom-width"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"margin"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"padding"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"cursor"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"background-image"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"text-align"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"vertical-align"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"text-overflow"
				);

			// A hidden box is still rendered, but with display:none, so the markup exists on the
			// page.
			if(lo.AddNewBox.Hidden)
				w("display:none;");

			writeStyle(
				lo.AddNewBox.StyleMerged, 
				""
				);
			
			w("width:100%;padding:5;\"");
			// The class comes from the unmerged Style and is written only when non-empty. The
			// prompt cell below uses the same rule.
			if(lo.AddNewBox.Style.CssClass.Length > 0)
				w(" class=\"" + lo.AddNewBox.Style.CssClass + "\"");
			w(">");
			swl("<table border='0' cellpadding='0' cellspacing='0'" + (lo.Section508Compliant ? " summary=''" : "") + ">");
			indent();
			siw("<tr>");
			w("<td valign=middle style='"); 
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"font"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"color"
				);
			writeStyle(
				lo.AddNewBox.StyleMerged, 
				"cursor"
				);
			w("padding-right:5px;'"); 
			if(lo.AddNewBox.Style.CssClass.Length > 0)
				w(" class=\""+ lo.AddNewBox.Style.CssClass + "\"");
			swl(">");
			indent();
			// A null or empty prompt is written as a non-breaking space so the cell is not empty.
			if(lo.AddNewBox.Prompt == null || lo.AddNewBox.Prompt.Length == 0)
				siwl("&nbsp;");
			else
				siwl(lo.AddNewBox.Prompt);
			outdent();
			siwl("</td>");
			siw("<td>");


			// The mouse handlers sit once on the button table and receive the grid name, so a
			// single set of handlers serves every band button.
			swl("<table border='0' cellpadding='0' cellspacing='0'" + (lo.Section508Compliant ? " summary=''" : "") + " onmousedown='igtbl_addNewClickDown(event,\"" + lo.Name + "\")' onmouseup='igtbl_addNewClickUp(event,\"" + lo.Name + "\")' onmouseout='igtbl_addNewMouseOut(event,\"" + lo.Name + "\")'>");
			indent();
			// VerticalArray draws an n-by-n grid, where n is the band count, or 1 in flat view.
			// Cell (j,j) holds band j's button, and cell (j,j-1) holds a connector. For 3 bands
			// the rows are: button/empty/empty, connector/button/empty, empty/connector/button.
			if( lo.AddNewBox.View == AddNewBoxViewType.VerticalArray )
			{
				for(int j = 0; j < (lo.ViewType == ViewType.Flat ? 1 : lo.Bands.Count); j++)
				{
					siw("<tr>");
					
					for(int k = 0; k < (lo.ViewType == ViewType.Flat ? 1 : lo.Bands.Count); k++)
					{
						w("<td");
						// RenderAddNewBoxItemBand finishes the open "<td" tag, including its
						// closing ">", and writes the caption.
						if(j == k)
						{
							UltraGridBand band = lo.Bands[j];
							RenderAddNewBoxItemBand(band, "padding-right:5;");
						}
						else if(j-1 == k)
						{
							w(">");
							// The connector is a 2x2 table whose top-right cell has only left and
							// bottom borders, drawing an elbow from the button above toward the
							// one on the right.
							if(lo.AddNewBox.ButtonConnectorStyle != UltraGridBox.ButtonConnectorStyleValue.None)
							{
								w("<table width='100%' height='100%' border='0' cellpadding='0' cellspacing='0'" + (lo.Section508Compliant ? " summary=''" : "") + " style='font-size:XX-Small;'>" + 
									"<tr height=50%><td width=50%></td><td style='border-style:" + 
									(lo.AddNewBox.ButtonConnectorStyle).ToString() +
									";" + 
									(lo.AddNewBox.ButtonConnectorColor != Color.Empty && lo.AddNewBox.ButtonConnectorColor != Color.Transparent ? 
									"border-color:" + writeColor(lo.AddNewBox.ButtonConnectorColor) + ";" : 
									"")
									+ "border-left-width:1;border-top-width:0;border-right-width:0;border-bottom-width:1;'>&nbsp;</td></tr>" +
									"<tr><td></td><td></td></tr></table>");
							}
						}
						else
						{
							w(">");
						}

						w("");
					}
					swl("");
				}
			}
			else
			{

				// Horizontal layout: a single row in which each button is followed by a connector
				// cell, except after the last one.
				siw("<tr>");
					
				for(int j = 0; j < (lo.ViewType == ViewType.Flat ? 1 : lo.Bands.Count); j++)
				{
					UltraGridBand band = lo.Bands[j];

					w("<td");

					RenderAddNewBoxItemBand(band, "");

						
					w("");

					// Connectors go only between buttons, so 3 bands give 2 connectors and a flat
					// view gives none.
					if(j < (lo.ViewType == ViewType.Flat ? 1 : lo.Bands.Count) - 1)
					{
						w("<td>");
						if(lo.AddNewBox.ButtonConnectorStyle != UltraGridBox.ButtonConnectorStyleValue.None)
						{
							// Here the connector cell shows only a bottom border, drawing a
							// straight line between neighbouring buttons.
							w("<table width='100%' height='100%' border='0' cellpadding='0' cellspacing='0'" + (lo.Section508Compliant ? " summary=''" : "") + " style='font-size:XX-Small;'>" + 
									"<tr height=50%><td width=100% style='border-style:" + 
									(lo.AddNewBox.ButtonConnectorStyle).ToString() +
									";" + 
									(lo.AddNewBox.ButtonConnectorColor != Color.Empty && lo.AddNewBox.ButtonConnectorColor != Color.Transparent ? 
									"border-color:" + writeColor(lo.AddNewBox.ButtonConnectorColor) + ";" : 
									"")
									+"border-left-width:0;border-top-width:0;border-right-width:0;border-bottom-width:1;'>&nbsp;&nbsp;</td></tr>" +
									"<tr><td></td></tr></table>");
						}
						else
							w("");

						w("");
					}
				}
				swl("");
			}
			// Closes the button table and then the prompt table, undoing the two indent calls in
			// reverse order.
			outdent();
			siw("</table>");
			swl("");
			outdent();
			siw("</table>");
				
			swl("");	
				
		}


		/// <summary>
		/// Expects an open "&lt;td" and adds the element id Name_an_&lt;index&gt;, the class, and
		/// the addNew and bandNo attributes. It then sets the enabled state, title and style,
		/// closes the tag, and writes the caption between non-breaking spaces.
		/// </summary>
		internal override void RenderAddNewBoxItemBand(UltraGridBand band, string stStr)
		{
			w(" id='" + lo.Name + "_an_" + band.Index.ToString() + "'");
			RenderAddNewBoxItemBandStyleClass();

			w(" addNew='true' bandNo='" + band.Index.ToString() + "'");
				
			// Only band 0 can be enabled, and only when it is not grouped and its AllowAdd is Yes,
			// or is neither Yes nor No while the grid default is Yes. Any other band is greyed
			// through a style on Netscape and gets the disabled attribute elsewhere.
			if(band.Index == 0 && !band.IsGrouped() &&
				(band.AllowAdd == AllowAddNew.Yes ||
				(band.AllowAdd != AllowAddNew.No && lo.AllowAddNewDefault == AllowAddNew.Yes)))
			{
				w("");
			}
			else if(lo.IsNetscape()) 
			{
				// Guards against a null stStr before appending, because a caller may pass null.
				if(stStr == null)
					stStr = string.Empty;
				stStr += "color:graytext;";
			} 
			else 
			{
				w(" disabled");
			}
			
			// The title is left out only when the tooltip is an empty string. A null tooltip
			// concatenates as empty text and produces title=''.
			w((band.AddButtonToolTipText != null && band.AddButtonToolTipText.Length == 0 ? "" : " title='" + band.AddButtonToolTipText + "'") + (stStr != null && stStr.Length>0? " style='" + stStr + "'" : string.Empty) + ">");
			
			w("&nbsp;" + band.AddButtonCaption + "&nbsp;");
		}
		
		internal override void RenderAddNewBoxItemBandStyleClass()
		{
			// Asks GetStyleName for a class name, passing the default name Name, DASH and the
			// button suffix, and writes the class attribute only when the result is non-empty.
			GridItemStyle style = lo.AddNewBox.ButtonStyleMerged;
			string stClass = GetStyleName(style, lo.Name + GridRendererBase.DASH + addNewBoxButtonClassStr);
			if(stClass.Length > 0)
				w(" class='" + stClass + "'");		
		}

		/// <summary>
		/// A selected cell, meaning its cell, row or column is selected, starts from the grid
		/// selected-row style, overridden by the column's selected-cell style or else the band's
		/// selected-row style. Next come the cell or row's own style, then the add-new row, then
		/// fixed columns (band before grid), then band alternate and row styles, and finally the
		/// grid alternate and row styles.
		/// </summary>
		internal override GridItemStyle ResolveStyle(object obj)
		{
			GridItemStyle style = null;
			if(obj is UltraGridCell)
			{
				UltraGridCell cl = (UltraGridCell)obj;
				if(lo.SelectedCells.Contains(cl) || lo.SelectedRows.Contains(cl.Row) || lo.SelectedColumns.Contains(cl.Column))
				{
					style = lo.SelectedRowStyleMerged;
					if(cl.Column.HasSelectedCellStyle)
						style = cl.Column.SelectedCellStyleMerged;
					else if(cl.Column.Band.HasSelectedRowStyle)
						style = cl.Column.Band.SelectedRowStyleMerged;
				}
				else if(cl.HasStyle || cl.Row.HasStyle)
					style = cl.StyleMerged;
				else if(cl.Row.isAddNewRow && (lo.AddNewRowDefault.HasStyle || cl.Band.AddNewRow.HasStyle))
				{
					// Both checks run in order, so the band's add-new style replaces the grid
					// default when both are set.
					if(lo.AddNewRowDefault.HasStyle)
						style = lo.AddNewRowDefault.StyleMerged;
					if(cl.Band.AddNewRow.HasStyle)
						style = cl.Band.AddNewRow.StyleMerged;
				}
				else if(cl.Column.Header.IsFixed && cl.Row.Band.HasFixedCellStyle)
					style = cl.Row.Band.FixedCellStyleMerged;
				else if(cl.Column.Header.IsFixed && lo.HasFixedCellStyleDefault)
					style = lo.FixedCellStyleMerged;
				else if(cl.Row.Band.HasRowAlternateStyle && cl.Row.IsAlternate())
					style = cl.Row.Band.RowAlternateStyleMerged;
				else if(cl.Row.Band.HasRowStyle)
					style = cl.Row.Band.RowStyleMerged;
				else if(lo.HasRowAlternateStyleDefault && cl.Row.IsAlternate())
					style = lo.RowAlternateStyleMerged;
				else 
					style = lo.RowStyleMerged;
			}
			else if(obj is UltraGridColumn)
			{
				// For headers, a selected column takes the column's selected-header style first,
				// then the band's, then the grid's. Otherwise the order is fixed header (band,
				// then grid), column, band and grid.
				UltraGridColumn tcl = (UltraGridColumn)obj;
				if(lo.SelectedColumns.Contains(tcl))
				{
					style = lo.SelectedHeaderStyleMerged;
					if(tcl.HasSelectedHeaderStyle)
						style = tcl.SelectedHeaderStyleMerged;
					else if(tcl.Band.HasSelectedHeaderStyle)
						style = tcl.Band.SelectedHeaderStyleMerged;
				}
				else if(tcl.Header.IsFixed && tcl.Band.HasFixedHeaderStyle)
					style = tcl.Band.FixedHeaderStyleMerged;
				else if(tcl.Header.IsFixed && lo.HasFixedHeaderStyleDefault)
					style = lo.FixedHeaderStyleMerged;
				else if(tcl.HasHeaderStyle)
					style = tcl.HeaderStyleMerged;
				else if(tcl.Band.HasHeaderStyle)
					style = tcl.Band.HeaderStyleMerged;
				else 
					style = lo.HeaderStyleMerged;
			}
		
			// Returns null for any object that is neither a cell nor a column.
			return style;
		}

		internal override string ResolveStyleString(object obj)
		{
			// Index 0 yields the class name and index 1 the inline style text, and each attribute
			// is written only when non-empty. For example, "cls" and "" produce " class='cls'".
			string stClassName = ResolveStyleString(obj, 0);
			string stAddAttribute = ResolveStyleString(obj, 1);
			StringBuilder sb = new StringBuilder();
			if(stClassName.Length>0)
			{
				sb.Append(" class='");
				sb.Append(stClassName);
				sb.Append("'");
			}
			if(stAddAttribute.Length>0)
			{
				sb.Append(" style=\"");
				sb.Append(stAddAttribute);
				sb.Append("\"");
			}
			return sb.ToString();
		}

    }
}
