using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The cells of a row, in the order of the columns of the row's band: the cell at index i
	/// belongs to column i.
	/// </summary>
	public class CellsCollection : KeyedObjectCollectionBase, IStateManager, IXPathDataNavigable
	{
		#region Members

		private UltraGridRow row;
		private bool isTrackingViewState;

		/// <summary>
		/// Structural changes (adds, removes, moves) recorded while tracking view state. While the
		/// log is empty only the cells' states are saved; once it holds entries the cell count is
		/// saved as well so the cells can be rebuilt.
		/// </summary>
		internal List<ulong> changes = new List<ulong>();

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public CellsCollection()
		{
		}

		/// <summary>
		/// Creates an empty collection that starts tracking view state when <paramref name="track"/> is true.
		/// </summary>
		public CellsCollection(bool track)
		{
			if (track)
				((IStateManager)this).TrackViewState();
		}

		#endregion

		#region Access

		/// <summary>
		/// The row that owns the cells.
		/// </summary>
		public UltraGridRow Row
		{
			get { return this.row; }
			set { this.row = value; }
		}

		/// <summary>
		/// The cell at the index. A data row whose band has a column at the index but no cell for
		/// it yet gets empty cells up to that column; otherwise null past the end.
		/// </summary>
		public UltraGridCell this[int index]
		{
			get
			{
				if (index < 0)
					return null;

				if (index >= this.Count && this.row != null && !(this.row is GroupByRow))
				{
					UltraGridBand band = this.row.Band;
					if (band != null && index < band.Columns.Count)
						while (this.Count <= index)
							this.Add();
				}
				return index < this.Count ? (UltraGridCell)this.GetItem(index) : null;
			}
		}

		/// <summary>
		/// The cell of the column with the key, or null.
		/// </summary>
		public UltraGridCell FromKey(string key)
		{
			UltraGridBand band = this.row != null ? this.row.Band : null;
			if (band == null || key == null)
				return null;

			UltraGridColumn column = band.Columns.FromKey(key);
			return column != null ? this[column.Index] : null;
		}

		#endregion

		#region Adding and removing

		/// <summary>
		/// Appends an empty cell and returns it.
		/// </summary>
		public UltraGridCell Add()
		{
			UltraGridCell cell = new UltraGridCell();
			this.Add(cell);
			return cell;
		}

		/// <summary>
		/// Appends the cell and makes this collection its owner, which gives the cell its row and
		/// column.
		/// </summary>
		/// <returns>The index of the cell.</returns>
		public int Add(UltraGridCell cell)
		{
			int index = this.Count;
			this.Insert(index, cell);
			return index;
		}

		/// <summary>
		/// Inserts the cell at the index (clamped into range) and makes this collection its owner.
		/// </summary>
		public void Insert(int index, UltraGridCell cell)
		{
			index = Math.Max(0, Math.Min(index, this.Count));
			this.Track(cell, UltraWebGrid.TrackingCollectionChangeOperation.Add, index);
			this.InternalInsert(index, cell, true);
			cell.PrimaryCollection = this;
		}

		/// <summary>
		/// Removes the cell at the index.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= this.Count)
				return;
			this.Track(null, UltraWebGrid.TrackingCollectionChangeOperation.Remove, index);
			this.InternalRemoveAt(index, true);
		}

		/// <summary>
		/// Removes all cells.
		/// </summary>
		public void Clear()
		{
			for (int i = this.Count - 1; i >= 0; i--)
				this.RemoveAt(i);
		}

		/// <summary>
		/// Logs a change while tracking; an added cell starts tracking and is saved whole.
		/// </summary>
		private void Track(UltraGridCell cell, UltraWebGrid.TrackingCollectionChangeOperation operation, int index)
		{
			if (!this.isTrackingViewState)
				return;

			this.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet((ushort)operation, (uint)index, 0));
			if (cell != null)
			{
				if (!((IStateManager)cell).IsTrackingViewState)
					((IStateManager)cell).TrackViewState();
				cell.SetDirty();
			}
		}

		/// <summary>
		/// Marks every value of every cell as changed.
		/// </summary>
		internal void SetDirty()
		{
			for (int i = 0; i < this.Count; i++)
				((UltraGridCell)this.GetItem(i)).SetDirty();
		}

		#endregion

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			for (int i = 0; i < this.Count; i++)
				((IStateManager)this.GetItem(i)).TrackViewState();
		}

		/// <summary>
		/// Saves the change log and the cells' states; once the log holds entries the number of
		/// cells is saved too so the cells can be rebuilt.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] states = new object[this.Count];
			bool any = false;
			for (int i = 0; i < states.Length; i++)
			{
				states[i] = ((IStateManager)this.GetItem(i)).SaveViewState();
				any |= states[i] != null;
			}

			if (this.changes.Count == 0 && !any)
				return null;
			return new object[] { this.changes.Count > 0 ? this.changes.ToArray() : null, this.changes.Count > 0 ? (object)this.Count : null, any ? states : null };
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state.Length != 3)
				throw new ArgumentException("Invalid ViewState");

			this.changes.Clear();
			if (state[0] != null)
				this.changes.AddRange((ulong[])state[0]);

			if (state[1] != null)
			{
				int count = (int)state[1];
				while (this.Count > count)
					this.InternalRemoveAt(this.Count - 1, true);
				while (this.Count < count)
				{
					UltraGridCell cell = new UltraGridCell(this.isTrackingViewState);
					this.InternalInsert(this.Count, cell, true);
					cell.PrimaryCollection = this;
				}
			}

			object[] states = (object[])state[2];
			if (states != null)
				for (int i = 0; i < states.Length && i < this.Count; i++)
					if (states[i] != null)
						((IStateManager)this.GetItem(i)).LoadViewState(states[i]);
		}

		#endregion

		#region IXPathDataNavigable

		string IXPathDataNavigable.GetAttribute(string name)
		{
			return null;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			return null;
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			return -1;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			return null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get { return false; }
		}

		string IXPathDataNavigable.LocalName
		{
			get { return "Cells"; }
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
			get { return this.Count > 0; }
		}

		/// <summary>
		/// The cells are the first child of their row; the child rows follow them.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			return this.row != null && this.row.HasChildRows ? this.row.Rows : null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return this.row;
		}

		/// <summary>
		/// The first cell that is not in a server-only column.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return this.Count > 0 ? ((IXPathDataNavigable)this.GetItem(0)).GetFirstSibling() : null;
		}

		#endregion
	}
}
