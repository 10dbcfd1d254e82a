using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Text;
using System.Xml.XPath;
using System.Drawing.Design;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared.Resources;
using Infragistics.WebUI.Shared.Design;

using Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Defines the appearance and behavior for an UltraWebGrid column.
	/// </summary>
	public class UltraGridColumn : KeyedObjectBase, IFormulaProvider, IStateManager, IXPathDataNavigable, IXPathNavigable
	{
		private const DefaultableBoolean defaultGatherFilterData = DefaultableBoolean.Default;
		internal GridItemStyle				cellButtonStyle = null;
		private ArrayList					filterCollection = null;
		private ValueList					valueList = null;
		private GridItemStyle				cellStyle = null;
		private GridItemStyle				cellStyleMerged = null;
		private GridItemStyle				selectedCellStyle = null;
		private GridItemStyle				selectedCellStyleMerged = null;
		private ValidatorItemsCollection	validators = null;
		internal IProvidesEmbeddableEditor	editorControl = null;

		//.Net Compliance
		private ColumnHeader header = null;
		private ColumnFooter footer = null;
        internal PropertyDescriptor propertyDescriptor = null;

		private StateBag					backupCopy = null;
		private bool						_isTrackingViewState = false;
		private StateBag					_viewState = null;
		private object						formulaErrorValue = null;
		private UltraCalc.ColumnReference	calcReference = null;
		private int							groupByHierarchyVersion = 0;
		internal bool						isInitialized = false;
		private string						deferredFormula = null;
		private UltraCalc.FormulaHolder		formulaHolder = null;
		private GridItemStyle				formulaErrorStyle = null;
		private GridItemStyle				formulaErrorStyleMerged = null;
		private string						renderGroupID = null;
		private Hashtable					xpathAttributes = null;


		/// <summary>
		/// Initializes a new instance of the <see cref="UltraGridColumn"/> class.
		/// </summary>
		public UltraGridColumn() // This is the default constructor required by the .net framework for algorithms that construct objects through reflection
		{
		}

		//Custom constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UltraGridColumn"/> class with view state tracking indicated.
		/// </summary>
		/// <param name="bTrackViewState">The boolean identifying whether to track view state.</param>
		public UltraGridColumn(bool bTrackViewState)
		{
			if(bTrackViewState)
			{
				TrackViewState();
			}

            this.isInitialized = true;
		}
	
		//Custom constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UltraGridColumn"/> class with the specified key, header text, column type and default value.
		/// </summary>
		/// <param name="key">The unique key identifying the column.</param>
		/// <param name="columnHeaderText">The header text for the column.</param>
		/// <param name="colType">The column data type.</param>
		/// <param name="defaultValue">The default value for the column.</param>
		public UltraGridColumn(string key, string columnHeaderText, ColumnType colType, object defaultValue)
		{
			this.Key = key;
			this.HeaderText = columnHeaderText;
			this.Type = colType;
			this.DefaultValue = defaultValue;

            this.isInitialized = true;
		}

		#region Public


		// Key

		/// <summary>
		/// Specifies a unique key for this column that will be used to identify it 
		/// when you write code against the grid.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraGridColumn_P_Key")]
		[DefaultValue("")]
		public override String Key
		{
			get
			{
				object columnKey = ViewState["Key"];
				if(columnKey != null) return (string)columnKey;
				return "";
			}
			set	{ViewState["Key"] = value;}
		}

		private UltraGridLayout Layout
		{
			get
			{
				UltraGridBand band = this.Band;
				return band == null ? null : band.Layout;
			}
		}

		/// <summary>
		/// Specifies whether the column is bound to a data source.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraGridColumn_P_IsBound")]
		[DefaultValue(false)]
		public bool IsBound
		{
			get
			{
				object columnIsBound = ViewState["IsBound"];
				return (columnIsBound != null && (bool)columnIsBound);
			}
			set	{ViewState["IsBound"] = value;}
		}
		
		internal Type internalDataType {
			get {
				object colDataType = ViewState["DataType"];
				if (colDataType != null)
					return System.Type.GetType((string)colDataType);
				return System.Type.GetType("System.String");
			}
			set {
				string current = "System.String";
				if (null != ViewState["DataType"]) {
					current = (string)ViewState["DataType"];
					// Once a concrete type is stored, a later System.Object value does not
					// overwrite it. A type that equals the current value is not written again,
					// which keeps the view state entry clean.
					if (null != current && Object.Equals(value.ToString(), "System.Object")) return;
				}
				if (value.ToString() != current) ViewState["DataType"] = value.ToString();
			}
		}

		/// <summary>
		/// Indicates the data type, represented as Type.FullName, to associate with the column.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraGridColumn_M_DataType")]
		[NotifyParentProperty(true)]
		[DefaultValue("System.String")]
		[Editor(typeof(DataTypeEditor), typeof(UITypeEditor))]
		public string DataType
		{
			get
			{
				object colDataType = ViewState["DataType"];

				if(colDataType != null)
					return (string)colDataType;

				return "System.String";
			}
			set {ViewState["DataType"] = value;}
		}

		/// <summary>
		/// Used to store object values that are associated with the instance of the column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Object Tag
		{

			get	{return ViewState["Tag"];}
			set	{ViewState["Tag"] = value;}
		}

		/// <summary>
		/// Returns the band to which the column belongs.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridBand Band
		{
			get
			{
				if(this.PrimaryCollection != null)
				{
					ColumnsCollection cols = (ColumnsCollection)this.PrimaryCollection;
					return cols.Band;
				}
				return null;
			}
		}

		/// <summary>
		/// Specifies the word wrapping to use in a cell.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_CellMultiline")]
		[DefaultValue(typeof(CellMultiline),"NotSet")]
		public CellMultiline CellMultiline
		{
			get
			{
				Object wrap = ViewState["CellMultiline"];
				if(wrap != null) return (CellMultiline)wrap;
				return CellMultiline.NotSet;
			}
			set	{ViewState["CellMultiline"] = value;}
		}

		/// <summary>
		/// Specifies whether to allow grouping the rows associated with a column using the drag-and-drop GroupBy feature.
		/// </summary>
		[DefaultValue(typeof(AllowGroupBy),"Yes")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridColumn_P_AllowGroupBy")]
		[LocalizedCategory("LC_Behavior")]
		public AllowGroupBy AllowGroupBy
		{
			get
			{
				Object allowGroupBy = ViewState["AllowGroupBy"];
				if(allowGroupBy != null) return (AllowGroupBy)allowGroupBy;
				return AllowGroupBy.Yes;
			}
			set	{ViewState["AllowGroupBy"] = value;}
		}

		/// <summary>
		/// Specifies the default value to use when a new row is added to the Rows collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_DefaultValue")]
		[DefaultValue(null)]
		public Object DefaultValue
		{
			get	{return ViewState["DefaultValue"];}
			set	{ViewState["DefaultValue"] = value;}
		}

		/// <summary>
		/// Specifies whether to allow sizing of a column and alignment of its cell contents.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_AllowResize")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(AllowSizing),"NotSet")]
		public AllowSizing AllowResize
		{
			get
			{
				object allowResize = ViewState["AllowResize"];
				return allowResize == null ? AllowSizing.NotSet : (AllowSizing)allowResize;
			}
			set	{ViewState["AllowResize"] = value;}
		}
		/// <summary>
		/// Returns the value defined by the <see cref="AllowResize"/> property for the column, or if the <see cref="AllowResize"/> property
		/// is set to <see cref="AllowSizing.NotSet"/>, by the <see cref="UltraGridBand.AllowColSizing"/> property for the band
		/// or the <see cref="UltraGridLayout.AllowColSizingDefault"/> property for the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AllowSizing AllowResizeResolved
		{
			get
			{
				if(this.AllowResize!=AllowSizing.NotSet) return this.AllowResize;
				if(Band.AllowColSizing!=AllowSizing.NotSet)return Band.AllowColSizing;
				return Band.Layout.AllowColSizingDefault;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[LocalizedDescription("LD_UltraGridColumn_P_HeaderClickAction")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(HeaderClickAction),"NotSet")]
		public HeaderClickAction HeaderClickAction
		{
			get  {return this.Header.ClickAction;}
			set {this.Header.ClickAction = value;}
		}

		/// <summary>
		/// Returns the value defined by the <see cref="HeaderClickAction"/> property for the column, or if the <see cref="HeaderClickAction"/> property
		/// is set to <see cref="HeaderClickAction.NotSet"/>, by the <see cref="UltraGridBand.HeaderClickAction"/> property for the band
		/// or the <see cref="UltraGridLayout.HeaderClickActionDefault"/> property for the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public HeaderClickAction HeaderClickActionResolved
		{
			get {return this.Header.ClickActionResolved;}
		}

		/// <summary>
		/// Specifies whether to leave the content unchanged, or change it to lowercase or uppercase.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_Case")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(typeof(Case),"Unchanged")]
		public Case Case
		{
			get
			{
				Object colCase = ViewState["Case"];
				if(colCase != null) return (Case)colCase;
				return Case.Unchanged;
			}
			set {ViewState["Case"] = value;}
		}

		/// <summary>
		/// Describes the data type and editing behavior of a column, such as a check box or a spinner.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_Type")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(ColumnType),"NotSet")]
		public ColumnType Type
		{
			get
			{
				Object colType = ViewState["ColumnType"];
				if(colType != null) return (ColumnType)colType;
				return ColumnType.NotSet;
			}
			set {
				// A column whose value list has a WebCombo is always stored as Custom, whatever
				// value is assigned.
				if(this.HasValueList == true && this.ValueList.WebCombo != null && value != ColumnType.Custom)
				{
					ViewState["ColumnType"] = ColumnType.Custom;
				}
				else
				{
					ViewState["ColumnType"] = value;
				}
			}
		}

		/// <summary>
		/// Identifies the name of the database column or bound object field in string data source (DataSourceName) and sets the value of the Key property to the value
		/// of the BaseColumnName property, if the Key property has not been set.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_BaseColumnName")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedCategory("LC_Data")]
		public string BaseColumnName
		{
			get
			{
				object baseColName = ViewState["BaseColumnName"];
				if(baseColName != null) return (string)baseColName;
				return string.Empty;
			}
			set	{ViewState["BaseColumnName"] = value;}
		}

		/// <summary>
		/// Specifies the native length of the bound database column or bound object field(s) in the data source.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraGridColumn_P_FieldLen")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int FieldLen
		{
			get
			{
				Object fieldLength = ViewState["FieldLen"];
				if(fieldLength != null) return (int)fieldLength;
				return 0;
			}
			set	{ViewState["FieldLen"] = value;}
		}

		/// <summary>
		/// Specifies the value of the GridItemStyle object that defines the appearance of the footer of the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		[LocalizedCategory("LC_Headers and Footers")]
		[Browsable(false)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public GridItemStyle FooterStyle
		{
			get {return this.Footer.Style;}
			set {this.Footer.Style = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FooterStyleMerged
		{
			get {return this.Footer.StyleMerged;}
			set {this.Footer.StyleMerged = value;}
		}

		/// <summary>
		/// Indicates whether the footer style has been defined for the column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasFooterStyle
		{
			get {return this.Footer.HasStyle;}
		}

		/// <summary>
		/// Returns the value defined by the <see cref="FooterStyle"/> property for the column, or if the <see cref="FooterStyle"/> property
		/// has not been defined, by the <see cref="UltraGridBand.FooterStyle"/> property for the band
		/// or the <see cref="UltraGridLayout.FooterStyleDefault"/> property for the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridItemStyle FooterStyleResolved
		{
			get
			{
				if(this.HasFooterStyle) return this.FooterStyle;
				if(this.Band.HasFooterStyle) return this.Band.FooterStyle;

				return Band.Layout.FooterStyleDefault;
			}
		}

		/// <summary>
		/// Specifies the text to be displayed as the footer text of the column.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_FooterText")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[DefaultValue(null)]
		[LocalizedCategory("LC_Headers and Footers")]
		public string FooterText
		{
			get  {return this.Footer.Caption;}
			set {this.Footer.Caption = value;}
		}

		/// <summary>
		/// Specifies the summary to be displayed for the column in the footer.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_FooterTotal")]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(SummaryInfo.Text)]
		[LocalizedCategory("LC_Headers and Footers")]
		public SummaryInfo FooterTotal
		{
			get {return this.Footer.Total;}
			set {this.Footer.Total = value;}
		}
		

		/// <summary>
		/// Specifies when to display the drop-down and ellipsis buttons in a cell.
		/// </summary>
		[DefaultValue(CellButtonDisplay.OnMouseEnter)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_CellButtonDisplay")]
		public CellButtonDisplay CellButtonDisplay
		{
			get
			{
				Object cellBtnDisplay = ViewState["CellButtonDisplay"];
				if(cellBtnDisplay != null) return (CellButtonDisplay)cellBtnDisplay;
				return CellButtonDisplay.OnMouseEnter;
			}
			set	{ViewState["CellButtonDisplay"] = value;}
		}

		/// <summary>
		/// Specifies the value of the GridItemStyle object that defines the appearance of the drop-down and ellipsis buttons within a specific cell.
		/// This style is used as the prototype for defining the cell button style in each cell within the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraGridColumn_P_CellButtonStyle")]
		public GridItemStyle CellButtonStyle
		{
			get
			{
				if ( this.cellButtonStyle == null )
                {
                    this.cellButtonStyle = new GridItemStyle( this.IsTrackingViewState );
				}

				return this.cellButtonStyle;
			}
			set	{this.cellButtonStyle = value;}
		}
		

		/// <summary>
		/// Specifies the value of the GridItemStyle object that defines the appearance of the header of the column.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DefaultValue(null)]
		[LocalizedCategory("LC_Headers and Footers")]
		public GridItemStyle HeaderStyle
		{
			get {return this.Header.Style;}
			set {this.Header.Style = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle HeaderStyleMerged
		{
			get {return this.Header.StyleMerged;}
			set {this.Header.StyleMerged = value;}
		}

		/// <summary>
		/// Specifies the value of the GridItemStyle object that defines the appearance of the header of the column when it is selected.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Appearance")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DefaultValue(null)]
		public GridItemStyle SelectedHeaderStyle
		{
			get {return this.Header.SelectedStyle;}
			set {this.Header.SelectedStyle = value;}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedHeaderStyleMerged
		{
			get {return this.Header.SelectedStyleMerged;}
			set {this.Header.SelectedStyleMerged = value;}
		}

		/// <summary>
		/// Specifies the text to be displayed as the header text of the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		[LocalizedCategory("LC_Headers and Footers")]
		[LocalizedDescription("LD_UltraGridColumn_P_HeaderText")]
		public string HeaderText
		{
			get {return this.Header.Caption;}
			set {this.Header.Caption = value;}
		}

		/// <summary>
		/// Specifies whether to prevent users from seeing data in a column.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_Hidden")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		public bool Hidden
		{
			get
			{
				Object colHidden = ViewState["Hidden"];
				return (colHidden != null && (bool)colHidden);
			}
			set
			{
				// The setter returns early when nothing changes. Clearing a flag that was never
				// set, or setting it again, does not touch the header and footer layouts, so the
				// header is not inserted twice.
				if(!value && this.ViewState["Hidden"] == null || this.ViewState["Hidden"] != null && value == true)return;

				if(!value) 
				{
					// Clearing stores null rather than false, so the Hidden entry leaves view
					// state and the "not set" check above still works the next time.
					ViewState["Hidden"] = null;
					
				}
				else 
				{
					ViewState["Hidden"] = value;
				}

				// A hidden column is removed from group by
				if(value == true && IsGroupByColumn == true) IsGroupByColumn = false;
			
				if(this.Band != null)
				{
					if(this.Band.HasHeaderLayout || Band.HasFooterLayout)
					{
						if(value)
						{
							this.Band.HeaderLayout.Remove(this.Header);
							this.Band.FooterLayout.Remove(this.Footer);
						}
						else
						{
							// The header goes back in front of the first layout entry whose column
							// comes after this one. When no such entry exists, the index ends at
							// Count and the header is appended.
							int insertIndex = 0;

							for(insertIndex = 0;insertIndex<this.Band.HeaderLayout.Count;insertIndex++)
							{
								if(this.Band.HeaderLayout[insertIndex].Column != null && this.Band.HeaderLayout[insertIndex].Column.Index > this.Index) break;
							}
							Band.HeaderLayout.Insert(insertIndex, this.Header);
							insertIndex = 0;
							for(insertIndex = 0;insertIndex<this.Band.FooterLayout.Count;insertIndex++)
							{
								if(this.Band.FooterLayout[insertIndex].Column != null && this.Band.FooterLayout[insertIndex].Column.Index > this.Index) break;
							}
							Band.FooterLayout.Insert(insertIndex, this.Footer);
						}
					}
				}
			}
		}

		/// <summary>
		/// Specifies whether to forbid a column from being sent to the client at all. 
		/// This avoids the overhead of sending invisible data to the client when such data is not needed.
		/// With the CrossBrowserDHTML renderer, you can still use script optimization to specify whether to avoid sending a column’s script to the client so as to avoid the overhead of sending invisible data.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedDescription("LD_UltraGridColumn_P_ServerOnly")]
		public bool ServerOnly
		{
			get
			{
				Object serverOnly = ViewState["ServerOnly"];
				return (serverOnly != null && (bool)serverOnly);
			}
			set
			{
				// This uses the same early-return rule as Hidden, so the header and footer layouts
				// are only changed on a real transition.
				if(!value && this.ViewState["ServerOnly"] == null || this.ViewState["ServerOnly"] != null && value == true)return;

				if(!value) 
				{
					ViewState["ServerOnly"] = null;
					
				}
				else 
				{
					ViewState["ServerOnly"] = value;
				}

				if(this.Band != null)
				{
					if(this.Band.HasHeaderLayout || Band.HasFooterLayout)
					{
						if(value)
						{
							this.Band.HeaderLayout.Remove(this.Header);
							this.Band.FooterLayout.Remove(this.Footer);
						}
						else
						{
							int insertIndex = 0;

							for(insertIndex = 0;insertIndex<this.Band.HeaderLayout.Count;insertIndex++)
							{
								if(this.Band.HeaderLayout[insertIndex].Column != null && this.Band.HeaderLayout[insertIndex].Column.Index > this.Index) break;
							}
							Band.HeaderLayout.Insert(insertIndex, this.Header);
							insertIndex = 0;
							for(insertIndex = 0;insertIndex<this.Band.FooterLayout.Count;insertIndex++)
							{
								if(this.Band.FooterLayout[insertIndex].Column != null && this.Band.FooterLayout[insertIndex].Column.Index > this.Index) break;
							}
							Band.FooterLayout.Insert(insertIndex, this.Footer);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the 0-based index of the column in the collection that the column belongs to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Index
		{
			get
			{
				if(this.PrimaryCollection == null) return -1;

				ColumnsCollection cols = (ColumnsCollection)this.PrimaryCollection;
				return cols.IndexOf(this);
			}
		}

		/// <summary>
		/// Specifies whether the user can filter rows by choosing criteria from the filter drop-down in the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_AllowRowFiltering")]
		public bool AllowRowFiltering
		{
			get
			{
				object colAllowFilter = ViewState["AllowRowFiltering"];
				return (colAllowFilter == null || (bool)colAllowFilter);
			}
			set {ViewState["AllowRowFiltering"] = value;}
		}

		/// <summary>
		/// Returns the value defined by the <see cref="AllowRowFiltering"/> property for the column, or if the <see cref="AllowRowFiltering"/> property
		/// has not been set to false, by the <see cref="UltraGridBand.AllowRowFilteringResolved"/> property for the band.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal RowFiltering AllowRowFilteringResolved
		{
			get 
			{
				if(!this.AllowRowFiltering)
					return RowFiltering.No;
				else
				{
					UltraGridBand band = this.Band;

					if(band != null) return band.AllowRowFilteringResolved;
				}

				return RowFiltering.NotSet;
			}
		}

        // Exposed ArrayList as the collection ui editors return an ArrayList.
        // FilterCollection is public because the individual columns can also
        // have filters assigned. These filters are displayed in the drop-down in
        // addition to the filters defined in the band/grid.
        //
        /// <summary>
        /// Gets/sets a collection of predefined filter options to be displayed at the bottom of the filter drop-down.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_UltraGridColumn_P_FilterCollection")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ArrayList FilterCollection
        {
            get 
            {
                if (this.filterCollection == null)
                    this.filterCollection = new ArrayList();

                return this.filterCollection; 
            }
            set 
            {
                this.filterCollection = value; 
            }
        }

		/// <summary>
		/// Returns true if a FilterCollection has been defined for the column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFilterCollection
		{
			get {return (null != this.filterCollection); }
		}

        /// <summary>
        /// Specifies whether the band should save the filter strings in its FilterStrings collection ( which is populated using 
		/// <see cref="UltraGridBand.SaveFilterStrings"/> method of the UltraWebGrid. This collection holds the filter conditions distributed by columns
		/// that correspond to the filter drop down's bottom portion or empty and nonempty filter items selected by the user. Normally, the band will save the filter strings in its FilterStrings collection when it is
		/// tracking view state ( <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridBand.CreateBandFromXml"/> sets TrackViewState to false ). Set GatherFilterData to true to force saving the filters in the FilterStrings collection.
		/// UltraWebGrid's <see cref="UltraGridBand.SaveFilterStrings"/> method populates the FilterStrings collection
		/// only if TrackViewState is false but GatherFilterData for all the columns is set to false. Which means if you want
        /// to call <see cref="UltraGridBand.SaveFilterStrings"/> even when TrackViewState is true, set GatherFilterData to true.
		/// Try not to populate the FilterStrings collection with filter conditions for all the columns as that would be slow.
		/// </summary>
		/// <remarks><p class="body">By default, the band will save filter strings only if the grid's <see cref="UltraGridBand.GatherFilterData"/> property is set to false.
		/// If the grid is tracking viewstate, then the filter strings state would be in the viewstate anyways, so there is no point in storing them in 
		/// the FilterStrings collection and repopulating that collection on each post back. However, you can set the <see cref="UltraGridColumn.GatherFilterData"/>
		/// property on one or more columns to true to save the filter strings in the FilterStrings collection even if the grid is tracking viewstate.
		/// This is typically necessary if you are saving viewstate in the session for example and are using the FilterStrings collection to restore
		/// the filter conditions when restoring from session.
		/// </p></remarks>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_GatherFilterData")]
		[DefaultValue(UltraGridColumn.defaultGatherFilterData)]
		public DefaultableBoolean GatherFilterData
		{
			get
			{
				Object colGatherFilterData = ViewState["GatherFilterData"];
				if(colGatherFilterData != null) return (DefaultableBoolean)colGatherFilterData;
				return defaultGatherFilterData;
			}
			set 
			{
				if ( DefaultableBoolean.Default == value )
					ViewState["GatherFilterData"] = null;
				else
					ViewState["GatherFilterData"] = value;
			}
		}

		/// <summary>
		/// Used internally to compute GatherFilterData by taking into account the grid's GatherFilterData property
		/// in addition to the column object's GatherFilterData properties.
		/// </summary>
		internal DefaultableBoolean GatherFilterDataResolved
		{
			get
			{
				// If the column has GatherFilterData property set to something, use that. 
				// Otherwise use the band's GatherFilterDataResolved setting which takes into
				// account the grid's view state tracking setting as well.
				//
				DefaultableBoolean gatherFilterData = this.GatherFilterData;
				if ( DefaultableBoolean.Default == gatherFilterData )
					gatherFilterData = this.Band.GatherFilterDataResolved;

				return gatherFilterData;
			}
		}

		internal void setPrimaryCollection(ColumnsCollection cols)
		{
			this.PrimaryCollection = cols;
            
            // This performs initializations that have to be done when a column is added to the collection
            //
            if (cols.IsInitialized)
                this.OnInit();
		}
		
		internal bool IsGroupByColumnInternal
		{
			set	{this.ViewState["IsGroupByColumn"] = value;}
		}
		/// <summary>
		/// Determines whether to show column headers in GroupBy mode.
		/// </summary>
		[NotifyParentProperty(true)]
		[Browsable(false)]
		[LocalizedDescription("LD_UltraGridColumn_P_IsGroupByColumn")]
		[DefaultValue(false)]
		public bool IsGroupByColumn
		{
			get
			{
				Object colIsGroupByCol = ViewState["IsGroupByColumn"];
				return (colIsGroupByCol != null && (bool)colIsGroupByCol);
			}
			set
			{
				//set if value is different
				object original = ViewState["IsGroupByColumn"];
				// The setter does nothing when the value is already stored. Grouping needs a band,
				// a layout and the OutlookGroupBy view type; otherwise the call returns without
				// storing anything.
				if(original != null && (bool)original == value)return;	
				
				// requires a valid band and layout
				if(this.Band == null || this.Band.Layout == null)return;

				// set if layout is OutlookGroupBy style only
				if(this.Band.Layout.ViewType != ViewType.OutlookGroupBy)return;

				if(value) 
				{
					// don't group unless grouping is allowed
					if(this.AllowGroupBy != Infragistics.WebUI.UltraWebGrid.AllowGroupBy.Yes)return;

					// The column is removed from the sorted columns first so it is not listed
					// twice. It is then inserted after the group-by columns that lead the list,
					// which keeps all group-by columns at the front of SortedColumns.
					if ( this.Band.SortedColumns.Contains( this ) )
						this.Band.SortedColumns.Remove( this );

					int newSortedColIndex = 0;
					for ( int i = 0, count = this.Band.SortedColumns.Count; i < count; i++ )
					{
						if ( ! this.Band.SortedColumns[i].IsGroupByColumn )
							break;
						newSortedColIndex++;
					}

					this.Band.SortedColumns.Insert( newSortedColIndex, this );
					
					// The primary collection is set again so the column is initialized against the
					// band's columns.
					this.setPrimaryCollection(this.Band.Columns);

					// set the sort indicator and header click action
					if(this.SortIndicator == SortIndicator.None || this.SortIndicator == SortIndicator.Disabled)
						this.SortIndicator = SortIndicator.Ascending;

					this.HeaderClickAction = HeaderClickAction.SortMulti;
				}
				else 
				{
					if(this.Band.SortedColumns.Contains(this))
					{
						this.Band.Layout.UnRegisterGroupByColumn(this);
						this.Band.SortedColumns.Remove(this);
						// Reset the sort indicator.
						//
						this.SortIndicator = SortIndicator.None;
						this.HeaderClickAction = HeaderClickAction.NotSet;
					}
				}
				// The flag is only stored after the sort list has been changed. An early return
				// above leaves IsGroupByColumn unchanged.
				ViewState["IsGroupByColumn"] = value;

				// The grid is told to regroup its rows on the next pass.
				this.Band.Layout.Grid.NeedPerformGroupRows = true;
			}
		}

		/// <summary>
		/// Indicates the format to apply to cell content within the column.
		/// </summary>
		[Editor(typeof(MaskEditor), typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue(null)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_Format")]
		public string Format
		{
			get
			{
				Object colFormat = ViewState["Format"];
				if(colFormat != null) return (string)colFormat;
				return null;
			}
			set	{ViewState["Format"] = value;}
		}

		/// <summary>
		/// Specifies whether the cells of the column are currently selected.
		/// </summary>
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_Selected")]
		[DefaultValue(false)]
		public bool Selected
		{
			get	{return Band == null || Band.Layout == null ? false : Band.Layout.SelectedColumns.Contains(this);}
			set
			{
				if(Band != null && Band.Layout != null)
				{
				if(value) 
				{
					SelectType st = Band.SelectTypeCol;
					if(st == SelectType.NotSet) st = Band.Layout.SelectTypeColDefault;
					if(st != SelectType.None && st != SelectType.NotSet)
					{
						if(st == SelectType.Single) Band.Layout.SelectedColumns.Clear();
						Band.Layout.SelectedColumns.Add(this);
					}
				}
				else 
				{
					if(Band.Layout.SelectedColumns.Contains(this))Band.Layout.SelectedColumns.Remove(this);
				}
				}
			}
		}

		/// <summary>
		/// Specifies the direction (ascending or descending) in which to sort the order of the rows according to the data in the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(SortIndicator),"None")]
		[LocalizedDescription("LD_UltraGridColumn_P_SortIndicator")]
		public SortIndicator SortIndicator
		{
			get
			{
				Object colSortIndicator = ViewState["SortIndicator"];
				return colSortIndicator == null ? SortIndicator.None : (SortIndicator)colSortIndicator;
			}
			set	{ViewState["SortIndicator"] = value;}
		}

		// Returns the appropriate Html text to add the Sort Indicator if a
		// sort indicator exists.
		//
		internal string SortIndicatorHTMLCode 
		{
			get
			{
				switch(this.SortIndicator)
				{
					case SortIndicator.Ascending:
						return GridRendererBase.concat(new StringBuilder(), new string[] {"<img src='", this.Band.Layout.ImageUrls.SortAscendingResolved, "' border='0px'",this.Band.Layout.Section508Compliant ? " alt=''" : "", " width='12px' height='12px' imgType='sort'>"});
					case SortIndicator.Descending:
						return GridRendererBase.concat(new StringBuilder(), new string[] {"<img src='", this.Band.Layout.ImageUrls.SortDescendingResolved, "' border='0px'",  this.Band.Layout.Section508Compliant ? " alt=''" : "" ," width='12px' height='12px' imgType='sort'>"});
				}

				return "";
			}
		}

		internal string FilterImageHTMLCode( RowsCollection rows )
		{
		switch (this.AllowRowFilteringResolved)
        {
            case RowFiltering.OnClient:
            case RowFiltering.OnServer:
                bool hasFilter = false;
                UltraGridBand band = this.Band;

				ColumnFiltersCollection colFilters = null;

                // The filters are taken from the band when it filters all rows in the band, and
                // otherwise from the given rows. With no rows, only band 0 with a stationary
                // header uses the grid's top-level rows.
                if( band.RowFilterModeResolved == RowFilterMode.AllRowsInBand )
					colFilters = band.ColumnFilters;
				else if ( null != rows )
					colFilters = rows.ColumnFilters;
                else
					if ( 0 == band.Index && band.HasStationaryHeader )
						colFilters = band.Grid.Rows.ColumnFilters;
                                
				if ( null != colFilters )
				{
					for( int i = 0; i < colFilters.Count; i++ )
					{
						ColumnFilter filter = colFilters[i];
						if ( filter.Column == this && 
							 filter.HasFilterConditions && 
							 filter.FilterConditions.Count > 0 )
						{
							hasFilter = true;
						}
					}
				}

				return GridRendererBase.concat(new StringBuilder(), new string[] {"&nbsp;<img src='", (hasFilter ? band.Layout.ImageUrls.FilterAppliedImageResolved : band.Layout.ImageUrls.FilterImageResolved), "' style=\"vertical-align:middle;border:0px;\" ", this.Band.Layout.Section508Compliant ? " alt=\"\"" : "", " imgType=\"filter\" onmousedown='javascript:ig_cancelEvent(event);' onmouseup='javascript:igtbl_showFilterOptions(\"", this.Id, "\",event);' >"});

            case RowFiltering.No:
                return "";
        }

        return "";

		}
       
		/// <summary>
		/// Gets the <see cref="ValueList"/> object for displaying an in-cell drop-down list of choices.
		/// The object can be used to define a list of values that are valid for the cell.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_UltraGridColumn_P_ValueList")]
		public ValueList ValueList
		{
			get 
			{
				if (valueList == null)
				{
					this.valueList = new ValueList(this.IsTrackingViewState);
					this.valueList.Column = this;
				}
				return valueList;
			}
			set	
			{
				this.valueList = value;
				if (this.IsTrackingViewState)
				{
					if (!((IStateManager)(this.valueList)).IsTrackingViewState)
						((IStateManager)(this.valueList)).TrackViewState();
				}
				this.valueList.Column = this;
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="ValueList"/> property has been initialized.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasValueList
		{
			get {return (this.valueList != null);}
		}


		/// <summary>
		/// Determines what text should be displayed in an empty cell.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraGridColumn_P_NullText")]
		public string NullText
		{
			get
			{
				Object nullText = ViewState["NullText"];
				return nullText == null ? "" : (string)nullText;
			}
			set{ViewState["NullText"] = value;}
		}

		/// <summary>
		/// Returns the value defined by the <see cref="NullText"/> property for the column, 
		/// or if the <see cref="NullText"/> property has not been set, by the <see cref="UltraGridBand.NullText"/> property
		/// or the <see cref="UltraGridLayout.NullTextDefault"/> property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string NullTextResolved
		{
			get
			{
				string nullText = Band.Layout.NullTextDefault;

				if(this.NullText != null && this.NullText.Length > 0)nullText = this.NullText;
				else if(Band.NullText != null && Band.NullText.Length > 0) nullText = Band.NullText;
				
				return nullText;
			}
		}

		/// <summary>
		/// Specifies the width of the column.
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraGridColumn_P_Width")]
		[NotifyParentProperty(true)]
		public Unit Width
		{
			get
			{
				Object width = ViewState["Width"];
				return width == null ? Unit.Empty : (Unit)width;
			}
			set	{ViewState["Width"] = value;}
		}

		/// <summary>
		/// Returns the value defined by the <see cref="Width"/> property for the column,
		/// or if the <see cref="Width"/> property has not been set, by the <see cref="UltraGridBand.DefaultColWidth"/> property
		/// or the <see cref="UltraGridLayout.ColWidthDefault"/> property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Unit WidthResolved
		{
			get
			{
				Unit ret = Band.Layout.ColWidthDefault;
				if(this.Width != Unit.Empty)ret = this.Width;
				else if(Band.DefaultColWidth != Unit.Empty) ret = Band.DefaultColWidth;

				return ret;
			}
		}

		internal Unit GetWidthResolved() 
		{
			Unit ret = WidthResolved;

			if(Band.Grid.DocumentType==RenderDtdType.Xhtml10Transitional||Band.Grid.IsDesign)
			{
				ret = GridItemStyle.CalcWidthPlus(this.Header.StyleMerged, ret);
			}
			return ret;
		}

		internal Unit GetHeaderHeightResolved(bool dtd) 
		{
			GridItemStyle headerStyle = Band.HeaderStyleMerged;
			Unit ret = headerStyle.Height;
			if ( ret.IsEmpty == true )
				ret = Band.RowHeightResolved;

			if(dtd)
			{
				if(Band.Grid.DocumentType==RenderDtdType.Xhtml10Transitional||Band.Grid.IsDesign)
				{
					ret = GridItemStyle.CalcHeightPlus(headerStyle, ret);
				}
			}
			return ret;
		}

		/// <summary>
		/// Specifies the value of the GridItemStyle object that defines the style of the column cells.
		/// </summary>
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraGridColumn_P_CellStyle")]
		public GridItemStyle CellStyle
		{
			get
			{
				if ( null == this.cellStyle )
					this.cellStyle = new GridItemStyle( this.IsTrackingViewState );

				// Reading CellStyle also turns off the band's OptSelectRow, even if nothing is
				// changed on the style.
				if(this.Band!=null) Band.OptSelectRow = false;

				return this.cellStyle;
			}
			set	{this.cellStyle = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle CellStyleMerged
		{
			get
			{
				// The merged style is computed once and cached. It is not rebuilt when CellStyle
				// or the band style changes later, unless it is set back to null.
				if (this.cellStyleMerged == null)
				{
					cellStyleMerged = new GridItemStyle();
					if (HasCellStyle)
						cellStyleMerged.CopyFrom(this.CellStyle);
					if (this.Band.Layout.MergeStyles)
						cellStyleMerged.MergeWith(this.Band.RowStyleMerged);
				}
				return this.cellStyleMerged;
			}
			set	{this.cellStyleMerged = value;}
		}

		/// <summary>
		/// Specifies the value of the GridItemStyle object that defines the style of the column cells when selected.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraGridColumn_P_SelectedCellStyle")]
		public GridItemStyle SelectedCellStyle
		{
			get
			{
				if(this.selectedCellStyle == null)
                    this.selectedCellStyle = new GridItemStyle( this.IsTrackingViewState );

				return this.selectedCellStyle;
			}
			set	{this.selectedCellStyle = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle SelectedCellStyleMerged
		{
			get
			{
				if (this.selectedCellStyleMerged == null)
				{
					selectedCellStyleMerged = new GridItemStyle();
					if (HasSelectedCellStyle)
						selectedCellStyleMerged.CopyFrom(this.SelectedCellStyle);
					if (this.Band.Layout.MergeStyles)
						selectedCellStyleMerged.MergeWith(this.Band.SelectedRowStyleMerged);
				}
				return this.selectedCellStyleMerged;
			}
			set	{this.selectedCellStyleMerged = value;}
		}

		
		/// <summary>
		/// Specifies whether to allow updating data in a column or sorting the rows by the contents of the column.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_AllowUpdate")]
		[DefaultValue(typeof(AllowUpdate),"NotSet")]
		public AllowUpdate AllowUpdate
		{
			get
			{
				Object allowUpdate = ViewState["AllowUpdate"];
				if(allowUpdate != null) return (AllowUpdate)allowUpdate;
				return AllowUpdate.NotSet;
			}
			set
			{
				// Yes is accepted only if the layout's ReadOnly property is not set
				if (Band != null && Band.Layout != null)
				{
					// When the layout's ReadOnly is set, assigning Yes is silently ignored and the
					// old value stays. Any other value is stored.
					if (!(Band.Layout.ReadOnly != ReadOnly.NotSet && value == AllowUpdate.Yes))
					{
						ViewState["AllowUpdate"] = value;
					}
				}
				else
					ViewState["AllowUpdate"] = value;
			}
		}

		/// <summary>
		/// Returns the value defined by the <see cref="AllowUpdate"/> property for the column, or if the <see cref="AllowUpdate"/> property
		/// has not been set, by the <see cref="UltraGridBand.AllowUpdate"/> property for the band
		/// or the <see cref="UltraGridLayout.AllowUpdateDefault"/> property for the grid.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AllowUpdate AllowUpdateResolved
		{
			get
			{
				if(this.AllowUpdate != AllowUpdate.NotSet) return this.AllowUpdate;
				return Band.AllowUpdateResolved;
			}
		}
		

		/// <summary>
		/// Indicates whether the cell style has been defined.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasCellStyle
		{
			get {return this.cellStyle != null;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasSelectedCellStyle
		{
			get {return this.selectedCellStyle != null;}
		}

		/// <summary>
		/// Indicates whether the header style has been defined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasHeaderStyle
		{
			get {return this.Header.HasStyle;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasSelectedHeaderStyle
		{
			get {return this.Header.HasSelectedStyle;}
		}
		
		/// <summary>
		/// Indicates whether the drop-down button style has been defined.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasCellButtonStyle
		{
			get {return (null != this.cellButtonStyle); }
		}

		#region Id
		internal string Id
		{
			get {return GridRendererBase.concat(new StringBuilder(), new string[] {this.Band.Layout.Name,(this.IsGroupByColumn ? "_cg_" : "_c_"),this.Band.Index.ToString(), "_", this.Index.ToString()});}
		}

		#endregion //Id

		/// <summary>
		/// Specifies whether identical values in the column should be merged vertically.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_MergeCells")]
		[DefaultValue(false)]
		public bool MergeCells
		{
			get
			{
				// A header whose fixed state resolves to False always turns merging off, whatever
				// MergeCells is set to.
				if(this.Header != null && this.Header.IsFixedResolved == DefaultableBoolean.False) return false;
				
				Object colMergeCells = ViewState["MergeCells"];
				return (colMergeCells != null && (bool)colMergeCells);
			}
			set	{ViewState["MergeCells"] = value;}
		}


		/// <summary>
		/// Returns the collection of the validators for the column. 
		/// The validators for the column are used to validate data entered by the user when he or she tries to change or cancel changes to the row. 
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(ValidatorsEditor), typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_Validators")]
		[DefaultValue("")]
		public ValidatorItemsCollection Validators
		{
			get 
			{
				if(this.validators == null) 
				{
					this.validators = new ValidatorItemsCollection(this.IsTrackingViewState);
					validators.column = this;
				}
				return this.validators;
			}
		}
		
		/// <summary>
		/// Indicates whether a Validators collection has been created for the column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasValidators
		{
			get {return (this.validators != null);}
		}

		/// <summary>
		/// Specifies whether Empty cells are allowed.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedDescription("LD_UltraGridColumn_P_AllowNull")]
		public bool AllowNull
		{
			get
			{
				Object colAllowNull = ViewState["AllowNull"];
				return (colAllowNull == null || (bool)colAllowNull);
			}
			set	{ViewState["AllowNull"] = value;}
		}

		/// <summary>
		/// Specifies whether to convert the cell content to browser-friendly text by 
		/// using HTML-encoding and other methodologies.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_HTMLEncodeContent")]
		public bool HTMLEncodeContent
		{
			get
			{
				Object colHTMLEncodeContent = ViewState["HTMLEncodeContent"];
				return (colHTMLEncodeContent != null && (bool)colHTMLEncodeContent);
			}
			set	{ViewState["HTMLEncodeContent"] = value;}
		}

		/// <summary>
		/// Specifies the unique ID of the control, if any, that is to be used by the columnin edit mode.
		/// </summary>
		[Editor(typeof(ColumnControlIDEditor), typeof(UITypeEditor))]
		[DefaultValue(null)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridColumn_P_EditorControlID")]
		[NotifyParentProperty(true)]
		public string EditorControlID
		{
			get 
			{
				Object eID = ViewState["EditorControlID"];
				string id = (eID == null ? null : (string)eID);

				// The getter resolves the editor control the first time it is read. The control
				// must implement IProvidesEmbeddableEditor and be able to edit the column's data
				// type.
				if( null == editorControl && id != null && id.Length > 0 )
				{
					if ( null != this.Band )
					{
						// The control may be inside a data region or an embedded user control,
						// so look for it near the grid rather than only in the page.
						Control c = RenderDHTMLGrid.FindControlNearGrid( this.Band.Layout.Grid, id );
						if( c is IProvidesEmbeddableEditor && ((IProvidesEmbeddableEditor)c).CanEditType( System.Type.GetType( this.DataType ) ) )
						{
							editorControl = (IProvidesEmbeddableEditor)c;
						}
					}
				}

				return id;
			}
			set 
			{ 
				ViewState["EditorControlID"] = value;

				if( null != value && value.Length > 0 && null != this.Band )
				{
					// The control may be inside a data region or an embedded user control,
					// so look for it near the grid rather than only in the page.
					Control c = RenderDHTMLGrid.FindControlNearGrid(this.Band.Layout.Grid,value);

					// If the editor control id wasn't found in the same data region, then find anywhere in the page.
					//
					if ( null == c )
					{
						// This falls back to a page-wide search. The ID is only kept when the
						// control found that way can also be reached near the grid by its own ID;
						// the stored ID is then replaced with that ID.
						c = this.Band.Layout.Grid.Page.FindControl( value );

						if ( null != c )
						{
							c = RenderDHTMLGrid.FindControlNearGrid(this.Band.Layout.Grid,c.ID);

							if ( null != c )
							{
								value = c.ID;
								ViewState["EditorControlID"] = value;
							}
						}
					}

					if(  null != c && c is IProvidesEmbeddableEditor && ((IProvidesEmbeddableEditor)c).CanEditType( System.Type.GetType( this.DataType ) ) )
					{
						editorControl = (IProvidesEmbeddableEditor)c;

						// An embedded web combo becomes the value list's combo.
						if ( null != c.Controls && c.Controls.Count > 0 && c.Controls[0] is UltraWebGrid && this.ValueList.WebCombo != c )
							this.ValueList.WebCombo = (WebControl)c;

						EditorClientID =  editorControl.EditorClientID;

						// Set the style's display to none to hide the editor control
						((WebControl)c).Style.Add ("display", "none");
					}
					else
					{
						editorControl = null;
					}
				}
				else 
				{
					// An empty ID, or no band, detaches the editor and clears the value list
					// combo.
					editorControl = null;
					// Nullify the ValueList.WebCombo.
					//
					if ( HasValueList && null != this.ValueList.WebCombo )
						this.ValueList.WebCombo = null;
				}
			}
		}

		internal string EditorClientID
		{
			get	{object eID = ViewState["EditorClientID"];return eID == null ? null : (string)eID;}
			set	{ViewState["EditorClientID"] = value;}
		}

		/// <summary>
		/// Boolean indicating whether the columns backgroud color changes when a link in it 
		/// is clicked.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridColumn_P_ChangeLinksColor")]
		public bool ChangeLinksColor
		{
			get
			{
				object clink = ViewState["ChangeLinksColor"];
				return (null != clink && ((bool)clink));
			}
			set {ViewState["ChangeLinksColor"] = value;}
		}

		// .Net compliance
		/// <summary>
		/// Returns a ColumnHeader object associated with this column
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Headers and Footers")]
		[DefaultValue(null)]
		[LocalizedDescription("LD_UltraGridColumn_P_Header")]
		public ColumnHeader Header
		{
			get
			{
				if(this.header == null)
				{
					this.header = new ColumnHeader();
				}

				if(this.header.Column == null)
					header.SetColumn(this);

				return this.header;
			}
			set
			{
				this.header = value;
			}
		}

		/// <summary>
		/// Determines if this object has a ColumnHeader object
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHeader
		{
			get
			{
				return !(this.header == null);
			}
		}

		// .Net compliance
		/// <summary>
		/// Returns a ColumnFooter object associated with this column
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Headers and Footers")]
		[DefaultValue(null)]
		[LocalizedDescription("LD_UltraGridColumn_P_Footer")]
		public ColumnFooter Footer
		{
			get
			{
				if(this.footer == null)
				{
					this.footer = new ColumnFooter();
				}

				if(this.footer.Column == null || this.footer.PrimaryCollection == null)
					footer.SetColumn(this);

				return this.footer;

			}
			set
			{
				this.footer = value;
			}
		}

		/// <summary>
		/// Determines if this object has a ColumnFooter object
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasFooter
		{
			get
			{
				return !(this.footer == null);
			}
		}

		/// <summary>
		/// Returns the header text of this Column object, or a default caption with its index.
		/// </summary>
		/// <returns>The header text or a default caption.</returns>
		public override string ToString()
		{
			if(this.HeaderText == null || this.HeaderText.Length == 0)
			{
				string colNo = this.Index.ToString();
				
				return SR.GetString("Column") + " (" + colNo  + ")";
			}

			return this.HeaderText;
		}

		/// <summary>
		/// Removes all properties set for this Column object.
		/// </summary>
		public void Reset()
		{
			// Dropping the view state bag resets every property kept in view state to its default.
			// The merged styles, validators, filters and formula error style are left as they are.
			_viewState = null;
            // Reset the backing members to null
            this.cellButtonStyle = null;
            this.cellStyle = null;
            this.Header.Reset();
            this.Footer.Reset();
            this.selectedCellStyle = null;
            this.valueList = null;
		}

		internal int DataTypeInt()
		{
			if(this.DataType == null)
			{
				return (int)Infragistics.WebUI.Shared.WebDataType.STRING;
			}
			else
			{
				// Data types that are not listed map to STRING. SByte and Char both map to CHAR.
				switch(this.DataType.ToString())
				{
					case "System.SByte" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.CHAR;
					case "System.Int16" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.INT2;
					case "System.Int32" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.INT4;
					case "System.Int64" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.INT8;
					case "System.Byte" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.UCHAR;
					case "System.UInt16" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.UINT2;
					case "System.UInt32" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.UINT4;
					case "System.UInt64" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.UINT8;
					case "System.Single" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.FLOAT;
					case "System.Double" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.DOUBLE;
					case "System.Decimal" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.DECIMAL;
					case "System.Boolean" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.BOOL;
					case "System.Char" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.CHAR;
					case "System.Object" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.VARIANT;
					case "System.DateTime" : 
						return (int)Infragistics.WebUI.Shared.WebDataType.DATETIME;
					default : 
						return (int)Infragistics.WebUI.Shared.WebDataType.STRING;
				}
			}
		}

		/// <summary>
		/// Indicates whether the cells in the column are editable.
		/// </summary>
		/// <returns>A boolean value that indicates whether cells in the column are editable.</returns>
		public bool IsEditable()
		{
			if(this.AllowUpdate != AllowUpdate.NotSet) return (this.AllowUpdate == AllowUpdate.Yes);
			if(Band.AllowUpdate != AllowUpdate.NotSet)return (this.Band.AllowUpdate == AllowUpdate.Yes);

			return (this.Band.Layout.AllowUpdateDefault == AllowUpdate.Yes);
		}

		/// <summary>
		/// Indicates whether columns can be sorted by clicking on the column headers.
		/// </summary>
        /// <returns>True (indicating that the columns can be sorted by clicking on the column headers) if sorting is permitted and if the HeaderClickAction property value is SortSingle or SortMulti; otherwise false.</returns>
        public bool IsSortable()
		{
			if( this.Band != null && this.Band.AllowSorting != AllowSorting.NotSet )
				return this.Band.AllowSorting == AllowSorting.Yes &&
				
					(HeaderClickActionResolved == Infragistics.WebUI.UltraWebGrid.HeaderClickAction.SortSingle || 
					HeaderClickActionResolved == Infragistics.WebUI.UltraWebGrid.HeaderClickAction.SortMulti);
			
			return this.Band != null && this.Band.Layout.AllowSortingDefault == AllowSorting.Yes &&
				
				(HeaderClickActionResolved == Infragistics.WebUI.UltraWebGrid.HeaderClickAction.SortSingle || 
				HeaderClickActionResolved == Infragistics.WebUI.UltraWebGrid.HeaderClickAction.SortMulti);
		}

		/// <summary>
		/// Indicates whether the column can be clicked to select the rows associated with the column.
		/// </summary>
        /// <returns>True if the column can be clicked to select the rows; otherwise false.</returns>
        public bool IsSelectable()
		{
			if( this.Band != null && this.Band.SelectTypeCol != SelectType.NotSet )
				return (this.Band.SelectTypeCol == SelectType.Single ||
					this.Band.SelectTypeCol == SelectType.Extended) &&
					HeaderClickActionResolved == Infragistics.WebUI.UltraWebGrid.HeaderClickAction.Select;
			
			if(Band!=null)
			{
				if(Band.Layout.SelectTypeColDefault==SelectType.Single ||
					Band.Layout.SelectTypeColDefault==SelectType.Extended)
				{
					return HeaderClickActionResolved == Infragistics.WebUI.UltraWebGrid.HeaderClickAction.Select;
				}
			}

			return false;
		}

        /// <summary>
        /// Copies this column settings from the source column.
        /// </summary>
        /// <param name="source">The source column whose settings are to be copied.</param>
        /// <returns>A copy of this instance of the UltraGridColumn class.</returns>
		public virtual UltraGridColumn CopyFrom(UltraGridColumn source)
		{
			if ( source == this )
				return this;

			// The filter list is shared with the source column, not copied.
			this.FilterCollection = source.FilterCollection;
			this.AllowRowFiltering = source.AllowRowFiltering;

			this.Key = source.Key;
			this.IsBound = source.IsBound;
			this.propertyDescriptor = source.propertyDescriptor;
			
			this.DataType = source.DataType;
			this.Tag = source.Tag;
			this.CellMultiline = source.CellMultiline;
			this.AllowGroupBy = source.AllowGroupBy;
			this.AllowResize = source.AllowResize;
			this.Case = source.Case;
			
			this.Type = source.Type;
			this.NullText = source.NullText;
			this.BaseColumnName = source.BaseColumnName;
			this.FieldLen = source.FieldLen;
			this.CellButtonDisplay = source.CellButtonDisplay;
						
			// .Net compliance
			// Copying the Header
			this.Header.CopyFrom(source.Header);

			// .Net compliance
			// Copying the footer
			this.Footer.CopyFrom(source.Footer);

			// . Copying the CellButtonStyle
			if(this.HasCellButtonStyle) this.CellButtonStyle.Reset();
			// The target style is reset before copying, so no values from this column's earlier
			// style survive.
			if(source.HasCellButtonStyle)this.CellButtonStyle.CopyFrom(source.CellButtonStyle);
			
			// Hidden and ServerOnly go through their setters, which also update the band's header
			// and footer layouts.
			this.Hidden = source.Hidden;
			this.ServerOnly = source.ServerOnly;

			this.Format = source.Format;
		
			this.SortIndicator = source.SortIndicator;

			// .Copying the ValueList
			if(source.HasValueList==true)
			{
				this.ValueList.Column=this;
				this.ValueList.CopyFrom(source.ValueList);
			}
			
			this.Width = source.Width;

			// . Copying the CellStyle
			if(this.HasCellStyle) this.CellStyle.Reset();
			if(source.HasCellStyle)this.CellStyle.CopyFrom(source.CellStyle);
						
			// . Copying the SelectedCellStyle
			if(this.HasSelectedCellStyle) this.SelectedCellStyle.Reset();
			if(source.HasSelectedCellStyle) this.SelectedCellStyle.CopyFrom(source.SelectedCellStyle);
			

			this.AllowUpdate = source.AllowUpdate;
			
			this.MergeCells = source.MergeCells;

			this.AllowNull = source.AllowNull;
			this.HTMLEncodeContent = source.HTMLEncodeContent;

			// The editor ID goes through its setter, so the editor control is looked up again for
			// this column's band.
			this.EditorControlID = source.EditorControlID;
			this.ChangeLinksColor = source.ChangeLinksColor;

            // Copy Formula and FormulaErrorStyle property.
            //
            if ( null != source.Formula && source.Formula.Length > 0 )
            {
                // The formula holder is dropped so a new one is created for this column instead of
                // reusing one bound to another column.
                this.formulaHolder = null;
                this.Formula = source.Formula;
            }

            // Copy the FormulaErrorStyle
            if ( source.HasFormulaErrorStyle )
                this.FormulaErrorStyle.CopyFrom( source.FormulaErrorStyle );

			// Copying the Validators
			this.Validators.Clear();
			for(int j=0;j<source.Validators.Count;j++)
			{
				// Validator items are added by reference, so both columns share them.
				this.Validators.Add(source.Validators[j]);
			}

			// The group-by flag is written straight to view state. Going through IsGroupByColumn
			// would change the band's sort list.
			if( source.IsGroupByColumn )
				ViewState["IsGroupByColumn"] = source.IsGroupByColumn;

			return this;
		}


		// method to move a column within the collection and update grid accordingly
		public void Move(int position)
		{
			// check the values for valid bounds
			if(position < 0) position = 0;
			// The position is clamped into the range 0 to Count - 1. For example, 7 in a
			// collection of 5 columns becomes 4.
			if (position >= PrimaryCollection.Count)
				position = PrimaryCollection.Count - 1;

			if(Index == position) return;

            // The column can exist outside a band/grid
            if(this.Index < 0)
            {
                return;
            }

			int colPos = this.Index;			
			ColumnsCollection cols = (ColumnsCollection)PrimaryCollection;

            //add tracking triplet
            if(((IStateManager)cols).IsTrackingViewState)cols.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet(2, 0, 0));

			// The active cell's row is remembered before the move, because the cell index changes
			// once the cells are shifted.
			UltraGridRow activeRow = this.Band.Layout.ActiveCell !=null && Band.Layout.ActiveCell.Column.Index==colPos ?this.Band.Layout.ActiveCell.Row:null;

			// now move the column within the cols array
			cols.RemoveAt(colPos, false);
			cols.Insert(position, this, false);
			if(Band.Layout.UseFixedHeaders)
			{
				// With fixed headers, a moved column takes the fixed state of its new neighbours,
				// so fixed columns stay together in one block.
				if(Header.Fixed == true && Index > 0 && Band.Columns[Index - 1].Header.Fixed == false)Header.Fixed = false;
				else if(Header.Fixed == false && Index < Band.Columns.Count - 1 && Band.Columns[Index + 1].Header.Fixed == true)Header.Fixed = true;
			}

			// now move each cell in each row
			UltraGridRowsEnumerator rows = Band.GetRowsEnumerator();
			while(rows.MoveNext()) 
			{
				UltraGridRow row = rows.Current;
				// Each row's cells are moved in the same way as the column, so cell index and
				// column index stay in step.
				UltraGridCell cell = row.Cells[colPos];
                //add tracking triplet
                if(((IStateManager)row.Cells).IsTrackingViewState)row.Cells.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet(2, 0, 0));
                row.Cells.RemoveAt(colPos);
				row.Cells.Insert(position, cell);
			}
			// now move the active cell
			if(activeRow != null) Band.Layout.ActiveCell = activeRow.Cells[position];
		}

		// Returns a string representation of an object
		internal string GetText(Object value)
		{
			return GetText(value, System.Globalization.CultureInfo.CurrentCulture);
		}

		// Returns a string representation of an object with supplied culture info
		internal string GetText(Object value, System.Globalization.CultureInfo ci)
		{
			if (null != this.ValueList )
			{
				// Display text is only looked up for drop-down lists, or for custom columns that
				// use a WebCombo, when the display style is DisplayText. The first item with
				// an equal DataValue wins. An empty DisplayText falls back to the plain value
				// text.
				if ( ( ColumnType.DropDownList == this.Type || 
					ColumnType.Custom == this.Type && null != this.ValueList.WebCombo )
					&& ValueListDisplayStyle.DisplayText == this.ValueList.DisplayStyle )
				{
					if ( this.ValueList.ValueListItems.Count > 0 )
					{
						for ( int i = 0; i < this.ValueList.ValueListItems.Count; i++ )
						{
							if ( null != value && value.Equals( this.ValueList.ValueListItems[i].DataValue ) )
							{
								if ( null != this.ValueList.ValueListItems[i].DisplayText &&
									 this.ValueList.ValueListItems[i].DisplayText.Length > 0 )
									return this.ValueList.ValueListItems[i].DisplayText;
								break;
							}
						}
					}
				}
			}

			return GetCulturedText( value, ci );
		}

        internal string GetCulturedText(Object value, System.Globalization.CultureInfo ci)
        {
            if (value != null)
            {
                switch (value.GetType().ToString())
                {
                    case "System.DateTime":
                        DateTime dt = (DateTime)value;
                        string dtString = dt.ToString(ci);

                        if (dt.Millisecond > 0)
                        {
                            if (dtString.Length > 3)
                            {
                                string conv = dtString.Substring(dtString.Length - 3);
                                if (conv == " AM" || conv == " PM")
                                {
                                    // The culture's DateTime.ToString drops milliseconds. When the
                                    // string ends in " AM" or " PM", the milliseconds are put back
                                    // in front of the suffix. For example, "1/2/2006 3:04:05 PM"
                                    // with 250 ms becomes "1/2/2006 3:04:05.250 PM". Strings
                                    // without that suffix keep no milliseconds.
                                    dtString = dtString.Substring(0, dtString.Length - 3) + "." + dt.Millisecond.ToString("000") + conv;
                                }
                            }
                        }

                        return dtString;

                    case "System.Single":
                        return ((float)value).ToString(ci);

                    case "System.Double":
                        return ((double)value).ToString(ci);

                    case "System.Decimal":
                        return ((decimal)value).ToString(ci);
                }

                return value.ToString();
            }
            return null;
        }
        // This function generates column
        // filter options in javascript calls in DHTML code.
        //
        internal string BaseColumnFilterOptions( )
        {
            if (this.AllowRowFilteringResolved == RowFiltering.No)
                return "";

            UltraGridBand band = this.Band;

            StringBuilder retVal = new StringBuilder();
            
            if(band.ShowAllConditionResolved == ShowFilterString.Yes)
                retVal.Append("\"" + band.FilterAllStringResolved() + "\"");

            if(band.ShowEmptyConditionResolved == ShowFilterString.Yes)
            {
				if(retVal.Length>0) retVal.Append(",");
                retVal.Append("\"" + band.FilterEmptyStringResolved() + "\"");
            }

           if(band.ShowNonEmptyConditionResolved == ShowFilterString.Yes)
            {
				if(retVal.Length>0) retVal.Append(",");
                retVal.Append("\"" + band.FilterNonEmptyStringResolved() + "\"");
            }
            
            if( this.HasFilterCollection )
            {
				ArrayList list = this.FilterCollection;
                // The column's filter list is sorted in place, so its stored order changes on
                // every render.
                list.Sort();
                int colFilCount = list.Count;
                for ( int i = 0; i < colFilCount; i ++ )
                {
					if(retVal.Length>0) retVal.Append(",");

                    retVal.Append("\"" + list[i].ToString() + "\"");
                }
            }
			return retVal.ToString();
        }
		static string BR = "<BR/>";
		internal static string TranslateLineBreaks(string multiText)
		{
			// Pros to using the StringBuilder - one string is created and more are replaced rather copied.
			// cons - string could be searched 3 times rather than once.
			// Given the typical size of the cell text - we chose the pros.
			//
			int lfPos = multiText.IndexOf('\n',0);
			int crPos = multiText.IndexOf('\r',0);
			// The sum of the two IndexOf results is at least -1 only when at least one of them is
			// 0 or more. For example, no '\n' and '\r' at 5 gives -1 + 5 = 4, so the text is
			// rewritten; no line break at all gives -2, so the text is returned unchanged.
			if ( lfPos + crPos >= -1)
			{
				System.Text.StringBuilder sb = new StringBuilder(multiText);
				if ( 0 <= lfPos )
				{
					if ( 0 <= crPos )
					{
						if (lfPos < crPos)
						{
							// We have to replace only from the position of lfPos or crPos so as to not
							// replace "\r" or "\n" that appear by themselves in the string.
							//
							sb = sb.Replace("\n\r", "<br/>", lfPos, sb.Length-lfPos);
							sb = sb.Replace("\r\n", "<br/>", crPos, sb.Length-crPos);
						}
						else
						{
							sb = sb.Replace("\r\n", "<br/>", crPos, sb.Length-crPos);
							sb = sb.Replace("\n\r", "<br/>", lfPos, sb.Length-lfPos);
							}

						// Any pairs that remain are replaced by the uppercase BR constant. The
						// two-character pairs must be gone before the single '\n' and '\r' passes
						// below, or each pair would turn into two breaks.
						sb = sb.Replace("\n\r", BR, lfPos, sb.Length-lfPos);
						sb = sb.Replace("\r\n", BR, crPos, sb.Length-crPos);
					}
					// Each replacement starts at the first position where that character was
					// found, so nothing in front of the first line break is searched.
					sb = sb.Replace("\n", BR, lfPos, sb.Length-lfPos);
				}

				if ( 0 <= crPos ) 
					sb = sb.Replace("\r", BR, crPos, sb.Length-crPos);

				multiText = sb.ToString();
			}
			return multiText;
		}

		internal string GetSortableDate(Object date)
		{
			if ( date is DateTime )
				return ((DateTime)date).ToString("u");
			else
				return date.ToString();
		}

		internal string GetFormattedText(object value)
		{
			string txt = null;

			// A custom editor that can render the data type returns its own text. That text skips
			// the format, case and length rules below.
			if ( ColumnType.Custom == this.Type && ! UltraWebGrid.IsNullOrEmpty( EditorControlID ) && null != editorControl && editorControl.CanRenderType( System.Type.GetType( this.DataType ) ) )
				txt = editorControl.RenderValue( value );

			if ( null == txt )
				txt = GetText( value );
			else
				return txt;

			if (txt == null)
				return null;


			// Format is applied to the raw value, not to the text. Drop-down lists are excluded so
			// their display text is kept.
			if (this.Format != null && this.Format.Length > 0 && this.Type != ColumnType.DropDownList)
			{
				System.Globalization.CultureInfo culture =
					System.Globalization.CultureInfo.CurrentCulture;

				string fmt = "{0:" + this.Format + "}";

				txt = string.Format(culture, fmt, value);
			}
			else
			{
				// Change the case
				// Max Field Length
				if (this.Case != Case.Unchanged)
				{
					if (this.Case == Case.Lower)
						txt = txt.ToLower(System.Globalization.CultureInfo.CurrentCulture);
					else
						txt = txt.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
				}

				// FieldLen truncates the text. For example, FieldLen 3 turns "abcdef" into "abc";
				// 0 or less means no limit.
				if (this.FieldLen > 0)
					txt = txt.Substring(0, Math.Min(this.FieldLen, txt.Length));
			}

			return txt;
		}

		public UltraGridCell Find(string lookingString, bool backward, bool findExact)
		{
			UltraWebGrid grid = Band.Layout.Grid;
			// The search text is lowercased and stored on the grid, so FindNext can continue from
			// the same query. A null argument reuses the previous text.
			if (lookingString != null)
				grid.lookingString = lookingString.ToLower(System.Globalization.CultureInfo.CurrentCulture);
			if (grid.lookingString == null) 
				return null;
      
			grid.lastSearchedCell = null;
			grid.backwardSearch = backward;
			grid.findExact = findExact;
      
			UltraGridRow nextRow = null;
			if (! grid.backwardSearch) 
			{
				UltraGridRowsEnumerator rowsEnum = Band.GetRowsEnumerator();
				rowsEnum.MoveNext();
				nextRow = rowsEnum.Current;
				if (findExact) 
				{
					// Hidden rows and null cells are skipped. Matching ignores case and needs an
					// exact match or a prefix match, depending on findExact.
					while (nextRow != null && (nextRow.Hidden || (nextRow.GetCellValue(this) == null || ! nextRow.GetCellValue(this).ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).Equals(grid.lookingString))))
					{
						rowsEnum.MoveNext() ;
						nextRow = rowsEnum.Current;
					}
				} 
				else 
				{
					while (nextRow != null && (nextRow.Hidden || (nextRow.GetCellValue(this) == null || ! nextRow.GetCellValue(this).ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).StartsWith(grid.lookingString))))
					{
						rowsEnum.MoveNext();
						nextRow = rowsEnum.Current;
					}
				}

				if (nextRow != null)
					grid.lastSearchedCell = nextRow.Cells[this.Index];
			} 
			else 
			{
				UltraGridRowsEnumerator rows = Band.GetRowsEnumerator();
				this.FindRowsBackward(rows);
			}
			return grid.lastSearchedCell;
		}

		public UltraGridCell Find(string lookingString, bool backward)
		{
			return this.Find(lookingString, backward, Band.Layout.Grid.findExact);
		}

		public UltraGridCell Find(string lookingString)
		{
			return this.Find(lookingString, Band.Layout.Grid.backwardSearch, Band.Layout.Grid.findExact);
		}

		/// <summary>
		/// Find method searches for the specified text string using the specified parameters in the specified column across all of the rows.
		/// </summary>
		/// <returns>UltraGridCell The cell that contained the text the method searched for, or null if the text was not found.</returns>
		public UltraGridCell Find()
		{
			return this.Find(Band.Layout.Grid.lookingString, Band.Layout.Grid.backwardSearch, Band.Layout.Grid.findExact);
		}

		public UltraGridCell FindNext()
		{
			UltraWebGrid grid = Band.Layout.Grid;
			if (grid.lastSearchedCell == null || grid.lastSearchedCell.Row.Band != Band) 
				return this.Find(grid.lookingString, grid.backwardSearch, grid.findExact);
      
			if (grid.lookingString == null) 
				return null;
 
			UltraGridRow nextRow = null;
			if (!grid.backwardSearch) 
			{
				UltraGridRowsEnumerator rowsEnum = Band.GetRowsEnumerator();
				rowsEnum.MoveNext();
				nextRow = rowsEnum.Current;
				// The enumerator is walked from the start until it reaches the last match; the
				// search then continues with the row after it. When that row has left the band,
				// the search starts again from the first row.
				while (nextRow != null && nextRow != grid.lastSearchedCell.Row) 
				{
					rowsEnum.MoveNext();
					nextRow = rowsEnum.Current;
				}
				if (nextRow == null)
					return this.Find(grid.lookingString, grid.backwardSearch, grid.findExact);

				rowsEnum.MoveNext();
				nextRow = rowsEnum.Current;

				if (grid.findExact) 
				{
					while (nextRow != null && (nextRow.Hidden || (nextRow.GetCellValue(this) == null || ! nextRow.GetCellValue(this).ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).Equals(grid.lookingString))))
					{
						rowsEnum.MoveNext();
						nextRow = rowsEnum.Current;
					}
				} 
				else 
				{
					while (nextRow != null && (nextRow.Hidden || (nextRow.GetCellValue(this) == null || ! nextRow.GetCellValue(this).ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).StartsWith(grid.lookingString)))) 
					{
						rowsEnum.MoveNext();
						nextRow = rowsEnum.Current;
					}
				}

				if (nextRow != null)
					grid.lastSearchedCell = nextRow.Cells[this.Index];
			} 
			else 
			{
				UltraGridRowsEnumerator rows = Band.GetRowsEnumerator();
				this.FindRowsBackward(rows);
			}
			return grid.lastSearchedCell;
		}

		public UltraGridCell FindNext(string lookingString)
		{
			Band.Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(System.Globalization.CultureInfo.CurrentCulture);
			return this.FindNext();
		}

		public UltraGridCell FindNext(string lookingString, bool backward)
		{
			Band.Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(System.Globalization.CultureInfo.CurrentCulture);
			this.Band.Layout.Grid.backwardSearch = backward;
			return this.FindNext();
		}

		public UltraGridCell FindNext(string lookingString, bool backward, bool findExact)
		{
			Band.Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(System.Globalization.CultureInfo.CurrentCulture);
			this.Band.Layout.Grid.backwardSearch = backward;
			this.Band.Layout.Grid.findExact = findExact;
			return this.FindNext();
		}

		/// <summary>
		/// This method recurses to the end of the rows first. It then checks rows while unwinding,
		/// so the last matching row is found first; when a previous match exists, only the rows
		/// before it are checked (all of them once its row has left the band). The depth of the
		/// recursion grows with the row count.
		/// </summary>
		private bool FindRowsBackward(UltraGridRowsEnumerator rowsEnum)
		{
			UltraGridRow row = null;
			
			bool foundOnHigherLevel;

			if (Band.Layout.Grid.lastSearchedCell == null || Band.Layout.Grid.lastSearchedCell.Band != Band) 
			{
				rowsEnum.MoveNext();
				if (rowsEnum.Current == null) 
				{
					Band.Layout.Grid.lastSearchedCell = null;
					return false;
				}
				row = rowsEnum.Current;
				foundOnHigherLevel = FindRowsBackward(rowsEnum);
			} 
			else if (rowsEnum.Current != Band.Layout.Grid.lastSearchedCell.Row) 
			{
				rowsEnum.MoveNext();
				row = rowsEnum.Current;
				if (rowsEnum.Current != null && rowsEnum.Current != Band.Layout.Grid.lastSearchedCell.Row) 
				{
					foundOnHigherLevel = FindRowsBackward(rowsEnum);
				} 
				else 
				{
					Band.Layout.Grid.lastSearchedCell = null;
					return false;
				}
			} 
			else 
			{
				Band.Layout.Grid.lastSearchedCell = null;
				return false;
			}

			if (!foundOnHigherLevel) 
			{
				if (Band.Layout.Grid.findExact) 
				{
					if (row != null && (row.GetCellValue(this) != null && row.GetCellValue(this).ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).Equals(Band.Layout.Grid.lookingString)))
					{
						Band.Layout.Grid.lastSearchedCell = row.Cells[this.Index];
						return true;
					}
				} 
				else 
				{
					if (row != null && (row.GetCellValue(this) != null && row.GetCellValue(this).ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).StartsWith(Band.Layout.Grid.lookingString)))
					{
						Band.Layout.Grid.lastSearchedCell = row.Cells[this.Index];
						return true;
					}
				}
				Band.Layout.Grid.lastSearchedCell = null;
				return false;
			}
			return foundOnHigherLevel;
		}

		internal string ConvertToBrowserFriendly(String s)
		{

			if(s==null||!HTMLEncodeContent) return s;


			// Spaces become &nbsp; so runs of spaces are not collapsed by the browser.
			return System.Web.HttpUtility.HtmlEncode(s).Replace(" ","&nbsp;");
        }

		internal string ConvertToBrowserFriendly(String s, bool force)
		{
			if(!force) return ConvertToBrowserFriendly(s);
			if(s==null) return s;
			return System.Web.HttpUtility.HtmlEncode(s).Replace(" ","&nbsp;");
		}

        // Overload of ConvertToBrowserFriendly. This version allows us to specify
        // that a space character is NOT to be replaced with the textual replacement &nbsp; character
        // during the browser-friendly conversion. Used within EditMode.
		internal string ConvertToBrowserFriendly(String s, bool force, bool noSpace)
		{
			if(!force)
			{
				return ConvertToBrowserFriendly(s);
			}
			if(s==null)
			{
				return s;
			}

			if(noSpace)
			{
				return System.Web.HttpUtility.HtmlEncode(s);
			}
			else
			{
				return System.Web.HttpUtility.HtmlEncode(s).Replace(" ","&nbsp;");
			}
		}

		internal string ConvertFromBrowserFriendly(String s)
		{
			// Decoding is skipped when HTMLEncodeContent is off, as the text was then sent
			// unencoded.
			if(s==null || !HTMLEncodeContent) return s;
			return System.Web.HttpUtility.HtmlDecode(s);
		}

		internal string ConvertFromBrowserFriendly(String s, bool force)
		{
			if(!force) return ConvertFromBrowserFriendly(s);
			if(s==null) return s;

			return System.Web.HttpUtility.HtmlDecode(s);
		}

		#endregion //Public

		#region StateManagement


		
			/// <summary>
			/// Gets the value if the object has changed since it was last saved.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool HasChanges
		{
			get
			{
				foreach (string viewItem in this.ViewState.Keys)
				{
					if (this.ViewState.IsItemDirty(viewItem))
					{
						return true;
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Creates a backup of the object's state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateBackup()
		{
            backupCopy = new StateBag();
			foreach (string viewItem in this.ViewState.Keys)
			{
				backupCopy[viewItem] = this.ViewState[viewItem];
            }

			// After the swap, the live bag is the new copy and backupCopy holds the original bag,
			// which Rollback restores.
			StateBag temp = this.ViewState;
			this._viewState = backupCopy;
			backupCopy = temp;

           
			if (this.HasCellButtonStyle) ((ISupportRollback)this.CellButtonStyle).CreateBackup();
			if (this.HasCellStyle) ((ISupportRollback)this.CellStyle).CreateBackup();
			if (this.HasFooterStyle) ((ISupportRollback)this.FooterStyle).CreateBackup();
			if (this.HasHeaderStyle) ((ISupportRollback)this.HeaderStyle).CreateBackup();
			if (this.HasSelectedCellStyle) ((ISupportRollback)this.SelectedCellStyle).CreateBackup();
			if (this.HasSelectedHeaderStyle) ((ISupportRollback)this.SelectedHeaderStyle).CreateBackup();

			((IStateManager)ViewState).TrackViewState();
		}
		
		/// <summary>
		/// Saves the backup of the object's state as the new state if one was created by calling the CreateBackup method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Commit()
		{
            StateBag oldViewState = this.ViewState;
			this._viewState = this.backupCopy;
			// Load the current view state with the backup
            ((IStateManager)(this.ViewState)).LoadViewState(((IStateManager)(oldViewState)).SaveViewState());
            
            if (this.HasCellButtonStyle) ((ISupportRollback)this.CellButtonStyle).Commit();
			if (this.HasCellStyle) ((ISupportRollback)this.CellStyle).Commit();
			if (this.HasFooterStyle) ((ISupportRollback)this.FooterStyle).Commit();
			if (this.HasHeaderStyle) ((ISupportRollback)this.HeaderStyle).Commit();
			if (this.HasSelectedCellStyle) ((ISupportRollback)this.SelectedCellStyle).Commit();
			if (this.HasSelectedHeaderStyle) ((ISupportRollback)this.SelectedHeaderStyle).Commit();

		}
		
		/// <summary>
		/// Restores the state of the object to the last saved state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Rollback()
		{
			this._viewState = this.backupCopy;
			this.backupCopy = null;


			if (this.HasCellButtonStyle) ((ISupportRollback)this.CellButtonStyle).Rollback();
			if (this.HasCellStyle) ((ISupportRollback)this.CellStyle).Rollback();
			if (this.HasFooterStyle) ((ISupportRollback)this.FooterStyle).Rollback();
			if (this.HasHeaderStyle) ((ISupportRollback)this.HeaderStyle).Rollback();
			if (this.HasSelectedCellStyle) ((ISupportRollback)this.SelectedCellStyle).Rollback();
			if (this.HasSelectedHeaderStyle) ((ISupportRollback)this.SelectedHeaderStyle).Rollback();
		}

		#region ViewState - not supported by the .net framework and not exposed to the user.

		// The DesignerSerializationVisibility attribute
		// prevents view state code generation by the designer.
		/// <summary>
		/// Gets the ViewState for this object. Not for public use.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				if (this._viewState == null)
				{
					this._viewState = new StateBag(false);
					if (_isTrackingViewState)
						((IStateManager)this._viewState).TrackViewState();
				}

				return this._viewState;
			}
	
		}

		/// <summary>
		/// Gets a value indicating whether the object is tracking its view state changes.
		/// </summary>
		protected bool IsTrackingViewState
		{
			get	{return this._isTrackingViewState;}
			set	{this._isTrackingViewState = value;}
		}

		/// <summary>
		/// Gets a value indicating whether the object is tracking its view state changes.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get	{return this.IsTrackingViewState;}
		}


		/// <summary>
		/// Loads the object's previously saved view state.
		/// </summary>
		/// <param name="savedState">The view state to be loaded.</param>
		protected virtual void LoadViewState(Object savedState)
		{

			Object[] state = null;
			
			if (savedState == null)
				return;

			state = (Object[])savedState;
			// Saved state must have exactly nine slots, in the order SaveViewState writes them.
			// Changing that order breaks every earlier postback state.
			if (state.Length != 9)
				throw new System.ArgumentException("Invalid ViewState");

			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);

			if (state[1] != null)
				((IStateManager)this.CellButtonStyle).LoadViewState(state[1]);

			if (state[2] != null)
				((IStateManager)this.CellStyle).LoadViewState(state[2]);

			if (state[3] != null)
				((IStateManager)this.SelectedCellStyle).LoadViewState(state[3]);

			if (state[4] != null)
				((IStateManager)this.ValueList).LoadViewState(state[4]);

			if (state[5] != null)
				((IStateManager)Validators).LoadViewState(state[5]);

			if (state[6] != null)
				((IStateManager)Header).LoadViewState(state[6]);

			if (state[7] != null)
				((IStateManager)Footer).LoadViewState(state[7]);

            if ( null != state[8])
				((IStateManager)FormulaErrorStyle).LoadViewState(state[8]);

			if ( this is TemplatedColumn )
			{
				// OnColumnRestored only in TemplatedColumn
				this.Band.Layout.Grid.OnTemplatedColumnRestored( (TemplatedColumn)this );
			}

		}

		void IStateManager.LoadViewState(Object savedState)
		{
			this.LoadViewState(savedState);
			// LoadViewState populates the view state directly, so the formula holder
			// is updated below to make sure that the formula remains sync'ed
			// with the view state.
			//
			string newFormula = (string)this.ViewState[ "Formula" ];
			// The formula holder is synced after the load, because the view state was filled in
			// directly without going through the Formula setter.
			if ( null != newFormula )
				this.FormulaHolder.Formula = newFormula;
		}


		/// <summary>
		/// Returns the object's view state for saving.
		/// </summary>
		/// <returns>The object's ViewState object.</returns>
		protected virtual Object SaveViewState()
		{
			Object viewState = null;

			Object cellButtonStyle = null;
			Object cellStyle = null;
			Object selectedCellStyle = null;
			Object valueList = null;
			Object validators = null;
			Object footer = null;
			Object header = null;
            Object feStyle = null;

			if (_viewState != null)
				viewState = ((IStateManager)this._viewState).SaveViewState();

			if (this.HasCellButtonStyle)
				cellButtonStyle = ((IStateManager)this.CellButtonStyle).SaveViewState();

			if (this.HasCellStyle)
				cellStyle = ((IStateManager)this.CellStyle).SaveViewState();

			if (this.HasSelectedCellStyle)
				selectedCellStyle = ((IStateManager)this.SelectedCellStyle).SaveViewState();

			if (this.HasValueList)
				valueList = ((IStateManager)this.ValueList).SaveViewState();

			if (this.HasValidators)
				validators = ((IStateManager)this.Validators).SaveViewState();

            if(this.HasFooter)
                footer = ((IStateManager)this.Footer).SaveViewState();

            if (this.HasHeader)
                header = ((IStateManager)this.Header).SaveViewState();

            if ( this.HasFormulaErrorStyle )
                feStyle = ((IStateManager)this.FormulaErrorStyle).SaveViewState();
            
            // Null is returned when nothing at all has been saved. The formulaErrorValue check can
            // still produce an array whose slots are all null.
            if (viewState != null || cellButtonStyle != null || cellStyle != null || selectedCellStyle != null || valueList != null || validators != null || footer != null || header != null || feStyle != null || formulaErrorValue != null)
				return new Object[9] {viewState, cellButtonStyle, cellStyle, selectedCellStyle, valueList, validators, header, footer, feStyle};

			return null;

		}

        internal void SetDirty()
        {
            if (_viewState != null)
            {
                ICollection keys = _viewState.Keys;
                foreach (string key in keys)
                {
                    _viewState.SetItemDirty(key, true);
                }
            }

            if (HasHeader)
                Header.SetDirty();

            if (HasFooter)
                Footer.SetDirty();

            if (HasValueList)
                ValueList.SetDirty();

            if (HasValidators)
                Validators.SetDirty();
        }
		/// <summary>
		/// Returns the object's view state for saving.
		/// </summary>
		/// <returns>The object's ViewState object.</returns>
		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		/// <summary>
		/// Begins tracking the object's viewstate changes.
		/// </summary>
		protected virtual void TrackViewState()
		{
			this._isTrackingViewState = true;

			if (this._viewState != null)
				((IStateManager)this._viewState).TrackViewState();

			if (this.HasCellButtonStyle)
				((IStateManager)this.CellButtonStyle).TrackViewState();
			
			if (this.HasCellStyle)
				((IStateManager)this.CellStyle).TrackViewState();
			
			if (this.HasHeader)
				((IStateManager)this.Header).TrackViewState();
			
			if (this.HasFooter)
				((IStateManager)this.Footer).TrackViewState();
			
			if (this.HasFormulaErrorStyle)
				((IStateManager)this.FormulaErrorStyle).TrackViewState();
			
			if (this.HasSelectedCellStyle)
				((IStateManager)this.SelectedCellStyle).TrackViewState();
			
			if (this.HasValueList)
				((IStateManager)this.ValueList).TrackViewState();

			if (this.HasValidators)
				((IStateManager)this.Validators).TrackViewState();

		}


		/// <summary>
		/// Begins tracking the object's viewstate changes.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}


		#endregion //ViewState

		#endregion //StateManagement

        #region Formula, FormulaErrorStyle, FormulaErrorValue
        /// <summary>
        /// Specifies the formula used to calculate column's cell or footer values. The formula can use other columns, bands or grids in the grid in its calculations.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.WebUI.UltraWebCalcManager.Design.FormulaUITypeEditor, Pelvalio.WebUI.UltraWebCalcManager.v6.2.Design, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(UITypeEditor))]
        [PersistenceMode(PersistenceMode.Attribute)]
        [LocalizedDescription("LD_UltraWebGrid_P_ColumnFormula")]
        public string Formula
        {
            get
            {
                // Make sure the FormulaHolder's formula is the one stored in ViewState
                FormulaHolder.Formula = ViewState["Formula"] as string;
                return FormulaHolder.Formula;
            }
            set
            {
				if( value != FormulaHolder.Formula )
				{
					// Before the column is initialized, the formula is kept aside and applied by
					// OnInit, once the column belongs to a collection.
					if( this.isInitialized )
					{
						FormulaHolder.Formula = value;
						this.ViewState["Formula"] = value;
						this.ReAddFormulaToCalcNetwork();
					}
					else
					{
						this.deferredFormula = value;
					}
				}
            }
        }

		/// <summary>
		/// Overridden. Called when the item is added to a collection.
		/// </summary>
		/// <param name="primaryCollection">The collection the column was added to.</param>
		protected override void OnAddedToCollection( KeyedObjectCollectionBase primaryCollection )
		{
			if ( null != this.Layout && ( null != this.Layout.Grid && ! this.Layout.Grid.IsDesign ) )
				this.OnInit();
		}

        /// <summary>
        /// Returns true if Formula is defined.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeFormula()
        {
            return null != FormulaHolder.Formula && 0 < FormulaHolder.Formula.Length;
        }

        
	    
		/// <summary>
		/// Resets the Formula property.
		/// </summary>
		/// <remarks>
		/// <p class="body">Resets the Formula property. Sets the value to null.</p>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFormula()
		{
			this.Formula = null;
		}

		internal UltraCalc.FormulaHolder FormulaHolder
		{
			get	
			{
				if (null == this.formulaHolder)
					this.formulaHolder = new UltraCalc.FormulaHolder(this);

				return this.formulaHolder;
			}
		}

		internal int GroupByHierarchyVersion
		{
			get
			{
				return this.groupByHierarchyVersion;
			}	
		}

		internal void BumpGroupByHierarchyVersion()
		{
			// Bump the band's version as well as the column's own version.
			if (this.Band != null)
				this.Band.BumpGroupByHierarchyVersion();

			this.groupByHierarchyVersion++;
		}

		internal bool HasActiveFormula
		{
			get
			{
				UltraGridLayout layout = Layout;
				return 	 FormulaHolder.Formula != null && 0 < FormulaHolder.Formula.Length  && !( null == layout.CalcManager ) ;
			}
		}

		/// <summary>
		/// Specifies the style to apply to the cell when the calc manager encounters a
		/// circular reference in the calculations used.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyle")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DefaultValue(null)]
        public GridItemStyle FormulaErrorStyle
		{
			get
			{
				if ( null == this.formulaErrorStyle )
					this.formulaErrorStyle = new GridItemStyle( this.IsTrackingViewState );

				return this.formulaErrorStyle;
			}
			set
			{
				this.formulaErrorStyle = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FormulaErrorStyleMerged
		{
			get 
			{
				if ( null == this.formulaErrorStyleMerged ) 
				{
					formulaErrorStyleMerged = new GridItemStyle( ); 

					if( this.HasFormulaErrorStyle )
						this.formulaErrorStyleMerged.CopyFrom( FormulaErrorStyle );

					if ( this.Band.Layout.MergeStyles )
						formulaErrorStyleMerged.MergeWith( this.Band.FormulaErrorStyleMerged ); 
				}
				return this.formulaErrorStyleMerged;
			}
			set
			{
				this.formulaErrorStyleMerged = value;
			}
		}

		/// <summary>
		/// Returns true if FormulaErrorStyle is defined.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasFormulaErrorStyle
		{
			get {return null != formulaErrorStyle;}
		}


		/// <summary>
		/// Returns the value defined by the <see cref="FormulaErrorStyle"/> property for the column, 
		/// or if the <see cref="FormulaErrorStyle"/> property has not been set,
		/// by the <see cref="UltraGridBand.FormulaErrorStyle"/> property for the band
		/// or the <see cref="UltraGridLayout.FormulaErrorStyleDefault"/> property of the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridItemStyle FormulaErrorStyleResolved
		{
			get
			{
				if( this.HasFormulaErrorStyle )
					return this.FormulaErrorStyle;

				else if ( this.Band.HasFormulaErrorStyle )
					return this.Band.FormulaErrorStyle;

				else
					return this.Band.Layout.FormulaErrorStyleDefault;
			}
		}

		/// <summary>
		/// Specifies the value to put in the cell when the calc manager encounters an error
		/// while calculating the formula. If this property is not set, then #VALUE! gets put into the cell.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_FormulaErrorValue")]
		[Editor("Infragistics.WebUI.Design.PrimitiveTypeUITypeEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[TypeConverter(typeof(PrimitiveTypeConverter))]
		public object FormulaErrorValue
		{
			get
			{
				return this.formulaErrorValue;
			}
			set
			{
				if ( this.formulaErrorValue != value )
				{
					this.formulaErrorValue = value;
				}
			}
		}

        /// <summary>
        /// Returns true if FormulaErrorValue is not null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeFormulaErrorValue()
        {
            return null != formulaErrorValue;
        }

	    /// <summary>
		/// Resets the FormulaErrorValue property.
		/// </summary>
		/// <remarks>
		/// <p class="body">Resets the FormulaErrorValue property.</p>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFormulaErrorValue()
		{
			this.FormulaErrorValue = null;
		}

		internal object FormulaErrorValueResolved
		{
			get
			{
				if( null == this.formulaErrorValue )
					return null;

				return this.formulaErrorValue;
			}
		}


		internal UltraCalc.ColumnReference CalcReference
		{
			get	
			{
				// No reference is created until the column has a layout, so this can return null.
				if (  null == this.calcReference &&  null != this.Layout )
					this.calcReference = new UltraCalc.ColumnReference( this );

				return this.calcReference;
			}
		}

		internal bool HasCalcReference
		{
			get { return  null != this.calcReference; }
		}

		internal void ResetCalcReference( )
		{
			this.calcReference = null;
			this.deferredFormula = null;
		}

		internal void AddReferenceToCalcNetwork()
		{
			this.ReAddReferenceToCalcNetwork( null );
		}

		private bool IsDesignMode
		{
			get { return null != Layout && null != Layout.Grid && Layout.Grid.IsDesign;}
		}

		internal void OnInit()
		{
			// The flag must be set before the deferred formula is applied. If it were not, the
			// Formula setter would defer the formula again.
			this.isInitialized = true;

			if ( null != this.deferredFormula )
			{
				this.Formula = this.deferredFormula;
				if ( this.IsDesignMode )
					this.deferredFormula = null;
			}

			if ( this.HasFooter )
				this.footer.OnInit();
		}

		internal void RemoveReferenceFromCalcNetwork()
		{
			UltraGridLayout layout = this.Layout;

			if ( null != layout && null != layout.CalcManager && HasCalcReference )
                layout.CalcManager.RemoveReference(this.CalcReference);
		}

		internal void ReAddReferenceToCalcNetwork(Infragistics.WebUI.CalcEngine.IUltraCalcManager oldCalcManager)
		{
			UltraGridLayout gridLayout = this.Layout;
			Infragistics.WebUI.CalcEngine.IUltraCalcManager calcManager =  null != gridLayout ? gridLayout.CalcManager : null;

			if ( null != oldCalcManager )
				oldCalcManager.RemoveReference( this.CalcReference );

			if ( null != calcManager )
			{
				calcManager.AddReference( this.CalcReference );
				if ( null != this.Formula && 0 < this.Formula.Length  )
					ReAddFormulaToCalcNetwork();
			}
		}

		private void ReAddFormulaToCalcNetwork()
		{
			UltraGridLayout gridLayout = this.Layout;

			// The formula is only registered while the calc manager is not suspended.
			if ( null != gridLayout &&  null != gridLayout.CalcManager && null != this.CalcReference && !gridLayout.CalcManagerNotificationsSuspended )
				this.CalcReference.RegisterFormula( this.FormulaHolder.Formula );
		}

		#region IUltraCalcManagerProvider Interface Members

		Infragistics.WebUI.CalcEngine.IUltraCalcParticipant IFormulaProvider.Participant
		{
			get 
			{
				UltraGridLayout layout = Layout;
				return null != layout ? layout.Grid : null;
			}
		}


		Infragistics.WebUI.CalcEngine.IUltraCalcReference IFormulaProvider.Reference
		{
			get { return CalcReference;	}
		}

		internal static Infragistics.WebUI.CalcEngine.ReferenceNode GetReferenceNode( UltraGridBand band )
		{
			if( null == band )
				throw new System.ArgumentNullException( "band" );

			Infragistics.WebUI.CalcEngine.ReferenceNode node = null;

			ArrayList children = new ArrayList();
			
			ColumnsCollection columns = band.Columns;
			for( int index = 0, count = columns.Count; index < count; index++ )
			{
				UltraGridColumn column = columns[ index ];

				children.Add( new  Infragistics.WebUI.CalcEngine.ReferenceNode( column.CalcReference, null, true ) );
			}

			if ( 0 != children.Count )
			{
				node = new Infragistics.WebUI.CalcEngine.ReferenceNode( band.CalcReference, ( Infragistics.WebUI.CalcEngine.ReferenceNode[] ) children.ToArray( typeof( Infragistics.WebUI.CalcEngine.ReferenceNode ) ), false );
			}

			return node;
		}

		internal ReferenceNode     GetDesignerReferences ()
		{
			ReferenceNode node = null;

			UltraGridLayout layout = Layout;

			if ( null != layout  && null != layout.Bands && layout.Bands.Count > 0 )
			{
				node = GetReferenceNode( layout.Bands[ 0 ] );
			}

			return node;
		}

		Infragistics.WebUI.CalcEngine.IUltraCalcManager Infragistics.WebUI.CalcEngine.IFormulaProvider.CalcManager
		{
			get 
			{
				UltraGridLayout layout = Layout;
				return null == layout ? null : layout.CalcManager;
			}
		}

#endregion
        #endregion // Formula, FormulaErrorStyle, FormulaErrorValue

		internal string RenderGroupID 
		{
			get 
			{
				if ( null == renderGroupID )
				{
					renderGroupID = Band.Layout.Name + "_cg_" + Band.Index.ToString() + "_" + Index;
				}

				return renderGroupID;
			}
		}

		#region IXPathDataNavigable Members

		XPathNavigator IXPathNavigable.CreateNavigator()
		{
			// Instantiate an XpathDataNavigator Cursor.
			return new XPathDataNavigator( this );
		}

		string IXPathDataNavigable.GetAttribute(string name)
		{
			if ( ((IXPathDataNavigable)this).HasAttributes == false )
				return null;

			// The attributes are built lazily by HasAttributes on first use, and are not rebuilt
			// afterwards.
			return (string)xpathAttributes[ name ];
		}
		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			if ( ((IXPathDataNavigable)this).HasAttributes == false )
				return -1;

			int index = 0;
			// Positions follow the Hashtable's enumeration order, which is not the order the
			// attributes were added. Index and name lookups agree only because both walk the same
			// table.
			foreach ( string key in xpathAttributes.Keys )
			{
				if ( key == name )
					return index;

				index++;
			}

			return -1;
		}
		
		string IXPathDataNavigable.GetAttribute(int index)
		{
			if ( ((IXPathDataNavigable)this).HasAttributes == false )
				return null;

			int i = 0;
			foreach ( string key in xpathAttributes.Keys )
			{
				if ( i == index )
					return (string)xpathAttributes[key];

				i++;
			}

			return null;
		}
		
		string IXPathDataNavigable.GetAttributeName(int index)
		{
			if ( ((IXPathDataNavigable)this).HasAttributes == false )
				return null;

			int i = 0;
			foreach ( string key in xpathAttributes.Keys )
			{
				if ( i == index )
					return key;

				i++;
			}

			return null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get 
			{
				if ( xpathAttributes == null )
					GenerateAttributes();

				return xpathAttributes.Count > 0;
			}
		}

		private void GenerateAttributes()
		{
			UltraGridColumn column = this;
			UltraGridBand band = this.Band;
			UltraGridLayout layout = this.Band.Layout;

			GridRendererBase renderer = layout.Grid.getRenderer(false);
			xpathAttributes = new Hashtable();

			string colIdStr;
			string cssClass;
			string styleText;

			colIdStr = column.Index.ToString();
			xpathAttributes[ "index"]		= colIdStr;
			xpathAttributes[ "columnNo"]	= colIdStr;
			xpathAttributes[ "key"]			= column.Key;

			if ( column.IsGroupByColumn && band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No )
				xpathAttributes[ "grouped"]	= "true";

			if ( column.ServerOnly )
				xpathAttributes[ "serverOnly"] = "true"; 

			if ( column.WidthResolved != Unit.Empty )
				xpathAttributes[ "width"]	= column.WidthResolved.ToString();

			if ( column.Hidden )
				xpathAttributes[ "hidden"] = "true";

			cssClass = ( column.HasCellStyle ) ? column.CellStyle.CssClass : string.Empty;

			if ( layout.UseFixedHeaders )
			{
				if ( ! column.Header.Fixed )
				{
					// The SPACE constant is appended only when a class already exists.
					cssClass  = renderer.concat( new string[] { cssClass, ( cssClass.Length > 0 ? GridRendererBase.SPACE : string.Empty ) } );
				}
				else 
				{
					if ( column.Header.IsFixed )
					{
						if ( band.HasFixedCellStyle || layout.HasFixedCellStyleDefault )
							cssClass = renderer.concat( new string[] { 
								renderer.GetStyleName(
									band.FixedCellStyleMerged		, 
									renderer.concat( new string[] { layout.Name, GridRendererBase.DASH, band.Index.ToString(), GridRendererBase.DASH, "fcc" } ) ), 
								cssClass.Length > 0 ? 
									GridRendererBase.SPACE : string.Empty,
									cssClass } );
					}
					if ( column.Header.IsFixed && cssClass.Length == 0 && layout.HasFixedCellStyleDefault )
						cssClass = renderer.concat( new string[] { 
						renderer.GetStyleName ( 
							layout.FixedCellStyleMerged, 
							renderer.concat( new string[] { layout.Name, GridRendererBase.DASH, "fcc" } ) ), 
							cssClass.Length > 0 ? GridRendererBase.SPACE : string.Empty, 
							cssClass } ); 
				}
			}

			if ( cssClass.Length > 0 )
				xpathAttributes[ "class" ] = cssClass;

			if ( column.HasCellStyle ) 
			{
				styleText= renderer.writeStyles( column.CellStyle , string.Empty );
				if ( styleText.Length > 0 )
					xpathAttributes[ "style" ] = styleText;
			}

			// This for consistency with the javascript object
			//
			if( column.HasFormulaErrorStyle )
				xpathAttributes[ "calcErrorClass" ] = 
					renderer.GetStyleName( column.FormulaErrorStyleMerged, 
					renderer.concat( new string[] { layout.Name, GridRendererBase.DASH, band.Index.ToString(), GridRendererBase.DASH, colIdStr, GridRendererBase.DASH, "cec" } ) ); 

			if ( layout.UseFixedHeaders && ! column.Header.Fixed )
				xpathAttributes[ "nonfixed" ] = "true";
		}
		

		string IXPathDataNavigable.LocalName
		{
			get
			{
				return "Column";
			}
		}

		string IXPathDataNavigable.Value
		{
			get
			{
				return null;
			}
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get
			{
				// The Header and Footer getters create their objects on demand, so this is always
				// true.
				return this.Header != null || this.Footer != null;
			}
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			// An empty collection has no first column
			if( this.PrimaryCollection.Count == 0 )
				return null;
			
			return (UltraGridColumn)this.PrimaryCollection.GetItem(0);
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			// Check if this is the last Column
			if( this.Index == this.PrimaryCollection.Count - 1 )
				return null;

			return (UltraGridColumn)this.PrimaryCollection.GetItem(this.Index + 1);
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			// Check if this is the first column
			if( this.Index == 0 )
				return null;

			return (UltraGridColumn)this.PrimaryCollection.GetItem(this.Index - 1);
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return (ColumnsCollection)this.PrimaryCollection;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			if( this.Header != null )
				return this.Header;

			if( this.Footer != null )
				return this.Footer;

			return null;
		}

		#endregion
	}
}
