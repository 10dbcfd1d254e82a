namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Web.UI;
	using System.Xml.XPath;

	/// <summary>
	/// The columns of a band, in display order.
	/// </summary>
	public class ColumnsCollection : KeyedObjectCollectionBase, IStateManager, IXPathDataNavigable
	{
		private UltraGridBand band;
		private bool isTrackingViewState;
		private bool isInitialized;

		// Set once the set of columns changed while tracking, so the whole list is saved.
		private bool structureChanged;

		/// <summary>
		/// The header and footer layout changes made while tracking, as collection change
		/// triplets (see UltraWebGrid.CreateCollectionChangeTriplet). They are saved with the
		/// columns and replayed on the band's layouts when the view state is loaded.
		/// </summary>
		internal List<ulong> changes = new List<ulong>();

		internal ColumnsCollection(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>
		/// The band the columns belong to.
		/// </summary>
		public UltraGridBand Band
		{
			get { return this.band; }
		}

		internal void setBand(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>
		/// The column at the index, or null past the end.
		/// </summary>
		public UltraGridColumn this[int index]
		{
			get { return (UltraGridColumn)this.GetItem(index); }
		}

		/// <summary>
		/// The first column whose key matches (ignoring case), or null.
		/// </summary>
		public UltraGridColumn FromKey(string key)
		{
			foreach (UltraGridColumn column in this)
			{
				if (string.Compare(column.Key, key, StringComparison.OrdinalIgnoreCase) == 0)
					return column;
			}
			return null;
		}

		#region Add, Insert, Remove

		/// <summary>
		/// Appends the column and makes this collection its owner.
		/// </summary>
		public int Add(UltraGridColumn column)
		{
			return this.Insert(this.Count, column, true);
		}

		/// <summary>
		/// Inserts the column at the index. With notify set the column is attached to this
		/// collection; without it the column is only placed (the second half of a move).
		/// </summary>
		public int Insert(int index, UltraGridColumn column, bool notify)
		{
			if (column == null)
				throw new ArgumentNullException("column");
			bool[] wasDefault = notify || this.movedLayoutsDefault == null ? this.LayoutsDefault() : this.movedLayoutsDefault;
			this.movedLayoutsDefault = null;
			if (notify)
			{
				column.setPrimaryCollection(this);
				if (this.isTrackingViewState)
				{
					((IStateManager)column).TrackViewState();
					this.structureChanged = true;
				}
			}
			int position = this.InternalInsert(index, column, notify);
			this.UpdateLayouts(wasDefault, notify ? column : null);
			return position;
		}

		/// <summary>
		/// Removes the column.
		/// </summary>
		public void Remove(UltraGridColumn column)
		{
			this.RemoveAt(this.IndexOf(column), true);
		}

		/// <summary>
		/// Removes the column at the index. With notify set the column is detached and leaves
		/// the band's sort and its header and footer layouts; without it the column is only
		/// taken out of the list (the first half of a move).
		/// </summary>
		public void RemoveAt(int index, bool notify)
		{
			UltraGridColumn column = this[index];
			if (column == null)
				return;
			bool[] wasDefault = this.LayoutsDefault();
			if (notify)
			{
				this.band.SortedColumns.Remove(column);
				this.RemoveFromLayout(this.band.HeaderLayout, column.Header);
				if (column.HasFooter)
					this.RemoveFromLayout(this.band.FooterLayout, column.Footer);
				if (this.isTrackingViewState)
					this.structureChanged = true;
			}
			this.InternalRemoveAt(index, notify);
			if (notify)
				this.UpdateLayouts(wasDefault, null);
			else
				this.movedLayoutsDefault = wasDefault;
		}

		/// <summary>
		/// Removes every column.
		/// </summary>
		public void Clear()
		{
			for (int i = this.Count - 1; i >= 0; i--)
				this.RemoveAt(i, true);
		}

		/// <summary>
		/// Columns declared on the page are added like Insert does.
		/// </summary>
		protected override int ListInsert(int index, object item)
		{
			return this.Insert(index, (UltraGridColumn)item, true);
		}

		/// <summary>
		/// Columns removed through IList leave like RemoveAt does.
		/// </summary>
		protected override void ListRemoveAt(int index)
		{
			this.RemoveAt(index, true);
		}

		#endregion //Add, Insert, Remove

		#region Header and footer layouts

		// Whether the header and footer layouts were in their default form before the first half
		// of a move (RemoveAt without notify), for the Insert that completes it.
		private bool[] movedLayoutsDefault;

		// Set while the view state is loaded; the layouts are rebuilt once at the end.
		private bool loading;

		/// <summary>
		/// Whether the band's header and footer layouts are in their default form: one entry per
		/// column, in column order, each in its own cell.
		/// </summary>
		private bool[] LayoutsDefault()
		{
			return new bool[] { this.band.HeaderLayout.IsDefault(), this.band.FooterLayout.IsDefault() };
		}

		/// <summary>
		/// After the columns changed, a layout that was in its default form is rebuilt to stay in
		/// it. A custom layout only gets the header or footer of an added column at its end.
		/// </summary>
		private void UpdateLayouts(bool[] wasDefault, UltraGridColumn added)
		{
			if (this.loading)
				return;
			for (int i = 0; i < 2; i++)
			{
				HeadersCollection layout = i == 0 ? this.band.HeaderLayout : this.band.FooterLayout;
				if (wasDefault[i])
					this.SyncLayout(layout, i == 0, true);
				else if (added != null)
				{
					layout.insideColumn = true;
					layout.Add(i == 0 ? (HeaderBase)added.Header : added.Footer);
					layout.insideColumn = false;
				}
			}
		}

		/// <summary>
		/// Fills the layout with the header (or footer) of each column in column order; with
		/// resetOrigins each one is also placed in its own cell. The layout's own change log is
		/// not written: this is the layout the columns imply, not a change made to it.
		/// </summary>
		private void SyncLayout(HeadersCollection layout, bool headers, bool resetOrigins)
		{
			layout.insideColumn = true;
			layout.Clear();
			for (int i = 0; i < this.Count; i++)
			{
				HeaderBase item = headers ? (HeaderBase)this[i].Header : this[i].Footer;
				layout.Add(item);
				if (resetOrigins)
				{
					RowLayoutColumnInfo info = item.RowLayoutColumnInfo;
					info.OriginX = i;
					info.OriginY = 0;
					info.SpanX = 1;
					info.SpanY = 1;
				}
			}
			layout.insideColumn = false;
		}

		private void RemoveFromLayout(HeadersCollection layout, HeaderBase item)
		{
			layout.insideColumn = true;
			layout.Remove(item);
			layout.insideColumn = false;
		}

		#endregion //Header and footer layouts

		#region Init

		/// <summary>
		/// True once the grid was initialized; columns added later initialize when added.
		/// </summary>
		internal bool IsInitialized
		{
			get { return this.isInitialized; }
		}

		/// <summary>
		/// Called from the grid's Init: initializes the columns present now.
		/// </summary>
		internal void OnInit()
		{
			this.isInitialized = true;
			foreach (UltraGridColumn column in this)
				column.OnInit();
		}

		#endregion //Init

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (IStateManager column in this)
				column.TrackViewState();
		}

		/// <summary>
		/// Saves each column's type, key and state, and the layout changes. Null when nothing
		/// changed since tracking began.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			int count = this.Count;
			string[] types = new string[count];
			string[] keys = new string[count];
			object[] states = new object[count];
			bool hasState = this.structureChanged || this.changes.Count > 0;

			for (int i = 0; i < count; i++)
			{
				UltraGridColumn column = this[i];
				if (column.GetType() != typeof(UltraGridColumn))
					types[i] = column.GetType().AssemblyQualifiedName;
				keys[i] = column.Key;
				states[i] = ((IStateManager)column).SaveViewState();
				hasState |= states[i] != null;
			}

			if (!hasState)
				return null;
			return new object[] { types, keys, states, this.changes.ToArray() };
		}

		/// <summary>
		/// Brings back the saved columns: a column declared on the page is matched by its key
		/// and moved into place, a missing one is created, and columns not in the saved list are
		/// removed. Then the layouts are rebuilt and the recorded layout changes replayed.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
				return;

			object[] state = (object[])savedState;
			string[] types = (string[])state[0];
			string[] keys = (string[])state[1];
			object[] states = (object[])state[2];

			this.structureChanged = true;
			this.loading = true;
			for (int i = 0; i < keys.Length; i++)
			{
				int found = -1;
				for (int j = i; j < this.Count && found < 0; j++)
				{
					if (this[j].Key == keys[i])
						found = j;
				}

				UltraGridColumn column;
				if (found < 0)
				{
					Type type = types[i] == null ? typeof(UltraGridColumn) : Type.GetType(types[i], true);
					column = (UltraGridColumn)Activator.CreateInstance(type);
					this.Insert(i, column, true);
					column.Key = keys[i];
				}
				else
				{
					column = this[found];
					if (found != i)
					{
						this.RemoveAt(found, false);
						this.Insert(i, column, false);
					}
				}

				((IStateManager)column).LoadViewState(states[i]);
			}

			while (this.Count > keys.Length)
				this.RemoveAt(this.Count - 1, true);
			this.loading = false;

			// The layouts hold every column again; the places come from the headers' own state.
			this.SyncLayout(this.band.HeaderLayout, true, false);
			this.SyncLayout(this.band.FooterLayout, false, false);
			this.changes = new List<ulong>((ulong[])state[3]);
			this.ReplayChanges();
		}

		/// <summary>
		/// Applies the recorded header and footer layout changes to the band's layouts, without
		/// recording them again. Changes of headers without a column cannot be rebuilt and are
		/// skipped; column moves need nothing, the saved column order already holds them.
		/// </summary>
		private void ReplayChanges()
		{
			if (this.changes.Count == 0)
				return;

			foreach (ulong change in this.changes)
			{
				ushort type = UltraWebGrid.GetObjectTypeFromCollectionChangeTriplet(change);
				int kind = type % 10;
				HeadersCollection layout = null;
				if (kind == (int)UltraWebGrid.TrackingParticipantType.ColumnHeader)
					layout = this.band.HeaderLayout;
				else if (kind == (int)UltraWebGrid.TrackingParticipantType.ColumnFooter)
					layout = this.band.FooterLayout;
				if (layout == null)
					continue;

				int index = (int)UltraWebGrid.GetIndexFromCollectionChangeTriplet(change);
				ushort operation = UltraWebGrid.GetOperationTypeFromCollectionChangeTriplet(change);
				layout.insideColumn = true;
				if (operation == (ushort)UltraWebGrid.TrackingCollectionChangeOperation.Add)
				{
					UltraGridColumn column = this[type / 10];
					HeaderBase header = column == null ? null : (kind == (int)UltraWebGrid.TrackingParticipantType.ColumnHeader ? (HeaderBase)column.Header : column.Footer);
					if (header != null && !layout.Contains(header))
						layout.Insert(index, header);
				}
				else if (operation == (ushort)UltraWebGrid.TrackingCollectionChangeOperation.Remove)
					layout.RemoveAt(index);
				layout.insideColumn = false;
			}
		}

		#endregion //IStateManager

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
			get { return "Columns"; }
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
		/// The columns node is the only child of its band.
		/// </summary>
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
			return this.band;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return this[0];
		}

		#endregion //IXPathDataNavigable
	}
}
