namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.Globalization;

	/// <summary>
	/// The columns a band is sorted by, in sort order. Group-by columns always come first, in
	/// the order they were grouped.
	/// </summary>
	public class SortedColumnsCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private UltraGridBand band;

		// Column indexes loaded from view state, turned back into columns by RestoreFromStrings.
		private string[] savedColumns;

		internal SortedColumnsCollection(UltraGridBand band)
		{
			this.band = band;
		}

		internal void setBand(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>
		/// The number of sorted columns.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The sorted column at the index, or null past the end.
		/// </summary>
		public UltraGridColumn this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (UltraGridColumn)this.list[index] : null; }
		}

		/// <summary>
		/// Adds a column to the sort. A group-by column goes after the group-by columns already
		/// there, any other column at the end. A column already in the sort is not added twice.
		/// </summary>
		public int Add(UltraGridColumn column)
		{
			int index = this.list.IndexOf(column);
			if (index >= 0)
				return index;

			index = this.list.Count;
			if (column.IsGroupByColumn)
			{
				index = 0;
				while (index < this.list.Count && this[index].IsGroupByColumn)
					index++;
			}
			this.list.Insert(index, column);
			return index;
		}

		/// <summary>
		/// Inserts a column at the index (clamped into the collection).
		/// </summary>
		public void Insert(int index, UltraGridColumn column)
		{
			this.list.Insert(Math.Max(0, Math.Min(index, this.list.Count)), column);
		}

		/// <summary>
		/// Removes the column from the sort.
		/// </summary>
		public void Remove(UltraGridColumn column)
		{
			this.list.Remove(column);
		}

		/// <summary>
		/// True when the band is sorted by the column.
		/// </summary>
		public bool Contains(UltraGridColumn column)
		{
			return this.list.Contains(column);
		}

		/// <summary>
		/// The position of the column in the sort, or -1.
		/// </summary>
		public int IndexOf(UltraGridColumn column)
		{
			return this.list.IndexOf(column);
		}

		/// <summary>
		/// Removes every column from the sort.
		/// </summary>
		public void Clear()
		{
			this.Clear(true, false);
		}

		/// <summary>
		/// Removes the sorted columns. Group-by columns are kept unless clearGroupBy is set;
		/// resetIndicators sets the sort indicator of each removed, not disabled column to None.
		/// </summary>
		public void Clear(bool clearGroupBy, bool resetIndicators)
		{
			for (int i = this.list.Count - 1; i >= 0; i--)
			{
				UltraGridColumn column = this[i];
				if (!clearGroupBy && column.IsGroupByColumn)
					continue;
				if (resetIndicators && column.SortIndicator != SortIndicator.Disabled)
					column.SortIndicator = SortIndicator.None;
				this.list.RemoveAt(i);
			}
		}

		/// <summary>
		/// Returns an enumerator over the sorted columns.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		#region State

		/// <summary>
		/// The sort as column indexes, for the band's view state; null when nothing is sorted.
		/// </summary>
		internal string[] SaveToStrings()
		{
			if (this.list.Count == 0)
				return null;
			string[] indexes = new string[this.list.Count];
			for (int i = 0; i < indexes.Length; i++)
				indexes[i] = this[i].Index.ToString(CultureInfo.InvariantCulture);
			return indexes;
		}

		/// <summary>
		/// Keeps the column indexes saved by SaveToStrings until the columns exist again.
		/// </summary>
		internal void LoadFromStrings(string[] indexes)
		{
			this.savedColumns = indexes;
		}

		/// <summary>
		/// Rebuilds the sort from the column indexes loaded from view state, once the band's
		/// columns are restored. Does nothing when no indexes are pending.
		/// </summary>
		internal void RestoreFromStrings()
		{
			if (this.savedColumns == null || this.band == null)
				return;

			this.list.Clear();
			foreach (string index in this.savedColumns)
			{
				UltraGridColumn column = this.band.Columns[int.Parse(index, CultureInfo.InvariantCulture)];
				if (column != null && !this.list.Contains(column))
					this.list.Add(column);
			}
			this.savedColumns = null;
		}

		#endregion //State
	}
}
