/*
 * Writes the client-side script that describes the grid's bands, with one positional array literal
 * per band, and computes the per-band CSS class names that those literals carry. RenderBandsArray
 * walks the bands and builds optional header and footer layout markup in the shared sbRender
 * buffer. It then writes each band's settings in a fixed order, which the client reads by
 * position. Each Get…ClassName helper computes its string on first use and stores it on the band,
 * so later calls return the stored value. RenderColumnsArrays walks the same range of bands and
 * hands each index to RenderColumnArray.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Drawing.Drawing2D;
using Infragistics.WebUI.Shared;
using Style = System.Web.UI.WebControls.Style;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid
	{

		/// <summary>
		/// Emits "igtbl_&lt;grid name&gt;_Bands = [", then one band entry per line, then "];". The
		/// indent and outdent calls bracket the entries so they are written one level deeper.
		/// </summary>
		internal override void RenderBandsArray()
		{
			int i;
			UltraGridBand band;
			string headerStr,footerStr;

			//bands
            this.iwl("igtbl_" + this.lo.Name + "_Bands = [");
			this.indent();

            // In flat view only band 0 is written; otherwise every band is. For example, three
            // bands in flat view give a single entry, and the same three in any other view give
            // three entries.
            for (i = 0; i < (this.lo.ViewType == ViewType.Flat ? 1:this.lo.Bands.Count); i++)
			{
				band = this.lo.Bands[i];

				// Both strings are always written into the band entry in quotes, so a band without
				// a layout sends empty strings rather than omitting the fields.
				headerStr = string.Empty;
				footerStr = string.Empty;
				
				// Layout markup is built only for a child band or a grouped band, and then only
				// when adding rows resolves to Yes or the browser level is Xml; band 0 that is not
				// grouped never gets it.
				if ((band.Index > 0 || band.IsGrouped()) &&
					(band.AllowAddResolved == AllowAddNew.Yes || this.lo.Grid.Browser == BrowserLevel.Xml))
				{
					if (band.HasHeaderLayout || band.HasFooterLayout)
					{
						if (band.HasHeaderLayout)
						{
							// sbRender is a shared buffer, so it is emptied before each render;
							// otherwise text from an earlier render would be prefixed to this
							// band's header markup.
							this.sbRender.Remove(0, sbRender.Length);
							this.RenderColumnsHeaders(this.sbRender, band, string.Empty);
							// The rendered headers are URL-encoded, and any '+' left in the result
							// is turned back into a space before it goes into the quoted script
							// literal.
							headerStr = UrlEncode(this.sbRender.ToString ()).Replace("+", " ");
						}

						// Footer markup also needs column footers to resolve to Yes; a footer
						// layout with hidden footers leaves footerStr empty.
						if (band.ColFootersVisibleResolved == ShowMarginInfo.Yes && band.HasFooterLayout)
						{
							// Cleared again because the header markup may still be sitting in the
							// buffer.
							this.sbRender.Remove(0, sbRender.Length);
							this.RenderColumnsFooters(this.sbRender, band, string.Empty);
							footerStr = UrlEncode(this.sbRender.ToString ()).Replace("+", " ");
						}
					}
				}

                // Group-by columns are counted only in OutlookGroupBy view, and the count is 0 in
                // every other view. For example, a band with five columns, two of them marked
                // IsGroupByColumn, sends 2. In the entry that follows, each style class is
                // "<CssClass> <grid name>-<band index>-<suffix>", or an empty string when the band
                // has no such style. Column moving is sent as None whenever a header or footer
                // layout exists.
                int countGroupByColumns = 0;
                if( this.lo.ViewType == ViewType.OutlookGroupBy )
                {
                    for( int j = 0; j < band.Columns.Count; j++ )
                    {
                        if( band.Columns[j].IsGroupByColumn )
                        countGroupByColumns++;
                    }
                }
				
				// output array definition
				this.iw("[" + QUOTE + band.Key + QUOTE
					+ COMMA + (int) band.AllowAddResolved  
					+ COMMA + (int) band.AllowColSizing  
					+ COMMA + (int) band.AllowDelete
					+ COMMA + (int) band.AllowSorting 
					+ COMMA + QUOTE + this.GetBandItemClassName(band) + QUOTE
					+ COMMA + QUOTE + this.GetBandAltClassName(band) + QUOTE
					+ COMMA + (int) band.AllowUpdate
					+ COMMA + (int) band.CellClickAction
					+ COMMA + (int) band.ColHeadersVisibleResolved  
					+ COMMA + (int) band.ColFootersVisibleResolved
					+ COMMA + QUOTE + band.CollapseImageResolved + QUOTE
					+ COMMA + QUOTE + band.CurrentRowImageResolved + QUOTE
					+ COMMA + QUOTE + band.CurrentEditRowImageResolved + QUOTE
					+ COMMA + QUOTE + (band.DefaultRowHeight == Unit.Empty ? this.lo.RowHeightDefault : band.DefaultRowHeight)
					+ QUOTE + COMMA + QUOTE
					+ ((!band.HasEditCellStyle) 
					? "" 
					: ((band.EditCellStyle.CssClass != null && band.EditCellStyle.CssClass.Length!=0)
					? band.EditCellStyle.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH + this.editCellClassStr)
					+ QUOTE
					+ COMMA + (int) band.Expandable
					+ COMMA + QUOTE + band.ExpandImageResolved + QUOTE
					+ COMMA + QUOTE + ((!band.HasFooterStyle && !band.HasHeaderStyle ) 
					? "" 
					: (band.FooterStyleMerged.CssClass != null && band.FooterStyleMerged.CssClass.Length != 0
					? band.FooterStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH + this.footerClassStr)
					+ QUOTE 
					+ COMMA + QUOTE + GetBandGroupClassName(band) + QUOTE 
					+ COMMA + countGroupByColumns
					+ COMMA + QUOTE 
					+ (!band.HasHeaderStyle 
					? "" 
					: ((band.HeaderStyleMerged.CssClass != null && band.HeaderStyleMerged.CssClass.Length != 0)
					? band.HeaderStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH 
					+ this.headerClassStr)
					+ QUOTE
					+ COMMA + (int) band.HeaderClickAction
					+ COMMA + (!band.Hidden ).ToString().ToLower(CultureInfo.CurrentCulture)
					+ COMMA + (band.IsGrouped()).ToString().ToLower(CultureInfo.CurrentCulture)
					+ COMMA + QUOTE + GetBandRowExpAreaClassName(band) + QUOTE
					+ COMMA + QUOTE + ((!band.HasHeaderStyle
					? ((this.lo.HeaderStyleMerged.CssClass.Length != 0) ? this.lo.HeaderStyleMerged.CssClass + " " : "" ) + this.lo.Name + DASH + this.headerClassStr
					: ((band.HeaderStyleMerged.CssClass != null && band.HeaderStyleMerged.CssClass.Length != 0)
					? band.HeaderStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH 
					+ this.headerClassStr))
					+ QUOTE
					+ COMMA + QUOTE + GetBandRowLabelClassName(band) + QUOTE 
					+ COMMA + QUOTE + ((!band.HasSelectedGroupByRowStyle) 
					? "" 
					: ((band.SelectedGroupByRowStyleMerged.CssClass != null && band.SelectedGroupByRowStyleMerged.CssClass.Length != 0)
					? band.SelectedGroupByRowStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH 
					+ this.selectedGroupByRowClassStr)
					+ QUOTE 
					+ COMMA + QUOTE + ((!band.HasSelectedHeaderStyle) 
					? "" 
					: ((band.SelectedHeaderStyleMerged.CssClass != null && band.SelectedHeaderStyleMerged.CssClass.Length != 0)
					? band.SelectedHeaderStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH 
					+ this.selectedHeaderClassStr)
					+ QUOTE 
					+ COMMA + QUOTE + ((!band.HasSelectedRowStyle) 
					? "" 
					: ((band.SelectedRowStyleMerged.CssClass != null && band.SelectedRowStyleMerged.CssClass.Length != 0)
					? band.SelectedRowStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH + band.Index + DASH 
					+ this.selectedItemClassStr)
					+ QUOTE
					+ COMMA + (int) band.RowSizing
					+ COMMA + (int) band.SelectTypeCell
					+ COMMA + (int) band.SelectTypeCol
					+ COMMA + (int) band.SelectTypeRow
					+ COMMA + (int) band.RowSelectors
					+ COMMA + QUOTE + band.NullText + QUOTE
					+ COMMA + QUOTE + (band.RowEditTemplate==null ? "" : this.lo.Name + "_rowtempl_" + i) + QUOTE
					+ COMMA + "[" + ( band.RowEditTemplate == null || !band.HasRowExpandEffects  
					? "" 
					: 
					band.RowExpandEffects.Delay + COMMA +
					band.RowExpandEffects.Duration + COMMA +
					band.RowExpandEffects.Opacity + COMMA +
					QUOTE + "#" + this.tohex(band.RowExpandEffects.ShadowColor.ToArgb()) + QUOTE + COMMA +
					band.RowExpandEffects.ShadowWidth + COMMA +
					QUOTE + band.RowExpandEffects.Type + QUOTE) 
					+ "]"
					+ COMMA + (int) ( band.HasHeaderLayout || band.HasFooterLayout ? AllowColumnMoving.None : band.AllowColumnMovingResolved)
					+ COMMA + (( band.AllowSortingResolved == AllowSorting.OnClient && this.allowClientSort) ).ToString().ToLower(CultureInfo.CurrentCulture)
					+ COMMA + band.IndentationResolved
					+ COMMA + QUOTE + band.RowSelectorStyleMerged.Width + QUOTE
					+ COMMA + QUOTE + (band.DataKeyField == null ? "" : band.DataKeyField ) + QUOTE
					+ COMMA + QUOTE + headerStr + QUOTE
					+ COMMA + QUOTE + footerStr + QUOTE
					+ COMMA + (int) band.FixedHeaderIndicator
					+ COMMA + (int) band.AllowRowNumberingResolved
					+ COMMA + (int) band.IndentationTypeResolved
					+ COMMA + band.HasHeaderLayout.ToString().ToLower()
					+ COMMA + band.HasFooterLayout.ToString().ToLower()
					+ COMMA + (int) band.GroupByColumnsHiddenResolved
					+ COMMA + (int)( band.AllowAddResolved != AllowAddNew.No ? band.AddNewRow.VisibleResolved : AddNewRowVisible.No)
					+ COMMA + (int) band.AddNewRow.ViewResolved
					+ COMMA + QUOTE + ((this.lo.AddNewRowDefault.HasStyle ? this.writeStyles(this.lo.AddNewRowDefault.Style, string.Empty) + SEMICOLON : string.Empty )
					 + (band.AddNewRow.HasStyle ? this.writeStyles(band.AddNewRow.Style, string.Empty) : string.Empty ))
					+ QUOTE
					+ COMMA + band.OptSelectRow.ToString().ToLower()
					+ COMMA + ((int) band.ShowAllConditionResolved == (int)ShowFilterString.Yes ? "1" : "0")
					+ COMMA + ((int) band.ShowEmptyConditionResolved == (int)ShowFilterString.Yes ? "1" : "0")
					+ COMMA + ((int) band.ShowNonEmptyConditionResolved == (int)ShowFilterString.Yes ? "1" : "0")
					+ COMMA + QUOTE + band.FilterAllStringResolved() + QUOTE 
					+ COMMA + QUOTE + band.FilterEmptyStringResolved() + QUOTE 
					+ COMMA + QUOTE + band.FilterNonEmptyStringResolved() + QUOTE 
					+ COMMA + "[" + band.RenderFilters() + "]"
					+ COMMA + (band.ApplyOnAddResolved == DefaultableBoolean.True ? "1" : "0")
					+ COMMA + QUOTE + band.FilterDropDownRowCountResolved() + QUOTE
					+ COMMA + QUOTE + (int)band.RowFilterModeResolved + QUOTE					
					+ "]");
				

				// A comma follows every entry except the last, using the same flat-view bound as
				// the loop. For example, with three bands, entries 0 and 1 get commas and entry 2
				// does not.
				if (i < (this.lo.ViewType == ViewType.Flat ? 1:this.lo.Bands.Count) - 1)
					w(COMMA);

				wl();
			}
			this.outdent();
			this.iwl("];");
		}
		/// <summary>
		/// The item class comes from the band's own row style, or from the layout's default row
		/// style when that style is not empty and GridLines is nonzero. For example, band 2 of grid
		/// "UG" with row CssClass "r" yields "r UG-2-" followed by itemClassStr.
		/// </summary>
		internal string GetBandItemClassName(UltraGridBand band)
		{			
			// Null means the class has not been computed yet. An empty result is stored as
			// string.Empty, which is not null, so a band without a class is also worked out only
			// once.
			if (band.ResolvedBandItemClassName == null)
				band.ResolvedBandItemClassName =
					(band.HasRowStyle || (!band.Layout.RowStyleDefault.IsEmpty(true) && band.GridLines != 0) 
					? (band.RowStyleMerged.CssClass.Length != 0
					? band.RowStyleMerged.CssClass + SPACE 
					: string.Empty )
					+ this.lo.Name + DASH
					+ band.Index + DASH + this.itemClassStr										
					: string.Empty);

			return band.ResolvedBandItemClassName;
		}

		/// <summary>
		/// Same stored-once pattern for alternate rows: a class appears when the band has its own
		/// alternate style, or when the layout has a default alternate style and GridLines is
		/// nonzero.
		/// </summary>
		internal string GetBandAltClassName(UltraGridBand band)
		{
			if (band.ResolvedBandAltClassName == null)
				band.ResolvedBandAltClassName =
					(band.HasRowAlternateStyle || (band.Layout.HasRowAlternateStyleDefault && band.GridLines != 0)? 
					(band.RowAlternateStyleMerged.CssClass != null && band.RowAlternateStyleMerged.CssClass.Length != 0
					? band.RowAlternateStyleMerged.CssClass + SPACE 
					: string.Empty )
					+ this.lo.Name + DASH
					+ band.Index + DASH + this.altItemClassStr										
					: string.Empty);

			return band.ResolvedBandAltClassName;
		}

		/// <summary>
		/// The row-label class is made when the band has a row selector style or a header style;
		/// the CssClass prefix comes from the merged row selector style.
		/// </summary>
		internal string GetBandRowLabelClassName(UltraGridBand band)
		{
			if (band.ResolvedBandRowLabelClassName == null)
				band.ResolvedBandRowLabelClassName =
					(band.HasRowSelectorStyle || band.HasHeaderStyle
					? (band.RowSelectorStyleMerged.CssClass != null && band.RowSelectorStyleMerged.CssClass.Length != 0
					? band.RowSelectorStyleMerged.CssClass + SPACE 
					: string.Empty )
					+ this.lo.Name + DASH
					+ band.Index + DASH + this.rowLabelClassStr										
					: string.Empty);

			return band.ResolvedBandRowLabelClassName;
		}

		/// <summary>
		/// The expansion-area class is made when the band has a header style or a row expansion
		/// area style; the prefix comes from the merged expansion area style.
		/// </summary>
		internal string GetBandRowExpAreaClassName(UltraGridBand band)
		{
			if (band.ResolvedBandRowExpAreaClassName == null)
				band.ResolvedBandRowExpAreaClassName =
					(band.HasHeaderStyle || band.HasRowExpAreaStyle
					? (band.RowExpAreaStyleMerged.CssClass != null && band.RowExpAreaStyleMerged.CssClass.Length != 0
					? band.RowExpAreaStyleMerged.CssClass + SPACE 
					: string.Empty )
					+ this.lo.Name + DASH
					+ band.Index + DASH + this.expAreaClassStr										
					: string.Empty);

			return band.ResolvedBandRowExpAreaClassName;
		}

		/// <summary>
		/// The group-by row class exists only when the band has its own group-by row style; the
		/// band entry sends this value as its group class field.
		/// </summary>
		internal string GetBandGroupClassName(UltraGridBand band)
		{	
			if (band.ResolvedBandGroupClassName == null)
				band.ResolvedBandGroupClassName =
					(band.HasGroupByRowStyle 
					? (band.GroupByRowStyleMerged.CssClass != null && band.GroupByRowStyleMerged.CssClass.Length != 0
					? band.GroupByRowStyleMerged.CssClass + " " 
					: "") + this.lo.Name + DASH
					+ band.Index + DASH + this.groupByRowClassStr										
					: "");

			return band.ResolvedBandGroupClassName;
		}
		

		// generates javascript arrays with column specifications
		internal override void RenderColumnsArrays()
		{
			// Uses the same band bound as RenderBandsArray, so in flat view only band 0's column
			// array is written, which matches the single band entry.
			for (int i=0;i<( this.lo.ViewType == ViewType.Flat ? 1:this.lo.Bands.Count);i++)
				this.RenderColumnArray(i);
		}	
	}
}
