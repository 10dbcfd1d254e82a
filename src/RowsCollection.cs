using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A collection of <see cref="UltraGridRow"/> objects: the root rows of the grid, the child
	/// rows of a row, or the rows gathered under a <see cref="GroupByRow"/>.
	/// </summary>
	public class RowsCollection : IStateManager, IXPathDataNavigable, IEnumerable
	{
		#region Members

		private ArrayList list = new ArrayList();
		private UltraGridBand band;
		private object owner;
		private ColumnFiltersCollection columnFilters;
		private object[] pendingFilters;
		private RowsFooter footer;
		private int currentRowNumber;
		private bool isTrackingViewState;
		private Hashtable xpathAttributes;

		/// <summary>
		/// Structural changes (adds, removes, moves, grouping) recorded while tracking view state.
		/// While the log is empty the rows are rebuilt by the page itself and only their states are
		/// saved; once it holds entries the whole structure is saved as well.
		/// </summary>
		internal List<ulong> changes = new List<ulong>();

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public RowsCollection()
		{
		}

		/// <summary>
		/// Creates an empty collection that starts tracking view state when <paramref name="track"/> is true.
		/// </summary>
		public RowsCollection(bool track)
		{
			if (track)
				((IStateManager)this).TrackViewState();
		}

		#endregion

		#region Ownership

		/// <summary>
		/// The band the rows belong to; the rows of a row without one set take it from the row.
		/// </summary>
		public UltraGridBand Band
		{
			get
			{
				this.ResolveBand();
				return this.band;
			}
			set { this.band = value; }
		}

		/// <summary>
		/// The row that owns this collection, or null for the root rows.
		/// </summary>
		public object Owner
		{
			get { return this.owner; }
		}

		/// <summary>
		/// Sets the owning row (null for the root rows).
		/// </summary>
		public void SetOwner(object owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gives the collection its band when it has none: a group row's rows share its band, the
		/// rows of a data row belong to the next band.
		/// </summary>
		private void ResolveBand()
		{
			UltraGridRow ownerRow = this.owner as UltraGridRow;
			if (this.band != null || ownerRow == null || ownerRow.Band == null)
				return;

			if (ownerRow is GroupByRow)
				this.band = ownerRow.Band;
			else if (ownerRow.Band.Layout != null)
				this.band = ownerRow.Band.Layout.Bands[ownerRow.Band.Index + 1];
		}

		#endregion

		#region Access

		/// <summary>
		/// The number of rows.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The row at the index, or null past either end.
		/// </summary>
		public UltraGridRow this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridRow)this.list[index] : null; }
		}

		/// <summary>
		/// Returns the row at the index. With <paramref name="includeGroupRows"/> the index counts
		/// every entry of the collection; otherwise it counts the data rows beneath the group rows
		/// (see <see cref="GetRowPlane"/>). Returns null when there is no such row.
		/// </summary>
		public UltraGridRow GetRow(int index, bool includeGroupRows)
		{
			return includeGroupRows ? this[index] : this.GetRowPlane(index);
		}

		/// <summary>
		/// Returns the row at an underscore separated path of indexes below this collection, such
		/// as "3_0", or null.
		/// </summary>
		public UltraGridRow GetRowFromPath(string path)
		{
			if (path == null || path.Length == 0)
				return null;

			RowsCollection rows = this;
			UltraGridRow row = null;
			foreach (string part in path.Split('_'))
			{
				int index;
				if (rows == null || !int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
					return null;
				row = rows[index];
				if (row == null)
					return null;
				rows = row.HasChildRows ? row.Rows : null;
			}
			return row;
		}

		/// <summary>
		/// The number of data rows (planes) held by the collection: its own rows, or when grouped
		/// the data rows gathered under its group rows.
		/// </summary>
		public int CountPlanes
		{
			get
			{
				if (!this.IsGrouped)
					return this.list.Count;

				int count = 0;
				foreach (UltraGridRow row in this.list)
					count += row.Rows.CountPlanes;
				return count;
			}
		}

		/// <summary>
		/// Returns the data row at the plane index, walking group rows in order, or null.
		/// </summary>
		public UltraGridRow GetRowPlane(int plane)
		{
			if (!this.IsGrouped)
				return this[plane];

			foreach (UltraGridRow row in this.list)
			{
				int count = row.Rows.CountPlanes;
				if (plane < count)
					return row.Rows.GetRowPlane(plane);
				plane -= count;
			}
			return null;
		}

		private bool IsGrouped
		{
			get { return this.list.Count > 0 && this.list[0] is GroupByRow; }
		}

		/// <summary>
		/// Returns the index of the row, or -1.
		/// </summary>
		public int IndexOf(UltraGridRow row)
		{
			return this.list.IndexOf(row);
		}

		/// <summary>
		/// Enumerates the rows.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		#endregion

		#region Adding and removing

		/// <summary>
		/// Appends a row and makes this collection its parent.
		/// </summary>
		/// <param name="row">The row to add.</param>
		/// <param name="recordChange">Records the add for view state (while tracking).</param>
		/// <param name="resolveBand">Gives a collection without a band the band of its owner.</param>
		/// <returns>The index of the row.</returns>
		public int Add(UltraGridRow row, bool recordChange, bool resolveBand)
		{
			int index = this.list.Count;
			this.Track(row, recordChange, UltraWebGrid.TrackingCollectionChangeOperation.Add, index);
			this.list.Add(row);
			row.setParentCollection(this);
			if (resolveBand)
				this.ResolveBand();
			return index;
		}

		/// <summary>
		/// Inserts a row at the index and records the change.
		/// </summary>
		public void Insert(int index, UltraGridRow row)
		{
			this.Insert(index, row, true);
		}

		/// <summary>
		/// Inserts a row at the index (clamped into range) and makes this collection its parent.
		/// </summary>
		/// <param name="index">The position.</param>
		/// <param name="row">The row to insert.</param>
		/// <param name="recordChange">Records the insert for view state (while tracking).</param>
		public void Insert(int index, UltraGridRow row, bool recordChange)
		{
			index = Math.Max(0, Math.Min(index, this.list.Count));
			this.Track(row, recordChange, UltraWebGrid.TrackingCollectionChangeOperation.Add, index);
			this.InternalInsert(index, row);
			row.setParentCollection(this);
		}

		/// <summary>
		/// Removes the row and records the change. The row keeps this collection as its parent, so
		/// it can be put back.
		/// </summary>
		public void Remove(UltraGridRow row)
		{
			this.Remove(row, true);
		}

		/// <summary>
		/// Removes the row; <paramref name="recordChange"/> records the removal for view state.
		/// </summary>
		public void Remove(UltraGridRow row, bool recordChange)
		{
			int index = this.list.IndexOf(row);
			if (index >= 0)
				this.RemoveAt(index, recordChange);
		}

		/// <summary>
		/// Removes the row at the index and records the change.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.RemoveAt(index, true);
		}

		private void RemoveAt(int index, bool recordChange)
		{
			if (index < 0 || index >= this.list.Count)
				return;

			if (recordChange && this.isTrackingViewState)
				this.RecordChange(UltraWebGrid.CreateCollectionChangeTriplet((ushort)UltraWebGrid.TrackingCollectionChangeOperation.Remove, (uint)index, 0));
			this.InternalRemove(this[index]);
		}

		/// <summary>
		/// Removes all rows and records the change.
		/// </summary>
		public void Clear()
		{
			this.Clear(true);
		}

		/// <summary>
		/// Removes all rows; <paramref name="recordChange"/> records it for view state.
		/// </summary>
		public void Clear(bool recordChange)
		{
			for (int i = this.list.Count - 1; i >= 0; i--)
				this.RemoveAt(i, recordChange);
		}

		/// <summary>
		/// Appends a row without recording a change or setting its parent.
		/// </summary>
		internal void InternalAdd(UltraGridRow row)
		{
			this.list.Add(row);
		}

		/// <summary>
		/// Inserts a row without recording a change or setting its parent.
		/// </summary>
		internal void InternalInsert(int index, UltraGridRow row)
		{
			index = Math.Max(0, Math.Min(index, this.list.Count));
			this.list.Insert(index, row);
			this.ResetRowLevels(index);
		}

		/// <summary>
		/// Removes a row without recording a change.
		/// </summary>
		internal void InternalRemove(UltraGridRow row)
		{
			int index = this.list.IndexOf(row);
			if (index < 0)
				return;
			this.list.RemoveAt(index);
			row.ResetRowLevel();
			this.ResetRowLevels(index);
		}

		/// <summary>
		/// Rows from the index on have moved, so their cached paths are dropped.
		/// </summary>
		private void ResetRowLevels(int from)
		{
			for (int i = from; i < this.list.Count; i++)
				((UltraGridRow)this.list[i]).ResetRowLevel();
		}

		/// <summary>
		/// Makes a row added while tracking track too; a recorded add also logs the change and
		/// marks the row's state dirty so it is saved whole.
		/// </summary>
		private void Track(UltraGridRow row, bool recordChange, UltraWebGrid.TrackingCollectionChangeOperation operation, int index)
		{
			if (!this.isTrackingViewState)
				return;

			if (!((IStateManager)row).IsTrackingViewState)
				((IStateManager)row).TrackViewState();

			if (recordChange)
			{
				this.RecordChange(UltraWebGrid.CreateCollectionChangeTriplet((ushort)operation, (uint)index, 0));
				row.SetDirty();
			}
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Sorts the rows by the band's sorted columns (group-by columns first), ascending or
		/// descending by each column's <see cref="UltraGridColumn.SortIndicator"/>. Equal rows keep
		/// their order. Group rows are ordered by their value.
		/// </summary>
		/// <param name="recursive">Also sorts the child rows of every row.</param>
		public void Sort(bool recursive)
		{
			if (this.band != null && this.band.SortedColumns.Count > 0 && this.list.Count > 1)
			{
				UltraGridRow[] rows = (UltraGridRow[])this.list.ToArray(typeof(UltraGridRow));
				int[] order = new int[rows.Length];
				for (int i = 0; i < order.Length; i++)
					order[i] = i;

				Array.Sort(order, delegate(int a, int b)
				{
					int result = this.CompareRows(rows[a], rows[b]);
					return result != 0 ? result : a - b;
				});

				for (int i = 0; i < order.Length; i++)
					this.list[i] = rows[order[i]];

				if (this.isTrackingViewState)
					this.RecordChange(UltraWebGrid.CreateCollectionChangeTriplet(2, 0, 0));
				this.ResetRowLevels(0);
			}

			if (recursive)
				foreach (UltraGridRow row in this.list)
					if (row.HasChildRows)
						row.Rows.Sort(true);
		}

		private int CompareRows(UltraGridRow x, UltraGridRow y)
		{
			GroupByRow gx = x as GroupByRow, gy = y as GroupByRow;
			for (int i = 0; i < this.band.SortedColumns.Count; i++)
			{
				UltraGridColumn column = this.band.SortedColumns[i];
				int result;
				if (gx != null && gy != null)
				{
					if (gx.Column != column)
						continue;
					result = CompareValues(gx.Value, gy.Value);
				}
				else
					result = CompareValues(x.GetCellValue(column), y.GetCellValue(column));

				if (result != 0)
					return column.SortIndicator == SortIndicator.Descending ? -result : result;
			}
			return 0;
		}

		/// <summary>
		/// Compares two cell values: nulls first, same-typed comparable values by their own order,
		/// anything else by text.
		/// </summary>
		internal static int CompareValues(object x, object y)
		{
			if (x is DBNull)
				x = null;
			if (y is DBNull)
				y = null;
			if (x == null || y == null)
				return x == null ? (y == null ? 0 : -1) : 1;

			if (x is string && y is string)
				return string.Compare((string)x, (string)y, StringComparison.CurrentCultureIgnoreCase);
			if (x.GetType() == y.GetType() && x is IComparable)
				return ((IComparable)x).CompareTo(y);
			if (x is IConvertible && y is IConvertible && !(x is string) && !(y is string))
			{
				try
				{
					return Convert.ToDecimal(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(y, CultureInfo.InvariantCulture));
				}
				catch (Exception)
				{
				}
			}
			return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
		}

		#endregion

		#region Filters and footer

		/// <summary>
		/// The filters that apply to these rows only (row filter mode SiblingRowsOnly).
		/// </summary>
		public ColumnFiltersCollection ColumnFilters
		{
			get
			{
				if (this.columnFilters == null)
					this.columnFilters = new ColumnFiltersCollection();
				this.RestoreFilters();
				return this.columnFilters;
			}
		}

		/// <summary>
		/// True when at least one filter is set on these rows.
		/// </summary>
		public bool HasColumnFilters
		{
			get
			{
				this.RestoreFilters();
				return this.columnFilters != null && this.columnFilters.Count > 0;
			}
		}

		/// <summary>
		/// Replaces the filters of these rows.
		/// </summary>
		public void setColumnFilters(ColumnFiltersCollection filters)
		{
			this.columnFilters = filters;
			this.pendingFilters = null;
		}

		/// <summary>
		/// Filters loaded from view state name their columns by index; they are turned back into
		/// filters once the collection knows its band.
		/// </summary>
		private void RestoreFilters()
		{
			if (this.pendingFilters == null || this.band == null)
				return;

			object[] saved = this.pendingFilters;
			this.pendingFilters = null;
			if (this.columnFilters == null)
				this.columnFilters = new ColumnFiltersCollection();
			this.columnFilters.LoadState(saved, this.band.Columns);
		}

		private object[] SaveFilters()
		{
			if (this.pendingFilters != null)
				return this.pendingFilters;
			if (this.columnFilters == null || this.columnFilters.Count == 0)
				return null;
			return this.columnFilters.SaveState();
		}

		/// <summary>
		/// The footer of these rows, which gives the text of formula summaries.
		/// </summary>
		public RowsFooter Footer
		{
			get
			{
				if (this.footer == null)
					this.footer = new RowsFooter(this);
				return this.footer;
			}
		}

		#endregion

		#region Rendering helpers

		/// <summary>
		/// The running row number of these rows while they are numbered by data island.
		/// </summary>
		public int CurrentRowNumber
		{
			get { return this.currentRowNumber; }
			set { this.currentRowNumber = value; }
		}

		/// <summary>
		/// Tells formulas of the cell's band that a cell value changed, so they are calculated
		/// again the next time they are read. Nothing is done while notifications are suspended
		/// or while the row is being initialized (binding recalculates everything afterwards).
		/// </summary>
		internal void NotifyCalcManager_ValueChanged(UltraGridCell cell)
		{
			UltraGridBand cellBand = cell.Band;
			if (cellBand == null || cellBand.Layout == null || cellBand.Layout.CalcManager == null
				|| cellBand.Layout.CalcManagerNotificationsSuspended || cell.Row.InInitializeRowEvent)
				return;

			foreach (UltraGridColumn column in cellBand.Columns)
				if (column.HasCalcReference && column.HasActiveFormula)
					column.CalcReference.valueDirtyCounter++;
		}

		/// <summary>
		/// Hands every row, and under it its child rows, to the exporter in order.
		/// </summary>
		/// <returns>False when the exporter stopped the export.</returns>
		internal bool InternalTraverseRowsHelper(IUltraGridExporter exporter)
		{
			return this.TraverseRows(exporter, new ProcessRowParams());
		}

		private bool TraverseRows(IUltraGridExporter exporter, ProcessRowParams parameters)
		{
			for (int i = 0; i < this.list.Count; i++)
			{
				UltraGridRow row = this[i];
				parameters.Reset();
				exporter.ProcessRow(row, parameters);
				if (parameters.TerminateExport)
					return false;

				bool skipSiblings = parameters.SkipSiblings;
				if (!parameters.SkipDescendants && row.HasChildRows && !row.Rows.TraverseRows(exporter, parameters))
					return false;
				if (skipSiblings)
					break;
			}
			return true;
		}

		#endregion

		#region Change tracking

		/// <summary>
		/// Adds a change triplet (see <see cref="UltraWebGrid.CreateCollectionChangeTriplet"/>) to the log.
		/// </summary>
		internal void RecordChange(ulong triplet)
		{
			this.changes.Add(triplet);
		}

		/// <summary>
		/// Takes over the change log of the collection this one replaces.
		/// </summary>
		internal void CopyChanges(List<ulong> source)
		{
			if (source != null && source != this.changes)
				this.changes.AddRange(source);
		}

		/// <summary>
		/// True while view state changes are tracked.
		/// </summary>
		public bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (UltraGridRow row in this.list)
				((IStateManager)row).TrackViewState();
		}

		/// <summary>
		/// Saves the change log, the filters, and the rows' states; once the log holds entries (or
		/// for the rows of a group row) the kind of every row (data or group row) is saved too so
		/// the structure can be rebuilt.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] states = new object[this.list.Count];
			bool any = false;
			for (int i = 0; i < states.Length; i++)
			{
				states[i] = ((IStateManager)this.list[i]).SaveViewState();
				any |= states[i] != null;
			}

			// The rows of a group row are always built by the grid's grouping, never by the page.
			bool[] kinds = null;
			if (this.changes.Count > 0 || this.owner is GroupByRow)
			{
				kinds = new bool[this.list.Count];
				for (int i = 0; i < kinds.Length; i++)
					kinds[i] = this.list[i] is GroupByRow;
			}

			object[] filters = this.SaveFilters();
			if (kinds == null && filters == null && !any)
				return null;
			return new object[] { this.changes.Count > 0 ? this.changes.ToArray() : null, kinds, any ? states : null, filters };
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state.Length != 4)
				throw new ArgumentException("Invalid ViewState");

			this.changes.Clear();
			if (state[0] != null)
				this.changes.AddRange((ulong[])state[0]);

			bool[] kinds = (bool[])state[1];
			if (kinds != null)
			{
				this.list.Clear();
				foreach (bool isGroupRow in kinds)
				{
					UltraGridRow row = isGroupRow ? new GroupByRow(this.isTrackingViewState) : new UltraGridRow(this.isTrackingViewState);
					this.list.Add(row);
					row.setParentCollection(this);
				}
			}

			object[] states = (object[])state[2];
			if (states != null)
				for (int i = 0; i < states.Length && i < this.list.Count; i++)
					if (states[i] != null)
						((IStateManager)this.list[i]).LoadViewState(states[i]);

			this.pendingFilters = (object[])state[3];
		}

		#endregion

		#region IXPathDataNavigable

		/// <summary>
		/// Filters of these rows for the client, as <c>;[table,column,operator,value],…;</c>.
		/// </summary>
		private void GenerateAttributes()
		{
			this.xpathAttributes = new Hashtable();
			if (this.band == null || this.band.Layout == null)
				return;

			this.xpathAttributes["band"] = this.band.Index.ToString(CultureInfo.InvariantCulture);
			if (!this.HasColumnFilters || this.band.RowFilterModeResolved != RowFilterMode.SiblingRowsOnly)
				return;

			UltraGridRow ownerRow = this.owner as UltraGridRow;
			string table = ownerRow == null ? "G_" + this.band.Layout.Name : this.band.Layout.Name + "_t" + ownerRow.GetRowLevel(true);
			StringBuilder sb = new StringBuilder(";");
			for (int i = 0; i < this.columnFilters.Count; i++)
			{
				ColumnFilter filter = this.columnFilters[i];
				if (filter.Column == null || !filter.HasFilterConditions)
					continue;
				for (int j = 0; j < filter.FilterConditions.Count; j++)
				{
					FilterCondition condition = filter.FilterConditions[j];
					if (sb.Length > 1)
						sb.Append(',');
					sb.Append("[\"").Append(table).Append("\",\"").Append(filter.Column.Id).Append("\",");
					sb.Append((int)condition.ComparisonOperator).Append(",\"");
					sb.Append(Convert.ToString(condition.CompareValue, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\"", "\\\""));
					sb.Append("\"]");
				}
			}
			if (sb.Length > 1)
				this.xpathAttributes["columnFilters"] = sb.Append(';').ToString();
		}

		string IXPathDataNavigable.GetAttribute(string name)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? (string)this.xpathAttributes[name] : null;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? XPathAttributes.ValueAt(this.xpathAttributes, index) : null;
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? XPathAttributes.IndexOf(this.xpathAttributes, name) : -1;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? XPathAttributes.NameAt(this.xpathAttributes, index) : null;
		}

		/// <summary>
		/// The attributes are built afresh on every call, so they follow filter changes.
		/// </summary>
		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				this.GenerateAttributes();
				return this.xpathAttributes.Count > 0;
			}
		}

		string IXPathDataNavigable.LocalName
		{
			get { return "Rows"; }
		}

		string IXPathDataNavigable.Value
		{
			get { return null; }
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get { return this.list.Count > 0; }
		}

		/// <summary>
		/// Child rows follow the cells of their owning row; the root rows are the last child of the layout.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			IXPathDataNavigable parent = ((IXPathDataNavigable)this).GetParent();
			return parent != null ? parent.GetFirstChild() : this;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			IXPathDataNavigable parent = ((IXPathDataNavigable)this).GetParent();
			if (parent == null)
				return null;

			IXPathDataNavigable node = parent.GetFirstChild();
			if (node == this)
				return null;
			while (node != null && node.GetNextSibling() != this)
				node = node.GetNextSibling();
			return node;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			if (this.owner is UltraGridRow)
				return (UltraGridRow)this.owner;
			return this.band != null ? this.band.Layout : null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			UltraGridRow first = this[0];
			if (first != null)
				first.RenderIndex = 0;
			return first;
		}

		#endregion
	}

	/// <summary>
	/// The footer of a rows collection. For a column whose footer shows a formula summary it
	/// reports a formula error of the column's cells in these rows, or else the footer text.
	/// </summary>
	public class RowsFooter
	{
		private RowsCollection rows;

		internal RowsFooter(RowsCollection rows)
		{
			this.rows = rows;
		}

		/// <summary>
		/// The error text of the first cell of the column whose formula failed, or else the
		/// column's footer text.
		/// </summary>
		public string GetFooterText(int columnIndex)
		{
			string error = FindError(this.rows, columnIndex);
			if (error != null)
				return error;

			UltraGridColumn column = this.rows.Band != null ? this.rows.Band.Columns[columnIndex] : null;
			return column != null ? column.FooterText : null;
		}

		/// <summary>
		/// True when the formula of a cell of the column failed in these rows.
		/// </summary>
		public bool IsError(int columnIndex)
		{
			return FindError(this.rows, columnIndex) != null;
		}

		/// <summary>
		/// Walks the data rows, through group rows, for a cell whose formula has an error.
		/// </summary>
		private static string FindError(RowsCollection rows, int columnIndex)
		{
			foreach (UltraGridRow row in rows)
			{
				if (row is GroupByRow)
				{
					string error = FindError(row.Rows, columnIndex);
					if (error != null)
						return error;
					continue;
				}

				UltraGridCell cell = row.Cells[columnIndex];
				string text;
				if (cell != null && cell.Column != null && cell.GetFormulaCalcError(out text))
					return text != null ? text : string.Empty;
			}
			return null;
		}
	}

	/// <summary>
	/// Index and name lookups over a node's attribute table, in the table's key order.
	/// </summary>
	internal static class XPathAttributes
	{
		internal static int IndexOf(Hashtable attributes, string name)
		{
			int i = 0;
			foreach (string key in attributes.Keys)
			{
				if (key == name)
					return i;
				i++;
			}
			return -1;
		}

		internal static string NameAt(Hashtable attributes, int index)
		{
			int i = 0;
			foreach (string key in attributes.Keys)
				if (i++ == index)
					return key;
			return null;
		}

		internal static string ValueAt(Hashtable attributes, int index)
		{
			string name = NameAt(attributes, index);
			return name != null ? (string)attributes[name] : null;
		}
	}
}
