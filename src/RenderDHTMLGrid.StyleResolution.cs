/*
 * Works out the CSS for a grid's HTML output: the class names and inline style text for data
 * cells, column headers, column footers and row selectors, plus the style object that footers and
 * row labels use. Each lookup tries the most specific style first (cell, row or column), then the
 * band, then the layout defaults held in lo. Where a method takes a part argument, part 0 gives
 * space-separated class names and part 1 gives inline declarations. The file also has helpers to
 * turn edge spaces into &nbsp;, reset row counters, render a temporary add-new row and URL-encode
 * text.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Text;
using System.Security.Permissions;

using Infragistics.WebUI.Shared;
using Style = System.Web.UI.WebControls.Style;
using Infragistics.WebUI.Shared.ImageManager;
using Infragistics.WebUI.UltraWebGrid;

#endregion //Using Directives

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The Class RenderDHTMLGrid.
	/// </summary>

	internal partial class RenderDHTMLGrid
	{
		#region ResolveStyleString

		/// <summary>
		/// Callers make one call with part 0 for the class list and one with part 1 for the style
		/// text; any other part value returns an empty string because every append is guarded by
		/// one of those two values.
		/// </summary>
		internal string ResolveStyleString(object obj, int part)
		{				
			StringBuilder res = new StringBuilder();
			
			StringBuilder	cssNames	= new StringBuilder(),
				stylesStr	= new StringBuilder();

			StringBuilder resStyle;

			if (obj is UltraGridCell)
			{
				UltraGridCell cell = (UltraGridCell)obj;
				resStyle = new StringBuilder();
				// A formula error suppresses the row, column and cell inline styles in part 1, but
				// not the add-new-row styles, and adds an error class in part 0.
				bool calcError = cell.HasCalcReference && cell.CalcReference.HasError;
				UltraGridColumn column = cell.Column;
				if (part == 0)
				{
					if (column.Header.IsFixed)					
					{
						// The band's fixed-cell class wins, and the layout default is used only
						// when the band yielded nothing.
						if (cell.Row.Band.HasFixedCellStyle || (cell.Row.Band.Layout.HasFixedCellStyleDefault && cell.Row.Band.GridLines != UltraGridLines.None)) 		
							resStyle.Append(GetStyleName((cell.Row.Band.FixedCellStyleMerged), lo.Name + DASH + cell.Row.Band.Index + DASH + fixedCellClassStr));
						if (resStyle.Length == 0 && lo.HasFixedCellStyleDefault)
							resStyle.Append(GetStyleName(lo.FixedCellStyleMerged, lo.Name + DASH + fixedCellClassStr));
					}
					if (calcError )
						resStyle.Append((resStyle.Length > 0 ? SPACE : "") + GetStyleName(column.FormulaErrorStyleMerged, lo.Name + DASH + cell.Row.Band.Index + DASH + cell.Column.Index + DASH + calcErrorClassStr));

					// ResolveRowCSSName adds nothing when resStyle is already non-empty, so a cell
					// that got a fixed or error class gets no row class.
					if (!(cell.Row.Band.OptSelectRow))
						ResolveRowCSSName(resStyle, cell.Row);
				}

				// The user CssClass values are gathered in the order row, column, layout
				// add-new-row, band add-new-row, cell, each joined by one space.
				if (cell.Row.HasStyle)
				{
					if (part == 0 && cell.Row.Style.CssClass != null && cell.Row.Style.CssClass.Length > 0)
					{
						cssNames.Append(cell.Row.Style.CssClass);
					}
					if (part == 1 && !calcError)
						stylesStr.Append(writeStyles(cell.Row.Style, ""));
				}
				if (column.HasCellStyle)
				{
					if (part == 0 && column.CellStyle.CssClass != null && column.CellStyle.CssClass.Length > 0)
						cssNames.Append((cssNames.Length == 0 ? "" : " ") + column.CellStyle.CssClass);
					if (part == 1 && !calcError)
						stylesStr.Append(writeStyles(column.CellStyle, ""));
				}
				
				if (cell.Row.isAddNewRow)
				{
					if (lo.AddNewRowDefault.HasStyle || cell.Band.AddNewRow.HasStyle)
					{
						if (part == 0)
						{
							if (lo.AddNewRowDefault.HasStyle && lo.AddNewRowDefault.Style.CssClass != null && lo.AddNewRowDefault.Style.CssClass.Length > 0)
								cssNames.Append((cssNames.Length == 0 ? "" : " ") + lo.AddNewRowDefault.Style.CssClass);

							if (cell.Band.AddNewRow.HasStyle && cell.Band.AddNewRow.Style.CssClass != null && cell.Band.AddNewRow.Style.CssClass.Length > 0)
								cssNames.Append((cssNames.Length == 0 ? "" : " ") + cell.Band.AddNewRow.Style.CssClass);
						}
						if (part == 1)
						{
							if (lo.AddNewRowDefault.HasStyle)
								stylesStr.Append(writeStyles(lo.AddNewRowDefault.Style, ""));
							if (cell.Band.AddNewRow.HasStyle)
								stylesStr.Append(writeStyles(cell.Band.AddNewRow.Style, ""));
						}
						
					}
				}
				if (cell.HasStyle)
				{					
					if(part==0 && cell.Style.CssClass!=null && cell.Style.CssClass.Length > 0)
						cssNames.Append((cssNames.Length == 0 ? "" : " ") + cell.Style.CssClass);
					if (part == 1 && !calcError)
						stylesStr.Append(writeStyles(cell.Style, ""));
				}

				// Generated classes come before the user classes: with resStyle "a" and cssNames
				// "b c" the result is "a b c".
				if (part == 0 && ((cssNames.Length > 0)  || resStyle.Length > 0))
				{
					
					res.Append(resStyle.ToString());
					if (cssNames.Length > 0)
					{
						res.Append((resStyle.Length > 0 ? " " : "") + cssNames.ToString()); 
					}
				}

				if (part == 1)
				{					
					// These declarations are added even under a formula error, so hidden columns
					// stay hidden and always-shown button cells keep relative positioning.
					if (column.Type == ColumnType.Button && column.CellButtonDisplay == CellButtonDisplay.Always)
						stylesStr.Append("position:relative;");
					if (column.Hidden && !column.ServerOnly)
						stylesStr.Append("display:none;");
					if (stylesStr.Length > 0)
						res.Append(stylesStr.ToString());		
				}	
			}
			else if (obj is UltraGridColumn) 
			{
				// For a header, part 0 gives the fixed-header class when it resolves, otherwise
				// the band header class followed by the layout header class. The column's own
				// header CssClass is appended last.
				UltraGridColumn column=(UltraGridColumn)obj;
				ColumnHeader header=column.Header; 

				if (part==0)
				{									
					if (header.IsFixed)	
					{					
						if (column.Band.HasFixedHeaderStyle)	
							res.Append(GetStyleName((column.Band.FixedHeaderStyleMerged), lo.Name + DASH + column.Band.Index + DASH + fixedHeaderClassStr));
						if (res.Length == 0 && lo.HasFixedHeaderStyleDefault)
							res.Append(GetStyleName(lo.FixedHeaderStyleMerged, lo.Name + DASH + fixedHeaderClassStr));
					} 
					if (res.Length == 0)
					{
						if (column.Band.HasHeaderStyle)	
							res.Append(GetStyleName((column.Band.HeaderStyleMerged), lo.Name + DASH + column.Band.Index + DASH + headerClassStr));
						if (lo.HeaderStyleMerged.IsEmpty() == false) 
						{
							if (res.Length > 0)
								res.Append(" ");
							res.Append(GetStyleName(lo.HeaderStyleMerged, lo.Name + DASH + headerClassStr));
						}
					}
				} 
				if (column.HasHeaderStyle)
				{
					if (part == 0 && column.HeaderStyle.CssClass != null && column.HeaderStyle.CssClass.Length > 0)
						res.Append((res.Length > 0 ? " " : "") + column.HeaderStyle.CssClass);
					if (part == 1)
						res.Append(writeStyles(column.HeaderStyle, ""));
				}
				if (part == 1)
				{
					if (column.Hidden && !column.ServerOnly)
						res.Append("display:none;");
				}	
			}
			return res.ToString();
		}

		/// <summary>
		/// Appends at most one tier of row classes, in the order band alternate, layout alternate,
		/// band row, layout row. Each tier runs only while the builder is still empty. The
		/// alternate tiers apply only to alternate rows that are not the add-new row.
		/// </summary>
		private void ResolveRowCSSName(StringBuilder resRowCSS, UltraGridRow row)
		{									
			if (resRowCSS.Length == 0)
			{		
				if (row.Band.HasRowAlternateStyle || (row.Band.Layout.HasRowAlternateStyleDefault && row.Band.GridLines != UltraGridLines.None))
				{
					if (row.IsAlternate() && !row.isAddNewRow)
					{	
						if ((row.Band.OptSelectRow) && !UltraWebGrid.IsNullOrEmpty(row.Band.RowAlternateStyleMerged.CssClass))
						{
							resRowCSS.Append(row.Band.RowAlternateStyleMerged.CssClass);
							resRowCSS.Append(SPACE);
						}										
						resRowCSS.Append(GetStyleName((row.Band.RowAlternateStyleMerged), lo.Name + DASH + row.Band.Index + DASH + altItemClassStr));
					}
				}
			}
			if (resRowCSS.Length == 0 && row.Band.Layout.HasRowAlternateStyleDefault)
				if (row.IsAlternate() && !row.isAddNewRow)
				{	
					if ((row.Band.OptSelectRow) && !UltraWebGrid.IsNullOrEmpty(row.Band.Layout.RowAlternateStyleMerged.CssClass))
					{
						resRowCSS.Append(row.Band.Layout.RowAlternateStyleMerged.CssClass);
						resRowCSS.Append(SPACE);
					}										
					resRowCSS.Append(GetStyleName((row.Band.Layout.RowAlternateStyleMerged), lo.Name + DASH + altItemClassStr));				
				}
			if (resRowCSS.Length == 0)
			{
				// The operators group as A || (B && C), so a band row style alone is enough, while
				// a non-empty layout row style counts only when grid lines are not None.
				if (row.Band.HasRowStyle || !row.Band.Layout.RowStyleMerged.IsEmpty(true) && (row.Band.GridLines != UltraGridLines.None))
				{						
					if ((row.Band.OptSelectRow) && !UltraWebGrid.IsNullOrEmpty(row.Band.RowStyleMerged.CssClass))
					{
						resRowCSS.Append(row.Band.RowStyleMerged.CssClass);
						resRowCSS.Append(SPACE);
					}										
					resRowCSS.Append(GetStyleName((row.Band.RowStyleMerged), lo.Name + DASH + row.Band.Index + DASH + itemClassStr));										
				}
			}
			if (resRowCSS.Length == 0 && lo.RowStyleMerged.IsEmpty() == false)
			{
				if ((row.Band.OptSelectRow) && !UltraWebGrid.IsNullOrEmpty(lo.RowStyleMerged.CssClass))
				{
					resRowCSS.Append(lo.RowStyleMerged.CssClass);
					resRowCSS.Append(SPACE);
				}					
				resRowCSS.Append(GetStyleName(lo.RowStyleMerged, lo.Name + DASH + itemClassStr));
			}
		}
		#endregion //ResolveStyleString
		
		#region Resolve ColumnFooterStyle

		/// <summary>
		/// Gives the footer style object by precedence: the column's own footer style, the band
		/// fixed footer for fixed columns, the layout fixed footer, the band footer, then the
		/// layout footer. A band fixed-header or header style also selects the matching footer
		/// tier.
		/// </summary>
		internal override GridItemStyle ResolveColumnFooterStyle(UltraGridColumn column)
		{
			if (column.Band != null && column.HasFooterStyle)
				return column.FooterStyleMerged;
			else if (column.Band != null && column.Header.IsFixed && (column.Band.HasFixedFooterStyle || column.Band.HasFixedHeaderStyle))
				return column.Band.FixedFooterStyleMerged;
			else if (column.Header.IsFixed && (lo.HasFixedFooterStyleDefault || lo.HasFixedHeaderStyleDefault))
				return lo.FixedFooterStyleMerged;
			else if (column.Band != null && (column.Band.HasFooterStyle || column.Band.HasHeaderStyle) )
				return column.Band.FooterStyleMerged;
			else 
				return lo.FooterStyleMerged;
		}

		/// <summary>
		/// The part 0 result goes into a class attribute and the part 1 result into a style
		/// attribute. Empty parts are left out, so a column with neither gives "".
		/// </summary>
		internal override string ResolveColumnFooterStyleString(UltraGridColumn column)
		{
			string style = this.ResolveColumnFooterStyleString(column, 0);
			string css   = this.ResolveColumnFooterStyleString(column, 1);
			StringBuilder sb = new StringBuilder();
			if (style.Length > 0)
			{
				sb.Append(" class='");
				sb.Append(style);
				sb.Append("'");
			}
			if (css.Length > 0)
			{
				sb.Append(" style='");
				sb.Append(css);
				sb.Append("'");
			}
			return sb.ToString();
		}

		internal string ResolveColumnFooterStyleString(UltraGridColumn column, int part)
		{
			StringBuilder styleStr = new StringBuilder();
			// A column with its own footer style returns early, using only its CssClass and inline
			// text and skipping every generated band or layout class.
			if (column.Band != null && column.HasFooterStyle)
			{
				if (column.FooterStyleMerged.CssClass.Length > 0 && part == 0)
					styleStr.Append(column.FooterStyleMerged.CssClass);
				if (part == 1)
				{
					styleStr.Append(writeStyles(column.FooterStyleMerged, ""));
					if (column.Hidden && !column.ServerOnly)
						styleStr.Append("display:none;");					
				}
				return styleStr.ToString();
			}

			// Picks exactly one generated class. For fixed columns the tiers run band fixed
			// footer, layout fixed footer, band fixed header, layout fixed header, and any other
			// column falls to the band footer and then the layout footer.
			if (part == 0)
			{
				if (column.Band != null && column.Header.IsFixed && column.Band.HasFixedFooterStyle)
					styleStr.Append(GetStyleName((column.Band.FixedFooterStyleMerged), lo.Name + DASH + column.Band.Index + DASH + fixedFooterClassStr));					
				else if (column.Header.IsFixed && lo.HasFixedFooterStyleDefault)
					styleStr.Append(GetStyleName((lo.FixedFooterStyleMerged), lo.Name + DASH + fixedFooterClassStr));								
				else  if (column.Band != null && column.Header.IsFixed && column.Band.HasFixedHeaderStyle)				
					styleStr.Append(GetStyleName((column.Band.FixedHeaderStyleMerged), lo.Name + DASH + column.Band.Index + DASH + fixedHeaderClassStr));
				else if (column.Header.IsFixed && lo.HasFixedHeaderStyleDefault)
					styleStr.Append(GetStyleName((lo.FixedHeaderStyleMerged), lo.Name + DASH +fixedHeaderClassStr));				
				else if (column.Band != null && (column.Band.HasFooterStyle || column.Band.HasHeaderStyle) )
					styleStr.Append(GetStyleName((column.Band.FooterStyleMerged), lo.Name + DASH + column.Band.Index + DASH + footerClassStr));
				else
					styleStr.Append(GetStyleName(lo.FooterStyleMerged, lo.Name + DASH + footerClassStr));				
			}

			// Without a column footer style, part 1 carries no style declarations, only
			// display:none for columns hidden on the client.
			if (part == 1 && column.Hidden && !column.ServerOnly)
				styleStr.Append("display:none;");

			return styleStr.ToString();
		}		
		#endregion Resolve ColumnFooterStyle

		#region Resolve RowLabelStyle

		internal override string ResolveRowLabelStyleString(UltraGridRow row)
		{
			StringBuilder styleStr = new StringBuilder();
			if(row!=null)
			{				
				row.GetRowLevel();
				if (row.HasRowSelectorStyle)
				{					
					if (row.RowSelectorStyleMerged.CssClass.Length > 0)
						styleStr.Append(" class='" + row.RowSelectorStyleMerged.CssClass + "'");
					GridItemStyle itemStyle=row.RowSelectorStyleMerged;
					// text-align:center is appended only when the style sets no alignment of its own.
					styleStr.Append(" style='" + writeStyles(itemStyle, "") + (itemStyle.HorizontalAlign == HorizontalAlign.NotSet? "text-align:center;" : string.Empty) + "'");
					return styleStr.ToString();
				}
				else if (row.Band != null)
				{
					// A band selector or header style yields only a class attribute with no inline
					// style. The class is wrapped only when GetStyleName returned text.
					if (row.Band.HasRowSelectorStyle || row.Band.HasHeaderStyle)
					{
						styleStr.Append(GetStyleName((row.Band.RowSelectorStyleMerged), lo.Name + DASH + row.Band.Index + DASH +rowLabelClassStr));						
						if (styleStr.Length > 0)
						{
							styleStr.Insert(0, " class='");
							styleStr.Append("'");
						}
						return styleStr.ToString();
					}
				}		
			}
			// A null row, or a row whose band has no selector or header style, falls back to the
			// renderer's currentBand. The band index is put into the generated name only when that
			// band has its own selector or header style.
			if (currentBand.HasRowSelectorStyle || currentBand.HasHeaderStyle)
				styleStr.Append(GetStyleName((currentBand.RowSelectorStyleMerged), lo.Name + DASH + currentBand.Index + DASH + rowLabelClassStr));
			else
				styleStr.Append(GetStyleName(currentBand.RowSelectorStyleMerged, lo.Name + DASH + rowLabelClassStr));			

			if (styleStr.Length > 0)
			{
				styleStr.Insert(0, " class='");
				styleStr.Append("'");
			}
			return styleStr.ToString();
		}
		
		/// <summary>
		/// Returns the style object by the same order of row, band and layout, but the last
		/// fallback is the layout's row selector style rather than currentBand's.
		/// </summary>
		internal override GridItemStyle ResolveRowLabelStyle(UltraGridRow row)
		{
			if(row!=null)
			{				
				if (row.HasRowSelectorStyle)
					return row.RowSelectorStyleMerged;
				else if (row.Band != null)
				{
					if (row.Band.HasRowSelectorStyle || row.Band.HasHeaderStyle)
						return row.Band.RowSelectorStyleMerged;					
				}		
			}

			return lo.RowSelectorStyleMerged;
		}
		#endregion Resolve RowLabelStyle		
		
		
		/// <summary>
		/// Replaces each leading and trailing ' ' with &amp;nbsp; and leaves other whitespace and
		/// inner spaces as they are. For example, "  ab " gives i=2 and j=1, so the result is
		/// "&amp;nbsp;&amp;nbsp;ab&amp;nbsp;". A null input returns null, and when no edge spaces
		/// exist the string is returned unchanged apart from the optional line-break translation.
		/// </summary>
		internal string ReplaceLeadTrailSpaces(string s, bool translateLineBreaks)
		{
			if (s==null) 
				return null;
			int i=0;
			for (;i<s.Length && s[i]==' ';i++);
			int j=0;
			// The i<s.Length test stops the trailing count when the string is all spaces, so such
			// a string gets only leading &nbsp; and the Substring length never goes negative.
			for (;i<s.Length && j<s.Length && s[s.Length-1-j]==' ';j++);
			if (i == 0 && j==0) 
			{
				if (translateLineBreaks) 
				{
					return UltraGridColumn.TranslateLineBreaks(s);
				}
				return s;
			}
                        // The renderer's shared sb builder is cleared and reused, so anything it
                        // held before this call is lost.
                        sb.Remove(0,sb.Length);
			for (int k=0;k<i;k++) 
			{
				sb.Append("&nbsp;");
			}
			sb.Append(s.Substring(i,s.Length-i-j));
			for (int k=0;k<j;k++) 
			{
				sb.Append("&nbsp;");
			}	
			if (translateLineBreaks) 
			{
				return UltraGridColumn.TranslateLineBreaks(sb.ToString());
			}
                        return sb.ToString();
		}
		
		/// <summary>
		/// Sets CurrentRowNumber to zero on this collection and, by recursion, on the child rows of
		/// every row at all depths.
		/// </summary>
		private void ClearRowNumbersFromDataIslands(RowsCollection rc)
		{			
			rc.CurrentRowNumber = 0;
			foreach (UltraGridRow r in rc)			
				ClearRowNumbersFromDataIslands(r.Rows);			
		}

		/// <summary>
		/// Renders an add-new row that is not kept in the data. A temporary row holding each
		/// root-band column's DefaultValue is inserted, rendered, and then removed from the same
		/// position.
		/// </summary>
		internal override void RenderAddNewRowStationary(AddNewRowView view)
		{				
			UltraGridRow r = new UltraGridRow();
			r.isAddNewRow = true;
			for (int k = 0; k < lo.Rows.Band.Columns.Count; k++)
			{
				r.Cells.Add(new UltraGridCell(lo.Rows.Band.Columns[k].DefaultValue));
			}
			
			if (view == AddNewRowView.Top)
				lo.Rows.Insert(0, r, false);
			else
				lo.Rows.Add(r, false, false);


			// With separate borders, when the band's row style sets a top width of 0 but has a
			// border or bottom width, the new bottom row gets a top border of that width. For
			// example, WidthTop 0 with WidthBottom 1px and no BorderWidth gives a top border of
			// 1px.
			if (view == AddNewRowView.Bottom && lo.Bands[0].BorderCollapseResolved == BorderCollapse.Separate)
			{
				if (!lo.Bands[0].RowStyleMerged.BorderDetails.WidthTop.IsEmpty && 
					lo.Bands[0].RowStyleMerged.BorderDetails.WidthTop.Value == 0 &&
					(!lo.Bands[0].RowStyleMerged.BorderWidth.IsEmpty || (!lo.Bands[0].RowStyleMerged.BorderDetails.WidthBottom.IsEmpty))) 
					r.Style.BorderDetails.WidthTop = Unit.Pixel((int)(lo.Bands[0].RowStyleMerged.BorderWidth.IsEmpty ? lo.Bands[0].RowStyleMerged.BorderDetails.WidthBottom.Value : lo.Bands[0].RowStyleMerged.BorderWidth.Value));
			}				

			// The row pre-area, label and data must be rendered while the row is in the
			// collection, because the removal below assumes it is still first or last.
			RenderRowPreArea(r);
			RenderRowLabel(r);
			RenderRowData(r);

			if (view == AddNewRowView.Top)
				lo.Rows.RemoveAt(0);
			else
				lo.Rows.RemoveAt(lo.Rows.Count-1);
		}

		/// <summary>
		/// When replacePlus is true, the plus signs that UrlEncodeUnicode writes for spaces are
		/// replaced by the SPACE constant.
		/// </summary>
		internal static string UrlEncode(string enc, bool replacePlus)
		{
			string s = UrlEncode(enc);
			return replacePlus ? s.Replace("+", SPACE) : s;
		}

		internal static string UrlEncode(string enc)
		{
			return System.Web.HttpUtility.UrlEncodeUnicode(enc);
		}

		internal static string UrlDecode(string enc)
		{
			return System.Web.HttpUtility.UrlDecode(enc, System.Text.Encoding.UTF7);
		}		
	}
}
