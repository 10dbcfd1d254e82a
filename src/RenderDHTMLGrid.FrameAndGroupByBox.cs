/*
 * Writes the HTML for the grid's outer frame style, the hidden row edit template containers, the
 * heading area and the group-by box with its column and band buttons. Every method appends text
 * through the shared writer helpers (w, siw, siwl, swl, writeStyle) and reads its settings from
 * the layout object lo. Each call's output must therefore fit the markup that is open at that
 * moment. RenderHeadingArea decides the order in which the group-by box, add-new box and
 * stationary header appear. RenderGroupByBox collects grouped columns and band labels into one
 * list, then draws each entry through RenderGroupByBoxItemColumn or RenderGroupByBoxItemBand.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.Data;
	using System.Text;
	using System.ComponentModel;
	using Infragistics.WebUI.Shared;
	using System.Drawing;
	using System.Resources;

	/// <summary>
	/// Summary description for RenderDHTMLGrid.
	/// </summary>
	internal partial class RenderDHTMLGrid
	{
		/// <summary>
		/// Renders the Table Style.
		/// </summary>
		internal override void RenderTableFrameStyle()
		{
			// Runs while an opening tag is still open: it writes a style attribute and then an
			// optional class attribute, and leaves closing the tag to the caller.
			w(" style=\"");
			//NOTE: ALWAYS set overflow:hidden for IE to make still allow column styling and column width
			w("overflow:hidden;");

			// The fixed table layout is added only when a frame width is set; the width value
			// itself is written further down.
			if (lo.FrameStyle.Width != Unit.Empty)
				//Moved from Init section. 
				w("table-layout:fixed;");
			//Render Z-Index atribute after finishing frame styles section
			if (lo.Grid.Attributes.CssStyle["Z-INDEX"] != null)
				w("z-index:" + lo.Grid.Attributes.CssStyle["Z-INDEX"] + ";");

			// The position is compared case-sensitively with "absolute", and Left and Top are
			// appended as they are. An empty or null position gets relative positioning unless the
			// grid is print-friendly or the document type is strict XHTML 1.1. Any other non-empty
			// value writes no position here.
			if (lo.Position != null && lo.Position.Equals("absolute") )
			{
				w("position:absolute;");
				w("left:" + lo.Left + ";top:" + lo.Top + ";");
			}
			else if(lo.Position == null || lo.Position.Length == 0)
			{
				//BR26298  UltraWebGrid not printing out properly in Print Friendly mode
				if(lo.ReadOnly!=ReadOnly.PrintingFriendly &&
					lo.Grid.DocumentType != RenderDtdType.Xhtml11Strict)
				{
					// Set the position to relative for variable height rows to work.
					//
					w("position:relative;");
				}
			}

			// Width and height are written only when set on the frame style; neither falls back to
			// the grid's inline CSS.
			if (lo.FrameStyle.Width != Unit.Empty)
				writeStyle(lo.FrameStyle, "width");
			if (lo.FrameStyle.Height != Unit.Empty)
				writeStyle(lo.FrameStyle, "height");

			// Render attributes from the HTML
			if (lo.FrameStyle.IsFontEmpty()) 
			{
				// This rule repeats below: a value set on the frame style wins, and the grid's
				// inline CSS entry is copied verbatim only when it is empty. The five font entries
				// fall back only as a group, when the frame style has no font at all.
				if (lo.Grid.Attributes.CssStyle["font-family"]!=null)
					w("font-family:" + lo.Grid.Attributes.CssStyle["font-family"] + ";");
				if (lo.Grid.Attributes.CssStyle["font-size"]!=null)
					w("font-size:" + lo.Grid.Attributes.CssStyle["font-size"] + ";");
				if (lo.Grid.Attributes.CssStyle["font-weight"]!=null)
					w("font-weight:" + lo.Grid.Attributes.CssStyle["font-weight"] + ";");
				if (lo.Grid.Attributes.CssStyle["font-style"]!=null)
					w("font-style:" + lo.Grid.Attributes.CssStyle["font-style"] + ";");
				if (lo.Grid.Attributes.CssStyle["text-decoration"]!=null)
					w("text-decoration:" + lo.Grid.Attributes.CssStyle["text-decoration"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "font");

			// The background color falls back to inline CSS only when the frame style has no back
			// color.
			if (lo.FrameStyle.BackColor.IsEmpty) 
			{
				if (lo.Grid.Attributes.CssStyle["background-color"]!=null)
					w("background-color:" + lo.Grid.Attributes.CssStyle["background-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "background");

			if (lo.FrameStyle.BorderColor.IsEmpty) 
			{
				if (lo.Grid.Attributes.CssStyle["border-color"]!=null)
					w("border-color:" + lo.Grid.Attributes.CssStyle["border-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-color");

			// Each side's color is decided on its own: the frame's border details win when that
			// side is set, otherwise the inline CSS entry for that side is used. These come after
			// the overall border-color, so a side value overrides it within the same attribute.
			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.ColorLeft.IsEmpty)
				writeStyle(lo.FrameStyle, "border-left-color");
			else if (lo.Grid.Attributes.CssStyle["border-left-color"] != null)
				w("border-left-color:" + lo.Grid.Attributes.CssStyle["border-left-color"] + ";");

			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.ColorTop.IsEmpty)
				writeStyle(lo.FrameStyle, "border-top-color");
			else if (lo.Grid.Attributes.CssStyle["border-top-color"] != null)
				w("border-top-color:" + lo.Grid.Attributes.CssStyle["border-top-color"] + ";");

			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.ColorRight.IsEmpty)
				writeStyle(lo.FrameStyle, "border-right-color");
			else if (lo.Grid.Attributes.CssStyle["border-right-color"] != null)
				w("border-right-color:" + lo.Grid.Attributes.CssStyle["border-right-color"] + ";");

			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.ColorBottom.IsEmpty)
				writeStyle(lo.FrameStyle, "border-bottom-color");
			else if (lo.Grid.Attributes.CssStyle["border-bottom-color"] != null)
				w("border-bottom-color:" + lo.Grid.Attributes.CssStyle["border-bottom-color"] + ";");

			// The text color uses the same precedence: frame style first, inline CSS only when the
			// frame has none.
			if (lo.FrameStyle.ForeColor.IsEmpty) 
			{
				if (lo.Grid.Attributes.CssStyle["color"]!=null)
					w("color:" + lo.Grid.Attributes.CssStyle["color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "color");

			// The border style falls back only when the frame style is NotSet.
			if (lo.FrameStyle.BorderStyle == BorderStyle.NotSet)
			{
				if (lo.Grid.Attributes.CssStyle["border-style"]!=null)
					w("border-style:" + lo.Grid.Attributes.CssStyle["border-style"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-style");

			if (lo.FrameStyle.BorderWidth.IsEmpty)
			{
				if (lo.Grid.Attributes.CssStyle["border-width"]!=null)
					w("border-width:" + lo.Grid.Attributes.CssStyle["border-width"] + ";");
			} 
			else 
				writeStyle(lo.FrameStyle, "border-width");
			
			// Side widths follow the same per-side precedence as the side colors. They are written
			// after border-width, so they override it.
			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.WidthLeft.IsEmpty)
				writeStyle(lo.FrameStyle, "border-left-width");
			else if (lo.Grid.Attributes.CssStyle["border-left-width"] != null)
				w("border-left-width:" + lo.Grid.Attributes.CssStyle["border-left-width"] + ";");
	
			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.WidthTop.IsEmpty)
				writeStyle(lo.FrameStyle, "border-top-width");
			else if (lo.Grid.Attributes.CssStyle["border-top-width"] != null)
				w("border-top-width:" + lo.Grid.Attributes.CssStyle["border-top-width"] + ";");
		
			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.WidthRight.IsEmpty)
				writeStyle(lo.FrameStyle, "border-right-width");
			else if (lo.Grid.Attributes.CssStyle["border-right-width"] != null)
				w("border-right-width:" + lo.Grid.Attributes.CssStyle["border-right-width"] + ";");
		
			if (lo.FrameStyle.HasBorderDetails && !lo.FrameStyle.BorderDetails.WidthBottom.IsEmpty)
				writeStyle(lo.FrameStyle, "border-bottom-width");
			else if (lo.Grid.Attributes.CssStyle["border-bottom-width"] != null)
				w("border-bottom-width:" + lo.Grid.Attributes.CssStyle["border-bottom-width"] + ";");

			// The shorthand border-side entries are copied only when the frame has no border
			// details. Because they come after the long-hand widths and colors, a browser applies
			// them last.
			if (!lo.FrameStyle.HasBorderDetails)
			{
				if (lo.Grid.Attributes.CssStyle["border-top"] != null)
					w("border-top:" + lo.Grid.Attributes.CssStyle["border-top"] + ";");
				if (lo.Grid.Attributes.CssStyle["border-left"] != null)
					w("border-left:" + lo.Grid.Attributes.CssStyle["border-left"] + ";");
				if (lo.Grid.Attributes.CssStyle["border-bottom"] != null)
					w("border-bottom:" + lo.Grid.Attributes.CssStyle["border-bottom"] + ";");
				if (lo.Grid.Attributes.CssStyle["border-right"] != null)
					w("border-right:" + lo.Grid.Attributes.CssStyle["border-right"] + ";");
			}

			// Without a frame margin, the shorthand and every side entry are copied from inline
			// CSS. With a frame margin, only the frame's own margin is written.
			if (!lo.FrameStyle.HasMargin)
			{
				if (lo.Grid.Attributes.CssStyle["margin"] != null)
					w("margin:" + lo.Grid.Attributes.CssStyle["margin"] + ";");
				if (lo.Grid.Attributes.CssStyle["margin-top"] != null)
					w("margin-top:" + lo.Grid.Attributes.CssStyle["margin-top"] + ";");
				if (lo.Grid.Attributes.CssStyle["margin-left"] != null)
					w("margin-left:" + lo.Grid.Attributes.CssStyle["margin-left"] + ";");
				if (lo.Grid.Attributes.CssStyle["margin-bottom"] != null)
					w("margin-bottom:" + lo.Grid.Attributes.CssStyle["margin-bottom"] + ";");
				if (lo.Grid.Attributes.CssStyle["margin-right"] != null)
					w("margin-right:" + lo.Grid.Attributes.CssStyle["margin-right"] + ";");
			}
			else 
				writeStyle(lo.FrameStyle, "margin");

			// Padding works like margin: either all inline entries or the frame's padding, never
			// both.
			if (!lo.FrameStyle.HasPadding)
			{
				if (lo.Grid.Attributes.CssStyle["padding"]!=null)
					w("padding:" + lo.Grid.Attributes.CssStyle["padding"] + ";");
				if (lo.Grid.Attributes.CssStyle["padding-top"]!=null)
					w("padding-top:" + lo.Grid.Attributes.CssStyle["padding-top"] + ";");
				if (lo.Grid.Attributes.CssStyle["padding-left"]!=null)
					w("padding-left:" + lo.Grid.Attributes.CssStyle["padding-left"] + ";");
				if (lo.Grid.Attributes.CssStyle["padding-bottom"]!=null)
					w("padding-bottom:" + lo.Grid.Attributes.CssStyle["padding-bottom"] + ";");
				if (lo.Grid.Attributes.CssStyle["padding-right"]!=null)
					w("padding-right:" + lo.Grid.Attributes.CssStyle["padding-right"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "padding");

			// The cursor and background image below fall back to inline CSS only when the frame
			// style leaves them unset or empty.
			if (lo.FrameStyle.Cursor == Cursors.NotSet) 
			{
				if (lo.Grid.Attributes.CssStyle["cursor"]!=null)
					w("cursor:" + lo.Grid.Attributes.CssStyle["cursor"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "cursor");

			if (lo.FrameStyle.BackgroundImage.Length == 0) 
			{
				if (lo.Grid.Attributes.CssStyle["background-image"]!=null)
					w("background-image:" + lo.Grid.Attributes.CssStyle["background-image"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "background-image");

			// text-align is written only when the writeHorizontalAlign flag on this renderer is
			// set.
			if (writeHorizontalAlign)
			{
				writeStyle(lo.FrameStyle, "text-align");
			}


			// Always render this even if empty, so any style would get overriden correctly.
			writeStyle(lo.FrameStyle, "");
			// The empty-key writeStyle call just above runs even when nothing is set. This quote
			// then closes the style attribute before the class is added.
			w("\"");

		
			// CLASS
			
			if (lo.FrameStyle.CssClass.Length != 0)
				w(" class=\"" + lo.FrameStyle.CssClass + "\"");
		}

		/// <summary>
		/// Renders the Row edit templates.
		/// </summary>
		internal override void RenderRowEditTemplates()
		{
			// Templates are rendered only for a fully editable grid; any other read-only level
			// produces none.
			if (lo.ReadOnly != ReadOnly.NotSet)
				return;

			// Each band with both a template and an instantiated edit item gets one hidden,
			// absolutely positioned div, whose id ends with the band index. For example, band 2 of
			// a grid named G1 gets "G1_rowtempl_2". The class is added only when the band has a
			// row template style with a non-empty CssClass.
			for (int i=0; i<lo.Bands.Count; i++)
			{
				if (lo.Bands[i].RowEditTemplate != null && lo.Bands[i].RowEditItem != null)
				{
					siwl("<div id='" + lo.Name + "_rowtempl_" + i.ToString() + "'" +
						(lo.Bands[i].HasRowTemplateStyle && lo.Bands[i].RowTemplateStyle.CssClass != null && lo.Bands[i].RowTemplateStyle.CssClass.Length != 0 ? 
							" class='" + lo.Bands[i].RowTemplateStyle.CssClass + "'"  : string.Empty) +
						" style='z-index:10000;overflow:hidden;position:absolute;display:none;" + 
						writeStyles(lo.Bands[i].RowTemplateStyleMerged, "") + "'>");
					// The edit item renders itself into the same writer o, between the opening and
					// closing div.
					lo.Bands[i].RowEditItem.RenderControl(o);
					siwl("</div>");
				}
			}
		}

		/// <summary>
		/// Renders the Heading Area.
		/// </summary>
		internal override void RenderHeadingArea()
		{
			// The group-by box is drawn first, and only in OutlookGroupBy view when it sits at the
			// top and is not hidden. The add-new box comes next when it is included and at the
			// top. The stationary header for currentBand comes last, and only when the grid is
			// NotSet or LevelTwo read-only.
			if (lo.ViewType == ViewType.OutlookGroupBy && lo.GroupByBox.Location == Shared.Location.Top && !lo.GroupByBox.Hidden) 
				RenderGroupByBox();

			if (addNewIncl && lo.AddNewBox.Location == Shared.Location.Top)
				RenderAddNewBox();

			if (currentBand.HasStationaryHeader)
				if (lo.ReadOnly == ReadOnly.NotSet || lo.ReadOnly == ReadOnly.LevelTwo)
					RenderHeaderStationary();
		}

		/// <summary>
		/// Renders the GroupBy Box.
		/// </summary>
		internal override void RenderGroupByBox()
		{
			// Holds grouped columns and band labels in the order they will be drawn, with each
			// band's label after that band's columns.
			System.Collections.ArrayList items = new ArrayList();
			

			// build a list of items as alternating UltraGridColumns and UltraGridBands that will fill the groupbox
			for (int band = 0; band < lo.Bands.Count; band++) 
			{
				// Counts the grouped columns of this band, so the label rules below can tell
				// whether the band has any.
				int cnt = 0;
				// Columns are taken in SortedColumns order, so buttons appear in sort order rather
				// than in column order.
				for (int col = 0; col < lo.Bands[band].SortedColumns.Count; col++) 
				{
					if (lo.Bands[band].SortedColumns[col].IsGroupByColumn) 
					{
						items.Add(lo.Bands[band].SortedColumns[col]);
						cnt ++;
					}
				}

				// All adds every band. AllWithGroupByColumnsOnly adds only bands with a grouped
				// column. IntermediateBandsOnly or NotSet adds such a band unless it is the last
				// one. Any other value adds no band labels.
				if (lo.GroupByBox.ShowBandLabels == ShowBandLabels.All) 
				{
					items.Add(lo.Bands[band]);
				} 
				else if (lo.GroupByBox.ShowBandLabels == ShowBandLabels.AllWithGroupByColumnsOnly && cnt > 0) 
				{
					items.Add(lo.Bands[band]);
				} 
				else if (lo.GroupByBox.ShowBandLabels == ShowBandLabels.IntermediateBandsOnly || lo.GroupByBox.ShowBandLabels == ShowBandLabels.NotSet) 
				{
					if (cnt > 0 && band < lo.Bands.Count - 1) 
					{
						items.Add(lo.Bands[band]);
					}
				}

			}

			// In the intermediate modes, a band label left at the end of the list is removed. For
			// example, with grouped columns c0 in band 0 and c1 in band 1 and three bands, the
			// list c0, B0, c1, B1 loses B1 and becomes c0, B0, c1.
			if (lo.GroupByBox.ShowBandLabels == ShowBandLabels.IntermediateBandsOnly || lo.GroupByBox.ShowBandLabels == ShowBandLabels.NotSet) 
			{
				if (items.Count > 0 && items[items.Count - 1] is UltraGridBand)
				    items.Remove(items[items.Count - 1]);
			}
			
			siw("<tr");

			// If the frame has no height, the row gets a style only when the box style sets a
			// height. A frame with a height always styles the row, with the box height or else 1%
			// so the row stays minimal. The check reads Style.Height but the value comes from
			// StyleMerged.
			if (lo.FrameStyle.Height == Unit.Empty )
			{
				if (lo.GroupByBox.Style.Height != Unit.Empty )
				{
					w(" style='");
					writeStyle(lo.GroupByBox.StyleMerged, "height");
					w("'");
				}
			}
			else
			{
  				w(" style='");
				if (lo.GroupByBox.Style.Height != Unit.Empty )
					writeStyle(lo.GroupByBox.StyleMerged, "height");
				else
					w("height:1%;");
				w("'");
			}
			// The cell id is the grid name plus "_groupBox". The width of 100% and padding of 5px
			// are written after the merged style, so they take precedence over any padding it
			// wrote.
			w("><td align='left' id=\"" + lo.Name + "_groupBox\" style=\"overflow:auto;");
			// Style
			writeStyle(lo.GroupByBox.StyleMerged, "font");
			writeStyle(lo.GroupByBox.StyleMerged, "background");
			writeStyle(lo.GroupByBox.StyleMerged, "border-color");	
			writeStyle(lo.GroupByBox.StyleMerged, "border-left-color");
			writeStyle(lo.GroupByBox.StyleMerged, "border-top-color");
			writeStyle(lo.GroupByBox.StyleMerged, "border-right-color");
			writeStyle(lo.GroupByBox.StyleMerged, "border-bottom-color");
			writeStyle(lo.GroupByBox.StyleMerged, "color");
			writeStyle(lo.GroupByBox.StyleMerged, "border-style");
			writeStyle(lo.GroupByBox.StyleMerged, "border-width");
			writeStyle(lo.GroupByBox.StyleMerged, "border-left-width");
			writeStyle(lo.GroupByBox.StyleMerged, "border-top-width");
			writeStyle(lo.GroupByBox.StyleMerged, "border-right-width");
			writeStyle(lo.GroupByBox.StyleMerged, "border-bottom-width");
			writeStyle(lo.GroupByBox.StyleMerged, "margin");
			writeStyle(lo.GroupByBox.StyleMerged, "padding");
			writeStyle(lo.GroupByBox.StyleMerged, "cursor");
			writeStyle(lo.GroupByBox.StyleMerged, "background-image");					
			writeStyle(lo.GroupByBox.StyleMerged, "vertical-align");					
			writeStyle(lo.GroupByBox.StyleMerged, "text-overflow");	
			writeStyle(lo.GroupByBox.StyleMerged, "");
			w("width:100%;");
			w("padding:5px;\"");


			if (lo.GroupByBox.Style.CssClass.Length != 0)
				w(" class=\"" + lo.GroupByBox.Style.CssClass + "\"");

			// groupInfo='top' marks the box cell itself; each column button carries its own
			// groupInfo of the form col:band:column.
			swl(" groupInfo='top'>");

			indent();
			// With nothing grouped, only the prompt text is shown, after a non-breaking space.
			if (items.Count == 0) 
			{
				siwl("&nbsp;" + lo.GroupByBox.Prompt);
			}
			else 
			{
				// Mouse and context-menu events on the item table go to the igtbl_header handlers
				// with the grid name. The empty summary is added only in Section 508 mode.
				siwl("<table border='0' cellpadding='0' cellspacing='0'" + (lo.Section508Compliant?" summary=''":"") + " onmousedown='igtbl_headerClickDown(event,\"" + lo.Name + "\")' onmouseup='igtbl_headerClickUp(event,\"" + lo.Name + "\")' onmouseout='igtbl_headerMouseOut(event,\"" + lo.Name + "\")' onmousemove='igtbl_headerMouseMove(event,\"" + lo.Name + "\")' onmouseover='igtbl_headerMouseOver(event,\"" + lo.Name + "\")' oncontextmenu='igtbl_headerContextMenu(event,\"" + lo.Name + "\");'>");                   
				indent();
				// The items form an n-by-n table with item i in cell i of row i, which gives a
				// staircase. The cell just left of each item holds the connector, and every other
				// cell is empty. For example, 3 items make 3 rows of 3 cells: row 2 is empty,
				// connector, item.
				for (int i = 0; i < items.Count; i++) 
				{
					siw("<tr>");
					for (int j = 0; j < items.Count; j++) 
					{
						w("<td");
						// render groupby column or band
						if (i == j) 
						{
							UltraGridColumn col = null;
							UltraGridBand band = null;
							// A band item passes itself as the band; a column item passes its
							// owning band along with the column.
							if (items[i] is UltraGridBand) 
							{
								band = (UltraGridBand) items[i];
							} 
							else 
							{
								col = (UltraGridColumn) items[i];
								band = col.Band;
							}
							w(" style='padding-right:5;'>");
							if (items[i] is UltraGridColumn) 
							{
								RenderGroupByBoxItemColumn(band, col);
							} 
							else 
							{
								RenderGroupByBoxItemBand(band);
							}
						} 
						else if ((i - 1) == j) 
						{ 
							// if previous band column then draw connector
							w(">");
							// The connector is a small 2-by-2 table whose top-right cell has only
							// left and bottom borders, drawing an L-shaped line to this item. The
							// color is left out when it is empty or transparent, and the border
							// widths are fixed values.
							if (lo.GroupByBox.ButtonConnectorStyle != UltraGridBox.ButtonConnectorStyleValue.None) 
							{
								w("<table width='100%' height='100%' border='0' cellpadding='0' cellspacing='0'" + (lo.Section508Compliant?" summary=''":"") + " style='font-size:XX-Small;'>" +
									"<tr height=50%>" +
									"<td width=50%>" +
									"</td>" +
									"<td style='border-style:" + lo.GroupByBox.ButtonConnectorStyle.ToString() + ";" 
										  + ((lo.GroupByBox.ButtonConnectorColor == Color.Empty || lo.GroupByBox.ButtonConnectorColor == Color.Transparent) ? "" : "border-color:" +  writeColor(lo.GroupByBox.ButtonConnectorColor) + ";") +

									 // Retrieving value from lo.FrameStyle.BorderWidth.Value has been caused exception
									 // since it can return unit whose type != Pixel
									 "border-left-width:1;border-top-width:0;border-right-width:0;border-bottom-width:1;'>&nbsp;</td>" +
									"</tr>" + 
									"<tr>" + 
									"<td>" + 
									"</td>" +
									"<td>" + 
									"</td>" +
									"</tr>" +
									"</table>");
							}
						} 
						else 
						{
							// else draw whitespace
							w(">");  
						}
							// Every cell is closed here, whichever branch opened it.
							w("</td>");
					}
					swl("</tr>");
				}
				outdent();
					// Closes the item table after the indent is restored, so it lines up with its
					// opening tag.
					siwl("</table>");
			}
			outdent();
			// Closes the box cell and its row, which were opened at the start of this method.
			siwl("</td></tr>");
		}

		/// <summary>
		/// Renders the Group By Box Item Column.
		/// </summary>
		/// <param name="band">The band.</param>
		/// <param name="column">The column.</param>
		internal override void RenderGroupByBoxItemColumn(UltraGridBand band, UltraGridColumn column) 
		{
			// <div id="cg_1_0">data</div>
			w("<div id='" + lo.Name + "_cg_" + band.Index + "_" + band.Columns.IndexOf(column) +  "'" );
			// Appends the column-specific style or class text to the still-open div tag.
			w(ResolveStyleString(column));
			
			// The tooltip is added only for a non-empty header title, after passing it through
			// ConvertToBrowserFriendly.
			if (column.Header.Title != null && column.Header.Title.Length > 0)
				wf(" title='{0}' ", column.ConvertToBrowserFriendly(column.Header.Title)); 

			// The band index and the column's position in band.Columns (not SortedColumns) are the
			// same numbers used in the div id. For example, the fourth column of band 1 gives
			// "col:1:3".
			w(" groupInfo='col:" + band.Index.ToString() + ":" + band.Columns.IndexOf(column).ToString() + "'" + 
				">");


			// A templated column with a header item renders that control instead of the default
			// image, link and text.
			if(column is TemplatedColumn && ((TemplatedColumn)column).HeaderItem != null)
			{
				((TemplatedColumn)column).HeaderItem.RenderControl(o);
			}
			else
			{
				// The header image is rendered only when its URL is non-empty.
				if (column.Header.Image.Url!=null && column.Header.Image.Url.Length > 0) 
					column.Header.Image.Render(o);	// note: the alignment isnt supported yet.

				// Middle-level browsers get an ungroup link that posts back
				// "GroupByDrop:ungroup:band:column". Its onmouseup cancels the event so the
				// enclosing table's header handlers do not also act on it.
				if (lo.IsMiddleLevelBrowser())
					w("<a href=\"javascript:igtbl_doPostBack('" + lo.Grid.UniqueID + "','GroupByDrop:ungroup:" + band.Index + ":" + band.Columns.IndexOf(column) + "');\">" + 
						"<img src=\"" + lo.ImageUrls.UnGroupByImageResolved + "\" border='0'" + 
						(lo.Section508Compliant?" alt='" + SR.GetString("S508Ungroup") + "'":"") +
						" onmouseup=\"return igtbl_cancelEvent(event);\" imgType='group' /></a>");

				// Only an Ascending indicator picks the ascending image; any other value,
				// including none, shows the descending image and its matching alt text.
				w("&nbsp;" + column.HeaderText + "&nbsp;" +
					"<img src='" + ((column.SortIndicator == SortIndicator.Ascending)?lo.ImageUrls.SortAscendingResolved:lo.ImageUrls.SortDescendingResolved) + "' border='0' width='12' height='12' imgType='sort'" + 
					(lo.Section508Compliant ? " alt='" + ((column.SortIndicator == SortIndicator.Ascending)?SR.GetString("S508SortedAscending"):SR.GetString("S508SortedDescending")) + "'" : "") + 
					" />");
			}
			// Closes the button div, whether it held template content or the default markup.
			w("</div>");
		}

		/// <summary>
		/// Renders the Group Box Item Column Style class.
		/// </summary>
		internal override void RenderGroupByBoxItemColumnStyleClass() 
		{
			// Writes nothing when the merged header style is empty.
			if (lo.HeaderStyleMerged.IsEmpty()) return;

			GridItemStyle style = lo.HeaderStyleMerged ;

			// The class name comes from GetStyleName with the base of grid name, dash and
			// headerClassStr. It is written only when the result is non-empty.
			string className = GetStyleName( style, lo.Name+GridRendererBase.DASH + headerClassStr );

			if (className.Length > 0)
			{
				w(" class='" + className + "'");
			}
		}

	}
}
