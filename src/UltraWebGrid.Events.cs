namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Drawing.Design;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Util;


    public partial class UltraWebGrid
	{

		#region Events

		#region FilterPopulated

		/// <summary>
		/// Occurs after a user has selected a filter from the filter row drop-down but before it has been applied to the UltraWebGrid control.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_AfterFilterPopulated")]
		public event FilterPopulatedEventHandler FilterPopulated
		{
			// The explicit accessors store handlers in a private delegate field. Removing the last
			// handler sets the field back to null, so the matching Has/Handled check becomes false
			// again.
			add
			{
				this.filterPopulatedHandler += value;
			}
			remove
			{
				this.filterPopulatedHandler-=value;
			}
		}
		/// <summary>
		/// This lets callers skip building filter data when no handler is attached.
		/// </summary>
		internal bool HasFilterPopulatedHandler()
		{
			return (this.filterPopulatedHandler != null);
		}
	
		/// <summary>
		/// Triggers the 'FilterPopulated' event.
		/// </summary>
		/// <param name="c">Specifies the column that was filtered.</param>
		/// <param name="parentDataKey">Specifies the row key of the parent row.</param>
		/// <param name="al">Specifies the dropdown contents.</param>
		public virtual void OnFilterPopulated(UltraGridColumn c, string parentDataKey, ArrayList al)
		{
			// There is no return value, so a FilterPopulated handler has no way to cancel.
			if (this.filterPopulatedHandler != null )
			{
				FilterDropDownEventArgs evArgs = new FilterDropDownEventArgs(c, parentDataKey, al);
				this.filterPopulatedHandler(this, evArgs);
			}
		}
		#endregion FilterPopulated

		#region RowFilterApplying

		/// <summary>
		/// Occurs before the filter is applied to the UltraWebGrid control.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_BeforeRowFilterApplied")]
		public event RowFilterApplyingEventHandler RowFilterApplying
		{
			add
			{
				this.rowFilterApplyingHandler += value;
			}
			remove
			{
				this.rowFilterApplyingHandler-=value;
			}
		}
		internal bool HasRowFilterApplyingHandler()
		{
			return (this.rowFilterApplyingHandler != null);
		}
			
		/// <summary>
		/// Triggers the 'RowFilterApplying' event.
		/// </summary>
		/// <param name="cf">Specifies the column filter.</param>
		/// <param name="fc">Specifies the filter condition.</param>
		public virtual bool OnRowFilterApplying(ColumnFilter cf, FilterCondition fc)
		{				
			// All cancellable triggers follow this shape. With no handler attached, false is
			// returned and no args object is built.
			if(this.rowFilterApplyingHandler != null)
			{
				FilterEventArgs e = new FilterEventArgs(cf, fc);
				this.rowFilterApplyingHandler(this, e);
				// Every handler in the invocation list shares one args object. A later handler can
				// therefore clear a Cancel set by an earlier one, and only the value left after
				// the last handler counts.
				return e.Cancel;
			}
			return false;
		}

		#endregion RowFilterApplying

		#region RowFilterApplied

		/// <summary>
		/// Occurs after the filter has been applied to the UltraWebGrid control.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_AfterRowFilterApplied")]		
		public event RowFilterAppliedEventHandler RowFilterApplied
		{
			add
			{
				this.rowFilterAppliedHandler += value;
			}
			remove
			{
				this.rowFilterAppliedHandler-=value;
			}
		}
		/// <summary>
		/// This is the same null-field check that OnRowFilterApplied uses before raising.
		/// </summary>
		internal bool HasRowFilterAppliedHandler()
		{
			return (this.rowFilterAppliedHandler != null);
		}
		/// <summary>
		/// Triggers the 'RowFilterApplied' event.
		/// </summary>
		/// <param name="cf">Specifies the column filter.</param>
		public virtual void OnRowFilterApplied(ColumnFilter cf)
		{
			if(this.rowFilterAppliedHandler != null )
			{				
				// After the filter is applied, handlers receive a null condition.
				FilterEventArgs evArgs = new FilterEventArgs(cf, null);		
				this.rowFilterAppliedHandler(this, evArgs);				
			}
		}

		#endregion RowFilterApplied

		#region ActiveCellChange

		/// <summary>
		/// Occurs after the active cell has changed.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_ActiveCellChange")]
		public event ActiveCellChangeEventHandler ActiveCellChange
		{
			add
			{
				this.activeCellChangeHandler += value;
			}
			remove
			{
				this.activeCellChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'ActiveCellChange' event.
		/// </summary>
		/// <param name="cell">Specifies the new active cell.</param>
		public virtual bool OnActiveCellChange(UltraGridCell cell)
		{
			// The two overloads differ only in whether return URL data is passed into
			// CellEventArgs. Both report cancellation the same way.
			if (this.activeCellChangeHandler != null )
			{
				CellEventArgs evArgs = new CellEventArgs(cell);
				this.activeCellChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		/// <summary>
		/// Triggers the 'ActiveCellChange' event.
		/// </summary>
		/// <param name="cell">Specifies the new active cell.</param>
		/// <param name="data">Specifies the return URL data.</param>
		public virtual bool OnActiveCellChange(UltraGridCell cell, object data)
		{
			if (this.activeCellChangeHandler != null )
			{
				// The data object is handed to the args as given, without checks.
				CellEventArgs evArgs = new CellEventArgs(cell, data);
				this.activeCellChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		
		/// <summary>
		/// A true result means at least one ActiveCellChange handler is attached, whichever
		/// overload is used to raise it.
		/// </summary>
		internal bool ActiveCellChangeHandled()
		{
			return this.activeCellChangeHandler != null;
		}

		#endregion ActiveCellChange

		#region ActiveRowChange

		/// <summary>
		/// Occurs after the active row has changed.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_ActiveRowChange")]
		public event ActiveRowChangeEventHandler ActiveRowChange
		{
			add
			{
				this.activeRowChangeHandler += value;
			}
			remove
			{
				this.activeRowChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'ActiveRowChange' event.
		/// </summary>
		/// <param name="row">Specifies the new active row.</param>
		public virtual bool OnActiveRowChange(UltraGridRow row)
		{
			if (this.activeRowChangeHandler != null )
			{
				RowEventArgs evArgs = new RowEventArgs(row);
				this.activeRowChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		/// <summary>
		/// Triggers the 'ActiveRowChange' event.
		/// </summary>
		/// <param name="row">Specifies the new active row.</param>
		/// <param name="data">Specifies the return URL data.</param>
		public virtual bool OnActiveRowChange(UltraGridRow row, object data)
		{
			// This uses the same pattern as the one-argument overload, with the data carried in
			// RowEventArgs.
			if (this.activeRowChangeHandler != null)
			{
				RowEventArgs evArgs = new RowEventArgs(row, data);
				this.activeRowChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		
		internal bool ActiveRowChangeHandled()
		{
			return this.activeRowChangeHandler != null;
		}
		

	#endregion ActiveRowChange

		#region AddRow

		/// <summary>
		/// Occurs after a new row has been added to a bound UltraWebGrid control.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_AddRow")]
		public event AddRowEventHandler AddRow
		{
			add
			{
				this.addRowHandler += value;
			}
			remove
			{
				this.addRowHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'AddRow' event.
		/// </summary>
		/// <param name="row">Specifies the row that was added.</param>
		public virtual bool OnAddRow(UltraGridRow row)
		{
			// A false return does not tell whether a handler ran; it is false both when none is
			// attached and when none cancelled.
			if (this.addRowHandler != null)
			{
				RowEventArgs evArgs = new RowEventArgs(row);
				this.addRowHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool AddRowHandled()
		{
			return this.addRowHandler != null;
		}

		#endregion AddRow

		#region AddRowBatch

		/// <summary>
		/// Occurs after a new row has been added to the internal batch list but before the changes have been committed to the database.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_AddRowBatch")]
		public event AddRowBatchEventHandler AddRowBatch
		{
			add
			{
				this.addRowBatchHandler += value;
			}
			remove
			{
				this.addRowBatchHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'AddRowBatch' event.
		/// </summary>
		/// <param name="row">Specifies the row being added.</param>
		public virtual bool OnAddRowBatch(UltraGridRow row)
		{
			// AddRowBatch has its own delegate field, so handlers of AddRow are not called here.
			if (this.addRowBatchHandler != null )
			{
				RowEventArgs evArgs = new RowEventArgs(row);
				this.addRowBatchHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		internal bool AddRowBatchHandled()
		{
			return this.addRowBatchHandler != null;
		}

		#endregion AddRowBatch

		#region ClickCellButton

		/// <summary>
		/// Occurs after the user has clicked on a cell button or cell embedded image.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_ClickCellButton")]
		public event ClickCellButtonEventHandler ClickCellButton
		{
			add
			{
				this.clickCellButtonHandler += value;
			}
			remove
			{
				this.clickCellButtonHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'ClickCellButton' event.
		/// </summary>
		/// <param name="cell">Specifies the cell.</param>
		public virtual void OnClickCellButton(UltraGridCell cell)
		{
			// ClickCellButton cannot be cancelled; the args object is not kept after the handlers
			// run.
			if (this.clickCellButtonHandler != null )
			{
				this.clickCellButtonHandler(this, new CellEventArgs(cell));
			}
		}

		
		internal bool ClickCellButtonHandled()
		{
			return this.clickCellButtonHandler != null;
		}
	

	#endregion ClickCellButton

		#region Click

		/// <summary>
		/// Occurs after the user has clicked on a cell or button. Clicks on cell buttons also trigger ClickCellButton.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_Click")]
		public event ClickEventHandler Click
		{
			add
			{
				this.clickHandler += value;
			}
			remove
			{
				this.clickHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'Click' event.
		/// </summary>
		/// <param name="row">Specifies the row that was clicked.</param>
		/// <param name="column">Specifies the column that was clicked.</param>
		/// <param name="cell">Specifies the cell that was clicked.</param>
		public virtual void OnClick(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
		{
			// Click passes row, column and cell together, and any of them may be whatever the
			// caller supplies, including null.
			if (this.clickHandler != null )
			{
				this.clickHandler(this, new ClickEventArgs(row, column, cell));
			}
		}
	 
		internal bool ClickHandled()
		{
			return this.clickHandler != null;
		}

		#endregion Click

		#region CollapseRow

		/// <summary>
		/// Occurs after a row has been collapsed.  Note: requires postback.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_CollapseRow")]
		public event CollapseRowEventHandler CollapseRow
		{
			add
			{
				this.collapseRowHandler += value;
			}
			remove
			{
				this.collapseRowHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'CollapseRow' event.
		/// </summary>
		/// <param name="row">Specifies the row being collapsed.</param>
		public virtual bool OnCollapseRow(UltraGridRow row)
		{
			if( this.collapseRowHandler != null )
			{
				RowEventArgs evArgs = new RowEventArgs(row);
				this.collapseRowHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		
		internal bool CollapseRowHandled()
		{
			return this.collapseRowHandler != null;
		}

		#endregion CollapseRow

		#region ColumnMove

		/// <summary>
		/// Occurs after a column has been moved by dragging.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_ColumnMove")]
		public event ColumnMoveEventHandler ColumnMove
		{
			add
			{
				this.columnMoveHandler += value;
			}
			remove
			{
				this.columnMoveHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'ColumnMove' event.
		/// </summary>
		/// <param name="column">Specifies the column that was moved.</param>
		/// <param name="index">Specifies the position to which the column was moved.</param>
		public virtual bool OnColumnMove(UltraGridColumn column, Object index)
		{
			// This tests through ColumnMoveHandled, which checks the same field as the direct null
			// tests elsewhere.
			if (this.ColumnMoveHandled())
			{
				// The target position is passed as an untyped object and reaches handlers
				// unchanged.
				ColumnEventArgs evArgs = new ColumnEventArgs(column, index);
				this.columnMoveHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		
		internal bool ColumnMoveHandled()
		{
			return this.columnMoveHandler != null;
		}

		#endregion ColumnMove

		#region ColumnSizeChange

		/// <summary>
		/// Occurs after a column has been resized.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_ColumnSizeChange")]
		public event ColumnSizeChangeEventHandler ColumnSizeChange
		{
			add
			{
				this.columnSizeChangeHandler += value;
			}
			remove
			{
				this.columnSizeChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'ColumnSizeChange' event.
		/// </summary>
		/// <param name="column">Specifies the column that has be resized.</param>
		/// <param name="newSize">Specifies the new size of the column.</param>
		public virtual bool OnColumnSizeChange(UltraGridColumn column, object newSize)
		{
			if (this.columnSizeChangeHandler != null )
			{
				// The new size is likewise an untyped object that ColumnEventArgs carries as
				// given.
				ColumnEventArgs evArgs = new ColumnEventArgs(column, newSize);
				this.columnSizeChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool ColumnSizeChangeHandled()
		{
			return this.columnSizeChangeHandler != null;
		}

		#endregion ColumnSizeChange

		#region DblClick

		/// <summary>
		/// Occurs after the user has double-clicked on a row, cell or column. Double-click on a particular cell will trigger DblClick the first time; subsequent double-clicks on the same cell do not generate DblClick.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_DblClick")]
		public event ClickEventHandler DblClick
		{
			add
			{
				this.dblClickHandler += value;
			}
			remove
			{
				this.dblClickHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'DblClick' event.
		/// </summary>
		/// <param name="row">Specifies the row that was double-clicked.</param>
		/// <param name="column">Specifies the column that was double-clicked.</param>
		/// <param name="cell">Specifies the cell that was double-clicked.</param>
		public virtual void OnDblClick(UltraGridRow row, UltraGridColumn column, UltraGridCell cell)
		{
			// DblClick reuses ClickEventHandler and ClickEventArgs, but it has its own field, so
			// Click handlers are not raised here.
			if (this.dblClickHandler != null )
			{
				this.dblClickHandler(this, new ClickEventArgs(row, column, cell));
			}
		}

		
		internal bool DblClickHandled()
		{
			return this.dblClickHandler != null;
		}
		
		#endregion DblClick

		#region DeleteRow

		/// <summary>
		/// Occurs after a new row has been deleted from a but not committed to the database in a bound UltraWebGrid.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_DeleteRow")]
		public event DeleteRowEventHandler DeleteRow
		{
			add
			{
				this.deleteRowHandler += value;
			}
			remove
			{
				this.deleteRowHandler-=value;
			}
		}

		/// <summary>
		/// Triggers the 'DeleteRow' event.
		/// </summary>
		/// <param name="row">Specifies the row being deleted.</param>
		/// <param name="index">Specifies the position of the row being deleted.</param>
		public virtual bool OnDeleteRow(UltraGridRow row, int index)
		{
			if (this.deleteRowHandler != null)
			{
				// An index of -1 reaches handlers as null data rather than a boxed -1. For
				// example, index 3 gives data 3, and index -1 gives data null.
				RowEventArgs evArgs = new RowEventArgs(row, index == -1 ? null : (object)index);
				this.deleteRowHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		internal bool DeleteRowHandled()
		{
			return this.deleteRowHandler != null;
		}

		#endregion DeleteRow

		#region DeleteRowBatch

		/// <summary>
		/// Occurs after a new row has been deleted. The change hasn't been committed to the database, however.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_DeleteRowBatch")]
		public event DeleteRowBatchEventHandler DeleteRowBatch
		{
			add
			{
				this.deleteRowBatchHandler += value;
			}
			remove
			{
				this.deleteRowBatchHandler-=value;
			}
		}

		/// <summary>
		/// Triggers the 'DeleteRowBatch' event.
		/// </summary>
		/// <param name="row">Specifies the row being deleted.</param>
		/// <param name="index">Specifies the position of the row being deleted.</param>
		public virtual bool OnDeleteRowBatch(UltraGridRow row, int index)
		{
			if (this.deleteRowBatchHandler != null )
			{
				// This applies the same -1 to null mapping as OnDeleteRow, so handlers of both
				// delete events see the position the same way.
				RowEventArgs evArgs = new RowEventArgs(row, index == -1 ? null : (object)index);
				this.deleteRowBatchHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		internal bool DeleteRowBatchHandled()
		{
			return this.deleteRowBatchHandler != null;
		}

		#endregion DeleteRowBatch

		#region ExpandRow

		/// <summary>
		/// Occurs after a row has been expanded.  Note: requires postback.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_ExpandRow")]
		public event ExpandRowEventHandler ExpandRow
		{
			add
			{
				this.expandRowHandler += value;
			}
			remove
			{
				this.expandRowHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'ExpandRow' event.
		/// </summary>
		/// <param name="row">Specifies the row being expanded.</param>
		public virtual bool OnExpandRow(UltraGridRow row)
		{
			// Cancellation is reported to the caller only; this method itself does not undo an
			// expansion.
			if(this.expandRowHandler != null )
			{
				RowEventArgs evArgs = new RowEventArgs(row);
				this.expandRowHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool ExpandRowHandled()
		{
			return this.expandRowHandler != null;
		}

		#endregion ExpandRow

		#region GroupColumn

		/// <summary>
		/// Occurs after user groups the column. Note: requires postback.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_GroupColumn")]
		public event GroupColumnEventHandler GroupColumn
		{
			add
			{
				this.groupColumnHandler += value;
			}
			remove
			{
				this.groupColumnHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'GroupColumn' event.
		/// </summary>
		/// <param name="column">Specifies the column being grouped.</param>
		public virtual bool OnGroupColumn(UltraGridColumn column)
		{
			// GroupColumn and UnGroupColumn use separate fields, so a handler attached to one is
			// not called for the other.
			if(this.groupColumnHandler != null )
			{
				ColumnEventArgs evArgs = new ColumnEventArgs(column);
				this.groupColumnHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool GroupColumnHandled()
		{
			return this.groupColumnHandler != null;
		}

		#endregion GroupColumn

		#region InitializeBand

		/// <summary>
		/// Initializes a band at run-time.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_UltraWebGrid_E_InitializeBand")]
		public event InitializeBandEventHandler InitializeBand
		{
			add
			{
				this.initializeBandHandler += value;
			}
			remove
			{
				this.initializeBandHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeBand' event.
		/// </summary>
		/// <param name="band">Specifies the band being initialized.</param>
		public virtual void OnInitializeBand(UltraGridBand band)
		{
			// This runs once per call with no cancel result. Callers that raise it for several
			// bands get one event per band.
			if (this.initializeBandHandler != null )
				this.initializeBandHandler(this, new BandEventArgs(band));
		}

		internal bool InitializeBandHandled()
		{
			return this.initializeBandHandler != null;
		}

		#endregion InitializeBand

		#region InitializeDataSource

		/// <summary>
		/// Initializes data source of the UltraWebGrid control at run-time.
		/// </summary>
		[LocalizedCategory("LC_Initialization"),
		Browsable(false),
		LocalizedDescription("LD_UltraWebGrid_E_InitializeDataSource")]
		public event InitializeDataSourceEventHandler InitializeDataSource
		{
			add
			{
				this.initializeDataSourceHandler += value;
			}
			remove
			{
				this.initializeDataSourceHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeDataSource' event.
		/// </summary>
		public virtual bool OnInitializeDataSource()
		{
			// The event does not fire when the grid is bound using the DataSourceID.
			if (this.IsBoundUsingDataSourceID)
				return false;
			
			// The event is raised only while firstTimeInit is set. Once a handler runs without
			// cancelling, later calls skip the handler and fall through to the Handled check
			// below.
			if( this.firstTimeInit )
			{
				if( this.initializeDataSourceHandler != null )
				{
					DataSourceEventArgs evArgs = new DataSourceEventArgs( this );				
					// Cancelling leaves firstTimeInit set, so the next call raises
					// InitializeDataSource again instead of treating the data source as
					// initialized.
					this.initializeDataSourceHandler(this, evArgs);
					// do not firstTimeInit again if not canceled
					if ( !evArgs.Cancel )
						this.firstTimeInit = false;

					// Unlike most triggers here, the result is not only "a handler cancelled". It
					// is also the value callers get back on later calls, which is worked out
					// differently below.
					return evArgs.Cancel;
				}
				// On the first call with no handler attached, true is returned. Every other
				// trigger in this class returns false when nobody listens, so do not copy that
				// pattern here.
				return true;
			}

			// IsBoundUsingDataSourceID was already false above, so only the delegate field decides
			// this. For example, with no handler the result is true, and with a handler already
			// fired once it is false.
			return !this.InitializeDataSourceHandled();
		}
		
		/// <summary>
		/// This returns true for DataSourceID binding, while OnInitializeDataSource returns false
		/// early in that case without raising anything. Callers that test this first treat
		/// DataSourceID binding as a data source that needs no handler.
		/// </summary>
		internal bool InitializeDataSourceHandled()
		{
			// Binding using the DataSourceID counts as handled.
			if (this.IsBoundUsingDataSourceID)
				return true;

			return this.initializeDataSourceHandler != null;
		}

		#endregion InitializeDataSource

		#region XmlHTTPRequest

		/// <summary>
		/// Occurs when an XmlHttpRequest is made by the UltraWebGrid control.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_XmlHTTPRequest")]
		public event XmlHTTPRequestEventHandler XmlHTTPRequest
		{
			add
			{
				this.xmlHttpRequestHandler += value;
			}
			remove
			{
				this.xmlHttpRequestHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'XmlHTTPRequest' event.
		/// </summary>
		/// <param name="type">Specifies the request type.</param>
		/// <param name="band">Specifies the band.</param>
		/// <param name="column">Specifies the column.</param>
		/// <param name="rowNo">Specifies the row number.</param>
		/// <param name="rowDataKey">Specifies the row key.</param>
		/// <param name="data">Specifies the request data.</param>
		public virtual bool OnXmlHTTPRequest(XmlHTTPRequestType type, UltraGridBand band, UltraGridColumn column, int rowNo, string rowDataKey, object data)
		{
			// This reads the same field as XmlHTTPRequestHandled.
			if (xmlHttpRequestHandler != null )
			{
				XmlHTTPRequestEventArgs evArgs = new XmlHTTPRequestEventArgs(type, band, column, rowNo, rowDataKey, data);
				xmlHttpRequestHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		/// <summary>
		/// Triggers the 'XmlHTTPRequest' event.
		/// </summary>
		/// <param name="type">Specifies the request type.</param>
		/// <param name="band">Specifies the band.</param>
		/// <param name="column">Specifies the column.</param>
		/// <param name="rowNo">Specifies the row number.</param>
		/// <param name="rowDataKey">Specifies the row key.</param>
		/// <param name="data">Specifies the request data.</param>
		public virtual bool OnXmlHTTPRequest(XmlHTTPRequestType type, UltraGridBand band, UltraGridColumn column, int rowNo, object[] rowDataKey, object data)
		{
			// This overload takes the row key as an object array instead of a string; everything
			// else is identical.
			if (xmlHttpRequestHandler != null )
			{
				XmlHTTPRequestEventArgs evArgs = new XmlHTTPRequestEventArgs(type, band, column, rowNo, rowDataKey, data);
				xmlHttpRequestHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		
		internal bool XmlHTTPRequestHandled()
		{
			return this.xmlHttpRequestHandler != null;
		}

		#endregion XmlHTTPRequest

		#region InitializeFooter

		/// <summary>
		/// Occurs when a footer row has been initialized. Can be used to add aggregate expressions to footer cells.  Note: event can be triggered multiple times by different properties settings.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_UltraWebGrid_E_InitializeFooter")]
		public event InitializeFooterEventHandler InitializeFooter
		{
			add
			{
				this.initializeFooterHandler += value;
			}
			remove
			{
				this.initializeFooterHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeFooter' event.
		/// </summary>
		/// <param name="rows">Specifies the parent collection of the rows which have just been initialized.</param>
		public virtual void OnInitializeFooter(Infragistics.WebUI.UltraWebGrid.RowsCollection rows)
		{
			// There is no cancel result. The rows passed are the parent collection, so handlers
			// see all rows at that level.
			if (this.initializeFooterHandler != null )
				this.initializeFooterHandler(this, new FooterEventArgs(rows));
		}

		internal bool InitializeFooterHandled()
		{
			return this.initializeFooterHandler != null;
		}

		#endregion InitializeFooter

		#region InitializeLayout

		/// <summary>
		/// Occurs when the UltraWebGrid control layout has been initialized and provides an oportunity to modify the layout at run-time.  Note: event can be triggered multiple times by different properties settings.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_UltraWebGrid_E_InitializeLayout")]
		public event InitializeLayoutEventHandler InitializeLayout
		{
			add
			{
				this.initializeLayoutHandler += value;
			}
			remove
			{
				this.initializeLayoutHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeLayout' event.
		/// </summary>
		/// <param name="layout">Specifies the layout object.</param>
		public virtual void OnInitializeLayout(Infragistics.WebUI.UltraWebGrid.UltraGridLayout layout)
		{
			// There is no cancel result; handlers change the layout object in place.
			if (this.initializeLayoutHandler != null )
				this.initializeLayoutHandler(this, new LayoutEventArgs(layout));
		}
		
		internal bool InitializeLayoutHandled()
		{
			return this.initializeLayoutHandler != null;
		}

		#endregion InitializeLayout

		#region InitializeRow

		/// <summary>
		/// Occurs when a data row has been initialized  and provides an opportunity to modify data or adjust other parameters at run-time.  Note: event can be triggered multiple times by different properties settings.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_UltraWebGrid_E_InitializeRow")]
		public event InitializeRowEventHandler InitializeRow
		{
			add
			{
				this.initializeRowHandler += value;
			}
			remove
			{
				this.initializeRowHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeRow' event.
		/// </summary>
		/// <param name="row">Specifies the row being initialized.</param>
		public virtual void OnInitializeRow(UltraGridRow row)
		{
			if (this.initializeRowHandler != null )
			{
				// The flag is set before the handlers run and cleared after them, so row.Data is
				// reachable only while InitializeRow handlers execute. A null row is still passed
				// to handlers, just without the flag.
				if (row != null)
					// set this flag so row.Data is accessible
					row.InInitializeRowEvent = true;
				this.initializeRowHandler(this, new RowEventArgs(row));
				// The flag is cleared after all handlers have returned, so each of them sees it
				// set.
				if (row != null)
					row.InInitializeRowEvent = false;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeRow' event.
		/// </summary>
		/// <param name="row">Specifies the row being initialized.</param>
		/// <param name="data">Specifies the return URL data.</param>
		public virtual void OnInitializeRow(UltraGridRow row, object data)
		{
			if (this.initializeRowHandler != null )
			{
				// Same flag handling as the one-argument overload; only the args differ by
				// carrying the extra data.
				if (row != null)
					// set this flag so row.Data is accessible
					row.InInitializeRowEvent = true;
				this.initializeRowHandler(this, new RowEventArgs(row, data));
				// The flag is cleared after the last handler, matching the other overload.
				if (row != null)
					row.InInitializeRowEvent = false;
			}
		}

		
		internal bool InitializeRowHandled()
		{
			return this.initializeRowHandler != null;
		}

		#endregion InitializeRow

		#region InitializeGroupByRow

		/// <summary>
		/// Occurs when a group by row has been initialized  and provides an opportunity to modify data or adjust other parameters at run-time.  Note: event can be triggered multiple times by different properties settings.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_UltraWebGrid_E_InitializeGroupByRow")]
		public event InitializeGroupByRowEventHandler InitializeGroupByRow
		{
			add
			{
				this.initializeGroupByRowHandler += value;
			}
			remove
			{
				this.initializeGroupByRowHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'InitializeGroupByRow' event.
		/// </summary>
		/// <param name="row">Specifies the group by row being initialized.</param>
		public virtual void OnInitializeGroupByRow(GroupByRow row)
		{
			// Group-by rows are raised without the InInitializeRowEvent flag that OnInitializeRow
			// sets for data rows.
			if (this.initializeGroupByRowHandler != null )
				this.initializeGroupByRowHandler(this, new RowEventArgs(row));
		}

		internal bool InitializeGroupByRowHandled()
		{
			return this.initializeGroupByRowHandler != null;
		}

		#endregion InitializeGroupByRow
		
		#region MoveRow

		/// <summary>
		/// Occurs after user moves row with drag and drop. Note: requires postback.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_MoveRow")]
		public event MoveRowEventHandler MoveRow
		{
			add
			{
				this.moveRowHandler += value;
			}
			remove
			{
				this.moveRowHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'MoveRow' event.
		/// </summary>
		/// <param name="row">Specifies the row that was moved.</param>
		/// <param name="data">Specifies the return URL data.</param>
		public virtual bool OnMoveRow(UltraGridRow row, object data)
		{				
			// MoveRow has only a data-carrying overload, so the data object always reaches
			// RowEventArgs.
			if (this.moveRowHandler != null)
			{
				RowEventArgs evArgs = new RowEventArgs(row,data);
				this.moveRowHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		internal bool MoveRowHandled()
		{
			return this.moveRowHandler != null;
		}

		#endregion MoveRow

		#region PageIndexChanged

		/// <summary>
		/// Occurs after the grid has changed the page being displayed. Note: requires EnablePageIndexChangedEventMode not be PageIndexChangedEventMode.None.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_PageIndexChanged")]
		public event PageIndexChangedEventHandler PageIndexChanged
		{
			add
			{
				this.pageIndexChangedHandler += value;
			}
			remove
			{
				this.pageIndexChangedHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'PageIndexChanged' event.
		/// </summary>
		/// <param name="newPageIndex">Specifies the new page index.</param>
		/// <param name="oldPageIndex">Specifies the old page index.</param>
		public virtual bool OnPageIndexChanged(int newPageIndex, int oldPageIndex)
		{
			if (this.pageIndexChangedHandler != null)
			{
				// The argument order is new index then old index, both as given by the caller. No
				// range check is made here.
				PageEventArgs evArgs = new PageEventArgs(newPageIndex, oldPageIndex);
				this.pageIndexChangedHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		internal bool PageIndexChangedHandled()
		{
			return this.pageIndexChangedHandler != null;
		}
	
		#endregion PageIndexChanged

		#region RowSizeChange

		/// <summary>
		/// Occurs after a row size has changed due to window resizing or vertical scrolling.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_RowSizeChange")]
		public event RowSizeChangeEventHandler RowSizeChange
		{
			add
			{
				this.rowSizeChangeHandler += value;
			}
			remove
			{
				this.rowSizeChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'RowSizeChange' event.
		/// </summary>
		/// <param name="row">Specifies the row.</param>
		public virtual bool OnRowSizeChange(UltraGridRow row)
		{
			// RowSizeChange reports cancellation like the other row events. The new size itself is
			// not passed in the args.
			if (this.rowSizeChangeHandler != null )
			{
				RowEventArgs evArgs = new RowEventArgs(row);
				this.rowSizeChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool RowSizeChangeHandled()
		{
			return this.rowSizeChangeHandler != null;
		}

		#endregion RowSizeChange

		#region SelectedCellsChange

		/// <summary>
		/// Occurs after a new cell has been selected.
		/// </summary>
		[LocalizedCategory("LC_Selection")]
		[LocalizedDescription("LD_UltraWebGrid_E_SelectedCellsChange")]
		public event SelectedCellsChangeEventHandler SelectedCellsChange
		{
			add
			{
				this.selectedCellsChangeHandler += value;
			}
			remove
			{
				this.selectedCellsChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'SelectedCellsChange' event.
		/// </summary>
		/// <param name="selectedCells">Specifies the selected cells.</param>
		public virtual bool OnSelectedCellsChange(SelectedCellsCollection selectedCells)
		{
			if (this.selectedCellsChangeHandler != null )
			{
				// The selected cells collection is passed by reference, so handlers see the
				// caller's collection.
				SelectedCellsEventArgs evArgs = new SelectedCellsEventArgs(selectedCells);
				this.selectedCellsChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool SelectedCellsChangeHandled()
		{
			return this.selectedCellsChangeHandler != null;
		}

		#endregion SelectedCellsChange

		#region SelectedColumnsChange

		/// <summary>
		/// Occurs after a new column has been selected.
		/// </summary>
		[LocalizedCategory("LC_Selection")]
		[LocalizedDescription("LD_UltraWebGrid_E_SelectedColumnsChange")]
		public event SelectedColumnsChangeEventHandler SelectedColumnsChange
		{
			add
			{
				this.selectedColumnsChangeHandler += value;
			}
			remove
			{
				this.selectedColumnsChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'SelectedColumnsChange' event.
		/// </summary>
		/// <param name="selectedCols">Specifies the selected columns.</param>
		public virtual bool OnSelectedColumnsChange(SelectedColsCollection selectedCols)
		{
			if (this.selectedColumnsChangeHandler != null )
			{
				// The selected columns collection is passed by reference into the args.
				SelectedColumnsEventArgs evargs = new SelectedColumnsEventArgs(selectedCols);
				this.selectedColumnsChangeHandler(this, evargs);
				return evargs.Cancel;
			}
			return false;
		}
		
		internal bool SelectedColumnsChangeHandled()
		{
			return this.selectedColumnsChangeHandler != null;
		}

		#endregion SelectedColumnsChange
	
		#region SelectedRowsChange

		/// <summary>
		/// Occurs after a new row has been selected.
		/// </summary>
		[LocalizedCategory("LC_Selection")]
		[LocalizedDescription("LD_UltraWebGrid_E_SelectedRowsChange")]
		public event SelectedRowsChangeEventHandler SelectedRowsChange
		{
			add
			{
				this.selectedRowsChangeHandler += value;
			}
			remove
			{
				this.selectedRowsChangeHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'SelectedRowsChange' event.
		/// </summary>
		/// <param name="selectedRows">Specifies the selected rows.</param>
		public virtual bool OnSelectedRowsChange(SelectedRowsCollection selectedRows)
		{
			if (this.selectedRowsChangeHandler != null )
			{
				// The selected rows collection is passed by reference into the args.
				SelectedRowsEventArgs evArgs = new SelectedRowsEventArgs(selectedRows);
				this.selectedRowsChangeHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool SelectedRowsChangeHandled()
		{
			return this.selectedRowsChangeHandler != null;
		}

		#endregion SelectedRowsChange
	
		#region SortColumn

		/// <summary>
		/// Occurs after the user has clicked on the column to sort server-side. Column is sorted automatically by the grid. Note: requires postback.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_SortColumn")]
		public event SortColumnEventHandler SortColumn
		{
			add
			{
				this.sortColumnHandler += value;
			}
			remove
			{
				this.sortColumnHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'SortColumn' event.
		/// </summary>
		/// <param name="bandNo">Specifies the band of sorted column.</param>
		/// <param name="columnNo">Specifies the sorted column.</param>
		public virtual bool OnSortColumn(int bandNo, int columnNo)
		{
			// The band and column are passed as numbers, not objects, so handlers must resolve
			// them.
			if (this.SortColumnHandled())
			{
				SortColumnEventArgs evArgs = new SortColumnEventArgs(bandNo, columnNo);
				this.sortColumnHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		/// <summary>
		/// Triggers the 'SortColumn' event.
		/// </summary>
		/// <param name="bandNo">Specifies the band of sorted column.</param>
		/// <param name="columnNo">Specifies the sorted column.</param>
		/// <param name="shiftKey">Specifies if the SHIFT key was down.</param>
		public virtual bool OnSortColumn(int bandNo, int columnNo, bool shiftKey) 
		{
			if (this.SortColumnHandled()) 
			{
				// The shiftKey overload lets handlers tell a SHIFT-click apart. The other overload
				// leaves that value to SortColumnEventArgs' own default.
				SortColumnEventArgs evArgs = new SortColumnEventArgs(bandNo, columnNo, shiftKey);
				this.sortColumnHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}

		internal bool SortColumnHandled()
		{
			return this.sortColumnHandler != null;
		}

		#endregion SortColumn

		#region UnGroupColumn

		/// <summary>
		/// Occurs after user has ungrouped the column. Note: requires postback.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebGrid_E_UnGroupColumn")]
		public event UnGroupColumnEventHandler UnGroupColumn
		{
			add
			{
				this.unGroupColumnHandler += value;
			}
			remove
			{
				this.unGroupColumnHandler-=value;
			}
		}
		/// <summary>
		/// Triggers the 'UnGroupColumn' event.
		/// </summary>
		/// <param name="column">Specifies the ungrouped column.</param>
		public virtual bool OnUnGroupColumn(UltraGridColumn column)
		{
			// A true result means an UnGroupColumn handler set Cancel; false covers both no
			// handler and no cancel.
			if (this.unGroupColumnHandler != null )
			{
				ColumnEventArgs evArgs = new ColumnEventArgs(column);
				this.unGroupColumnHandler(this, evArgs);
				return evArgs.Cancel;
			}
			return false;
		}
		
		internal bool UnGroupColumnHandled()
		{
			return this.unGroupColumnHandler != null;
		}

		#endregion UnGroupColumn

		#endregion Events				

	}
}
