namespace Infragistics.WebUI.UltraWebGrid
{
	// Enums of the grid. Where a value is cast to (int) into the client arrays, the numbers are
	// given explicitly. A NotSet member is 0 and means "inherit from the band or layout".

	#region Grid and layout

	/// <summary>
	/// The browser class the grid renders for.
	/// </summary>
	public enum BrowserLevel
	{
		/// <summary>Detected from the request.</summary>
		Auto,
		/// <summary>Plain HTML.</summary>
		DownLevel,
		/// <summary>Full DHTML.</summary>
		UpLevel,
		/// <summary>DHTML with XML data.</summary>
		Xml
	}

	/// <summary>
	/// The detected browser.
	/// </summary>
	public enum BrowserTarget
	{
		/// <summary>Not detected.</summary>
		Auto = 0,
		/// <summary>Internet Explorer 4.</summary>
		IE4,
		/// <summary>Internet Explorer 5.</summary>
		IE5,
		/// <summary>Internet Explorer 6 or later.</summary>
		IE6,
		/// <summary>Netscape 4.</summary>
		Net4,
		/// <summary>Netscape 6.</summary>
		Net6,
		/// <summary>Netscape 7.</summary>
		Net7,
		/// <summary>Firefox.</summary>
		FireFox
	}

	/// <summary>
	/// What data binding creates.
	/// </summary>
	public enum BindingOption
	{
		/// <summary>Columns and rows.</summary>
		Default,
		/// <summary>Only the columns.</summary>
		ColumnsOnly,
		/// <summary>Only the rows.</summary>
		RowsOnly
	}

	/// <summary>
	/// How the bands are shown.
	/// </summary>
	public enum ViewType
	{
		/// <summary>Only the first band.</summary>
		Flat = 0,
		/// <summary>Child bands under their parent rows.</summary>
		Hierarchical = 1,
		/// <summary>Rows grouped by column values.</summary>
		OutlookGroupBy = 2
	}

	/// <summary>
	/// Editing level of the grid; any value but NotSet renders a read-only grid.
	/// </summary>
	public enum ReadOnly
	{
		/// <summary>Editable.</summary>
		NotSet = 0,
		/// <summary>Plain markup for printing.</summary>
		PrintingFriendly = 1,
		/// <summary>Read-only, no script.</summary>
		LevelZero = 2,
		/// <summary>Read-only with the small script.</summary>
		LevelOne = 3,
		/// <summary>Read-only with scrolling script.</summary>
		LevelTwo = 4
	}

	/// <summary>
	/// When child rows are loaded.
	/// </summary>
	public enum LoadOnDemand
	{
		/// <summary>All rows at binding.</summary>
		NotSet = 0,
		/// <summary>Loaded when a row expands, by the grid.</summary>
		Automatic = 1,
		/// <summary>Loaded by the DemandLoad event.</summary>
		Manual = 2,
		/// <summary>Loaded by XML callbacks.</summary>
		Xml = 3
	}

	/// <summary>
	/// How XML load on demand fetches rows.
	/// </summary>
	public enum XmlLoadOnDemandType
	{
		/// <summary>Rows come with the page.</summary>
		Synchronous = 0,
		/// <summary>Rows come by callback while scrolling.</summary>
		Virtual = 1
	}

