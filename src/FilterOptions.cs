using System;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid 
{
	/// <summary>
	/// Define how column filtering should behave
	/// </summary>
	public class FilterOptions : Infragistics.WebUI.Shared.WebComponentBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FilterOptions( )
			: base()
		{
		}

		private UltraGridLayout lo;
		/// <summary>
		/// Layout holder
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal UltraGridLayout Lo 
		{
			get
			{
				// The band's layout takes precedence. The stored lo field is used only while no
				// band is assigned.
				if( this.Band != null )
					return this.Band.Layout;
				return lo;
			}
			set 
			{
				lo = value;
			}
		}

		private UltraGridBand band;

		/// <summary>
		/// The band to which these options are associated with.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal UltraGridBand Band
		{
			get
			{ 
				return this.band; 
			}
			set 
			{ 
				this.band = value; 
			}
		}

		private const string defaultAllString = "";
		private const string defaultEmptyString = "";
		private const string defaultNonEmptyString = "";
		private const Infragistics.WebUI.Shared.DefaultableBoolean defaultGatherFilterData = Infragistics.WebUI.Shared.DefaultableBoolean.Default;
		/// <summary>
		/// Default drop down row count is 0
		/// </summary>
		private const int defaultDropDownRowCount = 0;

		/// <summary>
		/// Gets or sets a property which will determine whether middle layer controls (dropdown, checkbox) will be swapped out whenever required, resulting with slower performance, but this can get the value that this component was initialized from middle layer
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"), 
			LocalizedDescription("LD_FilterOption_P_GatherFilterData"),
			DefaultValue(Infragistics.WebUI.Shared.DefaultableBoolean.Default),
			NotifyParentProperty(true)
		]
		public  Infragistics.WebUI.Shared.DefaultableBoolean GatherFilterData
		{
			get 
			{
				Object gatherFilterData = ViewState["GatherFilterData"];

				if (gatherFilterData != null)
					return (Infragistics.WebUI.Shared.DefaultableBoolean)gatherFilterData;

				return Infragistics.WebUI.Shared.DefaultableBoolean.Default;
			}
			set
			{
				// Default is stored as null, so the getter falls back to Default and the value
				// never takes space in page state.
				if ( value == Infragistics.WebUI.Shared.DefaultableBoolean.Default )
					ViewState["GatherFilterData"] = null;
				else 
					ViewState["GatherFilterData"] = value;
			}
		}

		/// <summary>
		/// If dropdown style is 2 - the combo drop down will be changed to a List box, with as max rows as this property.
		/// </summary>
		[ 
			NotifyParentProperty(true),
			DefaultValue(defaultDropDownRowCount),
			LocalizedDescription("LD_FilterOptions_P_DropDownRowCount")
		]
		public int DropDownRowCount
		{
			get
			{
				Object dropDownRowCount = ViewState["DropDownRowCount"];
				if (dropDownRowCount == null)
					return defaultDropDownRowCount;
				return (int)dropDownRowCount;
			}
			set
			{
				// Zero and negative counts both clear the entry. For example, setting -5 reads
				// back as 0, the default.
				if (value <= 0)
					ViewState["DropDownRowCount"] = null;
				else
					ViewState["DropDownRowCount"] = value;
			}
		}
		
		/// <summary>
		/// Get or Sets the text to be displayed with the "all" expression. If null, localized default will be used. If "" - nothing will be displayed.
		/// </summary>
		[ 
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_AllString")]
		public string AllString 
		{
			get
			{
				Object allString = ViewState["AllString"];
				if (allString != null)
					return (string)allString;
				return defaultAllString;
			}
			set	
			{
				// Any value, including null, is stored as given. A null stored here reads back as
				// defaultAllString.
				ViewState["AllString"] = value;
			}
		}

		/// <summary>
		/// Get or Sets the text to be displayed with the "empty" expression. If null, localized default will be used. If "" - nothing will be displayed.
		/// </summary>
		[ 
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_EmptyString")]
		public string EmptyString 
		{
			get
			{
				Object emptyString = ViewState["EmptyString"];
				if (emptyString != null)
					return (string)emptyString;
				return defaultEmptyString;
			}
			set	
			{
				ViewState["EmptyString"] = value;
			}
		}

		/// <summary>
		/// Get or Sets the text to be displayed with the "Non empty" expression. If null, localized default will be used. If "" - nothing will be displayed.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_NonEmptyString")]
		public string NonEmptyString 
		{
			get
			{
				Object nonEmptyString = ViewState["NonEmptyString"];
				if (nonEmptyString != null)
					return (string)nonEmptyString;
				return defaultNonEmptyString;
			}
			set	
			{
				ViewState["NonEmptyString"] = value;
			}
		}

		/// <summary>
		/// Enables or disables the all condition filter expression
		/// </summary>
		[ 
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_ShowAllCondition"),
		DefaultValue( ShowFilterString.NotSet )]
		public ShowFilterString ShowAllCondition 
		{
			get
			{
				Object showAllCondition = ViewState["ShowAllCondition"];
				if (showAllCondition != null)
					return (ShowFilterString)showAllCondition;
				return ShowFilterString.NotSet;
			}
			set	
			{
				// NotSet is cleared rather than stored, so the getter's NotSet fallback and the
				// stored value never disagree.
				if (value != ShowFilterString.NotSet)
					ViewState["ShowAllCondition"] = value;
				else
					ViewState["ShowAllCondition"] = null;
			}
		}
		/// <summary>
		/// Enables or disables the empty condition filter expression
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_ShowEmptyCondition"),
		DefaultValue( ShowFilterString.NotSet )]
		public ShowFilterString ShowEmptyCondition 
		{
			get
			{
				Object showEmptyCondition = ViewState["ShowEmptyCondition"];
				if (showEmptyCondition != null)
					return (ShowFilterString)showEmptyCondition;
				return ShowFilterString.NotSet;
			}
			set	
			{
				if (value != ShowFilterString.NotSet)
					ViewState["ShowEmptyCondition"] = value;
				else
					ViewState["ShowEmptyCondition"] = null;
			}
		}

		/// <summary>
		/// Enables or disables the non empty condition filter expression
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_ShowNonEmptyCondition"),
		DefaultValue( ShowFilterString.NotSet )]
		public ShowFilterString ShowNonEmptyCondition 
		{
			get
			{
				Object showNonEmptyCondition = ViewState["ShowNonEmptyCondition"];
				if (showNonEmptyCondition != null)
					return (ShowFilterString)showNonEmptyCondition;
				return ShowFilterString.NotSet;
			}
			set	
			{
				if (value != ShowFilterString.NotSet)
					ViewState["ShowNonEmptyCondition"] = value;
				else
					ViewState["ShowNonEmptyCondition"] = null;
			}
		}

		/// <summary>
		/// Determines whether to apply as soon as filter condition is added or to wait for apply button press
		/// </summary>
		[
		DefaultValue( Infragistics.WebUI.Shared.DefaultableBoolean.Default ),
		LocalizedDescription("LD_FilterOptions_P_ApplyOnAdd"),
		NotifyParentProperty(true)]
		public Infragistics.WebUI.Shared.DefaultableBoolean ApplyOnAdd 
		{
			get
			{
				Object applyOnAdd = ViewState["ApplyOnAdd"];
				if (applyOnAdd != null)
					return (Infragistics.WebUI.Shared.DefaultableBoolean)applyOnAdd;
				return Infragistics.WebUI.Shared.DefaultableBoolean.Default;
			}
			set	
			{
				// The cast to object is needed so both branches of the conditional share a type,
				// with null standing for Default.
				ViewState["ApplyOnAdd"] = value == Infragistics.WebUI.Shared.DefaultableBoolean.Default ? null : (object)value ;
			}
		}

		/// <summary>
		/// Determines whether row filtering is allowed
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_FilterOptions_P_AllowRowFiltering"),
		DefaultValue( RowFiltering.NotSet )]
		public RowFiltering AllowRowFiltering
		{
			get
			{
				Object allowRowFiltering = ViewState["AllowRowFiltering"];
				if( allowRowFiltering != null )
					return (RowFiltering)allowRowFiltering;
				return RowFiltering.NotSet;
			}
			set	
			{
				// Unlike the other enum properties, NotSet is stored here rather than cleared.
				ViewState["AllowRowFiltering"] = value;
				// Notifies the grid that a component changed, for example so a designer refreshes;
				// this is skipped when no layout or grid is attached.
				if( this.Lo != null && Lo.Grid != null )
					Lo.Grid.RaiseComponentChanged();
			}
		}

		/// <summary>
		/// Style for the inner row in filterDropDown
		/// </summary>
		[ 
			NotifyParentProperty(true), 
			LocalizedDescription("LD_FilterOptions_P_RowFilterStyle"),
			LocalizedCategory("LC_Styles"),
			PersistenceModeAttribute(PersistenceMode.InnerProperty),
			Editor("Infragistics.WebUI.Design.StyleEditor, "+Infragistics.WebUI.Shared.AssemblyVersion.WEB_DESIGN_ASM_REF, typeof(UITypeEditor)),
			DefaultValue( null )
		]
		public GridItemStyle FilterDropDownStyle
		{
			get 
			{
				if ( filterDropDownStyle == null ) 
				{
					// The style is built lazily on first read, so the defaults below exist only
					// once something asks for the style.
					filterDropDownStyle = new GridItemStyle( base.IsTrackingViewState );
					filterDropDownStyle.CustomRules = "overflow:auto;";
					filterDropDownStyle.Font.Names = new string[] {"Verdana","Arial","Helvetica","sans-serif"};
					filterDropDownStyle.Font.Size = FontUnit.Parse("11px");
					filterDropDownStyle.Padding.Left = Unit.Pixel(2);
					filterDropDownStyle.BorderStyle = BorderStyle.Solid;
					filterDropDownStyle.BorderWidth = Unit.Pixel(1);
					filterDropDownStyle.BorderColor = System.Drawing.Color.Silver;
					filterDropDownStyle.BackColor = Color.White;
					filterDropDownStyle.Width = System.Web.UI.WebControls.Unit.Pixel(200);
				}
				return filterDropDownStyle;
			}
			set 
			{
				filterDropDownStyle = value;
				// The new style is attached to the owning grid only when a layout is reachable. A
				// style assigned before the band or layout is set keeps whatever Grid it already
				// had.
				if( value != null && Lo != null )
					value.Grid = Lo.Grid;
			}
		}

		/// <summary>
		/// Style for the inner row in filterHighlightRow
		/// </summary>
		[ 
			NotifyParentProperty( true ),
			LocalizedCategory( "LC_Styles" ),
			PersistenceModeAttribute(PersistenceMode.InnerProperty),
			Editor("Infragistics.WebUI.Design.StyleEditor, "+Infragistics.WebUI.Shared.AssemblyVersion.WEB_DESIGN_ASM_REF, typeof(UITypeEditor)),
			LocalizedDescription("LD_FilterOptions_P_HighlightRowStyle"),
			DefaultValue( null )
		]
		public GridItemStyle FilterHighlightRowStyle 
		{
		    get 
			{
				if (filterHighlightRowStyle == null) 
				{
					// As with the drop-down style, these defaults are applied only when the style
					// is first created here, not when a style is assigned through the setter.
					filterHighlightRowStyle = new GridItemStyle( base.IsTrackingViewState );
					// The hex text is parsed with base 16 into an int, which FromArgb then takes
					// as a packed color value.
					filterHighlightRowStyle.BackColor = Color.FromArgb( System.Convert.ToInt32("151c55" , 16) );
					filterHighlightRowStyle.ForeColor = Color.FromArgb(System.Convert.ToInt32("ffffff" ,16));
				}
			return filterHighlightRowStyle;
		    }
		    set 
			{
				filterHighlightRowStyle = value;
				if( value != null && Lo != null )
					value.Grid = Lo.Grid;
		    }
		}
		/// <summary>
		/// Returns a value indicating whether FilterHighlightRowStyle should be serialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFilterHighlightRowStyle 
		{
		    get { return (this.filterHighlightRowStyle != null); }
		}

		/// <summary>
		/// Returns a value indicating whether FilterDropDownStyle should be serialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFilterDropDownStyle 
		{
			get { return (this.filterDropDownStyle != null); }
		}

		/// <summary>
		/// Determines how rows are filtered
		/// </summary>
		[
		DefaultValue(Infragistics.WebUI.UltraWebGrid.RowFilterMode.NotSet),
		LocalizedDescription("LD_FilterOptions_P_RowFilterMode"),
		NotifyParentProperty(true)]
		public Infragistics.WebUI.UltraWebGrid.RowFilterMode RowFilterMode
		{
			get
			{
				Object rowFilterMode = ViewState["RowFilterMode"];
				if( rowFilterMode != null )
					return (Infragistics.WebUI.UltraWebGrid.RowFilterMode)rowFilterMode;
				return Infragistics.WebUI.UltraWebGrid.RowFilterMode.NotSet;
			}
			set	
			{
				// NotSet is cleared rather than stored, matching the getter's fallback.
				ViewState["RowFilterMode"] = value == Infragistics.WebUI.UltraWebGrid.RowFilterMode.NotSet ? null : (object)value;
			}
		}


		// Expected number of items in state bag
		private const int expectedViewStateSize = 3;

		///<summary>
		/// Loads the state array
		///</summary>
		public override void LoadViewState( object savedState )
		{
			// Load the values into the state bag
			object[] values = (object[])savedState;
			// A null state means SaveViewState found nothing to persist, so every property keeps
			// its default.
			if ( values == null )
				return;
			// The slot layout must match SaveViewState exactly: slot 0 is this object's own state,
			// slot 1 the drop-down style, slot 2 the highlight-row style.
			if( values.Length != expectedViewStateSize )
				throw new ArgumentException("Invalid ViewState");

			if ( values[0] != null )
				base.LoadViewState( values[0] );
			// Reading FilterDropDownStyle creates it with its built-in defaults first. The saved
			// style state is then applied over those defaults.
			if ( values[1] != null )
				((IStateManager)FilterDropDownStyle).LoadViewState( values[1] );
			if ( values[2] != null )
				((IStateManager)FilterHighlightRowStyle).LoadViewState( values[2] );
		}

		///<summary>
		/// Saves the state array
		///</summary>
		public override object SaveViewState()
		{
			// The slot order here is the contract LoadViewState checks; adding a slot means
			// changing expectedViewStateSize and both methods together.
			object[] values = new object[expectedViewStateSize];

			values[0] = base.SaveViewState();
			// A style is saved only once its getter has created it. Reading the getter, even just
			// to inspect it, makes HasFilterDropDownStyle true from then on.
			if ( this.HasFilterDropDownStyle )
				values[1] = ((IStateManager)FilterDropDownStyle).SaveViewState();
			if ( this.HasFilterHighlightRowStyle )
				values[2] = ((IStateManager)FilterHighlightRowStyle).SaveViewState();

			// Note - too protect agains breaking change, ignore empty viewstates
			for ( int i=0; i < values.Length; i++ )
				if ( values[ i ] != null ) 
					return values;
			return null;
		}

		/// <summary>
		/// Begin tracking changes
		/// </summary>
		public override void TrackViewState()
		{
			base.TrackViewState();
			// Only styles that already exist are told to start tracking. A style created later
			// picks up tracking from IsTrackingViewState in its constructor.
			if ( this.HasFilterDropDownStyle )
				((IStateManager)FilterDropDownStyle).TrackViewState();
			if ( this.HasFilterHighlightRowStyle )
				((IStateManager)FilterHighlightRowStyle).TrackViewState();
		}

		/// <summary>
		/// Convert to a string
		/// </summary>
		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// Reset all properties
		/// </summary>
		public override void Reset()
		{
			// Style objects are reset only if they were already created. Creating them here just
			// to reset them would make them count as present when state is saved.
			base.Reset();

			if ( this.HasFilterDropDownStyle )
				this.FilterDropDownStyle.Reset();
			
			if ( this.HasFilterHighlightRowStyle )
				this.FilterHighlightRowStyle.Reset();
		}

		/// <summary>
		/// Copy all properties from source
		/// </summary>
		public FilterOptions CopyFrom( FilterOptions source )
		{
			// Each value goes through the target's own setter, so Default and NotSet values are
			// cleared here rather than copied as stored entries.
			this.AllowRowFiltering = source.AllowRowFiltering;
			this.AllString = source.AllString;
			this.ApplyOnAdd = source.ApplyOnAdd;
			this.EmptyString = source.EmptyString;
			this.NonEmptyString = source.NonEmptyString;
			this.ShowAllCondition = source.ShowAllCondition;
			this.ShowEmptyCondition = source.ShowEmptyCondition;
			this.ShowNonEmptyCondition = source.ShowNonEmptyCondition;
			this.RowFilterMode = source.RowFilterMode;
			this.DropDownRowCount = source.DropDownRowCount;
			this.GatherFilterData = source.GatherFilterData;

			// The existing styles are reset first, so a source without a style leaves this one at
			// plain reset values.
			if ( this.HasFilterDropDownStyle )
				this.FilterDropDownStyle.Reset();
			
			if ( this.HasFilterHighlightRowStyle )
				this.FilterHighlightRowStyle.Reset();
			
			// Reading this.FilterDropDownStyle creates the target style with its defaults if
			// missing, and CopyFrom then overlays the source's values.
			if ( source.HasFilterDropDownStyle )
				this.FilterDropDownStyle.CopyFrom( source.FilterDropDownStyle );
			
			if ( source.HasFilterHighlightRowStyle )
				this.FilterHighlightRowStyle.CopyFrom( source.FilterHighlightRowStyle );

			// Returns this same instance so calls can be chained.
			return this;
		}

		#region "Member variables"
	
		/// <summary>
		/// These fields are internal so HasFilterDropDownStyle and HasFilterHighlightRowStyle can
		/// test them without triggering the lazy getters.
		/// </summary>
		internal GridItemStyle filterDropDownStyle;
		internal GridItemStyle filterHighlightRowStyle;

		#endregion

	}
}
