namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Infragistics.WebUI.Shared;

	/// <summary>
	/// The band's settings, what they resolve to against the layout's defaults, and its styles.
	/// </summary>
	public partial class UltraGridBand
	{
		#region Behaviour settings

		/// <summary>Whether the band's rows can be expanded.</summary>
		[DefaultValue(Expandable.NotSet), NotifyParentProperty(true)]
		public Expandable Expandable
		{
			get { return this.Get("Expandable", Expandable.NotSet); }
			set { this.ViewState["Expandable"] = value; }
		}

		/// <summary>Expandable, or the layout default; rows expand unless it is No.</summary>
		[Browsable(false)]
		public Expandable ExpandableResolved
		{
			get { return this.Resolve("Expandable", this.layout.ExpandableDefault); }
		}

		/// <summary>Whether rows can be added to the band.</summary>
		[DefaultValue(AllowAddNew.NotSet), NotifyParentProperty(true)]
		public AllowAddNew AllowAdd
		{
			get { return this.Get("AllowAdd", AllowAddNew.NotSet); }
			set { this.ViewState["AllowAdd"] = value; }
		}

		/// <summary>AllowAdd, or the layout default; No when neither is set.</summary>
		[Browsable(false)]
		public AllowAddNew AllowAddResolved
		{
			get
			{
				AllowAddNew value = this.Resolve("AllowAdd", this.layout.AllowAddNewDefault);
				return value == AllowAddNew.NotSet ? AllowAddNew.No : value;
			}
		}

		/// <summary>Whether rows of the band can be deleted.</summary>
		[DefaultValue(AllowDelete.NotSet), NotifyParentProperty(true)]
		public AllowDelete AllowDelete
		{
			get { return this.Get("AllowDelete", AllowDelete.NotSet); }
			set { this.ViewState["AllowDelete"] = value; }
		}

		/// <summary>Whether the cells of the band can be edited.</summary>
		[DefaultValue(AllowUpdate.NotSet), NotifyParentProperty(true)]
		public AllowUpdate AllowUpdate
		{
			get { return this.Get("AllowUpdate", AllowUpdate.NotSet); }
			set { this.ViewState["AllowUpdate"] = value; }
		}

		/// <summary>AllowUpdate, or the layout default; No when neither is set.</summary>
		[Browsable(false)]
		public AllowUpdate AllowUpdateResolved
		{
			get
			{
				AllowUpdate value = this.Resolve("AllowUpdate", this.layout.AllowUpdateDefault);
				return value == AllowUpdate.NotSet ? AllowUpdate.No : value;
			}
		}

		/// <summary>Whether and where the band's rows can be sorted.</summary>
		[DefaultValue(AllowSorting.NotSet), NotifyParentProperty(true)]
		public AllowSorting AllowSorting
		{
			get { return this.Get("AllowSorting", AllowSorting.NotSet); }
			set { this.ViewState["AllowSorting"] = value; }
		}

		/// <summary>AllowSorting, or the layout default.</summary>
		[Browsable(false)]
		public AllowSorting AllowSortingResolved
		{
			get { return this.Resolve("AllowSorting", this.layout.AllowSortingDefault); }
		}

		/// <summary>Whether the band's columns can be resized.</summary>
		[DefaultValue(AllowSizing.NotSet), NotifyParentProperty(true)]
		public AllowSizing AllowColSizing
		{
			get { return this.Get("AllowColSizing", AllowSizing.NotSet); }
			set { this.ViewState["AllowColSizing"] = value; }
		}

		/// <summary>Whether and where the band's columns can be moved.</summary>
		[DefaultValue(AllowColumnMoving.NotSet), NotifyParentProperty(true)]
		public AllowColumnMoving AllowColumnMoving
		{
			get { return this.Get("AllowColumnMoving", AllowColumnMoving.NotSet); }
			set { this.ViewState["AllowColumnMoving"] = value; }
		}

		/// <summary>AllowColumnMoving, or the layout default.</summary>
		[Browsable(false)]
		public AllowColumnMoving AllowColumnMovingResolved
		{
			get { return this.Resolve("AllowColumnMoving", this.layout.AllowColumnMovingDefault); }
		}

		/// <summary>How rows of the band are numbered: the layout default, None when not set.</summary>
		[Browsable(false)]
		public RowNumbering AllowRowNumberingResolved
		{
			get { return this.layout.AllowRowNumberingDefault == RowNumbering.NotSet ? RowNumbering.None : this.layout.AllowRowNumberingDefault; }
		}

		/// <summary>What a click on a cell does.</summary>
		[DefaultValue(CellClickAction.NotSet), NotifyParentProperty(true)]
		public CellClickAction CellClickAction
		{
			get { return this.Get("CellClickAction", CellClickAction.NotSet); }
			set { this.ViewState["CellClickAction"] = value; }
		}

		/// <summary>What a click on a column header does.</summary>
		[DefaultValue(HeaderClickAction.NotSet), NotifyParentProperty(true)]
		public HeaderClickAction HeaderClickAction
		{
			get { return this.Get("HeaderClickAction", HeaderClickAction.NotSet); }
			set { this.ViewState["HeaderClickAction"] = value; }
		}

		/// <summary>How rows can be selected.</summary>
		[DefaultValue(SelectType.NotSet), NotifyParentProperty(true)]
		public SelectType SelectTypeRow
		{
			get { return this.Get("SelectTypeRow", SelectType.NotSet); }
			set { this.ViewState["SelectTypeRow"] = value; }
		}

		/// <summary>How columns can be selected.</summary>
		[DefaultValue(SelectType.NotSet), NotifyParentProperty(true)]
		public SelectType SelectTypeCol
		{
			get { return this.Get("SelectTypeCol", SelectType.NotSet); }
			set { this.ViewState["SelectTypeCol"] = value; }
		}

		/// <summary>How cells can be selected.</summary>
		[DefaultValue(SelectType.NotSet), NotifyParentProperty(true)]
		public SelectType SelectTypeCell
		{
			get { return this.Get("SelectTypeCell", SelectType.NotSet); }
			set { this.ViewState["SelectTypeCell"] = value; }
		}

		/// <summary>Whether the column pin button is shown in the headers.</summary>
		[DefaultValue(FixedHeaderIndicator.NotSet), NotifyParentProperty(true)]
		public FixedHeaderIndicator FixedHeaderIndicator
		{
			get { return this.Get("FixedHeaderIndicator", FixedHeaderIndicator.NotSet); }
			set { this.ViewState["FixedHeaderIndicator"] = value; }
		}

		/// <summary>
		/// The index of the first column that is not pinned (the pinned columns lead the band).
		/// </summary>
		[Browsable(false)]
		public int FirstNonFixedIndex
		{
			get
			{
				int index = 0;
				while (index < this.columns.Count && this.columns[index].Header.Fixed)
					index++;
				return index;
			}
		}

		/// <summary>True when the band is not rendered.</summary>
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Hidden
		{
			get { return this.Get("Hidden", false); }
			set { this.ViewState["Hidden"] = value; }
		}

		/// <summary>Whether row selection uses the lighter row-level style rules.</summary>
		[DefaultValue(true), NotifyParentProperty(true)]
		public bool OptSelectRow
		{
			get { return this.Get("OptSelectRow", true); }
			set { this.ViewState["OptSelectRow"] = value; }
		}

		#endregion //Behaviour settings

		#region Look settings

		/// <summary>Whether the column headers are shown.</summary>
		[DefaultValue(ShowMarginInfo.NotSet), NotifyParentProperty(true)]
		public ShowMarginInfo ColHeadersVisible
		{
			get { return this.Get("ColHeadersVisible", ShowMarginInfo.NotSet); }
			set { this.ViewState["ColHeadersVisible"] = value; }
		}

		/// <summary>ColHeadersVisible, or the layout default; headers show unless No.</summary>
		[Browsable(false)]
		public ShowMarginInfo ColHeadersVisibleResolved
		{
			get { return this.Resolve("ColHeadersVisible", this.layout.ColHeadersVisibleDefault) == ShowMarginInfo.No ? ShowMarginInfo.No : ShowMarginInfo.Yes; }
		}

		/// <summary>Whether the column footers are shown.</summary>
		[DefaultValue(ShowMarginInfo.NotSet), NotifyParentProperty(true)]
		public ShowMarginInfo ColFootersVisible
		{
			get { return this.Get("ColFootersVisible", ShowMarginInfo.NotSet); }
			set { this.ViewState["ColFootersVisible"] = value; }
		}

		/// <summary>ColFootersVisible, or the layout default; footers show only when Yes.</summary>
		[Browsable(false)]
		public ShowMarginInfo ColFootersVisibleResolved
		{
			get { return this.Resolve("ColFootersVisible", this.layout.ColFootersVisibleDefault) == ShowMarginInfo.Yes ? ShowMarginInfo.Yes : ShowMarginInfo.No; }
		}

		/// <summary>Whether the rows have a row selector.</summary>
		[DefaultValue(RowSelectors.NotSet), NotifyParentProperty(true)]
		public RowSelectors RowSelectors
		{
			get { return this.Get("RowSelectors", RowSelectors.NotSet); }
			set { this.ViewState["RowSelectors"] = value; }
		}

		/// <summary>RowSelectors, or the layout default; selectors show unless No.</summary>
		[Browsable(false)]
		public RowSelectors RowSelectorsResolved
		{
			get { return this.Resolve("RowSelectors", this.layout.RowSelectorsDefault) == RowSelectors.No ? RowSelectors.No : RowSelectors.Yes; }
		}

		/// <summary>Whether rows can be resized.</summary>
		[DefaultValue(RowSizing.Default), NotifyParentProperty(true)]
		public RowSizing RowSizing
		{
			get { return this.Get("RowSizing", RowSizing.Default); }
			set { this.ViewState["RowSizing"] = value; }
		}

		/// <summary>RowSizing, or the layout default.</summary>
		[Browsable(false)]
		public RowSizing RowSizingResolved
		{
			get { return this.Resolve("RowSizing", this.layout.RowSizingDefault); }
		}

		/// <summary>Which grid lines the band's table shows.</summary>
		[DefaultValue(UltraGridLines.NotSet), NotifyParentProperty(true)]
		public UltraGridLines GridLines
		{
			get { return this.Get("GridLines", UltraGridLines.NotSet); }
			set { this.ViewState["GridLines"] = value; }
		}

		/// <summary>GridLines, or the layout default.</summary>
		[Browsable(false)]
		public UltraGridLines GridLinesResolved
		{
			get { return this.Resolve("GridLines", this.layout.GridLinesDefault); }
		}

		/// <summary>The text shown for null values.</summary>
		[DefaultValue(null), NotifyParentProperty(true)]
		public string NullText
		{
			get { return this.Get<string>("NullText", null); }
			set { this.ViewState["NullText"] = value; }
		}

		/// <summary>NullText, or the layout default.</summary>
		[Browsable(false)]
		public string NullTextResolved
		{
			get { return this.NullText != null ? this.NullText : this.layout.NullTextDefault; }
		}

		/// <summary>Whether group-by columns are hidden from the rows and headers.</summary>
		[DefaultValue(GroupByColumnsHidden.NotSet), NotifyParentProperty(true)]
		public GroupByColumnsHidden GroupByColumnsHidden
		{
			get { return this.Get("GroupByColumnsHidden", GroupByColumnsHidden.NotSet); }
			set { this.ViewState["GroupByColumnsHidden"] = value; }
		}

		/// <summary>GroupByColumnsHidden; grouped columns are hidden unless it is No.</summary>
		[Browsable(false)]
		public GroupByColumnsHidden GroupByColumnsHiddenResolved
		{
			get { return this.GroupByColumnsHidden == GroupByColumnsHidden.No ? GroupByColumnsHidden.No : GroupByColumnsHidden.Yes; }
		}

		/// <summary>Whether the band's rows are indented under their parents.</summary>
		[DefaultValue(IndentationType.NotSet), NotifyParentProperty(true)]
		public IndentationType IndentationType
		{
			get { return this.Get("IndentationType", IndentationType.NotSet); }
			set { this.ViewState["IndentationType"] = value; }
		}

		/// <summary>IndentationType; Indented unless it is Flat.</summary>
		[Browsable(false)]
		public IndentationType IndentationTypeResolved
		{
			get { return this.IndentationType == IndentationType.Flat ? IndentationType.Flat : IndentationType.Indented; }
		}

		/// <summary>The width in pixels of one indentation level: the layout default.</summary>
		[Browsable(false)]
		public int IndentationResolved
		{
			get { return this.layout.IndentationDefault; }
		}

		/// <summary>
		/// The width of the band's indentation cell. In margin cells (headers and footers) of a
		/// flat child band the cell covers the indentation of every level above the band, since
		/// its rows are not indented.
		/// </summary>
		internal string GetIndentationString(bool margin)
		{
			int width = this.IndentationResolved;
			if (margin && this.IndentationTypeResolved == IndentationType.Flat && this.Index > 0)
				width *= this.Index + 1;
			return width.ToString(CultureInfo.InvariantCulture) + "px";
		}

		/// <summary>
		/// The width of the band's row selectors: the row selector style's width, or 22px.
		/// </summary>
		internal string GetRowSelectorWidthString()
		{
			Unit width = this.RowSelectorStyleMerged.Width;
			return width.IsEmpty ? "22px" : width.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>The height of the band's rows; empty to use the layout default.</summary>
		[NotifyParentProperty(true)]
		public Unit DefaultRowHeight
		{
			get { return this.Get("DefaultRowHeight", Unit.Empty); }
			set { this.ViewState["DefaultRowHeight"] = value; }
		}

		/// <summary>DefaultRowHeight, or the layout's RowHeightDefault.</summary>
		[Browsable(false)]
		public Unit RowHeightResolved
		{
			get { return this.DefaultRowHeight.IsEmpty ? this.layout.RowHeightDefault : this.DefaultRowHeight; }
		}

		/// <summary>The width of the band's columns that set none; empty to use the layout default.</summary>
		[NotifyParentProperty(true)]
		public Unit DefaultColWidth
		{
			get { return this.Get("DefaultColWidth", Unit.Empty); }
			set { this.ViewState["DefaultColWidth"] = value; }
		}

		/// <summary>The cell padding of the band's table: the layout default.</summary>
		[Browsable(false)]
		public int CellPaddingResolved
		{
			get { return this.layout.CellPaddingDefault; }
		}

		/// <summary>The cell spacing of the band's table: the layout default.</summary>
		[Browsable(false)]
		public int CellSpacingResolved
		{
			get { return this.layout.CellSpacingDefault; }
		}

		/// <summary>The border model of the band's table: the layout default.</summary>
		[Browsable(false)]
		public BorderCollapse BorderCollapseResolved
		{
			get { return this.layout.BorderCollapseDefault; }
		}

		/// <summary>
		/// True when the band's headers stay above the scrolling rows: band 0 with stationary
		/// header margins, unless grouped rows keep their headers in the groups.
		/// </summary>
		[Browsable(false)]
		public bool HasStationaryHeader
		{
			get
			{
				StationaryMargins margins = this.layout.StationaryMargins;
				return this.Index == 0 && (margins == StationaryMargins.Header || margins == StationaryMargins.HeaderAndFooter)
					&& (!this.IsGrouped() || this.layout.StationaryMarginsOutlookGroupBy);
			}
		}

		/// <summary>
		/// True when the band's footers stay below the scrolling rows, like HasStationaryHeader.
		/// </summary>
		[Browsable(false)]
		public bool HasStationaryFooter
		{
			get
			{
				StationaryMargins margins = this.layout.StationaryMargins;
				return this.Index == 0 && (margins == StationaryMargins.Footer || margins == StationaryMargins.HeaderAndFooter)
					&& (!this.IsGrouped() || this.layout.StationaryMarginsOutlookGroupBy);
			}
		}

		#endregion //Look settings

		#region Images

		/// <summary>The image of the expand button; empty to use the layout's.</summary>
		[DefaultValue(null), NotifyParentProperty(true), UrlProperty]
		public string ExpandImage
		{
			get { return this.Get<string>("ExpandImage", null); }
			set { this.ViewState["ExpandImage"] = value; }
		}

		/// <summary>The image of the collapse button; empty to use the layout's.</summary>
		[DefaultValue(null), NotifyParentProperty(true), UrlProperty]
		public string CollapseImage
		{
			get { return this.Get<string>("CollapseImage", null); }
			set { this.ViewState["CollapseImage"] = value; }
		}

		/// <summary>The URL of the expand image.</summary>
		[Browsable(false)]
		public string ExpandImageResolved
		{
			get
			{
				ImageUrls images = this.layout.ImageUrls;
				return string.IsNullOrEmpty(this.ExpandImage) ? images.ExpandImageResolved : images.LocalImgPath(this.ExpandImage, null);
			}
		}

		/// <summary>The URL of the collapse image.</summary>
		[Browsable(false)]
		public string CollapseImageResolved
		{
			get
			{
				ImageUrls images = this.layout.ImageUrls;
				return string.IsNullOrEmpty(this.CollapseImage) ? images.CollapseImageResolved : images.LocalImgPath(this.CollapseImage, null);
			}
		}

		/// <summary>The URL of the current row image: the layout's.</summary>
		[Browsable(false)]
		public string CurrentRowImageResolved
		{
			get { return this.layout.ImageUrls.CurrentRowImageResolved; }
		}

		/// <summary>The URL of the image of the row being edited: the layout's.</summary>
		[Browsable(false)]
		public string CurrentEditRowImageResolved
		{
			get { return this.layout.ImageUrls.CurrentEditRowImageResolved; }
		}

		#endregion //Images

		#region Filtering

		/// <summary>Whether and where rows are filtered: FilterOptions, or the layout's.</summary>
		[Browsable(false)]
		public RowFiltering AllowRowFilteringResolved
		{
			get
			{
				RowFiltering value = this.filterOptions == null ? RowFiltering.NotSet : this.filterOptions.AllowRowFiltering;
				return value != RowFiltering.NotSet ? value : this.layout.AllowRowFilteringResolved;
			}
		}

		/// <summary>Whether filters apply to all rows of the band or to sibling rows only.</summary>
		[Browsable(false)]
		public RowFilterMode RowFilterModeResolved
		{
			get
			{
				RowFilterMode value = this.filterOptions == null ? RowFilterMode.NotSet : this.filterOptions.RowFilterMode;
				if (value == RowFilterMode.NotSet)
					value = this.layout.FilterOptionsDefault.RowFilterMode;
				return value == RowFilterMode.NotSet ? RowFilterMode.AllRowsInBand : value;
			}
		}

		/// <summary>Whether a filter applies as soon as a condition is chosen.</summary>
		[Browsable(false)]
		public DefaultableBoolean ApplyOnAddResolved
		{
			get
			{
				DefaultableBoolean value = this.filterOptions == null ? DefaultableBoolean.Default : this.filterOptions.ApplyOnAdd;
				return value != DefaultableBoolean.Default ? value : this.layout.FilterOptionsDefault.ApplyOnAdd;
			}
		}

		/// <summary>
		/// Whether filter lists are gathered from the data: FilterOptions, the layout's, or else
		/// True only when the band does not keep its state (so the rows are not kept either).
		/// </summary>
		[Browsable(false)]
		public DefaultableBoolean GatherFilterDataResolved
		{
			get
			{
				DefaultableBoolean value = this.filterOptions == null ? DefaultableBoolean.Default : this.filterOptions.GatherFilterData;
				if (value == DefaultableBoolean.Default)
					value = this.layout.FilterOptionsDefault.GatherFilterData;
				if (value == DefaultableBoolean.Default)
					value = this.isTrackingViewState ? DefaultableBoolean.False : DefaultableBoolean.True;
				return value;
			}
		}

		/// <summary>Whether the filter list offers "all"; shown unless set otherwise.</summary>
		[Browsable(false)]
		public ShowFilterString ShowAllConditionResolved
		{
			get { return this.ResolveFilterString(this.filterOptions == null ? ShowFilterString.NotSet : this.filterOptions.ShowAllCondition, this.layout.FilterOptionsDefault.ShowAllCondition); }
		}

		/// <summary>Whether the filter list offers "empty"; shown unless set otherwise.</summary>
		[Browsable(false)]
		public ShowFilterString ShowEmptyConditionResolved
		{
			get { return this.ResolveFilterString(this.filterOptions == null ? ShowFilterString.NotSet : this.filterOptions.ShowEmptyCondition, this.layout.FilterOptionsDefault.ShowEmptyCondition); }
		}

		/// <summary>Whether the filter list offers "not empty"; shown unless set otherwise.</summary>
		[Browsable(false)]
		public ShowFilterString ShowNonEmptyConditionResolved
		{
			get { return this.ResolveFilterString(this.filterOptions == null ? ShowFilterString.NotSet : this.filterOptions.ShowNonEmptyCondition, this.layout.FilterOptionsDefault.ShowNonEmptyCondition); }
		}

		private ShowFilterString ResolveFilterString(ShowFilterString band, ShowFilterString layout)
		{
			ShowFilterString value = band != ShowFilterString.NotSet ? band : layout;
			return value == ShowFilterString.No ? ShowFilterString.No : ShowFilterString.Yes;
		}

		/// <summary>The text of the "all" entry: the band's, or the layout's.</summary>
		internal string FilterAllStringResolved()
		{
			string text = this.filterOptions == null ? null : this.filterOptions.AllString;
			return string.IsNullOrEmpty(text) ? this.layout.FilterOptionsDefault.AllString : text;
		}

		/// <summary>The text of the "empty" entry: the band's, or the layout's.</summary>
		internal string FilterEmptyStringResolved()
		{
			string text = this.filterOptions == null ? null : this.filterOptions.EmptyString;
			return string.IsNullOrEmpty(text) ? this.layout.FilterOptionsDefault.EmptyString : text;
		}

		/// <summary>The text of the "not empty" entry: the band's, or the layout's.</summary>
		internal string FilterNonEmptyStringResolved()
		{
			string text = this.filterOptions == null ? null : this.filterOptions.NonEmptyString;
			return string.IsNullOrEmpty(text) ? this.layout.FilterOptionsDefault.NonEmptyString : text;
		}

		/// <summary>The rows shown in the filter list: the band's count, or the layout's.</summary>
		internal int FilterDropDownRowCountResolved()
		{
			int count = this.filterOptions == null ? 0 : this.filterOptions.DropDownRowCount;
			return count > 0 ? count : this.layout.FilterOptionsDefault.DropDownRowCount;
		}

		/// <summary>
		/// The band's filters for the client band array: one ["columnId",[[op,"value"],...]]
		/// entry per filtered column, the values URL-encoded.
		/// </summary>
		internal string RenderFilters()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; this.columnFilters != null && i < this.columnFilters.Count; i++)
			{
				ColumnFilter filter = this.columnFilters[i];
				if (filter.Column == null || !filter.HasFilterConditions || filter.FilterConditions.Count == 0)
					continue;
				if (sb.Length > 0)
					sb.Append(',');
				sb.Append("[\"").Append(filter.Column.Id).Append("\",[");
				for (int j = 0; j < filter.FilterConditions.Count; j++)
				{
					FilterCondition condition = filter.FilterConditions[j];
					string value = condition.CompareValue == null ? string.Empty : Convert.ToString(condition.CompareValue, CultureInfo.InvariantCulture);
					sb.Append(j > 0 ? ",[" : "[").Append((int)condition.ComparisonOperator).Append(",\"")
						.Append(RenderDHTMLGrid.UrlEncode(value)).Append("\"]");
				}
				sb.Append("]]");
			}
			return sb.ToString();
		}

		#endregion //Filtering

		#region Styles

		private const int headerStyle = 0, footerStyle = 1, rowStyle = 2, rowAlternateStyle = 3, rowSelectorStyle = 4,
			rowExpAreaStyle = 5, editCellStyle = 6, groupByRowStyle = 7, selectedGroupByRowStyle = 8, selectedHeaderStyle = 9,
			selectedRowStyle = 10, fixedCellStyle = 11, fixedHeaderStyle = 12, fixedFooterStyle = 13, formulaErrorStyle = 14,
			rowTemplateStyle = 15;

		private GridItemStyle[] styles = new GridItemStyle[16];
		private GridItemStyle[] mergedStyles = new GridItemStyle[16];

		private GridItemStyle GetStyle(int index)
		{
			if (this.styles[index] == null)
			{
				this.styles[index] = new GridItemStyle(this.isTrackingViewState);
				if (this.Grid != null)
					this.styles[index].Grid = this.Grid;
			}
			return this.styles[index];
		}

		/// <summary>
		/// The band's style copied and, when the layout merges styles, completed from the
		/// layout's style of the same kind. The copy is cached until it is set back to null.
		/// </summary>
		private GridItemStyle GetMerged(int index)
		{
			if (this.mergedStyles[index] == null)
			{
				GridItemStyle merged = new GridItemStyle();
				if (this.styles[index] != null)
					merged.CopyFrom(this.styles[index]);
				GridItemStyle layoutStyle = this.layout != null && this.layout.MergeStyles ? this.LayoutStyle(index) : null;
				if (layoutStyle != null)
					merged.MergeWith(layoutStyle);
				this.mergedStyles[index] = merged;
			}
			return this.mergedStyles[index];
		}

		private GridItemStyle LayoutStyle(int index)
		{
			UltraGridLayout lo = this.layout;
			switch (index)
			{
				case headerStyle: return lo.HeaderStyleMerged;
				case footerStyle: return lo.FooterStyleMerged;
				case rowStyle: return lo.RowStyleMerged;
				case rowAlternateStyle: return lo.RowAlternateStyleMerged;
				case rowSelectorStyle: return lo.RowSelectorStyleMerged;
				case rowExpAreaStyle: return lo.RowExpAreaStyleMerged;
				case editCellStyle: return lo.HasEditCellStyleDefault ? lo.EditCellStyleDefault : null;
				case groupByRowStyle: return lo.GroupByRowStyleMerged;
				case selectedGroupByRowStyle: return lo.SelectedGroupByRowStyleMerged;
				case selectedHeaderStyle: return lo.SelectedHeaderStyleMerged;
				case selectedRowStyle: return lo.SelectedRowStyleMerged;
				case fixedCellStyle: return lo.FixedCellStyleMerged;
				case fixedHeaderStyle: return lo.FixedHeaderStyleMerged;
				case fixedFooterStyle: return lo.FixedFooterStyleMerged;
				case formulaErrorStyle: return lo.FormulaErrorStyleDefault;
				default: return null;
			}
		}

		/// <summary>The look of the band's column headers.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle HeaderStyle { get { return this.GetStyle(headerStyle); } set { this.styles[headerStyle] = value; } }
		/// <summary>The look of the band's column footers.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle FooterStyle { get { return this.GetStyle(footerStyle); } set { this.styles[footerStyle] = value; } }
		/// <summary>The look of the band's rows.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle RowStyle { get { return this.GetStyle(rowStyle); } set { this.styles[rowStyle] = value; } }
		/// <summary>The look of every other row of the band.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle RowAlternateStyle { get { return this.GetStyle(rowAlternateStyle); } set { this.styles[rowAlternateStyle] = value; } }
		/// <summary>The look of the band's row selectors.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle RowSelectorStyle { get { return this.GetStyle(rowSelectorStyle); } set { this.styles[rowSelectorStyle] = value; } }
		/// <summary>The look of the band's expansion area.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle RowExpAreaStyle { get { return this.GetStyle(rowExpAreaStyle); } set { this.styles[rowExpAreaStyle] = value; } }
		/// <summary>The look of a cell being edited.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle EditCellStyle { get { return this.GetStyle(editCellStyle); } set { this.styles[editCellStyle] = value; } }
		/// <summary>The look of the band's group-by rows.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle GroupByRowStyle { get { return this.GetStyle(groupByRowStyle); } set { this.styles[groupByRowStyle] = value; } }
		/// <summary>The look of a selected group-by row.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle SelectedGroupByRowStyle { get { return this.GetStyle(selectedGroupByRowStyle); } set { this.styles[selectedGroupByRowStyle] = value; } }
		/// <summary>The look of a selected column header.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle SelectedHeaderStyle { get { return this.GetStyle(selectedHeaderStyle); } set { this.styles[selectedHeaderStyle] = value; } }
		/// <summary>The look of a selected row.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle SelectedRowStyle { get { return this.GetStyle(selectedRowStyle); } set { this.styles[selectedRowStyle] = value; } }
		/// <summary>The look of the cells of pinned columns.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle FixedCellStyle { get { return this.GetStyle(fixedCellStyle); } set { this.styles[fixedCellStyle] = value; } }
		/// <summary>The look of the headers of pinned columns.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle FixedHeaderStyle { get { return this.GetStyle(fixedHeaderStyle); } set { this.styles[fixedHeaderStyle] = value; } }
		/// <summary>The look of the footers of pinned columns.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle FixedFooterStyle { get { return this.GetStyle(fixedFooterStyle); } set { this.styles[fixedFooterStyle] = value; } }
		/// <summary>The look of a cell whose formula failed.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle FormulaErrorStyle { get { return this.GetStyle(formulaErrorStyle); } set { this.styles[formulaErrorStyle] = value; } }
		/// <summary>The look of the row edit template.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridItemStyle RowTemplateStyle { get { return this.GetStyle(rowTemplateStyle); } set { this.styles[rowTemplateStyle] = value; } }

		/// <summary>True when HeaderStyle was set.</summary>
		[Browsable(false)] public bool HasHeaderStyle { get { return this.styles[headerStyle] != null; } }
		/// <summary>True when FooterStyle was set.</summary>
		[Browsable(false)] public bool HasFooterStyle { get { return this.styles[footerStyle] != null; } }
		/// <summary>True when RowStyle was set.</summary>
		[Browsable(false)] public bool HasRowStyle { get { return this.styles[rowStyle] != null; } }
		/// <summary>True when RowAlternateStyle was set.</summary>
		[Browsable(false)] public bool HasRowAlternateStyle { get { return this.styles[rowAlternateStyle] != null; } }
		/// <summary>True when RowSelectorStyle was set.</summary>
		[Browsable(false)] public bool HasRowSelectorStyle { get { return this.styles[rowSelectorStyle] != null; } }
		/// <summary>True when RowExpAreaStyle was set.</summary>
		[Browsable(false)] public bool HasRowExpAreaStyle { get { return this.styles[rowExpAreaStyle] != null; } }
		/// <summary>True when EditCellStyle was set.</summary>
		[Browsable(false)] public bool HasEditCellStyle { get { return this.styles[editCellStyle] != null; } }
		/// <summary>True when GroupByRowStyle was set.</summary>
		[Browsable(false)] public bool HasGroupByRowStyle { get { return this.styles[groupByRowStyle] != null; } }
		/// <summary>True when SelectedGroupByRowStyle was set.</summary>
		[Browsable(false)] public bool HasSelectedGroupByRowStyle { get { return this.styles[selectedGroupByRowStyle] != null; } }
		/// <summary>True when SelectedHeaderStyle was set.</summary>
		[Browsable(false)] public bool HasSelectedHeaderStyle { get { return this.styles[selectedHeaderStyle] != null; } }
		/// <summary>True when SelectedRowStyle was set.</summary>
		[Browsable(false)] public bool HasSelectedRowStyle { get { return this.styles[selectedRowStyle] != null; } }
		/// <summary>True when FixedCellStyle was set.</summary>
		[Browsable(false)] public bool HasFixedCellStyle { get { return this.styles[fixedCellStyle] != null; } }
		/// <summary>True when FixedHeaderStyle was set.</summary>
		[Browsable(false)] public bool HasFixedHeaderStyle { get { return this.styles[fixedHeaderStyle] != null; } }
		/// <summary>True when FixedFooterStyle was set.</summary>
		[Browsable(false)] public bool HasFixedFooterStyle { get { return this.styles[fixedFooterStyle] != null; } }
		/// <summary>True when FormulaErrorStyle was set.</summary>
		[Browsable(false)] public bool HasFormulaErrorStyle { get { return this.styles[formulaErrorStyle] != null; } }
		/// <summary>True when RowTemplateStyle was set.</summary>
		[Browsable(false)] public bool HasRowTemplateStyle { get { return this.styles[rowTemplateStyle] != null; } }

		internal GridItemStyle HeaderStyleMerged { get { return this.GetMerged(headerStyle); } set { this.mergedStyles[headerStyle] = value; } }
		internal GridItemStyle FooterStyleMerged { get { return this.GetMerged(footerStyle); } set { this.mergedStyles[footerStyle] = value; } }
		internal GridItemStyle RowStyleMerged { get { return this.GetMerged(rowStyle); } set { this.mergedStyles[rowStyle] = value; } }
		internal GridItemStyle RowAlternateStyleMerged { get { return this.GetMerged(rowAlternateStyle); } set { this.mergedStyles[rowAlternateStyle] = value; } }
		internal GridItemStyle RowSelectorStyleMerged { get { return this.GetMerged(rowSelectorStyle); } set { this.mergedStyles[rowSelectorStyle] = value; } }
		internal GridItemStyle RowExpAreaStyleMerged { get { return this.GetMerged(rowExpAreaStyle); } set { this.mergedStyles[rowExpAreaStyle] = value; } }
		internal GridItemStyle EditCellStyleMerged { get { return this.GetMerged(editCellStyle); } set { this.mergedStyles[editCellStyle] = value; } }
		internal GridItemStyle GroupByRowStyleMerged { get { return this.GetMerged(groupByRowStyle); } set { this.mergedStyles[groupByRowStyle] = value; } }
		internal GridItemStyle SelectedGroupByRowStyleMerged { get { return this.GetMerged(selectedGroupByRowStyle); } set { this.mergedStyles[selectedGroupByRowStyle] = value; } }
		internal GridItemStyle SelectedHeaderStyleMerged { get { return this.GetMerged(selectedHeaderStyle); } set { this.mergedStyles[selectedHeaderStyle] = value; } }
		internal GridItemStyle SelectedRowStyleMerged { get { return this.GetMerged(selectedRowStyle); } set { this.mergedStyles[selectedRowStyle] = value; } }
		internal GridItemStyle FixedCellStyleMerged { get { return this.GetMerged(fixedCellStyle); } set { this.mergedStyles[fixedCellStyle] = value; } }
		internal GridItemStyle FixedHeaderStyleMerged { get { return this.GetMerged(fixedHeaderStyle); } set { this.mergedStyles[fixedHeaderStyle] = value; } }
		internal GridItemStyle FixedFooterStyleMerged { get { return this.GetMerged(fixedFooterStyle); } set { this.mergedStyles[fixedFooterStyle] = value; } }
		internal GridItemStyle FormulaErrorStyleMerged { get { return this.GetMerged(formulaErrorStyle); } set { this.mergedStyles[formulaErrorStyle] = value; } }
		internal GridItemStyle RowTemplateStyleMerged { get { return this.GetMerged(rowTemplateStyle); } set { this.mergedStyles[rowTemplateStyle] = value; } }

		/// <summary>The cached CSS class of the band's rows, built by the renderer.</summary>
		internal string ResolvedBandItemClassName { get; set; }
		/// <summary>The cached CSS class of the band's alternate rows.</summary>
		internal string ResolvedBandAltClassName { get; set; }
		/// <summary>The cached CSS class of the band's row selectors.</summary>
		internal string ResolvedBandRowLabelClassName { get; set; }
		/// <summary>The cached CSS class of the band's expansion area.</summary>
		internal string ResolvedBandRowExpAreaClassName { get; set; }
		/// <summary>The cached CSS class of the band's group-by rows.</summary>
		internal string ResolvedBandGroupClassName { get; set; }

		#endregion //Styles
	}
}