	/// <summary>
	/// Which margins stay in place while the rows scroll.
	/// </summary>
	public enum StationaryMargins
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>The header.</summary>
		Header = 1,
		/// <summary>The footer.</summary>
		Footer = 2,
		/// <summary>Header and footer.</summary>
		HeaderAndFooter = 3
	}

	/// <summary>
	/// The CSS table layout of the grid.
	/// </summary>
	public enum TableLayout
	{
		/// <summary>table-layout:auto.</summary>
		Auto = 0,
		/// <summary>table-layout:fixed.</summary>
		Fixed = 1
	}

	/// <summary>
	/// When the scroll bars show.
	/// </summary>
	public enum ScrollBar
	{
		/// <summary>When needed.</summary>
		Auto = 0,
		/// <summary>Always.</summary>
		Always = 1,
		/// <summary>Never.</summary>
		Never = 2
	}

	/// <summary>
	/// Which scroll bars show.
	/// </summary>
	public enum ScrollBarView
	{
		/// <summary>Both.</summary>
		Both = 0,
		/// <summary>Horizontal only.</summary>
		Horizontal = 1,
		/// <summary>Vertical only.</summary>
		Vertical = 2
	}

	/// <summary>
	/// How the columns right of the fixed ones scroll.
	/// </summary>
	public enum FixedColumnScrollType
	{
		/// <summary>Pixel by pixel.</summary>
		Smooth = 0,
		/// <summary>A whole column at a time.</summary>
		ByColumn = 1
	}

	/// <summary>
	/// The direction the Tab key moves the active cell.
	/// </summary>
	public enum TabDirection
	{
		/// <summary>Along the row.</summary>
		LeftToRight = 0,
		/// <summary>Down the column.</summary>
		TopToBottom = 1
	}

	/// <summary>
	/// The document type the page declares.
	/// </summary>
	public enum RenderDtdType
	{
		/// <summary>Not yet read.</summary>
		Unknown,
		/// <summary>The page has no DOCTYPE.</summary>
		DefaultMissing,
		/// <summary>A DOCTYPE not listed here.</summary>
		Other,
		/// <summary>XHTML 1.0 Transitional.</summary>
		Xhtml10Transitional,
		/// <summary>XHTML 1.1.</summary>
		Xhtml11Strict,
		/// <summary>HTML 4.0 Transitional.</summary>
		Html40Transitional,
		/// <summary>HTML 4.0 Frameset.</summary>
		Html40Frameset,
		/// <summary>HTML 4.0 Strict.</summary>
		Html40Strict
	}

	/// <summary>
	/// Where the pager shows.
	/// </summary>
	public enum PagerAppearance
	{
		/// <summary>Above the rows.</summary>
		Top,
		/// <summary>Below the rows.</summary>
		Bottom,
		/// <summary>Above and below.</summary>
		Both
	}

	/// <summary>
	/// Where external renderers write their output.
	/// </summary>
	public enum RenderLocation
	{
		/// <summary>Before the grid.</summary>
		Top,
		/// <summary>After the grid.</summary>
		Bottom
	}

	/// <summary>
	/// The kind of an XML callback request.
	/// </summary>
	public enum XmlHTTPRequestType
	{
		/// <summary>Child rows of an expanded row.</summary>
		LoadChildRows,
		/// <summary>Rows after a sort.</summary>
		Sort,
		/// <summary>More rows while scrolling.</summary>
		LoadMoreRows,
		/// <summary>A request of the page author.</summary>
		Custom,
		/// <summary>A cell edit.</summary>
		UpdateCell,
		/// <summary>A row edit.</summary>
		UpdateRow,
		/// <summary>A new row.</summary>
		AddNewRow,
		/// <summary>A deleted row.</summary>
		DeleteRow,
		/// <summary>A page change.</summary>
		Page,
		/// <summary>Values for a filter drop-down.</summary>
		FilterDropFill,
		/// <summary>A filter.</summary>
		Filter
	}

	/// <summary>
	/// The amount of detail a preset keeps.
	/// </summary>
	public enum PresetType
	{
		/// <summary>Every saved property.</summary>
		All
	}

	/// <summary>
	/// The context a style resolver works in.
	/// </summary>
	public enum StyleContext
	{
		/// <summary>Normal rendering.</summary>
		Default
	}

	#endregion

	#region Band and column behaviour

	/// <summary>
	/// Whether rows can be expanded.
	/// </summary>
	public enum Expandable
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Expandable.</summary>
		Yes = 1,
		/// <summary>Not expandable.</summary>
		No = 2
	}

	/// <summary>
	/// Whether new rows can be added.
	/// </summary>
	public enum AllowAddNew
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Allowed.</summary>
		Yes = 1,
		/// <summary>Not allowed.</summary>
		No = 2
	}

	/// <summary>
	/// Whether rows can be deleted.
	/// </summary>
	public enum AllowDelete
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Allowed.</summary>
		Yes = 1,
		/// <summary>Not allowed.</summary>
		No = 2
	}

	/// <summary>
	/// What a click on a cell does.
	/// </summary>
	public enum CellClickAction
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Starts editing the cell.</summary>
		Edit = 1,
		/// <summary>Selects the cell.</summary>
		CellSelect = 2,
		/// <summary>Selects the row.</summary>
		RowSelect = 3
	}

	/// <summary>
	/// Whether cells can be updated.
	/// </summary>
	public enum AllowUpdate
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Allowed.</summary>
		Yes = 1,
		/// <summary>Not allowed.</summary>
		No = 2
	}

	/// <summary>
	/// Whether a single cell can be edited.
	/// </summary>
	public enum AllowEditing
	{
		/// <summary>Follow the column.</summary>
		NotSet = 0,
		/// <summary>Editable.</summary>
		Yes = 1,
		/// <summary>Not editable.</summary>
		No = 2
	}

	/// <summary>
	/// Whether and where rows can be sorted.
	/// </summary>
	public enum AllowSorting
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Sorted on the server.</summary>
		Yes = 1,
		/// <summary>Not sorted.</summary>
		No = 2,
		/// <summary>Sorted in the browser.</summary>
		OnClient = 3
	}

	/// <summary>
	/// Whether columns can be resized.
	/// </summary>
	public enum AllowSizing
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Fixed size.</summary>
		Fixed = 1,
		/// <summary>Resizable.</summary>
		Free = 2
	}

	/// <summary>
	/// Whether and where columns can be moved.
	/// </summary>
	public enum AllowColumnMoving
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Not movable.</summary>
		None = 1,
		/// <summary>Moved in the browser.</summary>
		OnClient = 2,
		/// <summary>Moved with a postback.</summary>
		OnServer = 3
	}

	/// <summary>
	/// Whether a column can be dragged into the group-by box.
	/// </summary>
	public enum AllowGroupBy
	{
		/// <summary>Allowed.</summary>
		Yes,
		/// <summary>Not allowed.</summary>
		No
	}

	/// <summary>
	/// What a header click does.
	/// </summary>
	public enum HeaderClickAction
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Selects the column.</summary>
		Select = 1,
		/// <summary>Sorts by this column only.</summary>
		SortSingle = 2,
		/// <summary>Adds this column to the sort.</summary>
		SortMulti = 3
	}

	/// <summary>
	/// What can be selected.
	/// </summary>
	public enum SelectType
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Nothing.</summary>
		None = 1,
		/// <summary>One item.</summary>
		Single = 2,
		/// <summary>Several items.</summary>
		Extended = 3
	}

	/// <summary>
	/// A Yes/No setting for the header, footer and row selector margins.
	/// </summary>
	public enum ShowMarginInfo
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Shown.</summary>
		Yes = 1,
		/// <summary>Hidden.</summary>
		No = 2
	}

	/// <summary>
	/// Whether row selectors show.
	/// </summary>
	public enum RowSelectors
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Shown.</summary>
		Yes = 1,
		/// <summary>Hidden.</summary>
		No = 2
	}

	/// <summary>
	/// Whether the add-new row shows (numbers as in <see cref="ShowMarginInfo"/>).
	/// </summary>
	public enum AddNewRowVisible
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Shown.</summary>
		Yes = 1,
		/// <summary>Hidden.</summary>
		No = 2
	}

	/// <summary>
	/// Where the add-new row shows.
	/// </summary>
	public enum AddNewRowView
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Above the rows.</summary>
		Top = 1,
		/// <summary>Below the rows.</summary>
		Bottom = 2
	}

	/// <summary>
	/// How the add-new box lays out its buttons.
	/// </summary>
	public enum AddNewBoxViewType
	{
		/// <summary>One row of buttons.</summary>
		Compact,
		/// <summary>Buttons stepped down by band.</summary>
		VerticalArray
	}

	/// <summary>
	/// Which bands the group-by box labels.
	/// </summary>
	public enum ShowBandLabels
	{
		/// <summary>No labels.</summary>
		NotSet = 0,
		/// <summary>Every band.</summary>
		All = 1,
		/// <summary>Bands with group-by columns.</summary>
		AllWithGroupByColumnsOnly = 2,
		/// <summary>Bands between the grouped ones.</summary>
		IntermediateBandsOnly = 3
	}

	/// <summary>
	/// Whether grouped columns are hidden in the rows.
	/// </summary>
	public enum GroupByColumnsHidden
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Hidden.</summary>
		Yes = 1,
		/// <summary>Shown.</summary>
		No = 2
	}

	/// <summary>
	/// How child bands are indented.
	/// </summary>
	public enum IndentationType
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Indented under the parent.</summary>
		Indented = 1,
		/// <summary>Not indented.</summary>
		Flat = 2
	}

	/// <summary>
	/// Whether and how rows are numbered.
	/// </summary>
	public enum RowNumbering
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>No numbers.</summary>
		None = 1,
		/// <summary>Numbered by the client from the data island.</summary>
		ByDataIsland = 2
	}

	/// <summary>
	/// Whether rows can be resized.
	/// </summary>
	public enum RowSizing
	{
		/// <summary>Inherit.</summary>
		Default = 0,
		/// <summary>Fixed height.</summary>
		Fixed = 1,
		/// <summary>Resizable.</summary>
		Free = 2
	}

	/// <summary>
	/// The borders of the table.
	/// </summary>
	public enum BorderCollapse
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>border-collapse:collapse.</summary>
		Collapse = 1,
		/// <summary>border-collapse:separate.</summary>
		Separate = 2
	}

	/// <summary>
	/// Grid lines drawn between cells.
	/// </summary>
	public enum UltraGridLines
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>No lines.</summary>
		None = 1,
		/// <summary>Between rows.</summary>
		Horizontal = 2,
		/// <summary>Between columns.</summary>
		Vertical = 3,
		/// <summary>Between rows and columns.</summary>
		Both = 4
	}

	/// <summary>
	/// Whether fixed headers get a pin button.
	/// </summary>
	public enum FixedHeaderIndicator
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>No button.</summary>
		None = 1,
		/// <summary>A button.</summary>
		Button = 2
	}

	/// <summary>
	/// The kind of a column's cells.
	/// </summary>
	public enum ColumnType
	{
		/// <summary>Text.</summary>
		NotSet = 0,
		/// <summary>A check box.</summary>
		CheckBox = 1,
		/// <summary>A button.</summary>
		Button = 2,
		/// <summary>A drop-down list of values.</summary>
		DropDownList = 3,
		/// <summary>A link.</summary>
		HyperLink = 4,
		/// <summary>Edited by an embedded editor control.</summary>
		Custom = 5
	}

	/// <summary>
	/// When a cell button shows.
	/// </summary>
	public enum CellButtonDisplay
	{
		/// <summary>When the mouse is over the cell.</summary>
		OnMouseEnter = 0,
		/// <summary>Always.</summary>
		Always = 1,
		/// <summary>When the cell is active.</summary>
		OnCellActivate = 2
	}

	/// <summary>
	/// Whether cell text keeps its line breaks.
	/// </summary>
	public enum CellMultiline
	{
		/// <summary>Single line.</summary>
		NotSet = 0,
		/// <summary>Multi-line.</summary>
		Yes = 1,
		/// <summary>Single line.</summary>
		No = 2
	}

	/// <summary>
	/// The letter case of a column's text.
	/// </summary>
	public enum Case
	{
		/// <summary>As stored.</summary>
		Unchanged,
		/// <summary>Lower case.</summary>
		Lower,
		/// <summary>Upper case.</summary>
		Upper
	}

	/// <summary>
	/// The sort state of a column (1 asc, 2 desc, 3 disabled on the client).
	/// </summary>
	public enum SortIndicator
	{
		/// <summary>Not sorted.</summary>
		None = 0,
		/// <summary>Ascending.</summary>
		Ascending = 1,
		/// <summary>Descending.</summary>
		Descending = 2,
		/// <summary>Sorting is off for the column.</summary>
		Disabled = 3
	}

	/// <summary>
	/// The summary a column footer shows.
	/// </summary>
	public enum SummaryInfo
	{
		/// <summary>The footer text.</summary>
		Text,
		/// <summary>The sum.</summary>
		Sum,
		/// <summary>The average.</summary>
		Avg,
		/// <summary>The smallest value.</summary>
		Min,
		/// <summary>The largest value.</summary>
		Max,
		/// <summary>The number of rows.</summary>
		Count,
		/// <summary>A formula result.</summary>
		Formula
	}

	/// <summary>
	/// Which value of a value list item a cell shows.
	/// </summary>
	public enum ValueListDisplayStyle
	{
		/// <summary>The display text.</summary>
		DisplayText,
		/// <summary>The data value.</summary>
		DataValue
	}

	/// <summary>
	/// The edit state of a row.
	/// </summary>
	public enum DataChanged
	{
		/// <summary>Never marked.</summary>
		None,
		/// <summary>Saved or restored.</summary>
		Unchanged,
		/// <summary>Edited.</summary>
		Modified,
		/// <summary>New.</summary>
		Added,
		/// <summary>Deleted.</summary>
		Deleted
	}

	#endregion

	#region Filtering

	/// <summary>
	/// Whether and where rows are filtered.
	/// </summary>
	public enum RowFiltering
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>No filtering.</summary>
		No = 1,
		/// <summary>Filtered in the browser.</summary>
		OnClient = 2,
		/// <summary>Filtered on the server.</summary>
		OnServer = 3
	}

	/// <summary>
	/// Which rows one filter applies to.
	/// </summary>
	public enum RowFilterMode
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Every row of the band.</summary>
		AllRowsInBand = 1,
		/// <summary>The rows of one parent.</summary>
		SiblingRowsOnly = 2
	}

	/// <summary>
	/// Whether a fixed entry shows in the filter drop-down.
	/// </summary>
	public enum ShowFilterString
	{
		/// <summary>Inherit.</summary>
		NotSet = 0,
		/// <summary>Shown.</summary>
		Yes = 1,
		/// <summary>Hidden.</summary>
		No = 2
	}

	/// <summary>
	/// The comparison of a filter condition; the client sends the number.
	/// </summary>
	public enum FilterComparisionOperator
	{
		/// <summary>No condition: every row.</summary>
		None = 0,
		/// <summary>Equal to the value.</summary>
		Equals = 1,
		/// <summary>Not equal to the value.</summary>
		NotEquals = 2,
		/// <summary>Less than the value.</summary>
		LessThan = 3,
		/// <summary>Less than or equal to the value.</summary>
		LessThanOrEqual = 4,
		/// <summary>Greater than the value.</summary>
		GreaterThan = 5,
		/// <summary>Greater than or equal to the value.</summary>
		GreaterThanOrEqual = 6,
		/// <summary>Matches the pattern.</summary>
		Like = 7,
		/// <summary>Does not match the pattern.</summary>
		NotLike = 8,
		/// <summary>The cell is empty.</summary>
		Empty = 9,
		/// <summary>The cell is not empty.</summary>
		NotEmpty = 10
	}

	#endregion

	#region Change tracking

	/// <summary>
	/// Operation codes of the group-by changes recorded in a rows collection's view state. The
	/// plain collection operations are 0 (insert), 1 (remove) and 2 (reorder), so these follow.
	/// </summary>
	public static class CollectionChangeType
	{
		/// <summary>A group-by row was added.</summary>
		public const ushort GroupByRowAdded = 3;
		/// <summary>A row moved into a group-by row.</summary>
		public const ushort GroupByRowCollectionModified = 4;
		/// <summary>All group-by rows were removed.</summary>
		public const ushort GroupByRowCollectionRemovedAll = 5;
	}

	#endregion
}
