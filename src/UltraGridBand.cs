namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Text;
	using System.Web.UI;
	using System.Xml.XPath;

	/// <summary>
	/// A band is one level of the grid's hierarchy: its columns, its settings (which fall back
	/// to the layout's defaults) and its styles. Band 0 holds the root rows.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[ParseChildren(true)]
	public partial class UltraGridBand : KeyedObjectBase, IStateManager, IXPathDataNavigable
	{
		#region Members

		private UltraGridLayout layout;
		private ColumnsCollection columns;
		private SortedColumnsCollection sortedColumns;
		private ColumnFiltersCollection columnFilters;
		private HeadersCollection headerLayout;
		private HeadersCollection footerLayout;
		private FilterOptions filterOptions;
		private AddNewRow addNewRow;
		private RowExpandEffects rowExpandEffects;
		private ITemplate rowEditTemplate;
		private RowEditItem rowEditItem;
		private UltraCalc.BandReference calcReference;
		private StateBag viewState;
		private bool isTrackingViewState;
		private bool bound;
		private int groupByHierarchyVersion;
		private int currentRowNumber;
		private Hashtable xpathAttributes;

		/// <summary>The filter of the band's data view, for the current request.</summary>
		internal string sqlWhere;

		/// <summary>The sort of the band's data view ("Col,Col2 DESC"), for the current request.</summary>
		internal string sortOrder = "";

		/// <summary>The column order the client sent with a callback.</summary>
		internal string columnsOrder;

		#endregion //Members

		#region Constructors

		/// <summary>
		/// Creates a band with no columns.
		/// </summary>
		public UltraGridBand() : this(false)
		{
		}

		/// <summary>
		/// Creates a band; with track set it records its changes in view state from the start.
		/// </summary>
		public UltraGridBand(bool track)
		{
			this.columns = new ColumnsCollection(this);
			this.sortedColumns = new SortedColumnsCollection(this);
			if (track)
				this.TrackViewState();
		}

		#endregion //Constructors

		#region Identity

		/// <summary>
		/// The layout the band belongs to.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridLayout Layout
		{
			get { return this.layout; }
			set { this.layout = value; }
		}

		/// <summary>
		/// The grid the band belongs to, or null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraWebGrid Grid
		{
			get { return this.layout == null ? null : this.layout.Grid; }
		}

		/// <summary>
		/// The position of the band in the layout's bands (its level), or -1.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get
			{
				BandsCollection bands = this.PrimaryCollection as BandsCollection;
				if (bands == null && this.layout != null)
					bands = this.layout.Bands;
				return bands == null ? -1 : bands.IndexOf(this);
			}
		}

		/// <summary>
		/// The key of the band; the binding sets it to the table name, or to "Band n".
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public override string Key
		{
			get { return this.Get("Key", string.Empty); }
			set { this.ViewState["Key"] = value; }
		}

		internal void setPrimaryCollection(BandsCollection bands)
		{
			this.PrimaryCollection = bands;
		}

		#endregion //Identity

		#region Collections

		/// <summary>
		/// The columns of the band.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnsCollection Columns
		{
			get { return this.columns; }
		}

		/// <summary>
		/// The columns the band is sorted by, group-by columns first.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SortedColumnsCollection SortedColumns
		{
			get { return this.sortedColumns; }
		}

		/// <summary>
		/// The filters on all the rows of the band (row filter mode AllRowsInBand).
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnFiltersCollection ColumnFilters
		{
			get
			{
				if (this.columnFilters == null)
					this.columnFilters = new ColumnFiltersCollection();
				return this.columnFilters;
			}
		}

		/// <summary>
		/// True when at least one filter is set on the band.
		/// </summary>
		[Browsable(false)]
		public bool HasColumnFilters
		{
			get { return this.columnFilters != null && this.columnFilters.Count > 0; }
		}

		/// <summary>
		/// The header row layout of the band; the columns keep one header per column in it
		/// until it is changed.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HeadersCollection HeaderLayout
		{
			get { return this.GetLayout(ref this.headerLayout); }
		}

		/// <summary>
		/// The footer row layout of the band; the columns keep one footer per column in it
		/// until it is changed.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HeadersCollection FooterLayout
		{
			get { return this.GetLayout(ref this.footerLayout); }
		}

		private HeadersCollection GetLayout(ref HeadersCollection headers)
		{
			if (headers == null)
			{
				headers = new HeadersCollection();
				headers.Band = this;
			}
			return headers;
		}

		/// <summary>
		/// True when the band lays its headers out in a layout of its own, other than one
		/// header per column in column order.
		/// </summary>
		[Browsable(false)]
		public bool HasHeaderLayout
		{
			get { return this.headerLayout != null && !this.headerLayout.IsDefault(); }
		}

		/// <summary>
		/// True when the band lays its footers out in a layout of its own, other than one
		/// footer per column in column order.
		/// </summary>
		[Browsable(false)]
		public bool HasFooterLayout
		{
			get { return this.footerLayout != null && !this.footerLayout.IsDefault(); }
		}

		/// <summary>
		/// Enumerates every row of the band, through the whole row hierarchy.
		/// </summary>
		public UltraGridRowsEnumerator GetRowsEnumerator()
		{
			return new UltraGridRowsEnumerator(this);
		}

		#endregion //Collections

		#region Binding

		/// <summary>
		/// The comma-separated names of the fields that identify a row.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string DataKeyField
		{
			get { return this.Get("DataKeyField", string.Empty); }
			set { this.ViewState["DataKeyField"] = value; }
		}

		/// <summary>
		/// The name of the table the band is bound to.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string BaseTableName
		{
			get { return this.Get("BaseTableName", string.Empty); }
			set { this.ViewState["BaseTableName"] = value; }
		}

		/// <summary>
		/// The relation or property that gives the child band; "NoChildBand" turns child bands off.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string ChildBandColumn
		{
			get { return this.Get("ChildBandColumn", string.Empty); }
			set { this.ViewState["ChildBandColumn"] = value; }
		}

		/// <summary>
		/// A filter expression applied to the band's rows when it is bound.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string SelectWhere
		{
			get { return this.Get("SelectWhere", string.Empty); }
			set { this.ViewState["SelectWhere"] = value; }
		}

		/// <summary>
		/// A sort expression applied to the band's rows when it is bound.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string SelectSort
		{
			get { return this.Get("SelectSort", string.Empty); }
			set { this.ViewState["SelectSort"] = value; }
		}

		/// <summary>
		/// The text of the band's button in the add-new box; the band key when not set.
		/// </summary>
		[NotifyParentProperty(true)]
		public string AddButtonCaption
		{
			get { return this.Get("AddButtonCaption", this.Key); }
			set { this.ViewState["AddButtonCaption"] = value; }
		}

		/// <summary>
		/// The tooltip of the band's button in the add-new box.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string AddButtonToolTipText
		{
			get { return this.Get("AddButtonToolTipText", string.Empty); }
			set { this.ViewState["AddButtonToolTipText"] = value; }
		}

		/// <summary>
		/// The property of the parent items that holds this band's child list, when bound to
		/// objects.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PropertyDescriptor NextLevelPropDescriptor { get; set; }

		/// <summary>
		/// The row plane to expand while loading on demand; -1 when none.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RowToExpand { get; set; } = -1;

		internal bool IsBound()
		{
			return this.bound;
		}

		internal void MarkBound()
		{
			this.bound = true;
		}

		internal void ResetBindFlag()
		{
			this.bound = false;
		}

		#endregion //Binding

		#region Rows

		/// <summary>
		/// Adds a new row to the band, marked as added; see <see cref="AddNewInternal"/>.
		/// </summary>
		public UltraGridRow AddNew()
		{
			UltraGridRow row = this.AddNewInternal();
			row.DataChanged = DataChanged.Added;
			foreach (UltraGridCell cell in row.Cells)
				cell.DataChanged = true;
			return row;
		}

		/// <summary>
		/// Adds a row with one cell per column, holding the column's default value. Band 0 adds
		/// to the root rows; a child band adds to the children of the active row (or of the
		/// active row's parent when the active row is in this band). Without such a row the new
		/// row gets a rows collection of its own.
		/// </summary>
		internal UltraGridRow AddNewInternal()
		{
			RowsCollection rows = null;
			UltraGridRow active = this.layout.ActiveRow;
			if (this.Index == 0)
				rows = this.layout.Rows;
			else if (active != null && active.Band == this)
				rows = active.ParentCollection;
			else if (active != null && active.Band != null && active.Band.Index == this.Index - 1)
				rows = active.Rows;

			if (rows == null)
			{
				UltraGridRow owner = new UltraGridRow();
				rows = owner.Rows;
				rows.SetOwner(owner);
				rows.Band = this;
			}

			UltraGridRow row = new UltraGridRow(((IStateManager)rows).IsTrackingViewState);
			row.setParentCollection(rows);
			if (this.layout.Bands[this.Index + 1] != null)
				row.Rows.Band = this.layout.Bands[this.Index + 1];
			foreach (UltraGridColumn column in this.columns)
				row.Cells.Add(new UltraGridCell(column.DefaultValue));
			rows.Add(row, true, false);
			return row;
		}

		/// <summary>
		/// True when the band shows group-by rows (OutlookGroupBy view with a grouped column).
		/// </summary>
		public bool IsGrouped()
		{
			return this.layout != null && this.layout.ViewType == ViewType.OutlookGroupBy && this.GrouppedColumnsCount() > 0;
		}

		/// <summary>
		/// The number of group-by columns of the band.
		/// </summary>
		public int GrouppedColumnsCount()
		{
			int count = 0;
			foreach (UltraGridColumn column in this.sortedColumns)
			{
				if (column.IsGroupByColumn)
					count++;
			}
			return count;
		}

		/// <summary>
		/// The text of a group-by row: "caption : value (n items)", where n counts the data rows
		/// under the group, through nested groups.
		/// </summary>
		internal string GroupByFormat(string caption, string value, int count, RowsCollection rows)
		{
			int items = rows == null ? count : CountDataRows(rows);
			return caption + " : " + value + " (" + items.ToString(CultureInfo.CurrentCulture) + (items == 1 ? " item)" : " items)");
		}

		private static int CountDataRows(RowsCollection rows)
		{
			int count = 0;
			foreach (UltraGridRow row in rows)
				count += row is GroupByRow ? CountDataRows(row.Rows) : 1;
			return count;
		}

		/// <summary>
		/// Counts the band's grouping changes; it changes each time a column is grouped or
		/// ungrouped.
		/// </summary>
		internal void BumpGroupByHierarchyVersion()
		{
			this.groupByHierarchyVersion++;
		}

		/// <summary>
		/// The running row number while the band's rows are numbered for rendering.
		/// </summary>
		internal int CurrentRowNumber
		{
			get { return this.currentRowNumber; }
			set { this.currentRowNumber = value; }
		}

		#endregion //Rows

		#region Parts

		/// <summary>
		/// The band's add-new row settings.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public AddNewRow AddNewRow
		{
			get
			{
				if (this.addNewRow == null)
				{
					this.addNewRow = new AddNewRow(this);
					if (this.isTrackingViewState)
						this.addNewRow.TrackViewState();
				}
				return this.addNewRow;
			}
		}

		/// <summary>
		/// True once the band has add-new row settings of its own.
		/// </summary>
		[Browsable(false)]
		public bool HasAddNewRow
		{
			get { return this.addNewRow != null; }
		}

		/// <summary>
		/// How the row edit template opens.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public RowExpandEffects RowExpandEffects
		{
			get
			{
				if (this.rowExpandEffects == null)
				{
					this.rowExpandEffects = new RowExpandEffects();
					if (this.isTrackingViewState)
						this.rowExpandEffects.TrackViewState();
				}
				return this.rowExpandEffects;
			}
		}

		/// <summary>
		/// True once the band has expand effects.
		/// </summary>
		[Browsable(false)]
		public bool HasRowExpandEffects
		{
			get { return this.rowExpandEffects != null; }
		}

		/// <summary>
		/// The filter settings of the band; what is not set here comes from the layout's
		/// FilterOptionsDefault.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public FilterOptions FilterOptions
		{
			get
			{
				if (this.filterOptions == null)
				{
					this.filterOptions = new FilterOptions();
					this.filterOptions.Band = this;
					if (this.isTrackingViewState)
						this.filterOptions.TrackViewState();
				}
				return this.filterOptions;
			}
		}

		/// <summary>
		/// The template of the form used to edit a row of the band.
		/// </summary>
		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RowEditItem))]
		public ITemplate RowEditTemplate
		{
			get { return this.rowEditTemplate; }
			set { this.rowEditTemplate = value; }
		}

		/// <summary>
		/// The control the row edit template was instantiated in.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowEditItem RowEditItem
		{
			get { return this.rowEditItem; }
			set { this.rowEditItem = value; }
		}

		/// <summary>
		/// The band's reference in the calc network.
		/// </summary>
		internal UltraCalc.BandReference CalcReference
		{
			get
			{
				if (this.calcReference == null)
					this.calcReference = new UltraCalc.BandReference(this);
				return this.calcReference;
			}
		}

		#endregion //Parts

		#region ViewState

		private StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					this.viewState = new StateBag();
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		private T Get<T>(string key, T defaultValue)
		{
			object o = this.viewState == null ? null : this.viewState[key];
			return o == null ? defaultValue : (T)o;
		}

		/// <summary>
		/// The band's own value of an enum setting when it is set (not NotSet, the zero value),
		/// otherwise the given layout value.
		/// </summary>
		private T Resolve<T>(string key, T layoutValue) where T : struct
		{
			T value = this.Get(key, default(T));
			return value.Equals(default(T)) ? layoutValue : value;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// Starts recording changes of the band, its styles, parts and columns.
		/// </summary>
		protected virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
			foreach (GridItemStyle style in this.styles)
			{
				if (style != null)
					((IStateManager)style).TrackViewState();
			}
			((IStateManager)this.columns).TrackViewState();
			if (this.filterOptions != null)
				this.filterOptions.TrackViewState();
			if (this.addNewRow != null)
				this.addNewRow.TrackViewState();
			if (this.rowExpandEffects != null)
				this.rowExpandEffects.TrackViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		/// <summary>
		/// Saves the settings, styles, columns, sort, filters and parts; null when unchanged.
		/// </summary>
		protected virtual object SaveViewState()
		{
			object[] styleStates = new object[this.styles.Length];
			bool hasStyles = false;
			for (int i = 0; i < styleStates.Length; i++)
			{
				if (this.styles[i] != null)
					styleStates[i] = ((IStateManager)this.styles[i]).SaveViewState();
				hasStyles |= styleStates[i] != null;
			}

			object[] state = new object[] {
				this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState(),
				hasStyles ? styleStates : null,
				((IStateManager)this.columns).SaveViewState(),
				this.sortedColumns.SaveToStrings(),
				this.SaveFilters(),
				this.filterOptions == null ? null : this.filterOptions.SaveViewState(),
				this.addNewRow == null ? null : this.addNewRow.SaveViewState(),
				this.rowExpandEffects == null ? null : this.rowExpandEffects.SaveViewState() };

			foreach (object part in state)
			{
				if (part != null)
					return state;
			}
			return null;
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		/// <summary>
		/// Loads what SaveViewState saved. The columns come back first, so the sort and the
		/// filters can find them; the sort is rebuilt by SortedColumns.RestoreFromStrings.
		/// </summary>
		protected virtual void LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
			object[] state = (object[])savedState;
			if (state.Length != 8)
				throw new ArgumentException("Invalid ViewState");

			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);
			object[] styleStates = (object[])state[1];
			for (int i = 0; styleStates != null && i < styleStates.Length; i++)
			{
				if (styleStates[i] != null)
					((IStateManager)this.GetStyle(i)).LoadViewState(styleStates[i]);
			}
			((IStateManager)this.columns).LoadViewState(state[2]);
			this.sortedColumns.LoadFromStrings((string[])state[3]);
			this.LoadFilters((object[])state[4]);
			if (state[5] != null)
				this.FilterOptions.LoadViewState(state[5]);
			if (state[6] != null)
				this.AddNewRow.LoadViewState(state[6]);
			if (state[7] != null)
				this.RowExpandEffects.LoadViewState(state[7]);
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}

		/// <summary>
		/// The band's filters as triplets of column index, operators and compare values.
		/// </summary>
		private object[] SaveFilters()
		{
			if (!this.HasColumnFilters)
				return null;
			return this.columnFilters.SaveState();
		}

		private void LoadFilters(object[] saved)
		{
			if (saved != null)
				this.ColumnFilters.LoadState(saved, this.columns);
		}

		#endregion //ViewState

		#region IXPathDataNavigable

		string IXPathDataNavigable.GetAttribute(string name)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? (string)this.xpathAttributes[name] : null;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			string name = ((IXPathDataNavigable)this).GetAttributeName(index);
			return name == null ? null : (string)this.xpathAttributes[name];
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return -1;
			int i = 0;
			foreach (string key in this.xpathAttributes.Keys)
			{
				if (key == name)
					return i;
				i++;
			}
			return -1;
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
		/// The attributes are built on first use: index, key, the data key fields when set and,
		/// under the DHTML renderer, the CSS classes of the band's rows ("itemClass", "altClass")
		/// that its cells carry.
		/// </summary>
		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				if (this.xpathAttributes == null)
				{
					this.xpathAttributes = new Hashtable();
					this.xpathAttributes["index"] = this.Index.ToString(CultureInfo.InvariantCulture);
					this.xpathAttributes["key"] = this.Key;
					if (this.DataKeyField.Length > 0)
						this.xpathAttributes["dataKeyField"] = this.DataKeyField;
					RenderDHTMLGrid renderer = this.Grid == null ? null : this.Grid.getRenderer(false) as RenderDHTMLGrid;
					if (renderer != null)
					{
						this.xpathAttributes["itemClass"] = renderer.GetBandItemClassName(this);
						this.xpathAttributes["altClass"] = renderer.GetBandAltClassName(this);
					}
				}
				return true;
			}
		}

		string IXPathDataNavigable.LocalName
		{
			get { return "Band"; }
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
		/// The band's only child is its columns node.
		/// </summary>
		bool IXPathDataNavigable.HasChildren
		{
			get { return true; }
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this.layout == null ? this : this.layout.Bands[0];
		}

		/// <summary>
		/// The next band; after the last band comes the layout's root rows.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			if (this.layout == null)
				return null;
			UltraGridBand next = this.layout.Bands[this.Index + 1];
			if (next != null)
				return next;
			return this.layout.Rows.Count > 0 ? this.layout.Rows : null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return this.layout == null || this.Index < 1 ? null : this.layout.Bands[this.Index - 1];
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return this.layout;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return this.columns;
		}

		#endregion //IXPathDataNavigable
	}
}
