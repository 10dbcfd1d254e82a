using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Xml.XPath;
using Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid
{
	public partial class UltraGridLayout
	{
		#region Members

		internal SelectedRowsCollection selectedRows;
		internal SelectedCellsCollection selectedCells;
		internal SelectedColsCollection selectedColumns;
		private UltraGridRow activeRow;
		private UltraGridCell activeCell;
		// Paths of the active row and cell loaded from view state, kept until rows exist to resolve them.
		private string activeRowPath;
		private string activeCellPath;
		private StateChanges stateChanges;
		private UltraCalc.GridReference calcReference;
		private int calcSuspendCount;
		private ArrayList groupByColumnRegistry;
		private string[] groupByColumnIds;
		private Hashtable xpathAttributes;

		// The parts saved in view state, in slot order (see Part).
		private const int partCount = 8;
		private const int stateSize = 6;

		#endregion //Members

		#region Selection and activation

		/// <summary>The selected rows.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedRowsCollection SelectedRows
		{
			get
			{
				if (this.selectedRows == null)
					this.selectedRows = new SelectedRowsCollection(this);
				return this.selectedRows;
			}
		}

		/// <summary>The selected cells.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedCellsCollection SelectedCells
		{
			get
			{
				if (this.selectedCells == null)
					this.selectedCells = new SelectedCellsCollection(this);
				return this.selectedCells;
			}
		}

		/// <summary>The selected columns.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedColsCollection SelectedColumns
		{
			get
			{
				if (this.selectedColumns == null)
					this.selectedColumns = new SelectedColsCollection(this);
				return this.selectedColumns;
			}
		}

		/// <summary>
		/// The active row, or null. An active cell of another row is deactivated.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridRow ActiveRow
		{
			get { return this.activeRow; }
			set
			{
				this.activeRow = value;
				this.activeRowPath = null;
				if (this.activeCell != null && this.activeCell.Row != value)
					this.activeCell = null;
			}
		}

		/// <summary>
		/// The active cell, or null. Its row becomes the active row.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridCell ActiveCell
		{
			get { return this.activeCell; }
			set
			{
				this.activeCell = value;
				this.activeCellPath = null;
				if (value != null)
					this.ActiveRow = value.Row;
			}
		}

		/// <summary>
		/// Re-finds the active row saved in view state once the rows exist.
		/// </summary>
		internal void RestoreActiveRow()
		{
			if (this.activeRowPath == null)
				return;
			UltraGridRow row = this.GetRowFromPath(this.activeRowPath);
			if (row != null)
				this.ActiveRow = row;
		}

		/// <summary>
		/// Re-finds the active cell saved in view state once the rows exist.
		/// </summary>
		internal void RestoreActiveCell()
		{
			if (this.activeCellPath == null)
				return;
			UltraGridCell cell = this.GetCellFromPath(this.activeCellPath);
			if (cell != null)
				this.ActiveCell = cell;
		}

		/// <summary>
		/// The changes the client posted, in the order they were made.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StateChanges StateChanges
		{
			get
			{
				if (this.stateChanges == null)
					this.stateChanges = new StateChanges();
				return this.stateChanges;
			}
		}

		#endregion //Selection and activation

		#region Paths

		/// <summary>
		/// The path of a row as the indexes from the root rows down, joined with '_' (for example
		/// "3_0" is child row 0 of root row 3); null for a row outside any collection.
		/// </summary>
		internal static string GetRowPath(UltraGridRow row)
		{
			string path = null;
			for (UltraGridRow r = row; r != null; )
			{
				RowsCollection parent = r.ParentCollection;
				if (parent == null)
					return null;
				string index = r.Index.ToString(CultureInfo.InvariantCulture);
				path = path == null ? index : index + "_" + path;
				r = parent.Owner as UltraGridRow;
			}
			return path;
		}

		/// <summary>
		/// The path of a cell: its row's path, ':' and its index in the row.
		/// </summary>
		internal static string GetCellPath(UltraGridCell cell)
		{
			string rowPath = cell.Row == null ? null : GetRowPath(cell.Row);
			return rowPath == null ? null : rowPath + ":" + cell.Row.Cells.IndexOf(cell).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The row at a path made by GetRowPath, or null when it no longer exists.
		/// </summary>
		internal UltraGridRow GetRowFromPath(string path)
		{
			RowsCollection rows = this.Rows;
			UltraGridRow row = null;
			foreach (string part in path.Split('_'))
			{
				int index;
				if (rows == null || !int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out index))
					return null;
				row = rows[index];
				if (row == null)
					return null;
				rows = row.Rows;
			}
			return row;
		}

		/// <summary>
		/// The cell at a path made by GetCellPath, or null.
		/// </summary>
		internal UltraGridCell GetCellFromPath(string path)
		{
			int colon = path.LastIndexOf(':');
			int index;
			if (colon < 0 || !int.TryParse(path.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out index))
				return null;
			UltraGridRow row = this.GetRowFromPath(path.Substring(0, colon));
			return row == null ? null : row.Cells[index];
		}

		/// <summary>
		/// The column at "band_column" index pair, or null.
		/// </summary>
		internal UltraGridColumn GetColumnFromPath(string path)
		{
			string[] parts = path.Split('_');
			int band, col;
			if (parts.Length != 2 || !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out band)
				|| !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out col) || this.Bands[band] == null)
				return null;
			return this.Bands[band].Columns[col];
		}

		internal static string GetColumnPath(UltraGridColumn column)
		{
			return column.Band == null ? null : column.Band.Index.ToString(CultureInfo.InvariantCulture) + "_" + column.Index.ToString(CultureInfo.InvariantCulture);
		}

		#endregion //Paths

		#region Calc

		/// <summary>
		/// The layout's reference in the calc network; created on first use.
		/// </summary>
		internal UltraCalc.GridReference CalcReference
		{
			get
			{
				if (this.calcReference == null)
					this.calcReference = new UltraCalc.GridReference(this);
				return this.calcReference;
			}
		}

		internal bool HasCalcReference
		{
			get { return this.calcReference != null; }
		}

		/// <summary>
		/// The calc manager of the grid, or null.
		/// </summary>
		internal IUltraCalcManager CalcManager
		{
			get { return this.grid == null ? null : this.grid.CalcManager; }
		}

		/// <summary>
		/// True while rows are being rebuilt; formulas are then not registered.
		/// </summary>
		internal bool CalcManagerNotificationsSuspended
		{
			get { return this.calcSuspendCount > 0; }
		}

		/// <summary>
		/// Suspends calc notifications; calls nest and each needs a Resume.
		/// </summary>
		internal void SuspendCalcManagerNotifications()
		{
			this.calcSuspendCount++;
		}

		internal void ResumeCalcManagerNotifications()
		{
			if (this.calcSuspendCount > 0)
				this.calcSuspendCount--;
		}

		/// <summary>
		/// Replaces the layout's reference, as the calc manager asks of its participants.
		/// </summary>
		internal void RecreateCalcReference()
		{
			this.calcReference = new UltraCalc.GridReference(this);
		}

		/// <summary>
		/// Moves every column's reference from the old calc manager to the grid's current one.
		/// </summary>
		internal void RehookWithCalcManager(IUltraCalcManager oldCalcManager)
		{
			for (int i = 0; i < this.Bands.Count; i++)
				foreach (UltraGridColumn column in this.Bands[i].Columns)
					column.ReAddReferenceToCalcNetwork(oldCalcManager);
		}

		/// <summary>
		/// The columns rows are currently grouped by. Ids loaded from view state are resolved on
		/// first access.
		/// </summary>
		internal ArrayList GroupByColumnRegistry
		{
			get
			{
				if (this.groupByColumnRegistry == null)
					this.groupByColumnRegistry = new ArrayList();
				if (this.groupByColumnIds != null)
				{
					foreach (string id in this.groupByColumnIds)
					{
						UltraGridColumn column = this.GetColumnFromPath(id);
						if (column != null && !this.groupByColumnRegistry.Contains(column))
							this.groupByColumnRegistry.Add(column);
					}
					this.groupByColumnIds = null;
				}
				return this.groupByColumnRegistry;
			}
		}

		internal void RegisterGroupByColumn(UltraGridColumn column)
		{
			if (!this.GroupByColumnRegistry.Contains(column))
				this.GroupByColumnRegistry.Add(column);
		}

		internal void UnRegisterGroupByColumn(UltraGridColumn column)
		{
			this.GroupByColumnRegistry.Remove(column);
		}

		#endregion //Calc

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// The part at a view-state slot; null when it was never created and create is false.
		/// </summary>
		private IStateManager Part(int index, bool create)
		{
			switch (index)
			{
				case 0: return create || this.pager != null ? this.Pager : null;
				case 1: return create || this.groupByBox != null ? this.GroupByBox : null;
				case 2: return create || this.addNewBox != null ? this.AddNewBox : null;
				case 3: return create || this.addNewRowDefault != null ? this.AddNewRowDefault : null;
				case 4: return create || this.activationObject != null ? this.ActivationObject : null;
				case 5: return create || this.clientSideEvents != null ? this.ClientSideEvents : null;
				case 6: return create || this.imageUrls != null ? (IStateManager)this.ImageUrls : null;
				default: return create || this.filterOptionsDefault != null ? this.FilterOptionsDefault : null;
			}
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
			foreach (GridItemStyle style in this.styles.Values)
				((IStateManager)style).TrackViewState();
			for (int i = 0; i < partCount; i++)
			{
				IStateManager part = this.Part(i, false);
				if (part != null)
					part.TrackViewState();
			}
			for (int i = 0; this.bands != null && i < this.bands.Count; i++)
			{
				IStateManager band = this.bands[i];
				if (band != null)
					band.TrackViewState();
			}
			if (this.rows != null)
				((IStateManager)this.rows).TrackViewState();
		}

		/// <summary>
		/// Saves the settings, styles, parts, bands, rows, and the selection and active row, cell
		/// and group-by columns as paths, in six slots; null when nothing is to be saved.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] state = new object[stateSize];
			if (this.viewState != null)
				state[0] = ((IStateManager)this.viewState).SaveViewState();

			object[] styleStates = new object[styleNames.Length];
			for (int i = 0; i < styleNames.Length; i++)
				if (this.HasStyle(styleNames[i]))
					styleStates[i] = ((IStateManager)this.GetStyle(styleNames[i])).SaveViewState();
			state[1] = AnyNotNull(styleStates) ? styleStates : null;

			object[] partStates = new object[partCount];
			for (int i = 0; i < partCount; i++)
			{
				IStateManager part = this.Part(i, false);
				if (part != null)
					partStates[i] = part.SaveViewState();
			}
			state[2] = AnyNotNull(partStates) ? partStates : null;

			// The band slots are kept even when empty, so the band count comes back.
			if (this.bands != null && this.bands.Count > 0)
			{
				object[] bandStates = new object[this.bands.Count];
				for (int i = 0; i < bandStates.Length; i++)
				{
					IStateManager band = this.bands[i];
					if (band != null)
						bandStates[i] = band.SaveViewState();
				}
				state[3] = bandStates;
			}

			if (this.rows != null)
				state[4] = ((IStateManager)this.rows).SaveViewState();

			object[] selection = new object[] {
				this.selectedRows == null ? null : this.selectedRows.SaveToStrings(),
				this.selectedCells == null ? null : this.selectedCells.SaveToStrings(),
				this.selectedColumns == null ? null : this.selectedColumns.SaveToStrings(),
				this.activeRow != null ? GetRowPath(this.activeRow) : this.activeRowPath,
				this.activeCell != null ? GetCellPath(this.activeCell) : this.activeCellPath,
				this.SaveGroupByColumnIds() };
			state[5] = AnyNotNull(selection) ? selection : null;

			return AnyNotNull(state) ? state : null;
		}

		private string[] SaveGroupByColumnIds()
		{
			if (this.groupByColumnRegistry == null || this.groupByColumnRegistry.Count == 0)
				return this.groupByColumnIds;
			ArrayList ids = new ArrayList();
			foreach (UltraGridColumn column in this.groupByColumnRegistry)
			{
				string id = GetColumnPath(column);
				if (id != null)
					ids.Add(id);
			}
			return (string[])ids.ToArray(typeof(string));
		}

		private static bool AnyNotNull(object[] values)
		{
			foreach (object value in values)
				if (value != null)
					return true;
			return false;
		}

		/// <summary>
		/// Loads what SaveViewState saved. Missing bands are created; the grid then re-points the
		/// rows and calls the Restore methods.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = (object[])savedState;
			if (state == null)
				return;
			if (state.Length != stateSize)
				throw new ArgumentException("Invalid ViewState");

			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);

			object[] styleStates = (object[])state[1];
			for (int i = 0; styleStates != null && i < styleStates.Length; i++)
				if (styleStates[i] != null)
					((IStateManager)this.GetStyle(styleNames[i])).LoadViewState(styleStates[i]);
			this.mergedStyles.Clear();

			object[] partStates = (object[])state[2];
			for (int i = 0; partStates != null && i < partStates.Length; i++)
				if (partStates[i] != null)
					this.Part(i, true).LoadViewState(partStates[i]);

			object[] bandStates = (object[])state[3];
			for (int i = 0; bandStates != null && i < bandStates.Length; i++)
			{
				if (this.Bands[i] == null)
					this.Bands.Add(new UltraGridBand(this.isTrackingViewState));
				UltraGridBand band = this.Bands[i];
				band.Layout = this;
				IStateManager bandState = band;
				if (bandState != null && bandStates[i] != null)
					bandState.LoadViewState(bandStates[i]);
			}

			if (state[4] != null)
			{
				if (this.Bands.Count > 0)
					this.Rows.Band = this.Bands[0];
				((IStateManager)this.Rows).LoadViewState(state[4]);
			}

			object[] selection = (object[])state[5];
			if (selection != null)
			{
				this.SelectedRows.LoadStrings((string[])selection[0]);
				this.SelectedCells.LoadStrings((string[])selection[1]);
				this.SelectedColumns.LoadStrings((string[])selection[2]);
				this.activeRowPath = (string)selection[3];
				this.activeCellPath = (string)selection[4];
				this.groupByColumnIds = (string[])selection[5];
			}
		}

		#endregion //IStateManager

		#region IXPathDataNavigable

		string IXPathDataNavigable.GetAttribute(string name)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return null;
			return (string)this.xpathAttributes[name];
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return -1;
			int index = 0;
			foreach (string key in this.xpathAttributes.Keys)
			{
				if (key == name)
					return index;
				index++;
			}
			return -1;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			string name = ((IXPathDataNavigable)this).GetAttributeName(index);
			return name == null ? null : (string)this.xpathAttributes[name];
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return null;
			int i = 0;
			foreach (string key in this.xpathAttributes.Keys)
			{
				if (i == index)
					return key;
				i++;
			}
			return null;
		}

		/// <summary>
		/// The attributes are built on first access: the name, the view type and, when paging,
		/// the current page and the page count.
		/// </summary>
		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				if (this.xpathAttributes == null)
				{
					this.xpathAttributes = new Hashtable();
					if (this.name != null)
						this.xpathAttributes["name"] = this.name;
					this.xpathAttributes["viewType"] = this.ViewType.ToString();
					if (this.Pager.AllowPaging)
					{
						this.xpathAttributes["currentPageIndex"] = this.Pager.CurrentPageIndex.ToString(CultureInfo.InvariantCulture);
						this.xpathAttributes["pageCount"] = this.Pager.PageCount.ToString(CultureInfo.InvariantCulture);
					}
				}
				return this.xpathAttributes.Count > 0;
			}
		}

		string IXPathDataNavigable.LocalName
		{
			get { return "Layout"; }
		}

		string IXPathDataNavigable.Value
		{
			get { return null; }
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		/// <summary>
		/// The children are the bands, then the root rows.
		/// </summary>
		bool IXPathDataNavigable.HasChildren
		{
			get { return this.Bands.Count > 0 || this.Rows.Count > 0; }
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return this.grid;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			if (this.Bands.Count > 0)
				return this.Bands[0];
			return this.Rows.Count > 0 ? this.Rows : null;
		}

		#endregion //IXPathDataNavigable
	}
}
