using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A row of the <b>UltraWebGrid</b>: its cells, its child rows and its state.
	/// </summary>
	public partial class UltraGridRow : IStateManager, IXPathDataNavigable
	{
		#region Members

		private RowsCollection parentCollection;
		private RowsCollection rows;
		private CellsCollection cells;
		private GridItemStyle style;
		private GridItemStyle rowSelectorStyle;
		private GridItemStyle rowSelectorStyleMerged;
		private StateBag viewState;
		private bool isTrackingViewState;
		private string rowLevel;
		private int renderIndex = -1;
		private bool inInitializeRowEvent;
		private bool hasMergedCells;

		/// <summary>
		/// True for the temporary row that renders the add-new row.
		/// </summary>
		internal bool isAddNewRow;

		/// <summary>
		/// The attributes of the row's XML node, built once by <see cref="GenerateSpecificAttributes"/> and its base.
		/// </summary>
		protected Hashtable xpathAttributes;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a row.
		/// </summary>
		public UltraGridRow()
		{
		}

		/// <summary>
		/// Creates a row that starts tracking view state when <paramref name="bTrack"/> is true.
		/// </summary>
		public UltraGridRow(bool bTrack)
		{
			if (bTrack)
				this.TrackViewState();
		}

		#endregion

		#region Navigation

		/// <summary>
		/// The band of the row (the band of its parent collection).
		/// </summary>
		[Browsable(false)]
		public UltraGridBand Band
		{
			get { return this.parentCollection != null ? this.parentCollection.Band : null; }
		}

		/// <summary>
		/// The child rows; never null.
		/// </summary>
		[Browsable(false)]
		public RowsCollection Rows
		{
			get
			{
				if (this.rows == null)
				{
					this.rows = new RowsCollection(this.isTrackingViewState);
					this.rows.SetOwner(this);
				}
				return this.rows;
			}
		}

		/// <summary>
		/// The cells of the row, one per column of its band.
		/// </summary>
		[Browsable(false)]
		public CellsCollection Cells
		{
			get
			{
				if (this.cells == null)
				{
					this.cells = new CellsCollection(this.isTrackingViewState);
					this.cells.Row = this;
				}
				return this.cells;
			}
		}

		/// <summary>
		/// The collection that holds the row.
		/// </summary>
		[Browsable(false)]
		public RowsCollection ParentCollection
		{
			get { return this.parentCollection; }
		}

		/// <summary>
		/// The collection that holds the row (the same as <see cref="ParentCollection"/>).
		/// </summary>
		[Browsable(false)]
		public RowsCollection PrimaryCollection
		{
			get { return this.parentCollection; }
		}

		/// <summary>
		/// The row that owns the row's collection, or null for a root row.
		/// </summary>
		[Browsable(false)]
		public UltraGridRow ParentRow
		{
			get { return this.parentCollection != null ? this.parentCollection.Owner as UltraGridRow : null; }
		}

		/// <summary>
		/// The row before this one in its collection, or null.
		/// </summary>
		[Browsable(false)]
		public UltraGridRow PrevRow
		{
			get { return this.parentCollection != null ? this.parentCollection[this.Index - 1] : null; }
		}

		/// <summary>
		/// The row after this one in its collection, or null.
		/// </summary>
		[Browsable(false)]
		public UltraGridRow NextRow
		{
			get
			{
				int index = this.Index;
				return index >= 0 ? this.parentCollection[index + 1] : null;
			}
		}

		/// <summary>
		/// The position of the row in its collection, or -1.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get { return this.parentCollection != null ? this.parentCollection.IndexOf(this) : -1; }
		}

		/// <summary>
		/// The position of the row among the band's sorted rows: while its rows are grouped, the
		/// index it had before grouping (<see cref="DataSourceIndex"/>); otherwise <see cref="Index"/>.
		/// </summary>
		[Browsable(false)]
		public int CollectionIndex
		{
			get
			{
				int index = this.DataSourceIndex;
				return index >= 0 ? index : this.Index;
			}
		}

		/// <summary>
		/// The index of the row while its siblings are walked as XML nodes.
		/// </summary>
		internal int RenderIndex
		{
			get
			{
				if (this.renderIndex < 0 || this.parentCollection == null || this.parentCollection[this.renderIndex] != this)
					this.renderIndex = this.Index;
				return this.renderIndex;
			}
			set { this.renderIndex = value; }
		}

		/// <summary>
		/// True when the row has child rows.
		/// </summary>
		[Browsable(false)]
		public bool HasChildRows
		{
			get { return this.rows != null && this.rows.Count > 0; }
		}

		/// <summary>
		/// Sets the collection that holds the row.
		/// </summary>
		public void setParentCollection(RowsCollection rows)
		{
			this.parentCollection = rows;
			this.ResetRowLevel();
		}

		/// <summary>
		/// Replaces the child rows.
		/// </summary>
		public void setRows(RowsCollection rows)
		{
			this.ResetRowLevel();
			this.rows = rows;
			if (rows != null)
			{
				rows.SetOwner(this);
				foreach (UltraGridRow row in rows)
					row.ResetRowLevel();
			}
		}

		#endregion

		#region State

		/// <summary>
		/// Whether the child rows are shown.
		/// </summary>
		public bool Expanded
		{
			get { return this.GetBool("Expanded"); }
			set { this.ViewState["Expanded"] = value; }
		}

		/// <summary>
		/// Shows the expand button even when no child rows are loaded yet.
		/// </summary>
		public bool ShowExpand
		{
			get { return this.GetBool("ShowExpand"); }
			set { this.ViewState["ShowExpand"] = value; }
		}

		/// <summary>
		/// Whether the row is in the layout's selected rows. Selecting follows the band's row
		/// selection type: nothing for None, the previous selection is dropped for Single.
		/// </summary>
		[Browsable(false)]
		public bool Selected
		{
			get
			{
				UltraGridBand band = this.Band;
				return band != null && band.Layout != null && band.Layout.SelectedRows.Contains(this);
			}
			set
			{
				UltraGridBand band = this.Band;
				if (band == null || band.Layout == null)
					return;

				if (!value)
				{
					band.Layout.SelectedRows.Remove(this);
					return;
				}

				SelectType select = band.SelectTypeRow;
				if (select == SelectType.NotSet)
					select = band.Layout.SelectTypeRowDefault;
				if (select == SelectType.NotSet || select == SelectType.None)
					return;
				if (select == SelectType.Single)
					band.Layout.SelectedRows.Clear();
				if (!band.Layout.SelectedRows.Contains(this))
					band.Layout.SelectedRows.Add(this);
			}
		}

		/// <summary>
		/// Hides the row.
		/// </summary>
		public bool Hidden
		{
			get { return this.GetBool("Hidden"); }
			set { this.ViewState["Hidden"] = value; }
		}

		/// <summary>
		/// True when the row is shown: neither hidden nor filtered out.
		/// </summary>
		public bool IsVisible()
		{
			return !this.Hidden && !this.IsFilteredOut();
		}

		/// <summary>
		/// True when a column filter in effect for the row rejects one of its cell values. The
		/// filters are the band's (mode AllRowsInBand) or those of the nearest collection above the
		/// row that has any (mode SiblingRowsOnly). A group row is filtered out when all of its
		/// rows are.
		/// </summary>
		public bool IsFilteredOut()
		{
			UltraGridBand band = this.Band;
			if (band == null)
				return false;

			if (this is GroupByRow)
			{
				if (!this.HasChildRows)
					return false;
				foreach (UltraGridRow row in this.rows)
					if (!row.IsFilteredOut())
						return false;
				return true;
			}

			RowFiltering filtering = band.AllowRowFilteringResolved;
			if (filtering != RowFiltering.OnClient && filtering != RowFiltering.OnServer)
				return false;

			ColumnFiltersCollection filters = null;
			if (band.RowFilterModeResolved == RowFilterMode.AllRowsInBand)
			{
				if (band.HasColumnFilters)
					filters = band.ColumnFilters;
			}
			else
			{
				for (RowsCollection collection = this.parentCollection; collection != null && filters == null; )
				{
					if (collection.HasColumnFilters)
						filters = collection.ColumnFilters;
					else
					{
						GroupByRow owner = collection.Owner as GroupByRow;
						collection = owner != null ? owner.ParentCollection : null;
					}
				}
			}

			if (filters == null)
				return false;

			for (int i = 0; i < filters.Count; i++)
			{
				ColumnFilter filter = filters[i];
				if (filter == null || filter.Column == null || !filter.HasFilterConditions || filter.FilterConditions.ContainsAllCondition)
					continue;

				object value = this.GetCellValue(filter.Column);
				for (int j = 0; j < filter.FilterConditions.Count; j++)
					if (!filter.FilterConditions[j].MeetsCriteria(value))
						return true;
			}
			return false;
		}

		/// <summary>
		/// How the row's data changed since it was bound.
		/// </summary>
		[Browsable(false)]
		public DataChanged DataChanged
		{
			get
			{
				object value = this.ViewState["DataChanged"];
				return value != null ? (DataChanged)value : DataChanged.None;
			}
			set { this.ViewState["DataChanged"] = value; }
		}

		/// <summary>
		/// The key of the row's data item: a value, or an object array for a composite key.
		/// </summary>
		[Browsable(false)]
		public object DataKey
		{
			get { return this.ViewState["DataKey"]; }
			set { this.ViewState["DataKey"] = value; }
		}

		/// <summary>
		/// The position of the row in the sorted rows before they were grouped, or -1.
		/// </summary>
		[Browsable(false)]
		public int DataSourceIndex
		{
			get
			{
				object value = this.ViewState["DataSourceIndex"];
				return value != null ? (int)value : -1;
			}
			set { this.ViewState["DataSourceIndex"] = value; }
		}

		/// <summary>
		/// Custom data stored with the row.
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			get { return this.ViewState["Tag"]; }
			set { this.ViewState["Tag"] = value; }
		}

		/// <summary>
		/// The height of the row.
		/// </summary>
		public Unit Height
		{
			get
			{
				object value = this.ViewState["Height"];
				return value != null ? (Unit)value : Unit.Empty;
			}
			set { this.ViewState["Height"] = value; }
		}

		/// <summary>
		/// The row's own height, or else the band's row height.
		/// </summary>
		[Browsable(false)]
		public Unit HeightResolved
		{
			get
			{
				Unit height = this.Height;
				UltraGridBand band = this.Band;
				return height.IsEmpty && band != null ? band.RowHeightResolved : height;
			}
		}

		/// <summary>
		/// The resolved height for a cell that should fill the row. Without a height it is 100%,
		/// except in XHTML documents, which do not stretch cells to a percentage height.
		/// </summary>
		internal Unit GetHeightResolvedDTD(bool fillRow)
		{
			Unit height = this.HeightResolved;
			UltraGridBand band = this.Band;
			if (!height.IsEmpty || !fillRow || band == null || band.Layout == null || band.Layout.Grid == null)
				return height;

			RenderDtdType dtd = band.Layout.Grid.DocumentType;
			return dtd == RenderDtdType.Xhtml10Transitional || dtd == RenderDtdType.Xhtml11Strict ? height : Unit.Percentage(100);
		}

		/// <summary>
		/// How the user may resize the row.
		/// </summary>
		public RowSizing Sizing
		{
			get
			{
				object value = this.ViewState["Sizing"];
				return value != null ? (RowSizing)value : RowSizing.Default;
			}
			set { this.ViewState["Sizing"] = value; }
		}

		/// <summary>
		/// True while InitializeRow handlers run for the row.
		/// </summary>
		internal bool InInitializeRowEvent
		{
			get { return this.inInitializeRowEvent; }
			set { this.inInitializeRowEvent = value; }
		}

		/// <summary>
		/// Set while rendering when a cell of the row spans or is spanned.
		/// </summary>
		internal bool HasMergedCells
		{
			get { return this.hasMergedCells; }
			set { this.hasMergedCells = value; }
		}

		private bool GetBool(string key)
		{
			object value = this.ViewState[key];
			return value != null && (bool)value;
		}

		#endregion

		#region Values

		/// <summary>
		/// The value of the row's cell in the column, or null.
		/// </summary>
		public object GetCellValue(UltraGridColumn column)
		{
			UltraGridCell cell = column != null ? this.Cells[column.Index] : null;
			return cell != null ? cell.Value : null;
		}

		/// <summary>
		/// The text of the row's cell in the column, or null.
		/// </summary>
		public string GetCellText(UltraGridColumn column)
		{
			UltraGridCell cell = column != null ? this.Cells[column.Index] : null;
			return cell != null ? cell.Text : null;
		}

		/// <summary>
		/// True when the row's <see cref="DataKey"/> holds the values of the item's key fields.
		/// </summary>
		/// <param name="item">The data item (an object, a DataRowView, ...).</param>
		/// <param name="keyNames">The key field names, in the order of a composite key.</param>
		public bool IsDataKeyEqual(object item, string[] keyNames)
		{
			if (item == null || keyNames == null || keyNames.Length == 0)
				return false;

			object[] keys = keyNames.Length > 1 ? this.DataKey as object[] : new object[] { this.DataKey };
			if (keys == null || keys.Length != keyNames.Length)
				return false;

			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
			for (int i = 0; i < keyNames.Length; i++)
			{
				PropertyDescriptor property = properties.Find(keyNames[i].Trim(), true);
				if (property == null)
					return false;

				object value = property.GetValue(item);
				if (value is DBNull)
					value = null;
				if (!object.Equals(value, keys[i]))
					return false;
			}
			return true;
		}

		#endregion

		#region Paths and ids

		/// <summary>
		/// The path of the row from the root rows: each index preceded by '_', e.g. "_3_0" for row 0
		/// under root row 3. The path is kept until the row or a row above it moves.
		/// </summary>
		public string GetRowLevel()
		{
			if (this.rowLevel == null)
			{
				UltraGridRow parent = this.ParentRow;
				this.rowLevel = (parent != null ? parent.GetRowLevel() : string.Empty) + "_" + this.Index.ToString(CultureInfo.InvariantCulture);
			}
			return this.rowLevel;
		}

		/// <summary>
		/// The path of the row (see <see cref="GetRowLevel()"/>); <paramref name="recalculate"/>
		/// builds it again instead of using the kept one.
		/// </summary>
		public string GetRowLevel(bool recalculate)
		{
			if (recalculate)
				this.ResetRowLevel();
			return this.GetRowLevel();
		}

		/// <summary>
		/// Drops the kept path of the row and of the rows below it.
		/// </summary>
		internal void ResetRowLevel()
		{
			if (this.rowLevel == null)
				return;
			this.rowLevel = null;
			if (this.rows != null)
				foreach (UltraGridRow row in this.rows)
					row.ResetRowLevel();
		}

		/// <summary>
		/// The path of the row with the root index counted from the first row of the current page,
		/// as the client posts it back (see <see cref="UltraWebGrid.ResolveRowLevel"/>).
		/// </summary>
		public string GetPageRowLevel(UltraGridLayout layout)
		{
			string level = this.GetRowLevel();
			Pager pager = layout.Pager;
			if (!pager.AllowPaging || !layout.EnableInternalRowsManagement || pager.AllowCustomPaging || pager.CurrentPageIndex <= 1)
				return level;

			int end = level.IndexOf('_', 1);
			string first = end < 0 ? level.Substring(1) : level.Substring(1, end - 1);
			int index = int.Parse(first, CultureInfo.InvariantCulture) - (pager.CurrentPageIndex - 1) * pager.PageSize;
			return "_" + index.ToString(CultureInfo.InvariantCulture) + (end < 0 ? string.Empty : level.Substring(end));
		}

		/// <summary>
		/// The id of the row's element: "_r" plus the path for a data row, "_sgr" for a group row,
		/// "_anr" plus the parent's path for the add-new row, after the layout name.
		/// </summary>
		public string GetRowId()
		{
			UltraGridBand band = this.Band;
			string name = band != null && band.Layout != null ? band.Layout.Name : string.Empty;
			if (this.isAddNewRow)
				return name + "_anr" + (this.ParentRow != null ? this.ParentRow.GetRowLevel(true) : string.Empty);
			return name + (this is GroupByRow ? "_sgr" : "_r") + this.GetRowLevel();
		}

		/// <summary>
		/// Hands out the next row number while rendering: per data island (collection) or across
		/// the band. Returns -1 when the band does not number its rows.
		/// </summary>
		public long GetRowNumber()
		{
			UltraGridBand band = this.Band;
			if (band == null)
				return -1;

			switch (band.AllowRowNumberingResolved)
			{
				case RowNumbering.None:
					return -1;
				case RowNumbering.ByDataIsland:
					return ++this.parentCollection.CurrentRowNumber;
				default:
					return ++band.CurrentRowNumber;
			}
		}

		#endregion

		#region Styles

		/// <summary>
		/// The style of the row.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle Style
		{
			get
			{
				if (this.style == null)
					this.style = new GridItemStyle(this.isTrackingViewState);

				// A row of its own style cannot share the band's row selection classes.
				UltraGridBand band = this.Band;
				if (band != null)
					band.OptSelectRow = false;
				return this.style;
			}
		}

		/// <summary>
		/// True once the row has a style of its own.
		/// </summary>
		[Browsable(false)]
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>
		/// The style of the row's selector.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle RowSelectorStyle
		{
			get
			{
				if (this.rowSelectorStyle == null)
					this.rowSelectorStyle = new GridItemStyle(this.isTrackingViewState);
				this.rowSelectorStyleMerged = null;
				return this.rowSelectorStyle;
			}
		}

		/// <summary>
		/// True when the row's selector has a style of its own.
		/// </summary>
		[Browsable(false)]
		public bool HasRowSelectorStyle
		{
			get { return this.rowSelectorStyle != null && !this.rowSelectorStyle.IsEmpty(); }
		}

		/// <summary>
		/// The row selector style merged with the band's.
		/// </summary>
		[Browsable(false)]
		public GridItemStyle RowSelectorStyleMerged
		{
			get
			{
				if (this.rowSelectorStyleMerged == null)
				{
					this.rowSelectorStyleMerged = new GridItemStyle();
					if (this.rowSelectorStyle != null)
						this.rowSelectorStyleMerged.CopyFrom(this.rowSelectorStyle);
					UltraGridBand band = this.Band;
					if (band != null)
						this.rowSelectorStyleMerged.MergeWith(band.RowSelectorStyleMerged);
				}
				return this.rowSelectorStyleMerged;
			}
		}

		/// <summary>
		/// True for every second row of its collection.
		/// </summary>
		public bool IsAlternate()
		{
			return this.Index % 2 == 1;
		}

		/// <summary>
		/// True for every second row as rendered: root rows count from the first row of the page.
		/// </summary>
		public bool IsAlternateRender()
		{
			int index = this.Index;
			UltraGridBand band = this.Band;
			if (this.ParentRow == null && band != null && band.Layout != null)
			{
				Pager pager = band.Layout.Pager;
				if (pager.AllowPaging && band.Layout.EnableInternalRowsManagement && !pager.AllowCustomPaging && pager.CurrentPageIndex > 1)
					index -= (pager.CurrentPageIndex - 1) * pager.PageSize;
			}
			return index % 2 != 0;
		}

		#endregion
	}
}
