/*
 * Builds the client-side script statement that carries a grid's global settings, and resolves the
 * CSS class names that statement and other rendering code reuse. RenderGridPropertiesArray first
 * scans bands and columns to count group-by columns and band label cells for the Outlook group-by
 * view, and clears allowClientSort when any column merges cells. It then makes sure the page count
 * exists before writing one JavaScript array literal whose elements follow a fixed order. The
 * Get*ClassName helpers work out a class name on first use and keep it in a field, so every later
 * call on the same renderer returns that stored string.
 */
namespace Infragistics.WebUI.UltraWebGrid
{

    using System;
    using System.Globalization;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    internal partial class RenderDHTMLGrid
    {

	/// <summary>
	/// Writes a single statement "igtbl_&lt;Name&gt;_GridProps = [...];". Any field read after the
	/// scans, such as allowClientSort, is already final when the array is built, because the scans
	/// and CalculatePageCount run first.
	/// </summary>
	internal override void RenderGridPropertiesArray()
	{
		// Holds group-by columns plus band label cells, and stays 0 outside the OutlookGroupBy
		// view. Example: with two bands, band 0 having two group-by columns and band 1 none,
		// IntermediateBandsOnly gives 2+1=3 and All gives 2+1+0+1=4.
		int groupByFinalColumnCount = 0;

		//
		// For GroupByView: Calculate the number of actual (rendered) columns
		//
		if (this.lo.ViewType == ViewType.OutlookGroupBy)
		{
			int b;
			for (b = 0; b < this.lo.Bands.Count; ++b)
			{
				// Kept so the label rules below can tell whether this band added any group-by
				// column of its own.
				var prevCountColGroup = groupByFinalColumnCount;
				for (int i = 0; i < this.lo.Bands[b].Columns.Count; ++i)
				{
					// In this branch a merged-cell column clears allowClientSort, but the loop
					// keeps going, because the group-by count must cover every column of every
					// band.
					if (this.lo.Bands[b].Columns[i].IsGroupByColumn) groupByFinalColumnCount += 1;
					if (this.lo.Bands[b].Columns[i].MergeCells)
						allowClientSort = false;
				}
				// With All, every band gets a label cell, even one that has no group-by columns.
				if (this.lo.GroupByBox.ShowBandLabels == ShowBandLabels.All)
				{
					groupByFinalColumnCount += 1;
				}
				else if (this.lo.GroupByBox.ShowBandLabels == ShowBandLabels.AllWithGroupByColumnsOnly &&
					groupByFinalColumnCount != prevCountColGroup)
				{
					// Here a label is counted only when this band added at least one group-by
					// column.
					groupByFinalColumnCount += 1;
				}
				else if (((this.lo.GroupByBox.ShowBandLabels == ShowBandLabels.IntermediateBandsOnly) || (this.lo.GroupByBox.ShowBandLabels == ShowBandLabels.NotSet))
					&& groupByFinalColumnCount != prevCountColGroup && b < (this.lo.Bands.Count - 1))
				{
					// NotSet is treated like IntermediateBandsOnly. The last band never gets a
					// label, because b must be below Count - 1.
					groupByFinalColumnCount += 1;
				}
			}
		}
		else
		{
			// Both loop conditions test allowClientSort, so the scan stops at the first
			// merged-cell column. It does not run at all if sorting was already turned off.
			for (int bandsCnt = 0; bandsCnt < this.lo.Bands.Count && allowClientSort; bandsCnt++)
			{
				for (int columnsCnt = 0; columnsCnt < this.lo.Bands[bandsCnt].Columns.Count && allowClientSort; columnsCnt++)
				{
					if (this.lo.Bands[bandsCnt].Columns[columnsCnt].MergeCells)
					{
						allowClientSort = false;
					}
				}
			}
		}

		// If we need to calculate and haven't already done so...
		if (this.lo.Pager.AllowPaging && this.lo.Pager.PageCount == -1)
		{
			// A PageCount of -1 marks a value not yet calculated. It must be filled in here,
			// because the array below writes PageCount out directly.
			this.lo.Grid.CalculatePageCount();
		}

		// Elements are positional, so adding, removing or reordering one shifts the index of every
		// later element. Booleans are lower-cased to form JavaScript true/false literals, and
		// enums are written as their integer values. The edit-cell class is the optional CssClass
		// plus a space, then Name-dash-editCellClassStr: for example, CssClass "x" and Name "G"
		// give "x G-" followed by editCellClassStr, and it becomes empty when there is no edit
		// style. Activation settings form a nested array, and inside it border details are a
		// further array of four colors, four styles and four widths, each in left, top, right,
		// bottom order. Empty colors and NotSet styles become "". The currency group and decimal
		// separators are joined with "|". Stationary margins are sent only for IE5, IE6 or
		// up-level Netscape browsers, and 0 otherwise.
		this.iwl(this.concat(
			"igtbl_" , this.lo.Name , "_GridProps = [" , // values for grid settings
			this.addNewIncl.ToString().ToLower(CultureInfo.CurrentCulture) , GridRendererBase.COMMA ,
			((int)this.lo.AddNewBox.View).ToString() , GridRendererBase.COMMA ,
			((int)this.lo.AllowAddNewDefault).ToString() , GridRendererBase.COMMA ,
			((int)this.lo.AllowColSizingDefault).ToString() , GridRendererBase.COMMA ,
			((int)this.lo.AllowDeleteDefault).ToString() , GridRendererBase.COMMA ,
			((int)this.lo.AllowSortingDefault).ToString() , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.GetItemClassName() , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.GetAltClassName() , GridRendererBase.QUOTE , GridRendererBase.COMMA ,
			((int)this.lo.AllowUpdateDefault).ToString() , GridRendererBase.COMMA ,
			((int)this.lo.CellClickActionDefault).ToString() , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(!this.lo.HasEditCellStyleDefault ? "" :
			  this.concat((this.lo.EditCellStyleDefault.CssClass != null && this.lo.EditCellStyleDefault.CssClass.Length != 0 ? this.concat(this.lo.EditCellStyleDefault.CssClass , " ") : ""),
							this.lo.Name , GridRendererBase.DASH , editCellClassStr)),
			GridRendererBase.QUOTE , GridRendererBase.COMMA , ((int)this.lo.ExpandableDefault).ToString() , GridRendererBase.COMMA , GridRendererBase.QUOTE , 
			this.GetStyleName(this.lo.FooterStyleMerged, this.concat(this.lo.Name, GridRendererBase.DASH, this.footerClassStr)) +
			GridRendererBase.QUOTE , GridRendererBase.COMMA ,
			GridRendererBase.QUOTE , this.GetGroupClassName() ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , groupByFinalColumnCount.ToString() ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE , this.GetStyleName(this.lo.HeaderStyleMerged,
				this.concat(this.lo.Name, GridRendererBase.DASH, this.headerClassStr)) +
			GridRendererBase.QUOTE , GridRendererBase.COMMA , ((int)this.lo.HeaderClickActionDefault).ToString() ,
			GridRendererBase.COMMA , this.lo.IndentationDefault.ToString() ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE , this.lo.NullTextDefault ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.GetRowExpAreaClassName() , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.GetRowLabelClassName() , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.GetStyleName(
			this.lo.SelectedGroupByRowStyleMerged, this.concat(this.lo.Name, GridRendererBase.DASH, this.selectedGroupByRowClassStr)) +
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE , this.GetStyleName(
			this.lo.SelectedHeaderStyleMerged, this.concat(this.lo.Name, GridRendererBase.DASH, this.selectedHeaderClassStr)) +
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.GetStyleName(this.lo.SelectedRowStyleMerged, this.concat(this.lo.Name, GridRendererBase.DASH, this.selectedItemClassStr)) +
			GridRendererBase.QUOTE , GridRendererBase.COMMA ,
			((int)this.lo.RowSizingDefault).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.SelectTypeCellDefault).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.SelectTypeColDefault).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.SelectTypeRowDefault).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.GroupByBox.ShowBandLabels).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.ViewType).ToString() ,
			GridRendererBase.COMMA , this.lo.Pager.AllowPaging.ToString().ToLower(CultureInfo.CurrentCulture) ,
			GridRendererBase.COMMA , this.lo.Pager.PageCount.ToString() ,
			GridRendererBase.COMMA , this.lo.Pager.CurrentPageIndex.ToString() ,
			GridRendererBase.COMMA , this.lo.Pager.PageSize.ToString() , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.CollapseImageResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.ExpandImageResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.CurrentRowImageResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.CurrentEditRowImageResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.NewRowImageResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.BlankImageResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.SortAscendingResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ImageUrls.SortDescendingResolved , GridRendererBase.QUOTE , GridRendererBase.COMMA , "[" ,
			this.lo.ActivationObject.AllowActivation.ToString().ToLower(CultureInfo.CurrentCulture) ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE , "#" + this.tohex(this.lo.ActivationObject.BorderColor.ToArgb()) ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderStyle != BorderStyle.NotSet? this.lo.ActivationObject.BorderStyle.ToString() : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ActivationObject.BorderWidth.ToString() , GridRendererBase.QUOTE , GridRendererBase.COMMA , "[" ,
			GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.ColorLeft.IsEmpty == false ?
			"#" + this.tohex(this.lo.ActivationObject.BorderDetails.ColorLeft.ToArgb()) : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.ColorTop.IsEmpty == false ?
			"#" + this.tohex(this.lo.ActivationObject.BorderDetails.ColorTop.ToArgb()) : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.ColorRight.IsEmpty == false ?
			"#" + this.tohex(this.lo.ActivationObject.BorderDetails.ColorRight.ToArgb()) : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.ColorBottom.IsEmpty == false ?
			"#" + this.tohex(this.lo.ActivationObject.BorderDetails.ColorBottom.ToArgb()) : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.StyleLeft != BorderStyle.NotSet ?
			this.lo.ActivationObject.BorderDetails.StyleLeft.ToString() : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.StyleTop != BorderStyle.NotSet ?
			this.lo.ActivationObject.BorderDetails.StyleTop.ToString() : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.StyleRight != BorderStyle.NotSet ?
			this.lo.ActivationObject.BorderDetails.StyleRight.ToString() : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			(this.lo.ActivationObject.BorderDetails.StyleBottom != BorderStyle.NotSet ?
			this.lo.ActivationObject.BorderDetails.StyleBottom.ToString() : "") ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ActivationObject.BorderDetails.WidthLeft.ToString() , GridRendererBase.QUOTE ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ActivationObject.BorderDetails.WidthTop.ToString() , GridRendererBase.QUOTE ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ActivationObject.BorderDetails.WidthRight.ToString() , GridRendererBase.QUOTE ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			this.lo.ActivationObject.BorderDetails.WidthBottom.ToString() , GridRendererBase.QUOTE , 
			"]" , "]" ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE ,
			System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator , "|" ,
			System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator , GridRendererBase.QUOTE ,
			GridRendererBase.COMMA , ((int)this.lo.RowSelectorsDefault).ToString() ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE , this.lo.Grid.UniqueID , GridRendererBase.QUOTE ,
			GridRendererBase.COMMA , (this.lo.Browser == BrowserTarget.IE6|| this.lo.Browser == BrowserTarget.IE5 || this.lo.IsNetscapeUpLevelBrowser() ? (int)this.lo.StationaryMargins : 0).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.LoadOnDemand).ToString() ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE , (this.lo.ImageUrls.RowLabelBlankImage == null? "" : this.lo.ImageUrls.RowLabelBlankImageResolved) , GridRendererBase.QUOTE ,
			GridRendererBase.COMMA , 
			this.lo.EnableInternalRowsManagement.ToString().ToLower(CultureInfo.CurrentCulture),
			GridRendererBase.COMMA , 
			((int)this.lo.TabDirection).ToString() , 
			GridRendererBase.COMMA , GridRendererBase.QUOTE , this.lo.Grid.ClientID , GridRendererBase.QUOTE , 
			GridRendererBase.COMMA , this.lo.DefaultCentury.ToString() , 
			GridRendererBase.COMMA , this.useFixedHeaders.ToString().ToLower() , 
			GridRendererBase.COMMA , ((int)this.lo.FixedHeaderIndicatorDefault).ToString() , 
			GridRendererBase.COMMA , GridRendererBase.QUOTE , (this.lo.ImageUrls.FixedHeaderOnImageResolved), GridRendererBase.QUOTE , 
			GridRendererBase.COMMA , GridRendererBase.QUOTE , (this.lo.ImageUrls.FixedHeaderOffImageResolved), GridRendererBase.QUOTE , 
			GridRendererBase.COMMA , ((int)this.lo.FixedColumnScrollType).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.TableLayout).ToString() ,
			GridRendererBase.COMMA , ((int)this.lo.AllowRowNumberingDefault).ToString() ,
			GridRendererBase.COMMA , (this.lo.EnableClientSideRenumbering ? "1" : "0") ,
			GridRendererBase.COMMA , ((int)this.lo.XmlLoadOnDemandType).ToString() ,
			
			GridRendererBase.COMMA , GridRendererBase.QUOTE , (!this.lo.FilterOptionsDefault.HasFilterDropDownStyle ? "" : 
			this.GetStyleName(this.lo.FilterOptionsDefault.FilterDropDownStyle, this.concat(this.lo.Name, GridRendererBase.DASH, this.filterDropDownClassString))),
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE , (!this.lo.FilterOptionsDefault.HasFilterHighlightRowStyle ? "" : 
			this.GetStyleName(this.lo.FilterOptionsDefault.FilterHighlightRowStyle, this.concat(this.lo.Name, GridRendererBase.DASH, this.filterHighlightRowClassString))),
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE , (this.lo.ImageUrls.FilterImageResolved),
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE , (this.lo.ImageUrls.FilterAppliedImageResolved),
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE , "",
			GridRendererBase.QUOTE , GridRendererBase.COMMA , GridRendererBase.QUOTE , Infragistics.WebUI.Shared.ImageUrls.getProgressIndicatorImage(this.lo.Grid.Page) ,
			GridRendererBase.QUOTE , GridRendererBase.COMMA , this.lo.EnableProgressIndicator.ToString().ToLower() ,
			GridRendererBase.COMMA , GridRendererBase.QUOTE , (this.lo.ImageUrls.GridCornerImageResolved),
			GridRendererBase.QUOTE, "];"));
	}

	/// <summary>
	/// Resolves the row style class on the first call, with Name-dash-itemClassStr as the fallback
	/// name passed to GetStyleName. A null field means the value has not been worked out yet.
	/// Changes to RowStyleMerged after the first call are not picked up on this renderer.
	/// </summary>
	internal String GetItemClassName()
	{
		// The check is on null, so a non-null result, including an empty string, is computed only
		// once.
		if (this.resolvedItemClassName == null)
		{
		    this.resolvedItemClassName = GetStyleName(this.lo.RowStyleMerged,
		        this.concat(this.lo.Name , GridRendererBase.DASH , this.itemClassStr));
		}
		return this.resolvedItemClassName;
	}

	/// <summary>
	/// Gives string.Empty when there is no default alternate-row style. Otherwise it is the
	/// optional CssClass plus a space, then Name-dash-altItemClassStr: for example, CssClass "alt"
	/// and Name "G" give "alt G-" followed by altItemClassStr.
	/// </summary>
	internal String GetAltClassName()
	{
		if (this.resolvedAltClassName == null)
		{
		    // The empty-string case is stored too, and since it is not null it is not recomputed
		    // on later calls.
		    this.resolvedAltClassName = (this.lo.HasRowAlternateStyleDefault == false? string.Empty :
		        this.concat((this.lo.RowAlternateStyleMerged.CssClass != null &&
		            this.lo.RowAlternateStyleMerged.CssClass.Length != 0 ?
		        	this.concat(this.lo.RowAlternateStyleMerged.CssClass, GridRendererBase.SPACE) : string.Empty),
		            this.lo.Name , GridRendererBase.DASH,  this.altItemClassStr));
		}
		return this.resolvedAltClassName;
	}

	/// <summary>
	/// Resolves the row selector (row label) class from RowSelectorStyleMerged once, with
	/// Name-dash-rowLabelClassStr as the fallback, and then reuses the stored value.
	/// </summary>
	internal String GetRowLabelClassName()
	{
		if (this.resolvedRowLabelClassName == null)
		{
		    this.resolvedRowLabelClassName = GetStyleName(
		        this.lo.RowSelectorStyleMerged, this.concat(this.lo.Name , GridRendererBase.DASH , this.rowLabelClassStr));
		}
		return this.resolvedRowLabelClassName;
	}

	/// <summary>
	/// Resolves the row expansion area class once from RowExpAreaStyleMerged, falling back to
	/// Name-dash-expAreaClassStr. RenderGridPropertiesArray reads it through this method, not the
	/// field.
	/// </summary>
	internal String GetRowExpAreaClassName()
	{
		if (this.resolvedRowExpAreaClassName == null)
		{
		    this.resolvedRowExpAreaClassName = GetStyleName(this.lo.RowExpAreaStyleMerged,
		        this.concat(this.lo.Name , GridRendererBase.DASH , this.expAreaClassStr));
		}
		return this.resolvedRowExpAreaClassName;
	}

	/// <summary>
	/// Resolves the group-by row class from GroupByRowStyleMerged on first use, falling back to
	/// Name-dash-groupByRowClassStr. Later calls return the stored string even if the style
	/// changes.
	/// </summary>
	internal String GetGroupClassName()
	{
		if (this.resolvedGroupClassName == null)
		{
		    this.resolvedGroupClassName = GetStyleName(this.lo.GroupByRowStyleMerged,
		        this.concat(this.lo.Name , GridRendererBase.DASH , this.groupByRowClassStr));
		}
		return this.resolvedGroupClassName;
	}

    }

}
