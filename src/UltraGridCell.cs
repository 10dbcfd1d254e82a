using System;
using System.Web;
using System.Text;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Xml;
using System.Xml.XPath;
using System.Security;
using System.Collections.Generic;

using Infragistics.WebUI.UltraWebGrid.UltraCalc;
using Infragistics.WebUI.UltraWebGrid.ClientSideRendering;
using Infragistics.WebUI.Shared;


namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Represents a cell in the <b>UltraWebGrid</b>.
	/// </summary>
	/// <remarks>
	/// <p class="body">The <b>UltraGridCell</b> class encapsulates the properties of a cell in the <b>UltraWebGrid</b>. </p>
	/// <p class="body">The <b>UltraGridCell</b> is a part of the <b>UltraGridRow</b> object. Each row object has a <b>Cells</b> collection
	/// which contains the <b>UltraGridCell</b> objects. There should be one cell in the collection for each column of the band.</p>
	/// </remarks>
	/// <seealso cref="Infragistics.WebUI.UltraWebGrid.UltraGridBand.Columns"/>
	public class UltraGridCell : KeyedObjectBase, IStateManager, IXPathDataNavigable, System.Xml.XPath.IXPathNavigable, IRenderable
	{

		#region Private Members
		private UltraCalc.CellReference							calcReference;
		private StateChange										_currentCellChange = StateChange.NotSet;
		private GridItemStyle									style;
		private GridItemStyle									styleMerged;

		
		#region XPATH
		

		bool													merged;
		int														renderIndex		= -1;
		int														rowCellSpan		= 1;
		int														colCellSpan		= 1;
		string													renderID;
		private CellText										cellText;

		#endregion



		


		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public UltraGridCell()
		{

		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bTrackViewState">The boolean flag to determine whether or not view state is tracked or not.</param>
		public UltraGridCell( bool bTrackViewState )
		{
			if ( bTrackViewState )
				this.TrackViewState();
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="val">Value to be set.</param>
		public UltraGridCell(object val)
		{
			this.Value = val;
		}
		
		#endregion

		#region Properties

		/// <summary>
		/// Activates or deactivates a cell.
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool Activated
		{
			get
			{
				UltraGridColumn column = this.Column;
				if ( null != column )
					return (this == column.Band.Layout.ActiveCell );

				UltraGridRow row = this.Row;

				if ( null == row )
					return false;

				UltraGridBand band = row.Band;

				return ( null != band && null != band.Layout && (this == band.Layout.ActiveCell ) );
			}
			set
			{
				if ( value )
					this.Activate();
				else if ( this.Activated )
				{
					UltraGridColumn column = this.Column;
					if ( null != column )
					{
						column.Band.Layout.ActiveCell = null;
						return;
					}

					UltraGridRow row = this.Row;
					if ( null != row )
					{
						UltraGridBand band = row.Band;

						if ( null != band && null != band.Layout )
							band.Layout.ActiveCell = null;
					}
				}
			}
		}

		/// <summary>
		/// Retrieves the <see cref="UltraGridBand"/> to which this <see cref="UltraGridCell"/> belongs.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public UltraGridBand Band
		{
			get
			{

				UltraGridRow row				= this.Row;

				if ( null == row )
					return null;

				return row.Band;

			}
		}

		internal UltraCalc.CellReference CalcReference
		{
			get
			{
				// Created only once the cell is in a band with a layout; before that the property
				// returns null.
				if ( this.calcReference == null )
				{
					UltraGridBand band = this.Band;

					if (band != null && band.Layout != null)
						this.calcReference = new UltraCalc.CellReference(this);
				}

				return this.calcReference;
			}
		}

		internal bool HasCalcReference
		{
			get
			{
				// accessing the CalcReference instantiates it, so avoid that
				return ( null != ( this.calcReference ) );
			}
		}

		internal bool HasFormulaCalcError
		{
			get
			{
				string errorInfoText;
				return this.GetFormulaCalcError(out errorInfoText);
			}
		}

		internal bool GetFormulaCalcError(out string errorInfoText)
		{
			errorInfoText = null;

			// Throws if the cell has no column.
			if (this.Column.HasActiveFormula)
			{
				bool hasError;
				UltraCalc.RefUtils.GetFormulaCalcValue(this.CalcReference, out hasError, out errorInfoText, null);
				return hasError;
			}
			
			return false;
		}

		/// <summary>
		/// Retrieves the <see cref="UltraGridColumn"/> to which this <see cref="UltraGridCell"/> belongs.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridColumn Column
		{
			get
			{

				CellsCollection cellsCollection		= this.PrimaryCollection as CellsCollection;

				if ( null == cellsCollection )
					return null;

				UltraGridRow row					= cellsCollection.Row;

				if ( null == row )
					return null;

				UltraGridBand band					= row.Band;

				if ( null == band )
					return null;

				// The column is found by the cell's position in its collection, so cells must stay
				// in column order.
				return band.Columns[ cellsCollection.IndexOf( this ) ];
			}
		}


		/// <summary>
		/// Retrieves/sets a value indicating whether or not the cell value has been modified.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool DataChanged
		{
			get
			{				
				
				object dataChanged = this.ViewState["DataChanged"];

				return null != dataChanged && (bool)dataChanged;
				
			}
			set
			{
				this.ViewState["DataChanged"] = value;
			}
		}


		/// <summary>
		/// An object that contains custom attributes for the grid cell. This property can be used 
		/// to store any data assocated with the grid cell.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public object Tag
		{
			get 
			{
				return this.ViewState["Tag"]; 
			}
			set 
			{
				this.ViewState["Tag"] = value;
			}
		}


        /// <summary>
        /// Indicates the value of the cell as a string.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraGridCell_P_Text")]
        [NotifyParentProperty(true),DefaultValue( null )]
		public string Text
		{

			get
			{
				UltraGridColumn column = this.Column;

				if ( null != column )
					return column.GetText( this.Value );

				object theValue = this.Value;

				if ( null == theValue )
					return null;

				switch (theValue.GetType().ToString())
				{
					case "System.DateTime":
						return ((DateTime)theValue).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")); 
					case "System.Single":
						return ((float)theValue).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")); 
					case "System.Double":
						return ((double)theValue).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")); 
					case "System.Decimal":
						return ((decimal)theValue).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")); 
					default:
						return theValue.ToString(); 
				}
			}
			set 
			{
				this.Value = value;
			}

		}

		/// <summary>
		/// Indicates the value stored in the cell.
		/// </summary>
		[LocalizedDescription("LD_UltraGridCell_P_Value")]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public object Value			
		{
			// A string stored for a Boolean column is parsed on every read and throws
			// FormatException if unparsable; a CheckBox column reads null as false.
			get
			{

				object val							= this.ViewState["Value"];
				UltraGridColumn column				= this.Column;

				if ( null != column )
				{
					if (column.DataType == "System.Boolean" && val is String)
					{
						try
						{
							val							= bool.Parse(val as string);
						}
						catch (System.FormatException ex)
						{
							throw new System.FormatException("The value " + ( null == val ? "null" : val ) + " could not be conveted to a boolean value", ex);
						}
					}

					if ( column.Type == ColumnType.CheckBox && null == val )
						val								= false;
					
				}
				return val;

			}
			set 
			{
                // The raw value is stored first and then replaced by the converted one; if
                // conversion throws, the raw value is kept.
                this.ViewState["Value"] = value;
				UltraGridColumn column = this.Column;
				if ( null != column && null != column.DataType && column.DataType.Length > 0 )
				{
					System.Type dt = System.Type.GetType(column.DataType);

					if ( null != dt && null != value && dt != value.GetType() && System.ComponentModel.TypeDescriptor.GetConverter(dt).CanConvertFrom(value.GetType()) )
						try
						{
							this.ViewState["Value"]  = System.ComponentModel.TypeDescriptor.GetConverter(dt).ConvertFrom(value);
						}
						catch ( Exception )
						{
						}
				}


				UltraGridRow row = this.Row;

				if ( null != row && null != column )
				{
					RowsCollection rowsCollection = row.PrimaryCollection;

					// The add-new row does not notify the calc manager.
					if ( null != rowsCollection && false == row.isAddNewRow )
						rowsCollection.NotifyCalcManager_ValueChanged( this );

					// Templated columns can have data-bound controls in them, which can perform their
					// own data-binding upon RowDataBound event. So when we update the value of a row,
					// we should rebind those data-bound CellItems so they update themselves using the
					// new value of the row's cell.
					//
					if ( column is TemplatedColumn ) 
					{
						TemplatedColumn tmplCol = (TemplatedColumn)column;
						int rowIndex = row.CollectionIndex;
						if ( rowIndex >= 0 && null != tmplCol.CellTemplate && null != tmplCol.CellItems 
							&& rowIndex < tmplCol.CellItems.Count && null != tmplCol.CellItems[ rowIndex ] )
							( (CellItem)tmplCol.CellItems[ rowIndex ] ).DataBind( );
					}

					UltraGridBand band = this.Band;
					// DataKeyField may list several comma separated fields. With one field that
					// matches the column, the row key is the value itself; otherwise the key is an
					// object array with one slot per field, created on first use, and this value
					// goes to the slot matching the column.
					if ( null != band && null != band.DataKeyField && band.DataKeyField.Length > 0 )
					{
						string[] keyFields = band.DataKeyField.Split( new char[] { ',' } );
						
						for ( int i = 0; i < keyFields.Length; i++ )
							keyFields[i] = keyFields[i].Trim( );

						// The single-field match compares against the untrimmed DataKeyField.
						if ( 1 == keyFields.Length && column.BaseColumnName == band.DataKeyField )
							row.DataKey = value;
						else
						{
							// Get the index within the split DataKeyField list.
							// 
							int keyFieldIndex;
							for ( keyFieldIndex = 0; keyFieldIndex < keyFields.Length; keyFieldIndex++ )
							{
								if ( keyFields[keyFieldIndex] == column.BaseColumnName )
									break;
							}
							
							if ( keyFieldIndex < keyFields.Length ) 
							{
								if ( null == row.DataKey || ! ( row.DataKey is object[] ) )
									row.DataKey = new object[ keyFields.Length ];

								( (object[])row.DataKey )[keyFieldIndex] = value;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// For internal usage only.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected internal StateChange CurrentCellChange
		{
			get
			{
				return _currentCellChange;
			}
			set
			{
				_currentCellChange = value;
			}
		}

		/// <summary>
		/// Retrieves the <see cref="UltraGridRow"/> to which this <see cref="UltraGridCell"/> belongs. Read-only property.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridRow Row
		{
			get
			{

				if ( null != this.PrimaryCollection )
					return ((CellsCollection)this.PrimaryCollection).Row;
				return null;
			}
		}

		/// <summary>
		/// Retrieves or sets <see cref="Infragistics.WebUI.UltraWebGrid.GridItemStyle"/> object for the <b>UltraGridCell</b> object,
		/// which determines the appearance of the object on the webpage.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraGridCell_P_Style")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))][LocalizedCategory("LC_Appearance")]
		public GridItemStyle Style
		{

			get
			{
				// The new style tracks view state only if tracking had already started on the
				// cell.
				if ( null == style ) {
					style = new GridItemStyle( this._isTrackingViewState );
				}

				// Reading Style turns off the band's row selection optimization, since a per-cell
				// style may differ from the row.
				if ( null != this.Row && null != this.Band )
					this.Row.Band.OptSelectRow = false;

				return style;

			}
			set 
			{
				style = value;
			}

		}

		/// <summary>
		/// Indicates the final cell style. Cell style is determined by a number of properties which get merged together into this cell style. 
		/// These properties are: <see cref="UltraGridColumn.CellStyle"/>, Row's Child Elements Style, <see cref="UltraGridRow.Style"/>, <see cref="UltraGridBand.RowStyleMerged"/>, <see cref="UltraGridBand.RowAlternateStyleMerged"/> and <see cref="UltraGridCell.Style"/>.
		/// Also <see cref="UltraGridLayout.MergeStyles"/> has to be <b>true</b> in order for the styles to be merged. The merging order of the styles is as described above.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle StyleMerged
		{
			get
			{
				// Merged style is computed once and cached. The base is the first style present
				// among cell, column cell style and row style; with MergeStyles on, column, row
				// and band row or alternate styles fill the remaining properties.
				if ( null == this.styleMerged )
				{
					UltraGridColumn column				= this.Column;
					UltraGridRow row					= this.Row;
					UltraGridBand band					= this.Band;

					this.styleMerged					= new GridItemStyle();

					if ( this.HasStyle )
						this.styleMerged.CopyFrom( this.Style );
					else if ( null != column && column.HasCellStyle )
						this.styleMerged.CopyFrom( column.CellStyle );
					else if ( null != row && row.HasStyle )
						this.styleMerged.CopyFrom( row.Style );

					if ( null != band && band.Layout.MergeStyles )
					{
						if ( null != column && column.HasCellStyle )
							this.styleMerged.MergeWith( column.CellStyle );

						if ( null != row && row.HasStyle )
							this.styleMerged.MergeWith( row.Style );

						if ( null != row )
						{
							if ( row.IsAlternate() )
								this.styleMerged.MergeWith( band.RowAlternateStyleMerged );
							else
								this.styleMerged.MergeWith( band.RowStyleMerged );
						}
					}

				}

				return this.styleMerged;

			}
			set 
			{
				this.styleMerged = value;
			}

		}


		/// <summary>
		/// Indicates whether the cell is selected or not.
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true), Browsable(false)]
		[LocalizedDescription("LD_UltraGridCell_P_Selected")]
		public bool Selected
		{
			get
			{
				UltraGridBand band					= this.Band;

				return ( null != band && null != band.Layout && band.Layout.SelectedCells.Contains( this ) );

			}
			set
			{

				UltraGridBand band				= this.Band;

				if ( null != band && null != band.Layout )
				{
					if ( value )
					{
						SelectType select			= band.SelectTypeCell;
						
						if ( select == SelectType.NotSet )
							select					= this.Band.Layout.SelectTypeCellDefault;

						if ( select == SelectType.NotSet || select == SelectType.None )
							return;

						// Clear the selection if necessary.
						//
						if ( select == SelectType.Single )
							band.Layout.SelectedCells.Clear();

						band.Layout.SelectedCells.Add( this );
					}
					else
					{
						band.Layout.SelectedCells.Remove( this );
					}
				}
			}
		}



		/// <summary>
		/// Indicates that <see cref="Infragistics.WebUI.UltraWebGrid.GridItemStyle"/> object was set for this cell
		/// and is not <b>null</b>.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasStyle
		{
			get
			{
				return ( null != this.style );
			}
		}

		/// <summary>
		/// Indicates the number of cells that this cell spans. Default value is one (1).
		/// </summary>
		[ DefaultValue( 1 ), NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridCell_P_ColSpan")]
		[LocalizedCategory("LC_Behavior")]
		public int ColSpan
		{
            get
            {
                object colSpan = this.ViewState["ColSpan"];

				if ( null != colSpan )
					return (int)colSpan;

                return 1;
            }
			set
			{
				// Zero, negative or too large spans are ignored. A span counts this column, e.g. 5
				// columns with this at index 3 allows at most 2. Merging columns reject spans.
				if ( value > 0 )
				{
					// If this cell's column merges cells or the specified span
					// is greater than the number of columns remaining then
					// don't do anything.
					// 
					UltraGridColumn theColumn = this.Column;

					if ( null != theColumn )
					{
						if ( theColumn.MergeCells || value > theColumn.Band.Columns.Count - theColumn.Index )
						{
							return;
						}
					}
                    this.ViewState["ColSpan"] = value;
				}
			}
				
		}

        /// <summary>
        /// Determines the number of rows that this cell spans. Default value is one (1).
        /// </summary>
		[LocalizedCategory("LC_Behavior"), DefaultValue(1), LocalizedDescription("LD_UltraGridCell_P_RowSpan"), NotifyParentProperty(true)]
		public int RowSpan
		{
            get
            {
                object rowSpan = this.ViewState["RowSpan"];

				if ( null != rowSpan )
					return (int)rowSpan;

                return 1;
            }
			set
			{
				if ( value > 0 )
				{
					UltraGridColumn column			= this.Column;
					UltraGridRow	row				= this.Row;

					if ( null != row && null != column )
					{
						// If this cell's column merges cells or the specified span is greater than
						// the number of rows remaining then don't do anything.
						//
						if ( column.MergeCells || value > row.ParentCollection.Count - row.Index || ( column.Band.Layout.UseFixedHeaders && !column.Header.Fixed ) )
							return;
					}

                    this.ViewState["RowSpan"] = value;
				}
			}
		
		}

		/// <summary>
		/// Indicates the <see cref="AllowEditing"/> property of the cell.
		/// </summary>
		/// <seealso cref="UltraGridColumn.AllowUpdate"/>
		/// <seealso cref="UltraGridLayout.ReadOnly"/>
		[DefaultValue(AllowEditing.NotSet), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridCell_P_AllowEditing")]
		public AllowEditing AllowEditing
		{
            get
            {
                object obj = this.ViewState["AllowEditing"];

				if ( null != obj )
					return (AllowEditing)obj;

                return AllowEditing.NotSet;
            }
			set
			{
				UltraGridColumn column = this.Column;

				if ( null != column )
				{
					UltraGridBand band = column.Band;

					// With a read-only layout, only values other than Yes are stored, so a cell
					// can't be made editable there.
					if ( null != band && null != band.Layout &&
						( band.Layout.ReadOnly == ReadOnly.NotSet ||
						  value != AllowEditing.Yes ) )
					{
                        this.ViewState["AllowEditing"] = value;
					}
				}
				else
				{
                    this.ViewState["AllowEditing"] = value;
				}
			}
		}

		internal int CellItemIndex
		{
            get
            {
                object index = this.ViewState["CellItemIndex"];

                if ( null != index )
                    return (int)index;

                return -1;

            }
			set
			{
                this.ViewState["CellItemIndex"] = value;
			}
		}

		/// <summary>
		/// Indicates the ToolTip for the cell.
		/// </summary>
		[LocalizedDescription("LD_UltraGridCell_P_Title")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(null), NotifyParentProperty(true)]
		public string Title
		{
            get
            {
                object title = this.ViewState["Title"];

                if ( null != title )
                    return (string)title;
                return null;
            }
			set
			{
                this.ViewState["Title"] = value;
			}
		}
	
		#region SmartCell#

		/// <summary>
		/// Returns/sets the unique key for the grid cell. The default is the cell column key.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[NotifyParentProperty(true), DefaultValue((string)null)]
		public override string Key 
		{
			get
			{
				object theKey = this.ViewState["Key"];

				if ( null == theKey )
				{
					UltraGridColumn c = this.Column;
					if (null == c)
						return null;
					else
						return c.Key;
				}
				return (string)theKey;
			}
			set
			{
				this.ViewState["Key"] = value;
			}
		}

		/// <summary>
		/// Specifies the URL that the cell gets redirected to when it is clicked on.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true), DefaultValue((string)null)]
		[LocalizedDescription("LD_UltraGridCell_P_TargetURL")]
		public string TargetURL
		{
            get
            {
                object url = this.ViewState["TargetURL"];

                if ( null != url)
                    return (string)url;

                return null;
            }
            set
            {
                this.ViewState["TargetURL"] = ( null == value ? null : value.Replace(" ", "%20" ) );
            }
		}
		
		#endregion



		#endregion

		#region Methods

		#region SmartCell#

		/// <summary>
		/// Returns the string representation of the cell. This is typically the cell's <see cref="UltraGridCell.Text"/> property.
		/// </summary>
		/// <returns>The string representation of the cell.</returns>
		public override string ToString()
		{
			string t = Text;
			// Empty text and the "CellText" placeholder fall back to a localized default string.
			return ((null != t) && ( t.Length > 0 ) && !t.Equals("CellText") )  ? t : Shared.SR.GetString("LV_UltraGridCell_ToStringText");
		}

		#endregion // SmartCell#

		/// <summary>
		/// Activates the cell.
		/// </summary>
		public void Activate()
		{
			// Throws if the cell is not in a column of a band with a layout.
			this.Column.Band.Layout.ActiveCell = this;
		}
 

		/// <summary>
		/// Returns the exact cell text to be displayed. This respects the formatting options from the cell's column.
		/// </summary>
		/// <returns>The exact cell text that is displayed in the grid cell.</returns>
		public string GetText()
		{

			UltraGridColumn column				= this.Column;

			if ( null == column )
				return "";

			return column.GetFormattedText( this.Value );

		}


		/// <summary>
		/// Copies properties from the specified cell into this cell.
		/// </summary>
		/// <param name="cell">The cell from which to copy properties from.</param>
		/// <returns>Returns the cell instance.</returns>
		public UltraGridCell CopyFrom( UltraGridCell cell )
		{
			// If we are copying the attributes from the cell to itself then we should 
			// do nothing. The following code resets the key when we call the reset and then
			// proceed with copying the attributes back into itself.
			//
			if ( cell == this )
				return this;

			this.AllowEditing = cell.AllowEditing;
			this.DataChanged = cell.DataChanged;
			this.Key = cell.Key;
			this.Tag = cell.Tag;
            this.Value = cell.Value;

			// We need to copy the col/row span values as well.
			//
			this.ColSpan = cell.ColSpan;
			this.RowSpan = cell.RowSpan;

			this.Title = cell.Title;

			this.TargetURL = cell.TargetURL;

			if ( null != cell.Column && cell.Key != cell.Column.Key )
				this.Key = cell.Key;
			
			// Only an existing style is reset, and a style is created only when the source has
			// one.
			if (this.HasStyle)
				this.Style.Reset();
				
			if (cell.HasStyle)
                this.Style.CopyFrom(cell.Style);


			return this;
		}


		/// <summary>
		/// Re-initializes the state of the control so that it does not contain anything added at run-time. 
		/// This is useful when re-populating the grid (i.e., when it's rebinding after a post-back).
		/// </summary>
		
		public void Reset()
		{
			// Clears all values kept in view state together with the style; the cached merged
			// style and attributes are kept.
			this._viewState			= null;
			this.style				= null;

		}

		#region IsEditable

		/// <summary>
		/// Returns a bool value indicating whether or not a cell can be edited.
		/// </summary>
		/// <returns>
		/// <p class="body">Returns a bool value indicating whether the cell can be edited. The cell's AllowEditing property overrides the Layout's ReadOnly setting. 
		/// If the AllowEditing property is set to AllowEditing.NotSet, this method will return a value congruent with Column's AllowUpdate property. </p>
		/// </returns>
		public bool IsEditable()
		{

			// determine if a given cell can be edited

			if ( this.AllowEditing != AllowEditing.NotSet)
				return ( this.AllowEditing == AllowEditing.Yes );

			return this.Column.IsEditable();
		}

		#endregion

		/// <summary>
		/// Builds the same "_rc" form as RenderID but is not cached and has no add-new case.
		/// </summary>
		internal string GetId()
		{
			UltraGridRow r = this.Row;
			System.Text.StringBuilder id = new StringBuilder();
			string line = r.GetRowLevel();
			string layoutName = r.Band.Layout.Name;
			id.Append(layoutName);
			id.Append("_");
			id.Append("rc");
			id.Append(line);
			id.Append("_");
			id.Append(this.Column.Index.ToString());
			return id.ToString();
		}

		#endregion

		#region ViewState

		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected StateBag ViewState
		{
			get
			{
				// The bag is created lazily and starts tracking if the cell already tracks, so
				// values set after TrackViewState are saved.
				if ( null == this._viewState )
				{
					this._viewState = new StateBag(false);
					if (this._isTrackingViewState)
						((IStateManager)this._viewState).TrackViewState();
				}
				return this._viewState;
			}
		}

		internal void SetDirty()
		{
			if (null != this._viewState)
			{
				ICollection Keys = this._viewState.Keys; 
				foreach (string stKey in Keys)
				{
					this._viewState.SetItemDirty(stKey,true);
				}
			}
		}

		#region Implement IStateManager

		bool _isTrackingViewState = false;
		StateBag _viewState;

		/// <summary>
		/// Returns true or false to indicate whether the state bag that exposes this style should track changes.
		/// </summary>
		protected bool IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
			set
			{
				this._isTrackingViewState = value;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.IsTrackingViewState;
			}

		}

		/// <summary>
		/// Loads the state that was saved with the <see cref="IStateManager.SaveViewState"/> method.
		/// </summary>
		/// <param name="savedState">The saved state.</param>
		protected virtual void LoadViewState(object savedState)
		{
			object[] state = null;

			if (null == savedState)
				return;


			state = (object[]) savedState;

			// Saved state is always a two element array of view state then style, matching
			// SaveViewState.
			if (state.Length != 2)
				throw new ArgumentException("Invalid ViewState");


			if (state[0] != null) 
			{
				((IStateManager)this.ViewState).LoadViewState(state[0]);

			}
			if (state[1] != null) 
			{
				((IStateManager)this.Style).LoadViewState(state[1]);

			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}

		/// <summary>
		/// Returns an object implementing that stores the changes in the state of the style.
		/// </summary>
		/// <returns>A state object that stores the changed state.</returns>
		protected virtual object SaveViewState() 
		{
			object baseState			= null;
			object styleState			= null;


			if (null != this._viewState)
				baseState				= ((IStateManager)this._viewState).SaveViewState();
			
			
			if (this.HasStyle)
				styleState				= ((IStateManager)this.Style).SaveViewState();

			
			// Null is returned when neither part has state, so unchanged cells add nothing to the
			// page.
			if (null != baseState || null != styleState )
			{
				object[] state			= new object[2];

				state[0]				= baseState;
				state[1]				= styleState;
				

				return state;
			}

			return null;
		}

		object IStateManager.SaveViewState() 
		{
			return this.SaveViewState();
		}

		/// <summary>
		/// Causes the style object to track changes so that they can be stored in the control's view state.
		/// </summary>
		protected virtual void TrackViewState() 
		{
			// Tracking is passed on to the bag and style only if they already exist; ones created
			// later pick it up from this flag.
			this._isTrackingViewState = true;

			if (null != this._viewState)
				((IStateManager)this._viewState).TrackViewState();

			if (this.HasStyle)
				((IStateManager)this.Style).TrackViewState();
		}

		void IStateManager.TrackViewState()
		{	
			this.TrackViewState();
		}

		#endregion

		#endregion


		#region Xpath


		/// <summary>
		/// Caches the index in the owning collection; -1 means not yet known. The sibling
		/// navigation methods overwrite it as they walk.
		/// </summary>
		internal int RenderIndex
		{
			get
			{
				if ( -1 == this.renderIndex )
					this.renderIndex = this.PrimaryCollection.IndexOf( this );

				return this.renderIndex;
			}
			set
			{
				this.renderIndex = value;
			}
		}



		#region IXPathDataNavigable#

		System.Xml.XPath.XPathNavigator IXPathNavigable.CreateNavigator()
		{
			return new XPathDataNavigator( this );
		}

		#endregion //IXPathDataNavigable#

		System.Collections.Hashtable														xpathAttributes;

		string IXPathDataNavigable.GetAttribute(string name)
		{

			// precess the render attributes
			if ( false == ((IXPathDataNavigable)this).HasAttributes )
				return null;

			return (string)this.xpathAttributes[name];
		}

		int IXPathDataNavigable.GetAttributeIndex( string name )
		{

			// precess the render attributes
			if ( false == ((IXPathDataNavigable)this).HasAttributes )
				return -1;


			int i = 0;
			foreach( string s in  this.xpathAttributes.Keys)
			{
				if (s == name)
					return i;
				i++;
			}
				return -1;
		}
  


		string IXPathDataNavigable.GetAttribute(int index)
		{

			// precess the render attributes
			if ( false == ((IXPathDataNavigable)this).HasAttributes )
				return null;


			int i = 0;
			foreach( string s in  this.xpathAttributes.Keys)
			{
				if (i == index)
					return (string)this.xpathAttributes[s];
				i++;
			}
			return null;
		}


		string IXPathDataNavigable.GetAttributeName(int index)
		{

			// precess the render attributes
			if ( false == ((IXPathDataNavigable)this).HasAttributes )
				return null;


			int i = 0;
			foreach( string s in  this.xpathAttributes.Keys)
			{
				if (i == index)
					return s;
				i++;
			}
			return null;
		}


		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				if (this.xpathAttributes == null)
					this.GenerateAttributes();

				if ( this.xpathAttributes.Count > 0 )
					return true;
				else
					return false;

			}
		}





		#region attribute generation


		internal bool Merged
		{
			get
			{
				return this.merged;
			}
			set
			{
				this.merged = value;
			}
		}



		internal int RowCellSpan 
		{
			get
			{
				return this.rowCellSpan;
			}
			set
			{
				this.rowCellSpan = value;
			}
		}

		internal int ColCellSpan 
		{
			get
			{
				return this.colCellSpan;
			}
			set
			{
				this.colCellSpan = value;
			}
		}


		/// <summary>
		/// Built once and cached. Add-new rows use "{layout}_anc{parent level}_{column}", other
		/// rows "{layout}_rc{level}_{column}", e.g. "G1_rc0_2".
		/// </summary>
		private string RenderID
		{
			get
			{
				if ( null == this.renderID )
				{
					string levelID = string.Empty;

					UltraGridRow row			= this.Row;
					UltraGridColumn column		= this.Column;
					UltraGridLayout layout		= column.Band.Layout;

					if ( row.isAddNewRow )
					{
						if ( null != row.ParentRow )
							levelID	= row.ParentRow.GetRowLevel(true);

						renderID = string.Format( "{0}_anc{1}_{2}", layout.Name, levelID, column.Index );
					}
					else
					{
						levelID = row.GetRowLevel();

						renderID = string.Format( "{0}_rc{1}_{2}", layout.Name, levelID, column.Index );
					}
				}

				return this.renderID;
			}
		}


		#region GenerateAttributes
		/// <summary>
		/// Builds the attribute table once per cell; HasAttributes calls this lazily, so later
		/// changes to value or style are not reflected until xpathAttributes is cleared. Running it
		/// also has side effects on the renderer (selected cell list, client sort flag) and on
		/// sibling cells and rows (Merged, HasMergedCells), so it must run exactly once per render
		/// pass.
		/// </summary>
		private void GenerateAttributes()
		{
			UltraGridCell cell				= this;
			UltraGridColumn column			= this.Column;
			UltraGridRow myRow				= this.Row;
			UltraGridBand myBand			= column.Band;
			UltraGridLayout layout			= myBand.Layout;

			RenderDHTMLGrid renderer		= (RenderDHTMLGrid)layout.Grid.getRenderer(false);
			object value					= cell.Value;
			string newValue					= null;

			xpathAttributes = new Hashtable();

			// Selected cells are appended to a shared comma separated list of quoted render IDs,
			// e.g. "G_rc0_1","G_rc2_3"; the comma is written only when the list already has
			// content.
			if ( cell.Selected )
			{
				if ( null == renderer.selectedCellsInfo )
					renderer.selectedCellsInfo = new System.Text.StringBuilder();
				if ( renderer.selectedCellsInfo.Length > 0 )
					renderer.selectedCellsInfo.Append( GridRendererBase.COMMA );
				renderer.selectedCellsInfo.Append( GridRendererBase.QUOTE );
				renderer.selectedCellsInfo.Append( this.RenderID );
				renderer.selectedCellsInfo.Append( GridRendererBase.QUOTE );
			}

            // HasCalcReference is checked first so that a cell without a formula does not create a
            // CellReference just to read HasError.
            bool hasCalcError               = this.HasCalcReference && this.CalcReference.HasError;

            // If the cell has a formula calc error (like circular reference error for example)
            // then highlight the cell with a different as specified in that property. If none
            // is specified then set the cell style that's in effect as usual.
            //
            if ( hasCalcError && column.HasFormulaErrorStyle )
                xpathAttributes["class"] = ((IXPathDataNavigable)column).GetAttribute( "calcErrorClass" );
            else if ( cell.HasStyle )
            {
                // set the css class
                //
                if ( cell.Style.CssClass.Length > 0 )
                    xpathAttributes["class"] = cell.Style.CssClass;

                // now write the inline styles
                string style = renderer.writeStyles( cell.Style, string.Empty );

                if ( style.Length > 0 )
                    xpathAttributes["style"] = style;
            }

			if ( cell.AllowEditing != AllowEditing.NotSet  )
				xpathAttributes["allowedit"] = cell.AllowEditing.ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture);

			if ( null != value )
			{ 
				// Format the text using editors if any even if Format is not specified.
				//
				if ( ( column.Format != null && column.Format.Length > 0
					|| null != column.editorControl && column.editorControl.CanRenderType( System.Type.GetType( column.DataType ) ) )
					&& column.Type != ColumnType.DropDownList
					|| !CultureInfo.CurrentCulture.Name.Equals("en-US") && ( value is DateTime || value is Single || value is Double || value is Decimal ) )
				{ 
					bool formattedText = false;

					if ( column.Format != null )
					{
						if ( ! ( null != column.editorControl && column.editorControl.CanRenderType( System.Type.GetType( column.DataType ) ) ) )
						{
							// Only these fixed date and time patterns are sent already formatted;
							// any other format falls through to the en-US culture text below.
							if ( column.Format.Equals("MM/dd/yyyy") || 
								column.Format.Equals("MM/dd/yy") ||
								column.Format.Equals("hh:mm") ||
								column.Format.Equals("HH:mm") ||
								column.Format.Equals("hh:mm tt") )
							{
								xpathAttributes["uV"] = column.GetFormattedText(value);
								if ((column is TemplatedColumn) && (((TemplatedColumn)column).CellTemplate != null))
								{
									xpathAttributes["iCT"] = column.GetFormattedText(value);
								}
								formattedText = true;
							}
						}
					}

					if ( !formattedText )
					{
						newValue = HttpUtility.HtmlEncode(column.GetCulturedText( value, CultureInfo.CreateSpecificCulture("en-US") ));
						xpathAttributes["uV"] =  newValue;
						if ((column is TemplatedColumn) && (((TemplatedColumn)column).CellTemplate != null))
						{
							xpathAttributes["iCT"] = newValue;
						}
					}
				}
				else if ((column is TemplatedColumn) && (((TemplatedColumn)column).CellTemplate != null))
				{
					newValue = HttpUtility.HtmlEncode(column.GetCulturedText( value, CultureInfo.CreateSpecificCulture("en-US") ));
					xpathAttributes["iCT"] = newValue;
				}
				
				// only write it for a dropdownlist whose value differs from the displayed text
				else if (column.Type == ColumnType.DropDownList && !value.ToString().Equals(cell.Text))
				{
					newValue = HttpUtility.HtmlEncode(column.GetCulturedText( value, CultureInfo.CreateSpecificCulture("en-US") ));

					xpathAttributes["iDV"] = newValue;
				}
			}

			string cTitleVal = cell.Title;
			if (null != cTitleVal && cTitleVal.Length > 0)
				xpathAttributes["title"] = HttpUtility.HtmlEncode(cTitleVal);
			else if ( layout.Section508Compliant )
				xpathAttributes["title"] = renderer.concat( HttpUtility.HtmlEncode( column.HeaderText ), ": ", 
					value == null ? string.Empty : HttpUtility.HtmlEncode( column.GetFormattedText( value ) ) );

			if ( null != cell.TargetURL && cell.TargetURL.Length > 0 )	
			{
				xpathAttributes["targetURL"] = column.ConvertToBrowserFriendly(cell.TargetURL, true);

				// A cell with a TargetURL needs its raw value on the client, so "uV" is filled
				// from the en-US text if the formatting branch above did not set it.
				if ( null == xpathAttributes[ "uV" ] )
				{
					if ( null == newValue )
						newValue = HttpUtility.HtmlEncode( column.GetCulturedText( value, CultureInfo.CreateSpecificCulture("en-US") ) );

					xpathAttributes["uV"] =  newValue;
				}	
			}
			else if ( cell.Column.Type == ColumnType.HyperLink )
			{
				if ( null != value )
				{
					if ( null == newValue )
						newValue = HttpUtility.HtmlEncode( column.GetCulturedText( value, CultureInfo.CreateSpecificCulture("en-US") ) );
					
					// For hyperlink columns a value starting with "@" is treated as the link
					// target itself.
					if ( newValue.StartsWith( "@" ) )
					{
						xpathAttributes["targetURL"] = newValue;
					}
				}
			}

			// The key is written only for the row being returned in a client response.
			if ( null != layout.Grid.ClientResponse && myRow == layout.Grid.ClientResponse.Row )
				xpathAttributes[ "key" ] = HttpUtility.HtmlEncode( cell.Key );

			// Setting wrap attribute only if it's true.
			// 
			if ( cell.StyleMerged.Wrap || (column is TemplatedColumn) && (((TemplatedColumn)column).CellTemplate != null))
				xpathAttributes[ "br" ] = "1";

			// merge the cells if necessary
			if ( false == this.Merged )
			{
				if ( column.MergeCells )
				{
					// Vertical merge walks following rows while the value stays equal; two null
					// values count as equal. Example: values A, A, A, B give RowCellSpan 3 on the
					// first cell and mark the next two merged.
					for( UltraGridRow nextRow = (UltraGridRow)((IXPathDataNavigable)myRow).GetNextSibling(); null != nextRow; nextRow = (UltraGridRow)((IXPathDataNavigable)nextRow).GetNextSibling() )
					{
						// don't merge cross page rows
						if ( (ViewType.Flat != layout.ViewType && nextRow.HasChildRows && myBand.ExpandableResolved != Expandable.No)
							|| (myBand.Index == 0 && layout.Pager.AllowPaging && nextRow.RenderIndex % layout.Pager.PageSize == 0)
							)
							break;

						UltraGridCell nextRowCell	= nextRow.Cells[ this.RenderIndex ];
						object nextRowCellVal		= nextRowCell.Value;

						if ( ( null != nextRowCellVal || null != value ) && ( null == value || !value.Equals( nextRowCellVal ) ) )
							break;

						nextRowCell.Merged			= true;

						this.RowCellSpan			++;
						nextRow.HasMergedCells		= true;
					}

					if ( this.RowCellSpan > 1 )
					{
						myRow.HasMergedCells		= true;

						xpathAttributes[ "rowSpan" ]
													= this.RowCellSpan.ToString();

						// Any row or column span turns off client side sorting, since sorting
						// would break the spanned layout.
						renderer.allowClientSort	= false;
					}
				}
				else
				{
					// Explicit spans apply only to visible columns, and to group-by columns only
					// when those are not hidden.
					if ( ( this.ColSpan > 1 || this.RowSpan > 1 )
						&& !column.Hidden
						&& ( false == column.IsGroupByColumn || myBand.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No )
						)
					{
						#region colSpan

						if ( this.ColSpan > 1 )
						{
							int remainingColumns		= this.ColSpan;

							// Each step absorbs one following cell; a cell in a merging column
							// stops the span. Example: ColSpan 3 over cells 2, 3, 4 gives
							// ColCellSpan 3 and marks cells 3 and 4 merged.
							for ( UltraGridCell nextCell = (UltraGridCell)((IXPathDataNavigable)this).GetNextSibling(); null != nextCell && remainingColumns > 1; remainingColumns-- )
							{
								if ( nextCell.Column.MergeCells )
									break;

								nextCell.Merged			= true;
								nextCell				= (UltraGridCell)((IXPathDataNavigable)nextCell).GetNextSibling();

								this.ColCellSpan		++;
							}

							if ( this.ColCellSpan > 1 )
							{
								myRow.HasMergedCells	= true;

								xpathAttributes[ "colSpan" ]
														= this.ColCellSpan.ToString();

								renderer.allowClientSort
														= false;
							}
						}

						#endregion //colSpan

						#region rowSpan

						if ( this.RowSpan > 1 )
						{
							int remainingRows			= this.RowSpan;

							for ( UltraGridRow nextRow = (UltraGridRow)((IXPathDataNavigable)myRow).GetNextSibling(); null != nextRow && remainingRows > 1; remainingRows-- )
							{
								// don't merge cross page rows
								if ( (ViewType.Flat != layout.ViewType && nextRow.HasChildRows && myBand.ExpandableResolved != Expandable.No)
									|| (myBand.Index == 0 && layout.Pager.AllowPaging && nextRow.RenderIndex % layout.Pager.PageSize == 0)
									)
									break;


								// Every column covered by the horizontal span is marked merged in
								// each absorbed row, so a 2x2 span hides three cells.
								for( int i = RenderIndex; i < RenderIndex + this.ColCellSpan; i++ )
								{
									UltraGridCell nextRowCell				= nextRow.Cells[ i ];

									nextRowCell.Merged	= true;
								}

								nextRow.HasMergedCells	= true;
								nextRow					= (UltraGridRow)((IXPathDataNavigable)nextRow).GetNextSibling();

								this.RowCellSpan		++;
							}

							if ( this.RowCellSpan > 1 )
							{
								myRow.HasMergedCells	= true;

								xpathAttributes[ "rowSpan" ]
														= this.RowCellSpan.ToString();

								renderer.allowClientSort
														= false;
							}
						}

						#endregion //rowSpan
					}

				}
			}
			else
			{
				xpathAttributes["merged"] = "1";
			}

		}		
		#endregion //GenerateAttributes

		#endregion //attribute generation

		#region IXPathDataNavigable#

		string IXPathDataNavigable.LocalName
		{
			get 
			{
				return "C";
			}
		}


		/// <summary>
		/// Returns always null
		/// </summary>
		string IXPathDataNavigable.Value
		{
			get
			{
				return null;
			}
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return System.Xml.XPath.XPathNodeType.Element; 
		}


		/// <summary>
		/// Always returns true.
		/// </summary>
		bool IXPathDataNavigable.HasChildren
		{
			get
			{
				return true;
			}
		}



		/// <summary>
		/// Starts the walk at index 0 and resets that cell's RenderIndex; a server-only first cell
		/// is skipped.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			if ( this.PrimaryCollection.Count == 0 )
				return null;

			UltraGridCell nextCell				= (UltraGridCell)this.PrimaryCollection.GetItem( 0 );
			nextCell.RenderIndex				= 0;

			if ( nextCell.Column.ServerOnly )
				nextCell						 = ((IXPathDataNavigable)nextCell).GetNextSibling() as UltraGridCell;

			return nextCell;

		}

		/// <summary>
		/// Cells of server-only columns are skipped by recursion, so client navigation never sees
		/// them; the result is null after the last cell.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{

			if ( this.RenderIndex == this.PrimaryCollection.Count - 1 )
				return null;

			UltraGridCell nextCell				= (UltraGridCell)this.PrimaryCollection.GetItem( this.RenderIndex + 1 );
			nextCell.RenderIndex				= this.RenderIndex + 1;

			if ( nextCell.Column.ServerOnly )
				nextCell						 = ((IXPathDataNavigable)nextCell).GetNextSibling() as UltraGridCell;
			
			return nextCell;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			if ( this.RenderIndex == 0 )
				return null;

			UltraGridCell previousCell			= (UltraGridCell)this.PrimaryCollection.GetItem( this.RenderIndex - 1 );
			previousCell.RenderIndex			= this.RenderIndex - 1;

			if ( previousCell.Column.ServerOnly )
				previousCell					= ((IXPathDataNavigable)previousCell).GetPreviousSibling() as UltraGridCell;
			
			return previousCell;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return (CellsCollection)this.PrimaryCollection;
		}



		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			if ( null == this.cellText )
				this.cellText					= new CellText( this );

			return this.cellText;
		}
		#endregion //IXPathDataNavigable#

		#endregion //Xpath

		/// <summary>
		/// Cells absorbed by a span and server-only columns write nothing, so the browser table
		/// stays aligned with the spans written on the owning cell.
		/// </summary>
		void IRenderable.Render( System.Web.UI.HtmlTextWriter stream )
		{
			if(Merged==true)  
				return;

			UltraGridCell cell				= this;
			UltraGridRow myRow				= this.Row;
			UltraGridColumn myColumn		= this.Column;
			UltraGridBand myBand			= myColumn.Band;
			UltraGridLayout layout			= myBand.Layout;

			if ( myColumn.ServerOnly )
				return;

			// If a column is a group by column then don't render the 
			// cells that correspond to it in the outlook
			// group by view style because those cells would have been rendered
			// as part of the change multiple columns header in the grouped columns row.
			//
			if ( myColumn.IsGroupByColumn && ViewType.OutlookGroupBy == layout.ViewType 
				&&	myBand.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No )
			{
				if ( myBand.SortedColumns.IndexOf( myColumn ) != myBand.SortedColumns.Count - 1
					|| myBand.GrouppedColumnsCount() != myBand.Columns.Count )
					return;
			}


			IXPathDataNavigable xpathDataNavigable		= this;
			bool hasAtt									= xpathDataNavigable.HasAttributes;
			RenderDHTMLGrid renderer					= (RenderDHTMLGrid)layout.Grid.getRenderer(false);


			// cell begin
			stream.WriteBeginTag( "td" );


			// An id is written only where client script can't locate the cell by position, that is
			// in rows with merged cells or in the add-new row.
			if ( myRow.HasMergedCells || myRow.isAddNewRow )
                stream.WriteAttribute("id", this.RenderID );


			#region attributes
			if (hasAtt)
			{

				RenderAttribute( "rowSpan", stream );
				RenderAttribute( "colSpan", stream );
				RenderAttribute("uV", stream);
				RenderAttribute("iCT", stream);
				RenderAttribute("iDV", stream);
				RenderAttribute("title", stream);
				RenderAttribute("targetURL", stream);
	
			}
			#endregion //attributes


			#region class

			// The class list joins band alternate or item class, column class, row class and the
			// cell's own class, in that order, into one class attribute.
			IXPathDataNavigable setClassNav						= myBand;
			bool gotClass										= false;
			string attVal										= null;
			string atClassName									= " class=\"";

			// Band row classes are skipped when row selection styling is active or for the add-new
			// row.
			if ( false == myBand.OptSelectRow && false == myRow.isAddNewRow )
			{
				// adding the class for alternate rows
				if ( myRow.IsAlternateRender() )
				{
					attVal										= setClassNav.GetAttribute("altClass");

					if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
					{
						gotClass								= true;
						stream.Write( atClassName );
						stream.Write( attVal );
					}
				}
				else
				{

					attVal										= setClassNav.GetAttribute("itemClass");

					if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
					{
						if ( false == gotClass )
						{
							gotClass							= true;
							stream.Write( atClassName );
						}
						else
							stream.Write( GridRendererBase.SPACE );

						stream.Write( attVal );
			
					}
				}
			}

			// column style class
			setClassNav									= myColumn;
			attVal										= setClassNav.GetAttribute( "class" );
			// adding the class
			if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
			{
				if ( false == gotClass )
				{
					gotClass							= true;
					stream.Write( atClassName );
				}
				else
					stream.Write( GridRendererBase.SPACE );

				stream.Write( attVal );
			}


			// row style class
			setClassNav									= myRow;
			attVal										= setClassNav.GetAttribute( "class" );
			// adding the class
			if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
			{
				if ( false == gotClass )
				{
					gotClass							= true;
					stream.Write( atClassName );
				}
				else
					stream.Write( GridRendererBase.SPACE );

				stream.Write( attVal );
			}


			attVal										= xpathDataNavigable.GetAttribute( "class" );
			// adding the class
			if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
			{
				if ( false == gotClass )
				{
					gotClass							= true;
					stream.Write( atClassName );
				}
				else
					stream.Write( GridRendererBase.SPACE );

				stream.Write( attVal );
			}
			// end the class attribute
			if ( gotClass )
				stream.Write( GridRendererBase.QUOTE );

			#endregion //class

			#region Style
			bool gotStyle										= false;
			string atStyleName									= " style=\"";

			// column style
			setClassNav											= myColumn;
			attVal												= setClassNav.GetAttribute( "style" );

			// adding the style
			if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
			{
				gotStyle										= true;
				stream.Write( atStyleName );
				stream.Write( attVal );
			}

			// row style
			setClassNav											= myRow;
			attVal												= setClassNav.GetAttribute( "style" );

			// adding the style
			if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
			{
				if ( false == gotStyle )
				{
					gotStyle									= true;
					stream.Write( atStyleName );
				}

				stream.Write( attVal );
			}

			attVal												= xpathDataNavigable.GetAttribute( "style" );

			// adding the style
			if ( false == UltraWebGrid.IsNullOrEmpty(attVal) )
			{
				if ( false == gotStyle )
				{
					gotStyle									= true;
					stream.Write( atStyleName );
				}

				stream.Write( attVal );
			}

			#region Hidden

			// Hidden columns are still written, with display:none, so cell positions stay the same
			// on the client.
			if (myColumn.Hidden)
			{
				if (false == gotStyle )
				{
					gotStyle										= true;
					stream.Write( atStyleName );
				}

				stream.Write("display:none;");
			}

			#endregion //Hidden

			// end the style attribute
			if ( gotStyle )
				stream.Write( GridRendererBase.QUOTE );

			#endregion //Style

			#region Cell
			if (myColumn.Type == ColumnType.Button)
			{
				if (myColumn.CellButtonDisplay == CellButtonDisplay.Always && layout.ReadOnly == ReadOnly.NotSet )
				{
					stream.WriteAttribute("onmousedown", "return igtbl_cancelEvent(event);");
				}
			}

			if ( cell.AllowEditing != AllowEditing.NotSet )
				stream.WriteAttribute( "allowedit", cell.AllowEditing.ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture) );
			#endregion //cell


			// The level attribute is needed only when grouping or a page past the first shifts row
			// positions; Substring(1) drops the first character of the page row level.
			if ( myBand.IsGrouped() || ( layout.Pager.AllowPaging && layout.Pager.CurrentPageIndex > 0 ) )
				stream.WriteAttribute( "level", renderer.concat( myRow.GetPageRowLevel( layout ).Substring(1), "_", myColumn.Index.ToString() ) );

            stream.Write('>');

			#region Rest of attributes
            // Content is wrapped in nobr unless wrapping was requested through the "br" attribute.
            if (xpathDataNavigable.GetAttribute("br") == null)
            {
                stream.WriteFullBeginTag("nobr");
            }

            ((IRenderable)this).RenderInner(stream);

            if (xpathDataNavigable.GetAttribute("br") == null)
            {
                stream.WriteEndTag("nobr");
            }
			#endregion //rest of attributes

			stream.WriteEndTag("td");
		}

		private void RenderAttribute( string name, HtmlTextWriter stream )
		{
			IXPathDataNavigable xpathDataNavigable		= this;

			if (xpathDataNavigable.GetAttribute(name) != null)
			{
				stream.WriteAttribute( name, xpathDataNavigable.GetAttribute(name));
			}
		}


		void IRenderable.RenderInner( System.Web.UI.HtmlTextWriter stream )
		{
			IXPathDataNavigable xpathDataNavigable		= this;
            	
			if (xpathDataNavigable.HasChildren == true)
			{
				for ( IXPathDataNavigable child = xpathDataNavigable.GetFirstChild(); child != null; child = child.GetNextSibling())
				{
					if (child  is IRenderable)
						((IRenderable)child).Render(stream);
				}
			}
		}


	}
}
