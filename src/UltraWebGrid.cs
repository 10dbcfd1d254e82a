using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Xml;
using System.Xml.XPath;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util.Serialization;
using IUltraCalcManager = Infragistics.WebUI.CalcEngine.IUltraCalcManager;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraWebGrid

	/// <summary>
	/// Grid ASP.NET server control implementation.
	/// </summary>
	[DefaultProperty("DisplayLayout"),
	DefaultEvent("InitializeLayout"),
	ToolboxData("<{0}:UltraWebGrid runat=server></{0}:UltraWebGrid>"),
	Designer("Infragistics.WebUI.UltraWebGrid.Design.UltraGridDesigner,Pelvalio.WebUI.UltraWebGrid.v6.2.Design, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"),
	LicenseProvider(typeof(UltraLicenseProvider)),
	UltraLicense("UltraWebGrid"),
	ValidationProperty("ValidationProperty"),
	Infragistics.WebUI.Design.IntellisenseTargetNamespace("http://schemas.example/ASPNET/WebControls/UltraWebGrid")]
	public partial class UltraWebGrid : System.Web.UI.WebControls.BaseDataList, IPostBackDataHandler, IPostBackEventHandler, IUltraLicensedComponent, INamingContainer, Infragistics.WebUI.Design.IGetClientSideEvents,
		IPlugInConsumer, Infragistics.WebUI.Design.IProvideDesignTimeHtml, ICanEditNavBar, ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, ICallbackEventHandler, IResolveStyles,
		Infragistics.WebUI.WebControls.IProvideImageDirectoryResolution, IXPathDataNavigable, IXPathNavigable, ISmartCallbackRender
	{
		#region Private Members

		/// <summary>
		/// File name of the default preset.
		/// </summary>
		public const string defaultPreset = "InfragisticsDefault.xml";
		private XmlDocument filterDoc;

		private UltraGridLayout lo = null;
		internal UltraGridLayout designLayout = null;
		internal RowsCollection tempRows;
		internal BandsCollection tempBands;
		private ArrayList addedRowsLevels = new ArrayList();
		private ArrayList deletedRowsLevels = new ArrayList();
		private string[] rowPath = null;
		internal bool enableClientSideSorting = false;
		internal bool addNewIncl = false;
		internal bool bCreateChildrenAllowed = true;
		internal int expandingRow = -1;

		/// <summary>
		/// The designer of this grid.
		/// </summary>
		public TemplatedControlDesigner gridDesigner;

		internal bool bInitialized = false;
		private bool bLoadedPostData = false;
		private bool isDisposing = false;
		private bool needPerformGroupRows = false;
		private object tempValidationProperty;

		internal UltraGridCell lastSearchedCell;
		internal string lookingString;
		internal bool backwardSearch;
		internal bool findExact;

		private IComponent navBar;
		private StyleResolver resolver;
		internal RendererConsumerBase mRendererConsumer;
		private RenderDtdType documentType;
		private bool dropDownCombo;
		private bool dropDownComboInitDS;
		private StringBuilder renderedPostJavaScript;

		internal string sqlWhere;
		internal string sortOrder;
		internal int[] rowToExpand;
		internal int rowToStart;
		internal int indexToStart;
		internal bool selRowsChanged;
		internal bool selColsChanged;
		internal bool selCellsChanged;
		internal bool gridUpdated;
		internal SelectedRowsCollection oldSelRows;
		internal SelectedCellsCollection oldSelCells;
		internal SelectedColsCollection oldSelCols;

		private int _autoRowCount;
		private bool needDataBind;
		private bool isXmlHttpRequest;
		private bool renderStarted;
		private GridRendererBase renderer;
		private IDataSourceFieldSchema[] dataSourceSchema;
		private DataSourceSelectArguments dsArguments;
		private DBBinding dataBinding;

		private FilterPopulatingEventHandler filterPopulatingHandler;
		internal ArrayList _filterValuesGatheredAtBind;
		internal UltraGridColumn _filterColumnForDataAck;
		private FilterPopulatedEventHandler filterPopulatedHandler;
		private RowFilterApplyingEventHandler rowFilterApplyingHandler;
		private RowFilterAppliedEventHandler rowFilterAppliedHandler;
		private ActiveCellChangeEventHandler activeCellChangeHandler;
		private ActiveRowChangeEventHandler activeRowChangeHandler;
		private AddRowEventHandler addRowHandler;
		private AddRowBatchEventHandler addRowBatchHandler;
		private ClickCellButtonEventHandler clickCellButtonHandler;
		private ClickEventHandler clickHandler;
		private CollapseRowEventHandler collapseRowHandler;
		private ColumnMoveEventHandler columnMoveHandler;
		private ColumnSizeChangeEventHandler columnSizeChangeHandler;
		private ClickEventHandler dblClickHandler;
		private DeleteRowEventHandler deleteRowHandler;
		private DeleteRowBatchEventHandler deleteRowBatchHandler;
		private ExpandRowEventHandler expandRowHandler;
		private GroupColumnEventHandler groupColumnHandler;
		private InitializeBandEventHandler initializeBandHandler;
		private InitializeDataSourceEventHandler initializeDataSourceHandler;
		private XmlHTTPRequestEventHandler xmlHttpRequestHandler;
		private InitializeFooterEventHandler initializeFooterHandler;
		private InitializeLayoutEventHandler initializeLayoutHandler;
		private InitializeRowEventHandler initializeRowHandler;
		private InitializeGroupByRowEventHandler initializeGroupByRowHandler;
		private MoveRowEventHandler moveRowHandler;
		private PageIndexChangedEventHandler pageIndexChangedHandler;
		private RowSizeChangeEventHandler rowSizeChangeHandler;
		private SelectedCellsChangeEventHandler selectedCellsChangeHandler;
		private SelectedColumnsChangeEventHandler selectedColumnsChangeHandler;
		private SelectedRowsChangeEventHandler selectedRowsChangeHandler;
		private SortColumnEventHandler sortColumnHandler;
		private UnGroupColumnEventHandler unGroupColumnHandler;
		private UpdateGridEventHandler updateGridHandler;
		private UpdateCellEventHandler updateCellHandler;
		private UpdateCellBatchEventHandler updateCellBatchHandler;
		private UpdateRowEventHandler updateRowHandler;
		private UpdateRowBatchEventHandler updateRowBatchHandler;
		private DemandLoadEventHandler demandLoadHandler;
		private EventHandler genericEventHandler;
		private TemplatedColumnRestoredEventHandler templatedColumnRestoredHandler;

		private UltraLicense license;
		internal XmlDocument _valueXml;
		internal ArrayList filterConditionsViaXmlRequest;
		private XmlHTTPRequestType xmlRequestType;
		private bool bInsidePageChange;
		private bool isRendertime;
		private IUltraCalcManager calcManager;
		private IUltraCalcManager lastCalcManagerGridRegisteredTo;
		private object mTag;
		private bool useAccessibleHeader;
		private ItemCommandEventHandler itemCommandHandler;
		private bool customBind;
		private SmartCallback smartCallback;
		private BindingOption bindingOption;
		private Hashtable xpathAttributes;

		internal int serverRowsLength = -1;
		private string boundDataSourceID = string.Empty;
		private string designDataSourceID = string.Empty;
		private bool firstTimeInit = true;
		internal string _value = "";
		private string _eventArguments = "";
		internal string filterConditionsColumn = "";
		internal string filterConditionsParentRowId = "";
		private string caption = string.Empty;

		/// <summary>
		/// Returns the child controls of the grid.
		/// </summary>
		public override System.Web.UI.ControlCollection Controls
		{
			get
			{		
				return base.Controls;
			}
		}

		internal bool NeedPerformGroupRows
		{
			get
			{
				return this.needPerformGroupRows;
			}
			set
			{
				needPerformGroupRows = value;
			}
		}

		internal static bool IsNullOrEmpty(string s)
		{
            return String.IsNullOrEmpty( s );
		}
		
		#endregion //Private Members

		#region Collection Change Triplets

		/// <summary>
		/// Operation kinds packed into a collection change triplet (the raw value 2 marks a move).
		/// </summary>
		internal enum TrackingCollectionChangeOperation : ushort
		{
			Add = 0,
			Remove = 1
		}

		/// <summary>
		/// Header kinds packed into a collection change triplet; the column index times ten is added.
		/// </summary>
		internal enum TrackingParticipantType : ushort
		{
			System = 0,
			ColumnHeader = 1,
			ColumnFooter = 2
		}

		internal static ulong CreateCollectionChangeTriplet(ushort operationType, uint index, ushort objectType)
		{
			// Packs three values into one ulong: object type in bits 48-63, operation type in bits
			// 32-47 and index in bits 0-31. For example, operation 2, index 5 and object type 1
			// give 0x0001000200000005. The three Get... methods below must use the same bit
			// positions.
			return ((ulong)objectType << 48) | ((ulong)operationType << 32) | index;
		}

		internal static ushort GetOperationTypeFromCollectionChangeTriplet(ulong triplet)
		{
			// Masks bits 32-47 and shifts them down, reversing the operationType shift in
			// CreateCollectionChangeTriplet.
			return (ushort)((0x0000FFFF00000000UL & triplet) >> 32);
		}

		internal static uint GetIndexFromCollectionChangeTriplet(ulong triplet)
		{
			// The low 32 bits hold the index, so any uint index survives the round trip.
			return (uint)(0x00000000FFFFFFFFUL & triplet);
		}

		internal static ushort GetObjectTypeFromCollectionChangeTriplet(ulong triplet)
		{
			// Masks the top 16 bits, reversing the objectType shift in
			// CreateCollectionChangeTriplet.
			return (ushort)((0xFFFF000000000000UL & triplet) >> 48);
		}

		#endregion //Collection Change Triplets

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public UltraWebGrid()
		{
			this.dataBinding = new DBBinding(this);

			this.PreRender += new EventHandler(PreRenderGrid);
			this.Init += new EventHandler(Control_Init);
			this.Load += new EventHandler(Control_Load);
			this.license = LicenseManager.Validate(typeof(UltraWebGrid), this) as UltraLicense;
			this.mRendererConsumer = new RendererConsumerBase();
		}

		private StyleResolver Resolver
		{
			get
			{
				if (this.resolver == null)
				{
					this.resolver = new StyleResolver(this.lo);
				}

				return this.resolver;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">The Id of this UltraWebGrid instance.</param>
		public UltraWebGrid(string id)
			: this()
		{
			// Unlike the parameterless constructor, this one initializes straight away, so the
			// layout and bands are set up before the Init event. The guard is lifted again, so
			// that Control_Init works out the name, data source ID and document type once the
			// grid is in its page.
			this.ID = id;
			this.license = LicenseManager.Validate(typeof(UltraWebGrid), this) as UltraLicense;
			this.mRendererConsumer = new RendererConsumerBase();
			Initialize();
			bInitialized = false;
		}

		#endregion //Constructor

		#region Initialization

		internal string GetGridName()
		{
			string gridName;

			gridName = this.ClientID;

			// The client-side name is ClientID with every underscore turned into 'x'. For example,
			// "ctl00_Grid1" becomes "ctl00xGrid1".
			gridName = gridName.Replace("_", "x");
			return gridName;
		}

		internal void Initialize()
		{
			// Runs once, from Control_Init. The id constructor runs it earlier too and lifts the
			// guard again.
			if (bInitialized)
				return;

			CreateLayoutObject();
			// Records the DataSourceID as it stands at initialization.
			this.BoundDataSourceID = this.DataSourceID;

			this.IdentifyDocumentType(this.Page);

			bInitialized = true;
		}

		/// <summary>
		/// One-time initialization of DisplayLayout.
		/// </summary>
		void CreateLayoutObject()
		{
			if (this.lo == null)
			{
				this.lo = new UltraGridLayout();
				this.lo.Grid = this;
				this.resolver = new StyleResolver(this.lo);
			}

			this.lo.Name = GetGridName();

			// Bands and rows created through Rows before the layout existed are kept in the temp
			// fields. They are adopted here so they are not lost.
			if (tempBands != null)
			{
				this.lo.setBands(tempBands);
			}
			if (tempRows != null)
			{
				this.lo.Rows = tempRows;
			}

			this.lo.Bands.Lo = this.lo;

			if ( this.lo.HasAddNewBox )
				this.lo.AddNewBox.lo = this.lo;

			if ( null != this.lo.GroupByBox )
				this.lo.GroupByBox.lo = this.lo;

			// The grid always keeps at least one band, because the root Rows collection is tied to
			// Bands[0] below.
			if (this.lo.Bands.Count == 0)
			{
				UltraGridBand ugb = new UltraGridBand();
				this.lo.Bands.Add(ugb);
				this.lo.Rows.Band = ugb;
			}

			// Every band and column is re-pointed at this layout and collection. This covers bands
			// that came from tempBands or from markup.
			foreach (UltraGridBand ugb in lo.Bands)
			{
				ugb.Layout = this.lo;
				ugb.Columns.setBand(ugb);
				foreach( UltraGridColumn column in ugb.Columns )
					column.setPrimaryCollection( ugb.Columns );
			}

			this.lo.Grid = this;

			// The root rows always belong to the first band.
			this.lo.Rows.Band = lo.Bands[0];
		}

		#endregion //Initialization

		#region Event Handling

		#region OnInit

		/// <summary>
		/// Override of base.OnInit.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);

			// A calc manager assigned before Init is registered here, once the control is in the
			// page.
			if ( null != this.calcManager )
				this.RegisterWithCalcManager( );
		}

		/// <summary>
		/// Event handler for this.Init event.
		/// </summary>
		/// <param name="sender">The event sender (this).</param>
		/// <param name="e">The event arguments.</param>
		private void Control_Init(Object sender, EventArgs e)
		{
			Initialize();

			for (int i=0, count = this.Bands.Count; i<count; i++)
			{
				this.Bands[i].Columns.OnInit();
			}
		}

		#endregion //OnInit

		#region Control_Load

		/// <summary>
		/// Event handler for this.Load event.
		/// </summary>
		/// <param name="sender">The event sender (this).</param>
		/// <param name="e">The event arguments.</param>
		private void Control_Load(Object sender, EventArgs e)
		{
			// LoadOnDemand.Xml needs a data source on every request. It can come from an
			// InitializeDataSource handler or a DataSourceID, or the request can be an XmlHttp
			// request. Otherwise this throws.
			if (DisplayLayout.LoadOnDemand == LoadOnDemand.Xml &&
                !this.InitializeDataSourceHandled( ) && 
				!IsBoundUsingDataSourceID && 
				!IsXmlHttpRequest)
			{
				throw new Exception(SR.GetString("LD_UltraGridLayout_LoadOnDemand_Xml_Settings"));
			}

			this.FindCalcManagerAndRegisterWithIt();

			// Rows are bound here only on the first request, or on a postback that did not load
			// post data. This keeps rows restored from post data from being replaced.
			if (!this.Page.IsPostBack ||
				!this.bLoadedPostData )
			{
				if (this.Rows.Count == 0)
				{
					// The grid counts as unbound when an InitializeDataSource handler handled the
					// request. A drop-down combo with neither a DataSource nor a DataSourceID also
					// counts as unbound.
					bool bUnbound = OnInitializeDataSource() || 
						(this.DropDownCombo && !this.IsBoundUsingDataSourceID && DataSource == null);
					// When bound by DataSourceID, the first request is not bound here. Postbacks
					// are.
					if (!bUnbound && (!IsBoundUsingDataSourceID || this.Page.IsPostBack))
					{
					   this.DataBind();
					}  
				}
			}
		}
		#endregion //Control_Load

		#endregion //Event Handling

		#region IGetClientSideEvents Members

		object Infragistics.WebUI.Design.IGetClientSideEvents.GetClientSideEvents()
		{
			if (null == this.lo) 
			{
				return null;
			}
			return this.DisplayLayout.ClientSideEvents;
		}

		string Infragistics.WebUI.Design.IGetClientSideEvents.GetClientSideControlName()
		{
			return this.ID;
		}

		#endregion

		#region Properties

		#region DisplayLayout

		/// <summary>
		/// Gets the DisplayLayout object.
		/// </summary>
		[NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_UltraWebGrid_P_DisplayLayout"),
		LocalizedCategory("LC_Appearance"),
		TypeConverter(typeof(ExpandableObjectConverter))//Attribute added so that sub-properties appear in PropertyGrid under grid
		]
		public UltraGridLayout DisplayLayout
		{
			get
			{
				if (this.lo == null) 
				{
					this.lo = new UltraGridLayout();
					this.lo.Grid = this;
					this.resolver = new StyleResolver(this.lo);
				}

				return this.lo;
			}
		}

		/// <summary>
		/// Name of the css class used for this control.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string CssClass
		{
			get
			{
				return DisplayLayout.FrameStyle.CssClass;
			}
			set
			{
				// Before the layout exists the CSS class is dropped rather than forcing the layout
				// to be created.
				if (lo != null)
				{
					DisplayLayout.FrameStyle.CssClass = value;
				}
			}
		}

		/// <summary>
		/// Used to render Enabled property to the client.  This isn't relevant to the UltraWebGrid, so the property is not visible.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Enabled
		{
			get
			{
				return true;
			}
			set
			{
			}

		}

		/// <summary>
		/// Used to render ToolTip property to the client.  This isn't relevant to the UltraWebGrid, so the property is not visible.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToolTip
		{
			get
			{
				return "";
			}
			set
			{
			}

		}

		/// <summary>
		/// Used to render AccessKey property to the client.  This isn't relevant to the UltraWebGrid, so the property is not visible.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override string AccessKey
		{
			get
			{
				return "";
			}
			set
			{
			}

		}

		#endregion //DisplayLayout

		#region Browser

		/// <summary>
		/// Determines whether javascript is rendered for the DHTML grid.
		/// </summary>
		[DefaultValue(typeof(BrowserLevel), "Auto"),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraWebGrid_P_Browser"),
		NotifyParentProperty(true)
		]
		public BrowserLevel Browser
		{
			get
			{
				object val = this.ViewState["Browser"];
				return (val != null) ? (BrowserLevel)val : BrowserLevel.Auto;
			}
			set
			{
				// Any browser level other than Xml cannot run the client-only features. Read-only
				// mode and Xml load-on-demand are reset, and client column moving is turned into
				// server column moving on the layout and on every band.
				if( value != BrowserLevel.Xml )
				{
					// Reading DisplayLayout creates the layout if needed, so this check always
					// passes.
					if (DisplayLayout != null)
					{
						if (DisplayLayout.ReadOnly != ReadOnly.NotSet)
						{
							DisplayLayout.ReadOnly = ReadOnly.NotSet;
						}
						if (DisplayLayout.LoadOnDemand == LoadOnDemand.Xml)
						{
							DisplayLayout.LoadOnDemand = LoadOnDemand.NotSet;
						}

						if (AllowColumnMoving.OnClient == DisplayLayout.AllowColumnMovingDefault)
						{
							DisplayLayout.AllowColumnMovingDefault = AllowColumnMoving.OnServer;
						}

						for (int i = 0; i < Bands.Count; i++)
						{
							if (Bands[i].AllowColumnMoving == AllowColumnMoving.OnClient)
							{
								Bands[i].AllowColumnMoving = AllowColumnMoving.OnServer;
							}
						}
					}
				}
                
				this.ViewState["Browser"] = value;
			}
		}

		#endregion //Browser

		#region DocumentType

		/// <summary>
		/// Gets the DocumentType of the page on which this ultrawebgrid is placed.
		/// </summary>
		protected internal RenderDtdType DocumentType
		{
			get
			{
				return this.documentType;
			}
		}

		#region IdentifyDocumentType

		/// <summary>
		/// Determines the document type from the DOCTYPE declaration of the page.
		/// </summary>
		/// <param name="p">The page that holds the grid.</param>
		protected void IdentifyDocumentType(Page p)
		{
			// The document type is worked out only while it is still Unknown. Once it has been
			// found, later calls keep it.
			if ( RenderDtdType.Unknown == this.documentType )
			{
				this.documentType = RenderDtdType.Unknown;
				LiteralControl docTypeControl = null;

				if ( null != p && null != p.Controls && p.Controls.Count > 0 )
				{
					// When a master page has more than one content place holder, the first literal control 
					// may be down a little farther than just Controls[ 0 ]
					Control docTypeContainer = p.Controls[ 0 ];

					// Nested master pages each put their own tree first, so the loop goes down
					// through Controls[0] until it reaches a non-master control. It stops with
					// null if a master page has no children.
					while ( docTypeContainer is MasterPage )
					{
						if ( docTypeContainer.Controls.Count == 0 )
							docTypeContainer = null;
						else
							docTypeContainer = docTypeContainer.Controls[ 0 ];
					}
					
					// Only a LiteralControl can hold the DOCTYPE text. Any other first control
					// leaves the type Unknown.
					docTypeControl = docTypeContainer as LiteralControl;
				}

				if ( null != docTypeControl )
				{
					#region DOCTYPE Processing ...

					// The text is upper-cased so the keyword matches do not depend on case.
					string doctype = docTypeControl.Text.ToUpper( );
					int i = doctype.IndexOf("<!DOCTYPE HTML");

					if ( i > -1 )
					{
						int j = doctype.IndexOf( ">", i );
						// Keeps only the text from "<!DOCTYPE HTML" up to the closing '>'.
						doctype = doctype.Substring( i, j - i );
						// check whether the doctype is html or xhtml
						int ix = doctype.IndexOf("-//W3C//DTD ");
						
						if ( ix > -1 )
						{
							// The search starts after the 12 characters of "-//W3C//DTD ".
							int ixX = doctype.IndexOf("XHTML 1.0", ix + 12);

							if ( ixX > -1 )
							{
								// The search starts after the 9 characters of "XHTML 1.0".
								if ( doctype.IndexOf("TRANSITIONAL" , ixX + 9) != -1 )
								{
									this.documentType = RenderDtdType.Xhtml10Transitional;
								}
								else if ( doctype.IndexOf("STRICT", ixX+9) != -1 )
								{
                                    // XHTML 1.0 Strict and XHTML 1.0 without a variant are both
                                    // treated as Other. Only Transitional gets its own value.
                                    this.documentType = RenderDtdType.Other;
								}
								else
								{
                                    this.documentType = RenderDtdType.Other;
								}

								return;
							}
							
							// XHTML Strict
							ixX = doctype.IndexOf("XHTML 1.1//EN");
							if (ixX > -1) 
							{
								this.documentType = RenderDtdType.Xhtml11Strict;
								return;
							}
							// HTML 4.0 declarations are split into Transitional, Frameset or
							// Strict. A "//" after the version with neither keyword counts as
							// Strict.
							int  ix40 = doctype.IndexOf("HTML 4.0", ix + 12);
							if ( ix40 > -1 )
							{
								if (doctype.IndexOf("TRANSITIONAL" , ix40 + 9) != -1)
								{
									this.documentType = RenderDtdType.Html40Transitional;
								}
								else if (doctype.IndexOf("FRAMESET", ix40 + 9) != -1)
								{
									this.documentType = RenderDtdType.Html40Frameset;
								}
								else if (doctype.IndexOf("//", ix40 + 9) != -1)
								{
									this.documentType = RenderDtdType.Html40Strict;
								}
								else
								{
									this.documentType = RenderDtdType.Other;
								}
							}
							else
								this.documentType = RenderDtdType.Other;
							
							return;
						}
						else
						{
							// A DOCTYPE HTML without a W3C public identifier is treated as Other.
							this.documentType = RenderDtdType.Other;
							return;
						}
					}

					// The first literal holds no "<!DOCTYPE HTML" text, so the page has no
					// declaration. This differs from Unknown, which means no literal was found at
					// all.
					this.documentType = RenderDtdType.DefaultMissing;

					#endregion // DOCTYPE Processing ...
				}
			}
		}

		#endregion //IdentifyDocumentType

		#endregion //DocumentType

		#region BackColor

		///<summary>
		///The color of the back of the Grid. Supports IntelliSense on its possible values. Default: On CSS
		///<p><seealso cref='UltraGridLayout.FrameStyle'/></p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_BackColor"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public override Color BackColor
		{
			get
			{
				return DisplayLayout.FrameStyle.BackColor;
			}
			set
			{
				DisplayLayout.FrameStyle.BackColor = value;
				if (IsDesign)
					this.RaiseComponentChanged();
			}
		}

		#endregion //BackColor

		#region BorderColor

		///<summary>
		///The color of the outer border of the UltraWebGrid as a whole. Supports IntelliSense on its possible values. Default: On CSS.
		///<p><strong>Hint:</strong> To set the borders of the data cells and other more specific types, see the UltraGridLayout.CellStyle and similar properties.</p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_BorderColor"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true)
		]
		public override Color BorderColor
		{
			get { return DisplayLayout.FrameStyle.BorderColor; }
			set
			{
				DisplayLayout.FrameStyle.BorderColor = value;
				if (IsDesign)
					this.RaiseComponentChanged();
			}
		}

		#endregion //BorderColor

		#region BorderStyle

		///<summary>
		///The border style for the grid. The default is <b>none</b>. Values include dashed, dotted, double, inset, outset, ridge, groove, double, dot-dash, dot-dot-dash, wide and thin
		///<p><strong>Hint:</strong> To set the borders of the data cells and other more specific types, see the UltraGridLayout.CellStyle and similar properties.</p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_BorderStyle"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true)
		]
		public override BorderStyle BorderStyle
		{
			get { return DisplayLayout.FrameStyle.BorderStyle; }
			set
			{
				DisplayLayout.FrameStyle.BorderStyle = value;
				RaiseComponentChanged();
			}
		}

		#endregion //BorderStyle

		#region BorderWidth

		///<summary>
		///The size of the outer border of the UltraWebGrid as a whole.
		///<p><strong>Hint:</strong> To set the borders of the data cells and other more specific types, see the UltraGridLayout.CellStyle and similar properties.</p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_BorderWidth"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true)
		]
		public override Unit BorderWidth
		{
			get
			{
				return DisplayLayout.FrameStyle.BorderWidth;
			}
			set
			{
				DisplayLayout.FrameStyle.BorderWidth = value;
				if (IsDesign)
					this.RaiseComponentChanged();
			}
		}

		#endregion //BorderWidth

		#region Font

		///<summary>
		///The font type, size, weight, name, italic, etc. to apply to the UltraWebGrid.
		///<p><strong>Hint:</strong> To set the font of the data cells and other more specific types, see the UltraGridLayout.CellStyle and similar properties.</p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_Font"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true)
		]
		public override System.Web.UI.WebControls.FontInfo Font
		{
			get
			{
				return DisplayLayout.FrameStyle.Font;
			}
		}

		#endregion //Font

		#region ForeColor

		///<summary>
		///The color of text in the grid. Supports IntelliSense on its possible values. Default: On CSS.
		///<p><strong>Hint:</strong> To set the foreground of the data cells and other more specific types, see the UltraGridLayout.CellStyle and similar properties.</p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_ForeColor"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true)
		]
		public override Color ForeColor
		{
			get 
			{ 
				return DisplayLayout.FrameStyle.ForeColor;
			}

			set 
			{
				DisplayLayout.FrameStyle.ForeColor = value;
				if (IsDesign)
					this.RaiseComponentChanged();
			}
		}

		#endregion //ForeColor

		#region CellPadding

		/// <summary>
		/// Default cell padding for cells in the grid.
		/// </summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_CellPadding"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true),
		DefaultValue(0)
		]
		public override int CellPadding
		{
			get 
			{
				return DisplayLayout.CellPaddingDefault;
			}
			set
			{
				DisplayLayout.CellPaddingDefault = value;
				RaiseComponentChanged();
			}
		}

		#endregion //CellPadding

		#region CellSpacing

		/// <summary>
		/// Default cell spacing for cells in the grid.
		/// </summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_CellSpacing"),
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true),
		DefaultValue(0)
		]
		public override int CellSpacing
		{
			get 
			{
				return this.DisplayLayout.CellSpacingDefault;
			}
			set
			{
				DisplayLayout.CellSpacingDefault = value;
				RaiseComponentChanged();
			}
		}

		#endregion //CellSpacing

		#region HorizontalAlign

		///<summary>
		///How the text in the UltraWebGrid is aligned horizontally.
		///<p><strong>Hint:</strong> To set the alignment of the data cells and other more specific types, see the UltraGridLayout.CellStyle and similar properties.</p>
		///</summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_HorizontalAlign"),
		NotifyParentProperty(true),
		DefaultValue(HorizontalAlign.NotSet),
		Browsable(false)
		]
		public override HorizontalAlign HorizontalAlign
		{
			get
			{
				return this.DisplayLayout.FrameStyle.HorizontalAlign;
			}
			set
			{
				DisplayLayout.FrameStyle.HorizontalAlign = value;
				RaiseComponentChanged();
			}
		}

		#endregion //HorizontalAlign

		#region GridLines
		/// <summary>
		/// How lines are drawn in the grid by default.
		/// <p><strong>Hint:</strong> To specify how lines are drawn in specific parts of the grid, use the UltraGridLayout.RowStyle and similar properties.</p>
		/// </summary>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		LocalizedDescription("LD_UltraWebGrid_P_UltraGridLines"),
		NotifyParentProperty(true),
		DefaultValue(UltraGridLines.Both),
		Browsable(false)
		]
		public new UltraGridLines GridLines
		{
			get { return DisplayLayout.GridLinesDefault; }
			set { DisplayLayout.GridLinesDefault = value; }
		}

		#endregion //GridLines

		#region Rows

		/// <summary>
		/// Access to the Rows collection.
		/// </summary>
		[LocalizedCategory("LC_Data"),
		LocalizedDescription("LD_UltraWebGrid_P_Rows")
		]
		public RowsCollection Rows
		{
			get
			{
				if (this.lo == null)
				{
					// Before the layout exists, rows are kept in tempRows. CreateLayoutObject
					// later adopts them, so the same collection is returned across calls.
					if (tempRows == null)
						tempRows = new RowsCollection();
					return this.tempRows;
				}
				return DisplayLayout.Rows;
			}
		}

		/// <summary>
		/// Used by the property browser to determine if the rows should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRows()
		{
			// Rows are serialized only once the layout exists and holds at least one row.
			return ((this.lo != null) && (DisplayLayout.Rows.Count > 0));
		}

		/// <summary>
		/// Resets the rows collection to it's original state (resets all rows to be unsorted).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetRows()
		{
			// Does nothing when there are no rows, so the designer is notified only when something
			// was cleared.
			if (!ShouldSerializeRows()) return;
			Rows.Clear(true);

			if (IsDesign)
			{
				Infragistics.WebUI.Shared.Style.UpdateDesigner(this, "Rows");
			}
		}

		#endregion //Rows

		#region ValidationProperty

		/// <summary>
		/// An ArrayList holding the changed cell pairs that failed validation 
		/// (that were invalid in respect to Validators that set up for the corresponding columns) 
		/// during the last time ValidationProperty was called.
		/// </summary>
		internal ArrayList invalidChangedCellPairs = new ArrayList( );
				
		/// <summary>
		/// Currently processed Validator number from the Page.Validators collection
		/// </summary>
		private int validatorNumber = -1;
		
		/// <summary>
		/// Property to work with required fields validators in DropdownCombo grids:
		/// unlike another kind of validators, required field validators need some value returned
		/// by the Validation property between multiple calls for Page.IsValid
		/// </summary>   
		[Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
		public object ValidationProperty
		{
			get
			{
				// While a validator runs Validate below, this property returns the cell value
				// being checked. This is how each changed cell reaches the validator.
				if(tempValidationProperty != null)
				{
					return tempValidationProperty;
				}

				if(Page.Validators.Count > 0)
				{
					// move on to the next validator, starting over after the last one
					validatorNumber++;
					if ( validatorNumber >= this.Page.Validators.Count )
					{
						validatorNumber = 0;
						invalidChangedCellPairs.Clear( );
					}

					// Search for the next validator that validates the validation property of this grid.
					for ( ; validatorNumber < this.Page.Validators.Count; validatorNumber++ )
					{
						if ( !( this.Page.Validators[ validatorNumber ] is BaseValidator ) )
							continue;

						BaseValidator validator = ( BaseValidator ) this.Page.Validators[ validatorNumber ];
						if ( validator.ControlToValidate != this.ID )
							continue;

						break;
					}

					if ( validatorNumber < this.Page.Validators.Count )
					{
						ChangedCellPair invalidChangedCellPair = null;
						BaseValidator processedValidator =  ( BaseValidator ) this.Page.Validators[ validatorNumber ];

						for ( int iBand = 0; iBand < Bands.Count; iBand++ )
						{
							for ( int iColumn = 0; iColumn < Bands[ iBand ].Columns.Count; iColumn++ )
							{
								UltraGridCell previousChangedCell = null;

								if ( Bands[ iBand ].Columns[ iColumn ].HasValidators )
								{
									for (int iValidator = 0; iValidator < Bands[ iBand ].Columns[ iColumn ].Validators.Count; iValidator++)	
									{
										// Column validators are matched to the page validator by
										// ID. Every changed posted cell of that column is then
										// checked in turn, and each call passes the previous cell
										// to move to the next one.
										if ( Bands[ iBand ].Columns[ iColumn ].Validators[ iValidator ].Value == processedValidator.ID )
										{
											ChangedCellPair cell;
											while ( ( cell = GetChangedPostBackValue( Bands[ iBand ].Columns[ iColumn ], previousChangedCell ) ) != null )
											{
												this.tempValidationProperty = cell.ChangedValue;
												processedValidator.Validate( );
												// Failing cells are collected so they can be
												// reported later. The value of the last failing cell
												// is returned so the validator sees an invalid
												// value.
												if ( !this.Page.Validators[ validatorNumber ].IsValid )
												{
													// the cell IS NOT valid so save it in the InvalidChangedCellPairs array
													invalidChangedCellPairs.Add( cell );

													invalidChangedCellPair = cell;
												}
												else if ( this.Page.Validators[ validatorNumber ] is RequiredFieldValidator )
												{
													// required field validators get their value only through ValidationProperty
													invalidChangedCellPair = cell;
												}
												previousChangedCell = cell.Cell;
											}
										}
									}
								}
							}
							
							// Clears the override before leaving, so later reads fall back to the
							// normal lookup. The check runs per band, and it returns as soon as a
							// band produced a cell to report.
							this.tempValidationProperty = null;
							if ( null != invalidChangedCellPair )
							{
								return invalidChangedCellPair.ChangedValue;
							}
						}
					}
				}
				
				//Return non-null value for required field validators so that they are not reported as invalid
				if (Page.Validators != null && Page.Validators.Count > 0 && validatorNumber < Page.Validators.Count && Page.Validators[validatorNumber] != null  && 
					Page.Validators[validatorNumber] is RequiredFieldValidator)
				{
					return true;
				}

				return null;
			}
		}

		#endregion // ValidationProperty	

		#region ClientResponse

		/// <summary>
		/// The ClientResponse object that gets populated in the async callback.
		/// </summary>
		private XmlHTTPResponse clientResponse = new XmlHTTPResponse();

		/// <summary>
		/// The ClientResponse object that gets populated in the async callback.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XmlHTTPResponse ClientResponse
		{
			get
			{
				return this.clientResponse;
			}
		}

		#endregion //ClientResponse

		#region Misc

		/// <summary>
		/// Gets the document used to filter preset serialization.
		/// </summary>
		XmlDocument Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization.FilterDocument
		{
			get
			{
                // The preset mask is loaded from the embedded resource once and then cached.
                if ( null != this.filterDoc )
                    return this.filterDoc; 

				Stream stream = null;
				XmlTextReader textReader = null;
				
				try
				{
					stream = typeof( UltraWebGrid ).Assembly.GetManifestResourceStream( "Infragistics.WebUI.UltraWebGrid.UltraWebGridPresetMask.xml" );
					// A missing resource gives null and is not cached, so the next read tries
					// again.
					if (stream == null)
						return null;

					textReader = new XmlTextReader(stream);
					// Turning off the resolver stops external DTDs and entities from being fetched
					// while the mask loads.
					textReader.XmlResolver = null;

                    XmlDocument document = new XmlDocument();
                    document.Load( textReader );
                    this.filterDoc = document;
				}
				catch (System.Exception)
				{
				}
				finally
				{
					// The reader and stream are closed whether or not the load succeeded.
					if (textReader != null) 
					{
						textReader.Close();
					}
					textReader = null;
					if (stream != null)
					{
						stream.Close();
					}
					stream = null;
				}

				return this.filterDoc;
			}
		}

		/// <summary>
		/// Used to save this grid's preset along with the grid's user specified name and description. Writes to the stream.
		/// </summary>
		/// <param name="filePath">Path to the file to create.</param>
		/// <param name="name">The user-specified display name for the preset.</param>
		/// <param name="desc">A user-specified description of the preset. Additional details as to the source of the file is recommended.</param>
		/// <param name="presetType">The amount of detail to render when persisting the xml file. This value also determines which tags have their data persisted. See PresetType for more information.</param>
		public void SavePreset(System.String filePath, System.String name, System.String desc, Infragistics.WebUI.UltraWebGrid.PresetType presetType)
		{
			Serializer.SavePreset(this, filePath, name, desc, presetType);
		}

		/// <summary>
		/// Used to save this grid's preset along with the grid's user specified name and description. Writes to the stream.
		/// </summary>
		/// <param name="xtw">The writer to which the current preset is written.</param>
		/// <param name="name">The user-specified display name for the preset.</param>
		/// <param name="desc">A user-specified description of the preset. Additional details as to the source of the file is recommended.</param>
		/// <param name="presetType">The amount of detail to render when persisting the xml file. This value also determines which tags have their data persisted. See PresetType for more information.</param>
		public void SavePreset(TextWriter xtw, System.String name, System.String desc, Infragistics.WebUI.UltraWebGrid.PresetType presetType)
		{
			Serializer.SavePreset(this, xtw, name, desc, presetType);
		}

		/// <summary>
		/// Used to save this grid's preset along with the grid's user specified name and description. Writes to the stream.
		/// </summary>
		/// <param name="stream">The stream to which the current preset is written.</param>
		/// <param name="name">The user-specified display name for the preset.</param>
		/// <param name="desc">A user-specified description of the preset. Additional details as to the source of the file is recommended.</param>
		/// <param name="presetType">The amount of detail to render when persisting the xml file. This value also determines which tags have their data persisted. See PresetType for more information.</param>
		public void SavePreset(Stream stream, System.String name, System.String desc, Infragistics.WebUI.UltraWebGrid.PresetType presetType)
		{
			Serializer.SavePreset(this, stream, name, desc, presetType);
		}


		/// <summary>
		/// Loads a UltraWebGrid Preset. Resets the grid when done.
		/// </summary>
		/// <param name="filePath">Path to the preset file.</param>
		/// <param name="reset">Whether to reset the grid before loading if PresetType is Complete, but we don't step through the xml if it's false.</param>
		public void LoadPreset(System.String filePath, bool reset)
		{
			Serializer.LoadPreset(this, filePath, reset);
		}

		/// <summary>
		/// Loads a UltraWebGrid Preset. Resets the grid when done.
		/// </summary>
		/// <param name="xtw">The stream.</param>
		/// <param name="reset">Whether to reset the grid before loading if PresetType is Complete, but we don't step through the xml if it's false.</param>
		public void LoadPreset(Stream xtw, bool reset)
		{
			Serializer.LoadPreset(this, xtw, reset);
		}
		
		/// <summary>
		/// Loads a UltraWebGrid Preset. Resets the grid when done.
		/// </summary>
		/// <param name="xtw">The reader.</param>
		/// <param name="reset">Whether to reset the grid before loading if PresetType is Complete, but we don't step through the xml if it's false.</param>
		public void LoadPreset(TextReader xtw, bool reset)
		{
			Serializer.LoadPreset(this, xtw, reset);
		}

		#endregion

		#endregion //Properties
	}

	#endregion
}
