namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	#region Delegates

	/// <summary>Handles the FilterPopulating event.</summary>
	public delegate void FilterPopulatingEventHandler(object sender, FilterDropDownEventArgs e);
	/// <summary>Handles the FilterPopulated event.</summary>
	public delegate void FilterPopulatedEventHandler(object sender, FilterDropDownEventArgs e);
	/// <summary>Handles the RowFilterApplying event.</summary>
	public delegate void RowFilterApplyingEventHandler(object sender, FilterEventArgs e);
	/// <summary>Handles the RowFilterApplied event.</summary>
	public delegate void RowFilterAppliedEventHandler(object sender, FilterEventArgs e);
	/// <summary>Handles the ActiveCellChange event.</summary>
	public delegate void ActiveCellChangeEventHandler(object sender, CellEventArgs e);
	/// <summary>Handles the ActiveRowChange event.</summary>
	public delegate void ActiveRowChangeEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the AddRow event.</summary>
	public delegate void AddRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the AddRowBatch event.</summary>
	public delegate void AddRowBatchEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the ClickCellButton event.</summary>
	public delegate void ClickCellButtonEventHandler(object sender, CellEventArgs e);
	/// <summary>Handles the Click and DblClick events.</summary>
	public delegate void ClickEventHandler(object sender, ClickEventArgs e);
	/// <summary>Handles the CollapseRow event.</summary>
	public delegate void CollapseRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the ColumnMove event.</summary>
	public delegate void ColumnMoveEventHandler(object sender, ColumnEventArgs e);
	/// <summary>Handles the ColumnSizeChange event.</summary>
	public delegate void ColumnSizeChangeEventHandler(object sender, ColumnEventArgs e);
	/// <summary>Handles the DeleteRow event.</summary>
	public delegate void DeleteRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the DeleteRowBatch event.</summary>
	public delegate void DeleteRowBatchEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the ExpandRow event.</summary>
	public delegate void ExpandRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the GroupColumn event.</summary>
	public delegate void GroupColumnEventHandler(object sender, ColumnEventArgs e);
	/// <summary>Handles the InitializeBand event.</summary>
	public delegate void InitializeBandEventHandler(object sender, BandEventArgs e);
	/// <summary>Handles the InitializeDataSource event.</summary>
	public delegate void InitializeDataSourceEventHandler(object sender, DataSourceEventArgs e);
	/// <summary>Handles the XmlHTTPRequest event.</summary>
	public delegate void XmlHTTPRequestEventHandler(object sender, XmlHTTPRequestEventArgs e);
	/// <summary>Handles the InitializeFooter event.</summary>
	public delegate void InitializeFooterEventHandler(object sender, FooterEventArgs e);
	/// <summary>Handles the InitializeLayout event.</summary>
	public delegate void InitializeLayoutEventHandler(object sender, LayoutEventArgs e);
	/// <summary>Handles the InitializeRow event.</summary>
	public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the InitializeGroupByRow event.</summary>
	public delegate void InitializeGroupByRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the MoveRow event.</summary>
	public delegate void MoveRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the PageIndexChanged event.</summary>
	public delegate void PageIndexChangedEventHandler(object sender, PageEventArgs e);
	/// <summary>Handles the RowSizeChange event.</summary>
	public delegate void RowSizeChangeEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the SelectedCellsChange event.</summary>
	public delegate void SelectedCellsChangeEventHandler(object sender, SelectedCellsEventArgs e);
	/// <summary>Handles the SelectedColumnsChange event.</summary>
	public delegate void SelectedColumnsChangeEventHandler(object sender, SelectedColumnsEventArgs e);
	/// <summary>Handles the SelectedRowsChange event.</summary>
	public delegate void SelectedRowsChangeEventHandler(object sender, SelectedRowsEventArgs e);
	/// <summary>Handles the SortColumn event.</summary>
	public delegate void SortColumnEventHandler(object sender, SortColumnEventArgs e);
	/// <summary>Handles the UnGroupColumn event.</summary>
	public delegate void UnGroupColumnEventHandler(object sender, ColumnEventArgs e);
	/// <summary>Handles the UpdateGrid event.</summary>
	public delegate void UpdateGridEventHandler(object sender, UpdateEventArgs e);
	/// <summary>Handles the UpdateCell event.</summary>
	public delegate void UpdateCellEventHandler(object sender, CellEventArgs e);
	/// <summary>Handles the UpdateCellBatch event.</summary>
	public delegate void UpdateCellBatchEventHandler(object sender, CellEventArgs e);
	/// <summary>Handles the UpdateRow event.</summary>
	public delegate void UpdateRowEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the UpdateRowBatch event.</summary>
	public delegate void UpdateRowBatchEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the DemandLoad event.</summary>
	public delegate void DemandLoadEventHandler(object sender, RowEventArgs e);
	/// <summary>Handles the TemplatedColumnRestored event.</summary>
	public delegate void TemplatedColumnRestoredEventHandler(object sender, ColumnEventArgs e);
	/// <summary>Handles the ItemCommand event.</summary>
	public delegate void ItemCommandEventHandler(object sender, UltraWebGridCommandEventArgs e);

	#endregion

	#region Row, cell, column, band

	/// <summary>
	/// Event data for a row event.
	/// </summary>
	public class RowEventArgs : CancelEventArgs
	{
		private UltraGridRow row;
		private object data;

		/// <summary>Creates the args for a row.</summary>
		public RowEventArgs(UltraGridRow row) : this(row, null)
		{
		}

		/// <summary>Creates the args for a row with extra data: the data item, the old row or an index.</summary>
		public RowEventArgs(UltraGridRow row, object data)
		{
			this.row = row;
			this.data = data;
		}

		/// <summary>The row.</summary>
		public UltraGridRow Row
		{
			get { return this.row; }
		}

		/// <summary>The extra data of the event, or null.</summary>
		public object Data
		{
			get { return this.data; }
		}
	}

	/// <summary>
	/// Event data for a cell event.
	/// </summary>
	public class CellEventArgs : CancelEventArgs
	{
		private UltraGridCell cell;
		private object data;

		/// <summary>Creates the args for a cell.</summary>
		public CellEventArgs(UltraGridCell cell) : this(cell, null)
		{
		}

		/// <summary>Creates the args for a cell with extra data, such as the old value.</summary>
		public CellEventArgs(UltraGridCell cell, object data)
		{
			this.cell = cell;
			this.data = data;
		}

		/// <summary>The cell.</summary>
		public UltraGridCell Cell
		{
			get { return this.cell; }
		}

		/// <summary>The extra data of the event, or null.</summary>
		public object Data
		{
			get { return this.data; }
		}
	}

	/// <summary>
	/// Event data for a column event.
	/// </summary>
	public class ColumnEventArgs : CancelEventArgs
	{
		private UltraGridColumn column;
		private object data;

		/// <summary>Creates the args for a column.</summary>
		public ColumnEventArgs(UltraGridColumn column) : this(column, null)
		{
		}

		/// <summary>Creates the args for a column with extra data, such as the new index or size.</summary>
		public ColumnEventArgs(UltraGridColumn column, object data)
		{
			this.column = column;
			this.data = data;
		}

		/// <summary>The column.</summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		/// <summary>The extra data of the event, or null.</summary>
		public object Data
		{
			get { return this.data; }
		}
	}

	/// <summary>
	/// Event data for a click on a row, column or cell; any of them may be null.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
		private UltraGridRow row;
		private UltraGridColumn column;
		private UltraGridCell cell;

		/// <summary>Creates the args for a click.</summary>
		public ClickEventArgs(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
		{
			this.row = row;
			this.column = column;
			this.cell = cell;
		}

		/// <summary>The clicked row, or null.</summary>
		public UltraGridRow Row
		{
			get { return this.row; }
		}

		/// <summary>The clicked column, or null.</summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		/// <summary>The clicked cell, or null.</summary>
		public UltraGridCell Cell
		{
			get { return this.cell; }
		}
	}

	/// <summary>
	/// Event data for InitializeBand.
	/// </summary>
	public class BandEventArgs : EventArgs
	{
		private UltraGridBand band;

		/// <summary>Creates the args for a band.</summary>
		public BandEventArgs(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>The band.</summary>
		public UltraGridBand Band
		{
			get { return this.band; }
		}
	}

	/// <summary>
	/// Event data for InitializeLayout.
	/// </summary>
	public class LayoutEventArgs : EventArgs
	{
		private UltraGridLayout layout;

		/// <summary>Creates the args for a layout.</summary>
		public LayoutEventArgs(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		/// <summary>The layout.</summary>
		public UltraGridLayout Layout
		{
			get { return this.layout; }
		}
	}

	/// <summary>
	/// Event data for InitializeFooter.
	/// </summary>
	public class FooterEventArgs : EventArgs
	{
		private RowsCollection rows;

		/// <summary>Creates the args for the rows whose footer is initialized.</summary>
		public FooterEventArgs(RowsCollection rows)
		{
			this.rows = rows;
		}

		/// <summary>The rows the footer belongs to.</summary>
		public RowsCollection Rows
		{
			get { return this.rows; }
		}
	}

	#endregion

	#region Grid, data source, paging, sorting

	/// <summary>
	/// Event data for UpdateGrid.
	/// </summary>
	public class UpdateEventArgs : EventArgs
	{
		private UltraWebGrid grid;

		/// <summary>Creates the args for a grid.</summary>
		public UpdateEventArgs(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>The grid.</summary>
		public UltraWebGrid Grid
		{
			get { return this.grid; }
		}
	}

	/// <summary>
	/// Event data for InitializeDataSource.
	/// </summary>
	public class DataSourceEventArgs : CancelEventArgs
	{
		private UltraWebGrid grid;

		/// <summary>Creates the args for a grid.</summary>
		public DataSourceEventArgs(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>The grid whose data source is set.</summary>
		public UltraWebGrid Grid
		{
			get { return this.grid; }
		}
	}

	/// <summary>
	/// Event data for PageIndexChanged (page indexes are 1-based).
	/// </summary>
	public class PageEventArgs : CancelEventArgs
	{
		private int newPageIndex;
		private int oldPageIndex;

		/// <summary>Creates the args for a page change.</summary>
		public PageEventArgs(int newPageIndex, int oldPageIndex)
		{
			this.newPageIndex = newPageIndex;
			this.oldPageIndex = oldPageIndex;
		}

		/// <summary>The page asked for.</summary>
		public int NewPageIndex
		{
			get { return this.newPageIndex; }
		}

		/// <summary>The page shown before.</summary>
		public int OldPageIndex
		{
			get { return this.oldPageIndex; }
		}
	}

	/// <summary>
	/// Event data for SortColumn.
	/// </summary>
	public class SortColumnEventArgs : CancelEventArgs
	{
		private int bandNo;
		private int columnNo;
		private bool shiftKey;

		/// <summary>Creates the args for a single-column sort.</summary>
		public SortColumnEventArgs(int bandNo, int columnNo) : this(bandNo, columnNo, false)
		{
		}

		/// <summary>Creates the args for a sort; shiftKey adds the column to the sort.</summary>
		public SortColumnEventArgs(int bandNo, int columnNo, bool shiftKey)
		{
			this.bandNo = bandNo;
			this.columnNo = columnNo;
			this.shiftKey = shiftKey;
		}

		/// <summary>The band index.</summary>
		public int BandNo
		{
			get { return this.bandNo; }
		}

		/// <summary>The column index in the band.</summary>
		public int ColumnNo
		{
			get { return this.columnNo; }
		}

		/// <summary>True when the column is added to the existing sort.</summary>
		public bool ShiftKey
		{
			get { return this.shiftKey; }
		}
	}

	#endregion

	#region Selection

	/// <summary>
	/// Event data for SelectedRowsChange.
	/// </summary>
	public class SelectedRowsEventArgs : CancelEventArgs
	{
		private SelectedRowsCollection selectedRows;

		/// <summary>Creates the args for the selected rows.</summary>
		public SelectedRowsEventArgs(SelectedRowsCollection selectedRows)
		{
			this.selectedRows = selectedRows;
		}

		/// <summary>The rows selected after the change.</summary>
		public SelectedRowsCollection SelectedRows
		{
			get { return this.selectedRows; }
		}
	}

	/// <summary>
	/// Event data for SelectedCellsChange.
	/// </summary>
	public class SelectedCellsEventArgs : CancelEventArgs
	{
		private SelectedCellsCollection selectedCells;

		/// <summary>Creates the args for the selected cells.</summary>
		public SelectedCellsEventArgs(SelectedCellsCollection selectedCells)
		{
			this.selectedCells = selectedCells;
		}

		/// <summary>The cells selected after the change.</summary>
		public SelectedCellsCollection SelectedCells
		{
			get { return this.selectedCells; }
		}
	}

	/// <summary>
	/// Event data for SelectedColumnsChange.
	/// </summary>
	public class SelectedColumnsEventArgs : CancelEventArgs
	{
		private SelectedColsCollection selectedColumns;

		/// <summary>Creates the args for the selected columns.</summary>
		public SelectedColumnsEventArgs(SelectedColsCollection selectedColumns)
		{
			this.selectedColumns = selectedColumns;
		}

		/// <summary>The columns selected after the change.</summary>
		public SelectedColsCollection SelectedColumns
		{
			get { return this.selectedColumns; }
		}
	}

	#endregion

	#region Filtering

	/// <summary>
	/// Event data for RowFilterApplying and RowFilterApplied.
	/// </summary>
	public class FilterEventArgs : CancelEventArgs
	{
		private ColumnFilter columnFilter;
		private FilterCondition filterCondition;

		/// <summary>Creates the args for a column filter and its new condition (null once applied).</summary>
		public FilterEventArgs(ColumnFilter columnFilter, FilterCondition filterCondition)
		{
			this.columnFilter = columnFilter;
			this.filterCondition = filterCondition;
		}

		/// <summary>The filter of the column.</summary>
		public ColumnFilter ColumnFilter
		{
			get { return this.columnFilter; }
		}

		/// <summary>The condition being applied, or null.</summary>
		public FilterCondition FilterCondition
		{
			get { return this.filterCondition; }
		}
	}

	/// <summary>
	/// Event data for FilterPopulating and FilterPopulated.
	/// </summary>
	public class FilterDropDownEventArgs : CancelEventArgs
	{
		private UltraGridColumn column;
		private string parentRowDataKey;
		private ArrayList filterList;
		private bool handled;

		/// <summary>Creates the args for a column's filter drop-down.</summary>
		public FilterDropDownEventArgs(UltraGridColumn column, string parentRowDataKey, ArrayList filterList)
		{
			this.column = column;
			this.parentRowDataKey = parentRowDataKey;
			this.filterList = filterList;
		}

		/// <summary>The column being filtered.</summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		/// <summary>The data key of the parent row, for sibling-row filters.</summary>
		public string ParentRowDataKey
		{
			get { return this.parentRowDataKey; }
		}

		/// <summary>The values the drop-down offers; a handler may change it.</summary>
		public ArrayList FilterList
		{
			get { return this.filterList; }
		}

		/// <summary>Set to true when the handler filled the list itself.</summary>
		public bool Handled
		{
			get { return this.handled; }
			set { this.handled = value; }
		}
	}

	#endregion

	#region XmlHTTPRequest

	/// <summary>
	/// Event data for XmlHTTPRequest.
	/// </summary>
	public class XmlHTTPRequestEventArgs : CancelEventArgs
	{
		private XmlHTTPRequestType type;
		private UltraGridBand band;
		private UltraGridColumn column;
		private int rowNumber;
		private object rowDataKey;
		private object data;

		/// <summary>Creates the args for a callback request; the key is a string or an object array.</summary>
		public XmlHTTPRequestEventArgs(XmlHTTPRequestType type, UltraGridBand band, UltraGridColumn column, int rowNumber, object rowDataKey, object data)
		{
			this.type = type;
			this.band = band;
			this.column = column;
			this.rowNumber = rowNumber;
			this.rowDataKey = rowDataKey;
			this.data = data;
		}

		/// <summary>The kind of request.</summary>
		public XmlHTTPRequestType Type
		{
			get { return this.type; }
		}

		/// <summary>The band, or null.</summary>
		public UltraGridBand Band
		{
			get { return this.band; }
		}

		/// <summary>The column, or null.</summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		/// <summary>The row number.</summary>
		public int RowNumber
		{
			get { return this.rowNumber; }
		}

		/// <summary>The data key of the row.</summary>
		public object RowDataKey
		{
			get { return this.rowDataKey; }
		}

		/// <summary>The request data.</summary>
		public object Data
		{
			get { return this.data; }
		}
	}

	#endregion

	#region UltraWebGridCommandEventArgs

	/// <summary>
	/// Event data for ItemCommand: a command bubbled up from a control in a template.
	/// </summary>
	public class UltraWebGridCommandEventArgs : CommandEventArgs
	{
		private object commandSource;
		private Control item;

		/// <summary>Creates the args from the bubbled command.</summary>
		public UltraWebGridCommandEventArgs(object commandSource, CommandEventArgs originalArgs, Control item) : base(originalArgs)
		{
			this.commandSource = commandSource;
			this.item = item;
		}

		/// <summary>The control that raised the command.</summary>
		public object CommandSource
		{
			get { return this.commandSource; }
		}

		/// <summary>The container of that control, such as a cell item.</summary>
		public Control Item
		{
			get { return this.item; }
		}
	}

	#endregion
}
