using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The layout of an UltraWebGrid: its bands and rows, the grid-wide default settings and
	/// styles, the pager and boxes, the selection and the posted state changes.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class UltraGridLayout : IStateManager, IXPathDataNavigable
	{
		#region Members

		private UltraWebGrid grid;
		private string name;
		private BandsCollection bands;
		private RowsCollection rows;
		private Pager pager;
		private GroupByBox groupByBox;
		private AddNewBox addNewBox;
		private AddNewRow addNewRowDefault;
		private ActivationObject activationObject;
		private ClientSideEvents clientSideEvents;
		private ImageUrls imageUrls;
		private FilterOptions filterOptionsDefault;
		private StateBag viewState;
		private bool isTrackingViewState;
		private BrowserTarget browser = BrowserTarget.Auto;
		private int scrollLeft;
		private int scrollTop;
		private int currentRowNumber;
		private string left;
		private string top;
		private string position;

		/// <summary>
		/// The trial notice is shown while this is true.
		/// </summary>
		internal bool trial = true;

		// The styles by name, and the merged copies the renderers cache (null means rebuild).
		private Hashtable styles = new Hashtable();
		private Hashtable mergedStyles = new Hashtable();
		private static readonly string[] styleNames = { "Frame", "Row", "RowAlternate", "Header", "Footer", "EditCell",
			"GroupByRow", "SelectedGroupByRow", "SelectedHeader", "SelectedRow", "FormulaError", "RowSelector",
			"RowExpArea", "FixedCell", "FixedHeader", "FixedFooter" };

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates an empty layout; the grid sets Grid and Name.
		/// </summary>
		public UltraGridLayout()
		{
		}

		#endregion //Constructor

		#region Helpers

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

		private GridItemStyle GetStyle(string key)
		{
			GridItemStyle style = (GridItemStyle)this.styles[key];
			if (style == null)
			{
				style = new GridItemStyle(this.isTrackingViewState);
				if (this.grid != null)
					style.Grid = this.grid;
				this.styles[key] = style;
			}
			return style;
		}

		private bool HasStyle(string key)
		{
			return this.styles[key] != null;
		}

		/// <summary>
		/// The cached merged style: a copy of the layout's style of that name, built on first use.
		/// </summary>
		private GridItemStyle GetMerged(string key)
		{
			GridItemStyle style = (GridItemStyle)this.mergedStyles[key];
			if (style == null)
			{
				style = new GridItemStyle();
				if (this.HasStyle(key))
					style.CopyFrom(this.GetStyle(key));
				this.mergedStyles[key] = style;
			}
			return style;
		}

		#endregion //Helpers

		#region Wiring

		/// <summary>
		/// The grid that owns this layout.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraWebGrid Grid
		{
			get { return this.grid; }
			set
			{
				this.grid = value;
				if (this.imageUrls != null && this.imageUrls.grid == null)
					this.imageUrls.grid = value;
			}
		}

		/// <summary>
		/// The client-side name of the grid (its ClientID with '_' turned into 'x').
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// The bands of the grid; band 0 holds the root rows.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BandsCollection Bands
		{
			get
			{
				if (this.bands == null)
				{
					this.bands = new BandsCollection();
					this.bands.Lo = this;
				}
				return this.bands;
			}
		}

		internal void setBands(BandsCollection value)
		{
			this.bands = value;
			if (value != null)
				value.Lo = this;
		}

		/// <summary>
		/// The root rows. Grouping replaces the collection.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowsCollection Rows
		{
			get
			{
				if (this.rows == null)
				{
					this.rows = new RowsCollection(this.isTrackingViewState);
					if (this.Bands.Count > 0)
						this.rows.Band = this.Bands[0];
				}
				return this.rows;
			}
			set { this.rows = value; }
		}

		/// <summary>
		/// The pager settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public Pager Pager
		{
			get
			{
				if (this.pager == null)
				{
					this.pager = new Pager();
					this.pager.lo = this;
					if (this.isTrackingViewState)
						this.pager.TrackViewState();
				}
				return this.pager;
			}
		}

		/// <summary>
		/// Whether changes are tracked for view state.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// The version the styles were initialized for; null until they are.
		/// </summary>
		[Browsable(false), DefaultValue(null)]
		public string Version
		{
			get { return this.Get<string>("Version", null); }
			set { this.ViewState["Version"] = value; }
		}

		#endregion //Wiring

		#region Behavior

		/// <summary>
		/// How child rows are loaded.
		/// </summary>
		[DefaultValue(LoadOnDemand.NotSet)]
		public LoadOnDemand LoadOnDemand
		{
			get { return this.Get("LoadOnDemand", LoadOnDemand.NotSet); }
			set { this.ViewState["LoadOnDemand"] = value; }
		}

		/// <summary>
		/// The number of rows an Xml load-on-demand request brings; zero or less means all.
		/// </summary>
		[DefaultValue(50)]
		public int RowsRange
		{
			get { return this.Get("RowsRange", 50); }
			set { this.ViewState["RowsRange"] = value; }
		}

		/// <summary>
		/// Whether the grid keeps every row and pages them itself.
		/// </summary>
		[DefaultValue(false)]
		public bool EnableInternalRowsManagement
		{
			get { return this.Get("EnableInternalRowsManagement", false); }
			set { this.ViewState["EnableInternalRowsManagement"] = value; }
		}

		/// <summary>
		/// Whether binding creates the columns from the data source.
		/// </summary>
		[DefaultValue(true)]
		public bool AutoGenerateColumns
		{
			get { return this.Get("AutoGenerateColumns", true); }
			set { this.ViewState["AutoGenerateColumns"] = value; }
		}

		/// <summary>
		/// Flat, hierarchical or Outlook group-by.
		/// </summary>
		[DefaultValue(ViewType.Hierarchical)]
		public ViewType ViewType
		{
			get { return this.Get("ViewType", ViewType.Hierarchical); }
			set { this.ViewState["ViewType"] = value; }
		}

		/// <summary>
		/// The read-only rendering level; NotSet means editable.
		/// </summary>
		[DefaultValue(ReadOnly.NotSet)]
		public ReadOnly ReadOnly
		{
			get { return this.Get("ReadOnly", ReadOnly.NotSet); }
			set { this.ViewState["ReadOnly"] = value; }
		}

		/// <summary>
		/// The browser the markup is written for; set per request by the grid.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BrowserTarget Browser
		{
			get { return this.browser; }
			set { this.browser = value; }
		}

		/// <summary>
		/// True for the Netscape family, Firefox included.
		/// </summary>
		public bool IsNetscape()
		{
			return this.browser == BrowserTarget.Net4 || this.IsNetscapeUpLevelBrowser();
		}

		/// <summary>
		/// True for Netscape 6 and later and Firefox.
		/// </summary>
		public bool IsNetscapeUpLevelBrowser()
		{
			return this.browser == BrowserTarget.Net6 || this.browser == BrowserTarget.Net7 || this.browser == BrowserTarget.FireFox;
		}

		/// <summary>
		/// True for DHTML browsers other than IE6; they group through postback links instead of
		/// dragging headers.
		/// </summary>
		public bool IsMiddleLevelBrowser()
		{
			return this.browser == BrowserTarget.IE4 || this.browser == BrowserTarget.IE5 || this.IsNetscapeUpLevelBrowser();
		}

		/// <summary>
		/// Default column moving of the bands.
		/// </summary>
		[DefaultValue(AllowColumnMoving.NotSet)]
		public AllowColumnMoving AllowColumnMovingDefault
		{
			get { return this.Get("AllowColumnMovingDefault", AllowColumnMoving.NotSet); }
			set { this.ViewState["AllowColumnMovingDefault"] = value; }
		}

		/// <summary>
		/// Default row filtering of the bands.
		/// </summary>
		[DefaultValue(RowFiltering.NotSet)]
		public RowFiltering AllowRowFilteringDefault
		{
			get { return this.Get("AllowRowFilteringDefault", RowFiltering.NotSet); }
			set { this.ViewState["AllowRowFilteringDefault"] = value; }
		}

		/// <summary>
		/// The layout's row filtering, No when not set.
		/// </summary>
		[Browsable(false)]
		public RowFiltering AllowRowFilteringResolved
		{
			get
			{
				RowFiltering filtering = this.AllowRowFilteringDefault;
				return filtering == RowFiltering.NotSet ? RowFiltering.No : filtering;
			}
		}

		/// <summary>
		/// Which margins stay in place while the rows scroll.
		/// </summary>
		[DefaultValue(StationaryMargins.None)]
		public StationaryMargins StationaryMargins
		{
			get { return this.Get("StationaryMargins", StationaryMargins.None); }
			set { this.ViewState["StationaryMargins"] = value; }
		}

		/// <summary>
		/// Whether the stationary margins also apply to grouped rows.
		/// </summary>
		[DefaultValue(false)]
		public bool StationaryMarginsOutlookGroupBy
		{
			get { return this.Get("StationaryMarginsOutlookGroupBy", false); }
			set { this.ViewState["StationaryMarginsOutlookGroupBy"] = value; }
		}

		/// <summary>
		/// Whether columns can be fixed while the others scroll.
		/// </summary>
		[DefaultValue(false)]
		public bool UseFixedHeaders
		{
			get { return this.Get("UseFixedHeaders", false); }
			set { this.ViewState["UseFixedHeaders"] = value; }
		}

		/// <summary>
		/// How Xml load on demand fetches rows.
		/// </summary>
		[DefaultValue(XmlLoadOnDemandType.Synchronous)]
		public XmlLoadOnDemandType XmlLoadOnDemandType
		{
			get { return this.Get("XmlLoadOnDemandType", XmlLoadOnDemandType.Synchronous); }
			set { this.ViewState["XmlLoadOnDemandType"] = value; }
		}

		/// <summary>
		/// The table layout of the rows area.
		/// </summary>
		[DefaultValue(TableLayout.Auto)]
		public TableLayout TableLayout
		{
			get { return this.Get("TableLayout", TableLayout.Auto); }
			set { this.ViewState["TableLayout"] = value; }
		}

		/// <summary>
		/// When scroll bars are shown.
		/// </summary>
		[DefaultValue(ScrollBar.Auto)]
		public ScrollBar ScrollBar
		{
			get { return this.Get("ScrollBar", ScrollBar.Auto); }
			set { this.ViewState["ScrollBar"] = value; }
		}

		/// <summary>
		/// Which scroll bars are shown.
		/// </summary>
		[DefaultValue(ScrollBarView.Both)]
		public ScrollBarView ScrollBarView
		{
			get { return this.Get("ScrollBarView", ScrollBarView.Both); }
			set { this.ViewState["ScrollBarView"] = value; }
		}

		/// <summary>
		/// Whether the markup carries accessibility texts (alt, summary).
		/// </summary>
		[DefaultValue(false)]
		public bool Section508Compliant
		{
			get { return this.Get("Section508Compliant", false); }
			set { this.ViewState["Section508Compliant"] = value; }
		}

		/// <summary>
		/// Whether the markup is written without line breaks.
		/// </summary>
		[DefaultValue(false)]
		public bool CompactRendering
		{
			get { return this.Get("CompactRendering", false); }
			set { this.ViewState["CompactRendering"] = value; }
		}

		/// <summary>
		/// Whether lower-level styles take unset values from the levels above.
		/// </summary>
		[DefaultValue(true)]
		public bool MergeStyles
		{
			get { return this.Get("MergeStyles", true); }
			set { this.ViewState["MergeStyles"] = value; }
		}

		/// <summary>
		/// Whether row selection is drawn through the row style classes alone.
		/// </summary>
		[DefaultValue(true)]
		public bool OptSelectRow
		{
			get { return this.Get("OptSelectRow", true); }
			set { this.ViewState["OptSelectRow"] = value; }
		}

		/// <summary>
		/// The text shown when there is nothing to display.
		/// </summary>
		[DefaultValue("")]
		public string NoDataMessage
		{
			get { return this.Get("NoDataMessage", string.Empty); }
			set { this.ViewState["NoDataMessage"] = value; }
		}

		/// <summary>
		/// The total rows of a custom-bound source, sent to the client; below zero means unknown.
		/// </summary>
		[DefaultValue(-1)]
		public int RowsCountToBind
		{
			get { return this.Get("RowsCountToBind", -1); }
			set { this.ViewState["RowsCountToBind"] = value; }
		}

		/// <summary>
		/// The running row number while rows are numbered.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentRowNumber
		{
			get { return this.currentRowNumber; }
			set { this.currentRowNumber = value; }
		}

		/// <summary>
		/// Horizontal scroll position posted by the client.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollLeft
		{
			get { return this.scrollLeft; }
			set { this.scrollLeft = value; }
		}

		/// <summary>
		/// Vertical scroll position posted by the client.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollTop
		{
			get { return this.scrollTop; }
			set { this.scrollTop = value; }
		}

		#endregion //Behavior

		#region Defaults

		/// <summary>Default add-new setting of the bands.</summary>
		[DefaultValue(AllowAddNew.No)]
		public AllowAddNew AllowAddNewDefault
		{
			get { return this.Get("AllowAddNewDefault", AllowAddNew.No); }
			set { this.ViewState["AllowAddNewDefault"] = value; }
		}

		/// <summary>Default column sizing of the bands.</summary>
		[DefaultValue(AllowSizing.NotSet)]
		public AllowSizing AllowColSizingDefault
		{
			get { return this.Get("AllowColSizingDefault", AllowSizing.NotSet); }
			set { this.ViewState["AllowColSizingDefault"] = value; }
		}

		/// <summary>Default delete setting of the bands.</summary>
		[DefaultValue(AllowDelete.NotSet)]
		public AllowDelete AllowDeleteDefault
		{
			get { return this.Get("AllowDeleteDefault", AllowDelete.NotSet); }
			set { this.ViewState["AllowDeleteDefault"] = value; }
		}

		/// <summary>Default row numbering of the bands.</summary>
		[DefaultValue(RowNumbering.None)]
		public RowNumbering AllowRowNumberingDefault
		{
			get { return this.Get("AllowRowNumberingDefault", RowNumbering.None); }
			set { this.ViewState["AllowRowNumberingDefault"] = value; }
		}

		/// <summary>Default sorting of the bands.</summary>
		[DefaultValue(AllowSorting.NotSet)]
		public AllowSorting AllowSortingDefault
		{
			get { return this.Get("AllowSortingDefault", AllowSorting.NotSet); }
			set { this.ViewState["AllowSortingDefault"] = value; }
		}

		/// <summary>Default update setting of the bands.</summary>
		[DefaultValue(AllowUpdate.NotSet)]
		public AllowUpdate AllowUpdateDefault
		{
			get { return this.Get("AllowUpdateDefault", AllowUpdate.NotSet); }
			set { this.ViewState["AllowUpdateDefault"] = value; }
		}

		/// <summary>Default cell click action of the bands.</summary>
		[DefaultValue(CellClickAction.NotSet)]
		public CellClickAction CellClickActionDefault
		{
			get { return this.Get("CellClickActionDefault", CellClickAction.NotSet); }
			set { this.ViewState["CellClickActionDefault"] = value; }
		}

		/// <summary>Default expandability of the bands' rows.</summary>
		[DefaultValue(Expandable.Yes)]
		public Expandable ExpandableDefault
		{
			get { return this.Get("ExpandableDefault", Expandable.Yes); }
			set { this.ViewState["ExpandableDefault"] = value; }
		}

		/// <summary>Default fixed-header indicator of the columns.</summary>
		[DefaultValue(FixedHeaderIndicator.NotSet)]
		public FixedHeaderIndicator FixedHeaderIndicatorDefault
		{
			get { return this.Get("FixedHeaderIndicatorDefault", FixedHeaderIndicator.NotSet); }
			set { this.ViewState["FixedHeaderIndicatorDefault"] = value; }
		}

		/// <summary>Default header click action of the columns.</summary>
		[DefaultValue(HeaderClickAction.NotSet)]
		public HeaderClickAction HeaderClickActionDefault
		{
			get { return this.Get("HeaderClickActionDefault", HeaderClickAction.NotSet); }
			set { this.ViewState["HeaderClickActionDefault"] = value; }
		}

		/// <summary>Default indentation of child bands, in pixels.</summary>
		[DefaultValue(22)]
		public int IndentationDefault
		{
			get { return this.Get("IndentationDefault", 22); }
			set { this.ViewState["IndentationDefault"] = value; }
		}

		/// <summary>Default text of null cells.</summary>
		[DefaultValue("")]
		public string NullTextDefault
		{
			get { return this.Get("NullTextDefault", string.Empty); }
			set { this.ViewState["NullTextDefault"] = value; }
		}

		/// <summary>Default row sizing of the bands.</summary>
		[DefaultValue(RowSizing.Default)]
		public RowSizing RowSizingDefault
		{
			get { return this.Get("RowSizingDefault", RowSizing.Default); }
			set { this.ViewState["RowSizingDefault"] = value; }
		}

		/// <summary>Default cell selection.</summary>
		[DefaultValue(SelectType.None)]
		public SelectType SelectTypeCellDefault
		{
			get { return this.Get("SelectTypeCellDefault", SelectType.None); }
			set { this.ViewState["SelectTypeCellDefault"] = value; }
		}

		/// <summary>Default column selection.</summary>
		[DefaultValue(SelectType.None)]
		public SelectType SelectTypeColDefault
		{
			get { return this.Get("SelectTypeColDefault", SelectType.None); }
			set { this.ViewState["SelectTypeColDefault"] = value; }
		}

		/// <summary>Default row selection.</summary>
		[DefaultValue(SelectType.None)]
		public SelectType SelectTypeRowDefault
		{
			get { return this.Get("SelectTypeRowDefault", SelectType.None); }
			set { this.ViewState["SelectTypeRowDefault"] = value; }
		}

		/// <summary>Default header visibility of the bands; headers show unless No.</summary>
		[DefaultValue(ShowMarginInfo.NotSet)]
		public ShowMarginInfo ColHeadersVisibleDefault
		{
			get { return this.Get("ColHeadersVisibleDefault", ShowMarginInfo.NotSet); }
			set { this.ViewState["ColHeadersVisibleDefault"] = value; }
		}

		/// <summary>Default footer visibility of the bands; footers show only when Yes.</summary>
		[DefaultValue(ShowMarginInfo.NotSet)]
		public ShowMarginInfo ColFootersVisibleDefault
		{
			get { return this.Get("ColFootersVisibleDefault", ShowMarginInfo.NotSet); }
			set { this.ViewState["ColFootersVisibleDefault"] = value; }
		}

		/// <summary>Default column width.</summary>
		[DefaultValue(typeof(Unit), "")]
		public Unit ColWidthDefault
		{
			get { return this.Get("ColWidthDefault", Unit.Empty); }
			set { this.ViewState["ColWidthDefault"] = value; }
		}

		/// <summary>The century the client puts before two-digit years; 0 leaves it to the client.</summary>
		[DefaultValue(0)]
		public int DefaultCentury
		{
			get { return this.Get("DefaultCentury", 0); }
			set { this.ViewState["DefaultCentury"] = value; }
		}

		/// <summary>Whether the client renumbers rows after changes.</summary>
		[DefaultValue(false)]
		public bool EnableClientSideRenumbering
		{
			get { return this.Get("EnableClientSideRenumbering", false); }
			set { this.ViewState["EnableClientSideRenumbering"] = value; }
		}

		/// <summary>Whether the client shows a progress indicator during callbacks.</summary>
		[DefaultValue(false)]
		public bool EnableProgressIndicator
		{
			get { return this.Get("EnableProgressIndicator", false); }
			set { this.ViewState["EnableProgressIndicator"] = value; }
		}

		/// <summary>How fixed columns scroll.</summary>
		[DefaultValue(FixedColumnScrollType.Smooth)]
		public FixedColumnScrollType FixedColumnScrollType
		{
			get { return this.Get("FixedColumnScrollType", FixedColumnScrollType.Smooth); }
			set { this.ViewState["FixedColumnScrollType"] = value; }
		}

		/// <summary>The direction the tab key moves in.</summary>
		[DefaultValue(TabDirection.LeftToRight)]
		public TabDirection TabDirection
		{
			get { return this.Get("TabDirection", TabDirection.LeftToRight); }
			set { this.ViewState["TabDirection"] = value; }
		}

		#endregion //Defaults

		#region Look

		/// <summary>Default cell padding of the bands.</summary>
		[DefaultValue(0)]
		public int CellPaddingDefault
		{
			get { return this.Get("CellPaddingDefault", 0); }
			set { this.ViewState["CellPaddingDefault"] = value; }
		}

		/// <summary>Default cell spacing of the bands.</summary>
		[DefaultValue(0)]
		public int CellSpacingDefault
		{
			get { return this.Get("CellSpacingDefault", 0); }
			set { this.ViewState["CellSpacingDefault"] = value; }
		}

		/// <summary>Default grid lines of the bands.</summary>
		[DefaultValue(UltraGridLines.Both)]
		public UltraGridLines GridLinesDefault
		{
			get { return this.Get("GridLinesDefault", UltraGridLines.Both); }
			set { this.ViewState["GridLinesDefault"] = value; }
		}

		/// <summary>Default row height.</summary>
		[DefaultValue(typeof(Unit), "")]
		public Unit RowHeightDefault
		{
			get { return this.Get("RowHeightDefault", Unit.Empty); }
			set { this.ViewState["RowHeightDefault"] = value; }
		}

		/// <summary>Default row selectors of the bands.</summary>
		[DefaultValue(RowSelectors.NotSet)]
		public RowSelectors RowSelectorsDefault
		{
			get { return this.Get("RowSelectorsDefault", RowSelectors.NotSet); }
			set { this.ViewState["RowSelectorsDefault"] = value; }
		}

		/// <summary>Default border collapsing of the bands' tables.</summary>
		[DefaultValue(BorderCollapse.NotSet)]
		public BorderCollapse BorderCollapseDefault
		{
			get { return this.Get("BorderCollapseDefault", BorderCollapse.NotSet); }
			set { this.ViewState["BorderCollapseDefault"] = value; }
		}

		/// <summary>A custom main script file; the other scripts are named after it.</summary>
		[DefaultValue(null)]
		public string JavaScriptFileName
		{
			get { return this.Get<string>("JavaScriptFileName", null); }
			set { this.ViewState["JavaScriptFileName"] = value; }
		}

		/// <summary>A custom common script file.</summary>
		[DefaultValue(null)]
		public string JavaScriptFileNameCommon
		{
			get { return this.Get<string>("JavaScriptFileNameCommon", null); }
			set { this.ViewState["JavaScriptFileNameCommon"] = value; }
		}

		/// <summary>The grid's CSS left, copied from its attributes before rendering.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		/// <summary>The grid's CSS top, copied from its attributes before rendering.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Top
		{
			get { return this.top; }
			set { this.top = value; }
		}

		/// <summary>The grid's CSS position, copied from its attributes before rendering.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Position
		{
			get { return this.position; }
			set { this.position = value; }
		}

		#endregion //Look

		#region Styles

		/// <summary>The style of the grid's frame.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle FrameStyle { get { return this.GetStyle("Frame"); } }

		/// <summary>Default row style.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle RowStyleDefault { get { return this.GetStyle("Row"); } }

		/// <summary>Default style of alternate rows.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle RowAlternateStyleDefault { get { return this.GetStyle("RowAlternate"); } }

		/// <summary>Default header style.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle HeaderStyleDefault { get { return this.GetStyle("Header"); } }

		/// <summary>Default footer style.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle FooterStyleDefault { get { return this.GetStyle("Footer"); } }

		/// <summary>Default style of the cell being edited.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle EditCellStyleDefault { get { return this.GetStyle("EditCell"); } }

		/// <summary>Default style of group-by rows.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle GroupByRowStyleDefault { get { return this.GetStyle("GroupByRow"); } }

		/// <summary>Default style of selected group-by rows.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle SelectedGroupByRowStyleDefault { get { return this.GetStyle("SelectedGroupByRow"); } }

		/// <summary>Default style of selected headers.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle SelectedHeaderStyleDefault { get { return this.GetStyle("SelectedHeader"); } }

		/// <summary>Default style of selected rows.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle SelectedRowStyleDefault { get { return this.GetStyle("SelectedRow"); } }

		/// <summary>Default style of cells whose formula failed.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle FormulaErrorStyleDefault { get { return this.GetStyle("FormulaError"); } }

		/// <summary>Default style of row selectors.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle RowSelectorStyleDefault { get { return this.GetStyle("RowSelector"); } }

		/// <summary>Default style of the expansion area left of the rows.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle RowExpAreaStyleDefault { get { return this.GetStyle("RowExpArea"); } }

		/// <summary>Default style of cells in fixed columns.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle FixedCellStyleDefault { get { return this.GetStyle("FixedCell"); } }

		/// <summary>Default style of fixed headers.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle FixedHeaderStyleDefault { get { return this.GetStyle("FixedHeader"); } }

		/// <summary>Default style of fixed footers.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle FixedFooterStyleDefault { get { return this.GetStyle("FixedFooter"); } }

		/// <summary>True once the default row style exists.</summary>
		[Browsable(false)]
		public bool HasRowStyleDefault { get { return this.HasStyle("Row"); } }

		/// <summary>True once the default alternate row style exists.</summary>
		[Browsable(false)]
		public bool HasRowAlternateStyleDefault { get { return this.HasStyle("RowAlternate"); } }

		/// <summary>True once the default header style exists.</summary>
		[Browsable(false)]
		public bool HasHeaderStyleDefault { get { return this.HasStyle("Header"); } }

		/// <summary>True once the default edit cell style exists.</summary>
		[Browsable(false)]
		public bool HasEditCellStyleDefault { get { return this.HasStyle("EditCell"); } }

		/// <summary>True once the default group-by row style exists.</summary>
		[Browsable(false)]
		public bool HasGroupByRowStyleDefault { get { return this.HasStyle("GroupByRow"); } }

		/// <summary>True once the default fixed cell style exists.</summary>
		[Browsable(false)]
		public bool HasFixedCellStyleDefault { get { return this.HasStyle("FixedCell"); } }

		/// <summary>True once the default fixed header style exists.</summary>
		[Browsable(false)]
		public bool HasFixedHeaderStyleDefault { get { return this.HasStyle("FixedHeader"); } }

		/// <summary>True once the default fixed footer style exists.</summary>
		[Browsable(false)]
		public bool HasFixedFooterStyleDefault { get { return this.HasStyle("FixedFooter"); } }

		internal GridItemStyle RowStyleMerged { get { return this.GetMerged("Row"); } set { this.mergedStyles["Row"] = value; } }
		internal GridItemStyle RowAlternateStyleMerged { get { return this.GetMerged("RowAlternate"); } set { this.mergedStyles["RowAlternate"] = value; } }
		internal GridItemStyle HeaderStyleMerged { get { return this.GetMerged("Header"); } set { this.mergedStyles["Header"] = value; } }
		internal GridItemStyle FooterStyleMerged { get { return this.GetMerged("Footer"); } set { this.mergedStyles["Footer"] = value; } }
		internal GridItemStyle RowExpAreaStyleMerged { get { return this.GetMerged("RowExpArea"); } set { this.mergedStyles["RowExpArea"] = value; } }
		internal GridItemStyle RowSelectorStyleMerged { get { return this.GetMerged("RowSelector"); } set { this.mergedStyles["RowSelector"] = value; } }
		internal GridItemStyle GroupByRowStyleMerged { get { return this.GetMerged("GroupByRow"); } set { this.mergedStyles["GroupByRow"] = value; } }
		internal GridItemStyle SelectedGroupByRowStyleMerged { get { return this.GetMerged("SelectedGroupByRow"); } set { this.mergedStyles["SelectedGroupByRow"] = value; } }
		internal GridItemStyle SelectedHeaderStyleMerged { get { return this.GetMerged("SelectedHeader"); } set { this.mergedStyles["SelectedHeader"] = value; } }
		internal GridItemStyle SelectedRowStyleMerged { get { return this.GetMerged("SelectedRow"); } set { this.mergedStyles["SelectedRow"] = value; } }
		internal GridItemStyle FixedCellStyleMerged { get { return this.GetMerged("FixedCell"); } set { this.mergedStyles["FixedCell"] = value; } }
		internal GridItemStyle FixedHeaderStyleMerged { get { return this.GetMerged("FixedHeader"); } set { this.mergedStyles["FixedHeader"] = value; } }
		internal GridItemStyle FixedFooterStyleMerged { get { return this.GetMerged("FixedFooter"); } set { this.mergedStyles["FixedFooter"] = value; } }

		#endregion //Styles

		#region Parts

		/// <summary>The box grouped columns are dropped into.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public GroupByBox GroupByBox
		{
			get
			{
				if (this.groupByBox == null)
					this.groupByBox = (GroupByBox)this.InitPart(new GroupByBox());
				this.groupByBox.lo = this;
				return this.groupByBox;
			}
		}

		/// <summary>The box with the buttons that add rows.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public AddNewBox AddNewBox
		{
			get
			{
				if (this.addNewBox == null)
					this.addNewBox = (AddNewBox)this.InitPart(new AddNewBox());
				this.addNewBox.lo = this;
				return this.addNewBox;
			}
		}

		/// <summary>True once the add-new box exists.</summary>
		[Browsable(false)]
		public bool HasAddNewBox { get { return this.addNewBox != null; } }

		/// <summary>The add-new row settings the bands inherit.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public AddNewRow AddNewRowDefault
		{
			get
			{
				if (this.addNewRowDefault == null)
					this.addNewRowDefault = (AddNewRow)this.InitPart(new AddNewRow());
				return this.addNewRowDefault;
			}
		}

		/// <summary>True once the default add-new row settings exist.</summary>
		[Browsable(false)]
		public bool HasAddNewRow { get { return this.addNewRowDefault != null; } }

		/// <summary>How the active cell or row is shown.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public ActivationObject ActivationObject
		{
			get
			{
				if (this.activationObject == null)
					this.activationObject = (ActivationObject)this.InitPart(new ActivationObject());
				return this.activationObject;
			}
		}

		/// <summary>The names of the client-side event handlers.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public ClientSideEvents ClientSideEvents
		{
			get
			{
				if (this.clientSideEvents == null)
					this.clientSideEvents = (ClientSideEvents)this.InitPart(new ClientSideEvents());
				return this.clientSideEvents;
			}
		}

		/// <summary>The images of the grid.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public ImageUrls ImageUrls
		{
			get
			{
				if (this.imageUrls == null)
				{
					this.imageUrls = new ImageUrls();
					this.imageUrls.grid = this.grid;
					if (this.isTrackingViewState)
						((IStateManager)this.imageUrls).TrackViewState();
				}
				return this.imageUrls;
			}
			set { this.imageUrls = value; }
		}

		/// <summary>The filter options the bands inherit.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public FilterOptions FilterOptionsDefault
		{
			get
			{
				if (this.filterOptionsDefault == null)
				{
					this.filterOptionsDefault = (FilterOptions)this.InitPart(new FilterOptions());
					this.filterOptionsDefault.Lo = this;
				}
				return this.filterOptionsDefault;
			}
		}

		private object InitPart(Infragistics.WebUI.Shared.WebComponentBase part)
		{
			if (this.isTrackingViewState)
				part.TrackViewState();
			return part;
		}

		#endregion //Parts
	}
}
