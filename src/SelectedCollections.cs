using System;
using System.Collections;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region SelectedRowsCollection

	/// <summary>
	/// The selected rows of a grid, in the order they were selected. Across postbacks they are
	/// kept as row paths and found again by RestoreFromStrings.
	/// </summary>
	public class SelectedRowsCollection : CollectionBase
	{
		/// <summary>
		/// The owning layout.
		/// </summary>
		internal UltraGridLayout lo;
		private string[] paths;

		/// <summary>
		/// Creates an empty selection of the layout.
		/// </summary>
		public SelectedRowsCollection(UltraGridLayout layout)
		{
			this.lo = layout;
		}

		/// <summary>
		/// The row at index, or null past the end.
		/// </summary>
		public UltraGridRow this[int index]
		{
			get { return index >= 0 && index < this.Count ? (UltraGridRow)this.InnerList[index] : null; }
		}

		/// <summary>
		/// Whether the row (a group-by row too) is selected.
		/// </summary>
		public bool Contains(UltraGridRow row)
		{
			return this.InnerList.Contains(row);
		}

		/// <summary>
		/// Selects the row; a row already selected is not added twice.
		/// </summary>
		public void Add(UltraGridRow row)
		{
			if (row != null && !this.InnerList.Contains(row))
				this.InnerList.Add(row);
		}

		/// <summary>
		/// Unselects the row.
		/// </summary>
		public void Remove(UltraGridRow row)
		{
			this.InnerList.Remove(row);
		}

		/// <summary>
		/// Selects again the rows whose paths came from view state, once the layout has rows.
		/// </summary>
		public void RestoreFromStrings()
		{
			if (this.paths == null || this.lo == null || this.lo.Rows.Count == 0)
				return;
			foreach (string path in this.paths)
				this.Add(this.lo.GetRowFromPath(path));
			this.paths = null;
		}

		internal void LoadStrings(string[] value)
		{
			this.paths = value;
		}

		/// <summary>
		/// The paths of the selected rows, plus paths not restored yet; null when none.
		/// </summary>
		internal string[] SaveToStrings()
		{
			ArrayList list = this.paths == null ? new ArrayList() : new ArrayList(this.paths);
			foreach (UltraGridRow row in this.InnerList)
			{
				string path = UltraGridLayout.GetRowPath(row);
				if (path != null)
					list.Add(path);
			}
			return list.Count == 0 ? null : (string[])list.ToArray(typeof(string));
		}
	}

	#endregion //SelectedRowsCollection

	#region SelectedCellsCollection

	/// <summary>
	/// The selected cells of a grid, kept across postbacks as cell paths.
	/// </summary>
	public class SelectedCellsCollection : CollectionBase
	{
		/// <summary>
		/// The owning layout.
		/// </summary>
		internal UltraGridLayout lo;
		private string[] paths;

		/// <summary>
		/// Creates an empty selection of the layout.
		/// </summary>
		public SelectedCellsCollection(UltraGridLayout layout)
		{
			this.lo = layout;
		}

		/// <summary>
		/// The cell at index, or null past the end.
		/// </summary>
		public UltraGridCell this[int index]
		{
			get { return index >= 0 && index < this.Count ? (UltraGridCell)this.InnerList[index] : null; }
		}

		/// <summary>
		/// Whether the cell is selected.
		/// </summary>
		public bool Contains(UltraGridCell cell)
		{
			return this.InnerList.Contains(cell);
		}

		/// <summary>
		/// Selects the cell; a cell already selected is not added twice.
		/// </summary>
		public void Add(UltraGridCell cell)
		{
			if (cell != null && !this.InnerList.Contains(cell))
				this.InnerList.Add(cell);
		}

		/// <summary>
		/// Unselects the cell.
		/// </summary>
		public void Remove(UltraGridCell cell)
		{
			this.InnerList.Remove(cell);
		}

		/// <summary>
		/// Selects again the cells whose paths came from view state, once the layout has rows.
		/// </summary>
		public void RestoreFromStrings()
		{
			if (this.paths == null || this.lo == null || this.lo.Rows.Count == 0)
				return;
			foreach (string path in this.paths)
				this.Add(this.lo.GetCellFromPath(path));
			this.paths = null;
		}

		internal void LoadStrings(string[] value)
		{
			this.paths = value;
		}

		/// <summary>
		/// The paths of the selected cells, plus paths not restored yet; null when none.
		/// </summary>
		internal string[] SaveToStrings()
		{
			ArrayList list = this.paths == null ? new ArrayList() : new ArrayList(this.paths);
			foreach (UltraGridCell cell in this.InnerList)
			{
				string path = UltraGridLayout.GetCellPath(cell);
				if (path != null)
					list.Add(path);
			}
			return list.Count == 0 ? null : (string[])list.ToArray(typeof(string));
		}
	}

	#endregion //SelectedCellsCollection

	#region SelectedColsCollection

	/// <summary>
	/// The selected columns of a grid, kept across postbacks as "band_column" indexes.
	/// </summary>
	public class SelectedColsCollection : CollectionBase
	{
		/// <summary>
		/// The owning layout.
		/// </summary>
		internal UltraGridLayout lo;
		private string[] paths;

		/// <summary>
		/// Creates an empty selection of the layout.
		/// </summary>
		public SelectedColsCollection(UltraGridLayout layout)
		{
			this.lo = layout;
		}

		/// <summary>
		/// The column at index, or null past the end.
		/// </summary>
		public UltraGridColumn this[int index]
		{
			get { return index >= 0 && index < this.Count ? (UltraGridColumn)this.InnerList[index] : null; }
		}

		/// <summary>
		/// Whether the column is selected.
		/// </summary>
		public bool Contains(UltraGridColumn column)
		{
			return this.InnerList.Contains(column);
		}

		/// <summary>
		/// Selects the column; a column already selected is not added twice.
		/// </summary>
		public void Add(UltraGridColumn column)
		{
			if (column != null && !this.InnerList.Contains(column))
				this.InnerList.Add(column);
		}

		/// <summary>
		/// Unselects the column.
		/// </summary>
		public void Remove(UltraGridColumn column)
		{
			this.InnerList.Remove(column);
		}

		/// <summary>
		/// Selects again the columns whose indexes came from view state.
		/// </summary>
		public void RestoreFromStrings()
		{
			if (this.paths == null || this.lo == null)
				return;
			foreach (string path in this.paths)
				this.Add(this.lo.GetColumnFromPath(path));
			this.paths = null;
		}

		internal void LoadStrings(string[] value)
		{
			this.paths = value;
		}

		/// <summary>
		/// The indexes of the selected columns, plus those not restored yet; null when none.
		/// </summary>
		internal string[] SaveToStrings()
		{
			ArrayList list = this.paths == null ? new ArrayList() : new ArrayList(this.paths);
			foreach (UltraGridColumn column in this.InnerList)
			{
				string path = UltraGridLayout.GetColumnPath(column);
				if (path != null)
					list.Add(path);
			}
			return list.Count == 0 ? null : (string[])list.ToArray(typeof(string));
		}
	}

	#endregion //SelectedColsCollection
}
