namespace Infragistics.WebUI.UltraWebGrid
{
	using Infragistics.WebUI.WebControls;
	using System;
	using System.Collections;
	using System.Drawing.Design;
	using System.Web;
	using System.Web.UI;
	using System.Xml.XPath;
	using System.ComponentModel;
	using System.Text;
    using Infragistics.WebUI.Shared.Util;

	/// <summary>
	/// HeaderBase is the base class for for <see cref="UltraGridColumn"/> headers.
	/// </summary>
	/// <remarks> 
	/// <p class="body">A header is associated with every column. It represents the column information that is displayed in a 
	/// pre-defined style within a <b>UltraWebGrid</b>. </p>
	/// <p class="body">The level of functionality and features available to a header is controlled by the functionality
	/// and features of the column.</p>
	/// </remarks>
	/// <seealso cref="ColumnHeader"/>
	/// <seealso cref="GroupHeader"/>
	[ System.ComponentModel.TypeConverterAttribute(typeof(ExpandableObjectConverter)) ]
	public class HeaderBase : KeyedObjectBase, IStateManager, IProvideImageDirectoryResolution, IXPathDataNavigable, IXPathNavigable
	{
		/// <summary>
		/// Number of slots in the array written by SaveViewState: bag, style, selected style, row
		/// layout info, image. LoadViewState rejects any other length, so both methods must change
		/// together.
		/// </summary>
		private const int expectedViewStateLength = 5;

		private Image headerBaseImage = null;
		private UltraGridBand       band  = null;
		private UltraGridColumn     column = null;
		private	GridItemStyle		style = null;
		private	GridItemStyle		styleMerged = null;
		internal GridItemStyle		selectedStyle = null;
		private	GridItemStyle		selectedStyleMerged = null;
		internal RowLayoutColumnInfo rowLayoutColumnInfo = null;

		/// <summary>
		/// spanX and spanY default to one cell; origX of -1 marks that no origin column has been
		/// assigned yet.
		/// </summary>
		internal int spanX = 1;
		internal int origX = -1;
		internal int spanY = 1;

		private bool _isTrackingViewState = false;
		private StateBag _viewState      = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public HeaderBase() 
			: this(false)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bTrack">Indicates whether or not to track state information of the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridColumn.Header"/>.</param>
		public HeaderBase(bool bTrack)
		{
			if ( bTrack )
			{
				this.TrackViewState();
			}

			// The image is created eagerly and passed the tracking flag, so Image is never null
			// and SaveViewState can call into it without a check.
			this.headerBaseImage = new Image( this, bTrack );
		}

		/// <summary>
		/// Returns the image that is displayed in the column/group header.
		/// </summary>
		/// <value></value>
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_HeaderBase_P_Image")]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public virtual Image Image
		{
			get { return this.headerBaseImage; }
		}

		internal UltraGridBand Band
		{
			get 
			{
				// While a column is attached, its band takes precedence and the field set through
				// the setter is ignored.
				return (this.column == null)?this.band:this.column.Band;
			}
			set
			{
				this.band = value;
			}
		}

		/// <summary>
		/// Specifies the tooltip text that is displayed in the <see cref="ColumnHeader"/> 
		/// when the user hovers over the header cell with the mouse.
		/// <p class="body">
		/// This property defaults to Empty (not set or empty). In that case, 
		/// if the <see cref="ColumnHeader.Caption"/> is set and the 
		/// <see cref="UltraWebGrid.AutoSizeHeaders"/> is not true, 
		/// the tooltip is set to the <see cref="ColumnHeader.Caption"/>.
		/// </p>
		/// </summary>
		/// <value></value>
		[System.ComponentModel.NotifyParentProperty (true)]
		[System.ComponentModel.DefaultValue(null)]
		[LocalizedDescriptionAttribute("LD_HeaderBase_P_Title")]
		public string Title
		{
			get
			{
				// A value that is not a string reads back as null because of the as cast.
				return this.ViewState[ "Title" ] as string;
			}
			set
			{
				this.ViewState[ "Title" ] = value;
			}
		}

		/// <summary>
		/// Sets or gets the value that is displayed in the column/group header.
		/// <p class="body">This property is initially set to Empty (not set or empty) meaning that header has no caption text.</p>
		/// </summary>
        [DefaultValue(null)]
		[LocalizedDescriptionAttribute("LD_HeaderBase_P_Caption")]
		[System.ComponentModel.NotifyParentProperty (true)]

		public string Caption
		{
			get 
			{
                object o = this.ViewState["Caption"];
                if (o != null)
					return (string)o;

				return null;
			}
			set 
			{
				this.ViewState["Caption"] = value; 
			}
		}

		/// <summary>
		/// Returns the UltraGridColumn object this header is associated with.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridColumn Column
		{
			get { return this.column; } 
		}


		protected internal virtual void SetColumn(UltraGridColumn column)
		{
			this.column = column;
			// Brings this header into the column's tracking state, so changes made after
			// attachment are recorded in view state.
			if ( ((IStateManager)this.column).IsTrackingViewState )
			{
				TrackViewState();
			}
		}


		/// <summary>
		/// Indicates whether or not this object has a <see cref="Style"/> object associated with it.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>
		/// Indicates whether or not an image has been assigned to the <see cref="ColumnHeader"/>.
		/// </summary>
		/// <value></value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasImage
		{
			get { return this.Image != null && this.Image.Url != null && this.Image.Url.Length > 0; }
		}

		/// <summary>
		/// Indicates whether or not this object has a <see cref="SelectedStyle"/> object associated with it.
		/// </summary>
		/// <value></value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasSelectedStyle
		{
			get { return this.selectedStyle != null; }
		}


		/// <summary>
		/// Sets or returns the unique key of this <see cref="HeaderBase"/>. Key values for <see cref="HeaderBase"/>s are case insensitive.
		/// </summary>
		[LocalizedDescriptionAttribute("LD_HeaderBase_P_Key")]
		public override string Key
		{
			get
			{
				// When no key of its own is stored, the header takes the column's key, or null
				// when it has no column.
				object o = this.ViewState["Key"] ;
				if( o == null )
				{
					if ( this.Column == null )
						return null;

					return this.Column.Key;
				}

				return o as string;
			}
			set
			{
				this.ViewState["Key"] = value;  
			}
		}

		/// <summary>
		/// Returns true if the Key has been set to a non-null value
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeKey()
		{
			string s = this.ViewState["Key"] as String;

			if (s == null)
				return false;

			if (s.Length == 0)
				return false;

			// A key equal to the column's key is not persisted, because the getter already falls
			// back to it.
			if (this.column != null && this.column.Key == s)
				return false;

			return true;
		}

		/// <summary>
		/// Indicates the appearance information of the <see cref="ColumnHeader"/>/<see cref="GroupHeader"/> when it is rendered in the browser.
		/// </summary>
		/// <value></value>
		[Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))] 
		[DefaultValue(null)]
		[LocalizedDescriptionAttribute("LD_HeaderBase_P_Style")]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[NotifyParentProperty (true)]
		public GridItemStyle Style
		{
			get 
			{
				if (this.style == null) 
				{
					// The new style starts tracking only if this header already tracks, so it
					// matches the header's tracking state.
					this.style = new GridItemStyle( this.IsTrackingViewState );
				}
				return this.style; 
			}
			set 
			{                
				this.style = value; 
			}
		}

		/// <summary>
		/// Returns a merged version of the Style and Band.HeaderStyle, if MergeStyles is true
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual GridItemStyle StyleMerged
		{
			get 
			{
				if (this.styleMerged == null) 
				{
					// The result is cached after the first read. A later change to Style or to the
					// band's header style does not show until the cache is replaced through the
					// setter.
					this.styleMerged = new GridItemStyle();
					
					if (this.HasStyle) 
					{
						this.styleMerged.CopyFrom(this.Style);
					}

					if (this.Band != null && this.Band.Layout.MergeStyles) 
					{
						// The second merge passes "height" explicitly, so height always comes from
						// the band's merged header style.
						this.styleMerged.MergeWith(this.Band.HeaderStyleMerged);
						//header height is typically defined in the band, not at the individual column level.
						this.styleMerged.MergeWith(this.Band.HeaderStyleMerged,"height");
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
		/// Indicates the appearance information of the <b>ColumnHeader</b>/<b>GroupHeader</b> when it is rendered in the browser and the cell in the column is selected.
		/// </summary>
        [Editor("Infragistics.WebUI.Design.StyleEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescriptionAttribute("LD_HeaderBase_P_SelectedStyle")]
        [DefaultValue(null)]
        [PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        public GridItemStyle SelectedStyle
		{
			get 
			{
				if (this.selectedStyle == null) 
				{
					this.selectedStyle = new GridItemStyle( this.IsTrackingViewState );
				}
				return this.selectedStyle; 
			}
			set 
			{                
				this.selectedStyle = value; 
			}
		}

		/// <summary>
		/// Returns a merged version of the SelectedStyle and Band.SelectedHeaderStyle, if MergeStyles is true
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedStyleMerged
		{
			get 
			{
				// Cached in the same way as StyleMerged. This one reads Column.Band, not Band, so
				// a header with a band but no column gets no band merge.
				if (this.selectedStyleMerged == null) 
				{
					this.selectedStyleMerged = new GridItemStyle();
					
					if (this.HasSelectedStyle) 
					{
						this.selectedStyleMerged.CopyFrom(this.SelectedStyle);
					}

					if (this.Column != null && this.Column.Band.Layout.MergeStyles) 
					{
						this.selectedStyleMerged.MergeWith(this.Column.Band.SelectedHeaderStyleMerged);
					}

				}
				return this.selectedStyleMerged;
			}
			set 
			{
				this.selectedStyleMerged = value;
			}
		}


		/// <summary>
		/// Indicates the row layout information associated with this header.
		/// </summary>
        [PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [NotifyParentProperty(true)]
        [LocalizedDescriptionAttribute("LD_HeaderBase_P_RowLayoutColumnInfo")]
		public RowLayoutColumnInfo RowLayoutColumnInfo
		{
			get 
			{
				if (this.rowLayoutColumnInfo == null) 
				{
					this.rowLayoutColumnInfo = new RowLayoutColumnInfo();
					// A layout info object created after tracking started must track as well, or
					// its changes would not be saved.
					if ( this.IsTrackingViewState )
					{
						((IStateManager)this.rowLayoutColumnInfo).TrackViewState();
					}
				}
				return this.rowLayoutColumnInfo; 
			}
			set 
			{                
				this.rowLayoutColumnInfo = value; 
			}
		}

		/// <summary>
		/// Returns true is the <see cref="RowLayoutColumnInfo"/> is not null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowLayoutColumnInfo
		{
			get { return this.rowLayoutColumnInfo != null; }
		}

		/// <summary>
		/// Returns the string representation of the header.
		/// </summary>
		/// <returns>A <b>String.Empty</b>.</returns>
		public override string ToString ()
		{
			return String.Empty;
		}

		/// <summary>
		/// Resets all properties back to default values.
		/// </summary>
		public virtual void Reset()
		{
            // Clearing the bag drops Title, Caption and Key together; row layout info and image
            // stay as they are.
            this._viewState = null;
			this.style = null;
			this.selectedStyle = null;
		}

		/// <summary>
		/// Copies the the settings of the source into this object all properties.
		/// </summary>
		/// <param name="source">
		/// <p class="body">The instance of <see cref="HeaderBase"/> from which all settings are to be copied.</p>
		/// </param>
		public virtual HeaderBase CopyFrom(HeaderBase source)
		{
			// Copying onto itself would reset the styles before reading them, so it is skipped.
			if (source == this)
				return this;

			// NOTE: Do not copy anything else here.
			this.Caption = source.Caption;
			
			// The target style is reset first, so a source without a style leaves the target with
			// an empty one rather than its old settings.
			if (this.HasStyle)
				this.Style.Reset();
			
			if (source.HasStyle)
				this.Style.CopyFrom(source.Style);

			if (this.HasSelectedStyle)
				this.SelectedStyle.Reset();
			
			if (source.HasSelectedStyle)
				this.SelectedStyle.CopyFrom(source.SelectedStyle);

			if (source.HasRowLayoutColumnInfo)
				this.RowLayoutColumnInfo.CopyFrom(source.RowLayoutColumnInfo);

			// Image settings are copied only when the source has a non-empty URL; otherwise the
			// target keeps its own image.
			if (source.Image != null && source.Image.Url != null && source.Image.Url.Length > 0)
			{
				Image			dstImage	= this.Image;
				Image			srcImage	= source.Image;
				dstImage.AlternateText		= srcImage.AlternateText;
				dstImage.Height				= srcImage.Height;
				dstImage.Width				= srcImage.Width;
				dstImage.Url				= srcImage.Url;
			}

			return this;
		}

		internal virtual void Render(GridRendererBase renderer)
		{
		}

		internal virtual void Render(StringBuilder r,GridRendererBase renderer,string indent)
		{
		}

		/// <summary>
		/// Marks every stored key as dirty so the whole bag, not only the changes, gets written on
		/// the next save.
		/// </summary>
		internal void SetDirty()
		{
			if (this._viewState != null)
			{
				ICollection keys = this._viewState.Keys;                
				foreach ( string key in keys )
				{
					_viewState.SetItemDirty( key, true );
				}				
			}
		}



		/// <summary>
		/// Gets the dictionary of state information that allows you to 
		/// save and restore the view of the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridColumn.Header "/>.
		/// </summary>
		/// <value></value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected StateBag ViewState 
		{
			get
			{
				if (this._viewState == null)
				{
					// The bag is created on first use and begins tracking if the header already
					// does, so values set afterwards are saved.
					this._viewState = new StateBag(false);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._viewState).TrackViewState();
					}
				}
				return this._viewState;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the server control is saving changes to its view state.
		/// </summary>
		/// <value></value>
		protected bool IsTrackingViewState
		{
			get { return this._isTrackingViewState; }
            set { _isTrackingViewState = value; }
		}


		bool IStateManager.IsTrackingViewState 
		{
			get { return this.IsTrackingViewState; }
		}

		/// <summary>
		/// Restores the previously saved state of the <see cref="Infragistics.WebUI.UltraWebGrid.HeaderBase "/>.
		/// </summary>
		/// <param name="savedState">An object that represents the control state to be restored.</param>
		protected virtual void LoadViewState(object savedState)
		{
			object[] state = null;

			if (savedState == null) return;

			// Slot order must match SaveViewState. Null slots are skipped, and the getters used
			// here create the style and layout objects on demand.
			state = (object[])savedState;
			if (state.Length != expectedViewStateLength) 
				throw new ArgumentException("Invalid ViewState");
			if (state[0] != null)
				((IStateManager)ViewState).LoadViewState(state[0]);
			
			if (state[1] != null)
				((IStateManager)Style).LoadViewState(state[1]);

			if (state[2] != null)
				((IStateManager)SelectedStyle).LoadViewState(state[2]);

			if (state[3] != null)
				((IStateManager)this.RowLayoutColumnInfo).LoadViewState(state[3]);

			if (state[4] != null)
				((IStateManager)this.Image).LoadViewState(state[4]);
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}

		/// <summary>
		/// Saves any server control view-state changes that have occurred since 
		/// the time the <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridColumn.Header"/> began tracking changes.
		/// </summary>
		/// <returns>
		/// An object that contains the current view state.
		/// If there is no view-state information, this method returns a null reference (Nothing in Visual Basic).
		/// </returns>
		protected virtual object SaveViewState()
		{
			object state0 = null;
			object state1 = null;
			object state2 = null;
			object state3 = null;
			object state4 = null;

			if (this._viewState != null)
				state0 = ((IStateManager)this._viewState).SaveViewState();

			if (this.HasStyle)
				state1 = ((IStateManager)this.Style).SaveViewState();
			
			if (this.HasSelectedStyle)
				state2 = ((IStateManager)this.SelectedStyle).SaveViewState();

			if (this.HasRowLayoutColumnInfo)
				state3 = ((IStateManager)this.RowLayoutColumnInfo).SaveViewState();

			// The image is always asked for its state, since the constructor guarantees it exists.
			state4 = ((IStateManager)this.Image).SaveViewState();

			// Returning null when every slot is empty lets the caller store nothing for an
			// unchanged header.
			if (state0 != null ||
				state1 != null ||
				state2 != null ||
				state3 != null ||
				state4 != null)
			{
				// Generate our array of ViewState information and return it.
				object[] state = new object[expectedViewStateLength];
				state[0] = state0;
				state[1] = state1;
				state[2] = state2;
				state[3] = state3;
				state[4] = state4;

				return state;
			}
			// If we don't have any ViewState information, then return a
			// null reference (Nothing in VB).
			return null;
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		/// <summary>
		/// Causes the <see cref="Infragistics.WebUI.UltraWebGrid.HeaderBase"/> to track changes 
		/// to its view state so they can be stored in the state object 
		/// <see cref="Infragistics.WebUI.UltraWebGrid.HeaderBase.ViewState"/> property.
		/// </summary>
		protected virtual void TrackViewState()
		{
			// The flag is set first so that objects created lazily afterwards begin tracking;
			// objects that already exist are switched on here.
			this._isTrackingViewState = true;

			if (this._viewState != null)
				((IStateManager)this._viewState).TrackViewState();

			if (this.HasStyle)
				((IStateManager)this.Style).TrackViewState();

			if (this.HasSelectedStyle)
				((IStateManager)this.SelectedStyle).TrackViewState();

			if (this.HasRowLayoutColumnInfo)
				((IStateManager)this.RowLayoutColumnInfo).TrackViewState();

			if (this.Image != null)
				((IStateManager)this.Image).TrackViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}


		#region IProvideImageDirectoryResolution

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ImageDirectory
		{
			get
			{
				if ( this.Band != null && this.Band.Grid != null )
					return this.Band.Grid.DisplayLayout.ImageUrls.ImageDirectory;
				else
					return string.Empty;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ImageDirectoryResolved
		{
			get
			{
				if ( this.Band != null && this.Band.Grid != null )
					return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(
						this.Band.Grid.DisplayLayout.ImageUrls.ImageDirectory,this.Band.Grid);
				else
					return string.Empty;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		string IProvideImageDirectoryResolution.ResolveImageUrl( string url )
		{
			// don't try to resolve null or empty strings
			//
			if (url == null || url.Length == 0 || this.Band == null || this.Band.Grid == null)
				return url;

			string urlToReturn = url;
			string wholeImageDirectory = this.Band.Grid.DisplayLayout.ImageUrls.ImageDirectory;
			char firstChar = urlToReturn[0];

			// don't resolve this url stuff
			//
			if(wholeImageDirectory != null && wholeImageDirectory.Length > 0 && 
				firstChar != '~' && firstChar != '.')
			{
				// Resolve md reference (server-side) if it was to md at design time
				wholeImageDirectory = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(
					wholeImageDirectory,this.Band.Grid);

				// Backslashes become forward slashes and one leading slash is removed, so a url
				// such as "\img\a.gif" joins the directory as "img/a.gif".
				urlToReturn = url.Replace( @"\", "/" );
					
				if(urlToReturn[0] == '/')
					urlToReturn = urlToReturn.Substring(1);

				return wholeImageDirectory + urlToReturn;
			}
            // All IProvideImageDirectoryResolution implementations should use this code to resolve relative URLs
            return Infragistics.WebUI.Shared.Util.ClientScript.ResolveUrl(url, this.Band.Grid);
        }

		string IProvideImageDirectoryResolution.ResolveImageResourceUrl(string path)
		{
			// Without a page there is nothing to resolve against, so the path is returned as it
			// stands.
			if(this.Band == null || this.Band.Grid == null || this.Band.Grid.Page == null)
				return path;
			return this.Band.Grid.Page.ClientScript.GetWebResourceUrl(this.Band.Grid.GetType(), path);
		}        
        #endregion //IProvideImageDirectoryResolution


		#region IXPathNavigable Members

		XPathNavigator IXPathNavigable.CreateNavigator()
		{
			return new XPathDataNavigator(this);
		}

		#endregion

		#region IXPathDataNavigable Members

		string IXPathDataNavigable.GetAttribute(string name)
		{
			// optimization for the case where there are no attributes
			if (((IXPathDataNavigable)this).HasAttributes == false)
				return null;
			return (string)this.xpathAttributes[name];
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			// optimization for the case where there are no attributes
			if (((IXPathDataNavigable)this).HasAttributes == false)
				return -1;
			int currentIndex = 0;
			// The position depends on Hashtable enumeration order, which is not insertion order;
			// indexes stay consistent only while the table is unchanged.
			foreach (string key in this.xpathAttributes.Keys) 
			{ 
				if (key == name) 
				{ // found it
					return currentIndex;
				}
				currentIndex ++;
			}
			return -1; // not found
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			// optimization for the case where there are no attributes
			if (((IXPathDataNavigable)this).HasAttributes == false)
				return null;
			int currentIndex = 0;
			foreach (string key in this.xpathAttributes.Keys) 
            { 
				if (currentIndex == index) 
				{ // found the index
					return (string)this.xpathAttributes[key];
				}
				currentIndex ++;
			}
			return null; // not found
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			// optimization for the case where there are no attributes
			if (((IXPathDataNavigable)this).HasAttributes == false)
				return null;
			int currentIndex = 0;
			foreach (string key in this.xpathAttributes.Keys) 
			{ 
				if (currentIndex == index) 
				{ // found the index
					return key;
				}
				currentIndex ++;
			}
			return null; // not found
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get 
			{
				// Generation runs only while the table is null. For a header with no column it
				// stays null, so every call tries again.
				if (this.xpathAttributes == null)
				{
					// generate the attributes for this node
					this.GenerateAttributes();
				}
				return this.xpathAttributes != null && this.xpathAttributes.Count > 0;
			}
		}
		
		private void GenerateAttributes()
		{
			// if no Column, we won't render this header.
			UltraGridColumn column = this.Column;
			if (column == null)
				return;

			this.xpathAttributes = new Hashtable();

			if ( !UltraWebGrid.IsNullOrEmpty(this.Caption) )
			{
				// The caption is URL-encoded before it goes into the attribute table, and an empty
				// caption adds no attribute.
				this.xpathAttributes["caption"] = RenderDHTMLGrid.UrlEncode( this.Caption, true );
			}

			this.GenerateHeaderAttributes();	
		}

		/// <summary>
		/// This method is called from the GenerateAttributes() method. HeaderBase derived classes 
		/// can override this method and add their own header attributes for Xml island generation.
		/// </summary>
		protected virtual void GenerateHeaderAttributes()
		{
		}

		string IXPathDataNavigable.LocalName
		{
			get 
			{ 
				return this.GetLocalName();
			}
		}
		
		/// <summary>
		/// A null local name marks this base header as a node that is not rendered; derived headers
		/// return their element name.
		/// </summary>
		protected virtual string GetLocalName()
		{
			// return null because this is a generic cell and should not be rendered.
			return null;
		}
		
		string IXPathDataNavigable.Value
		{
			get { return null; }
		}

		System.Xml.XPath.XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get { return false; }
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this.GetFirstHeaderSibling();
		}
		
		protected virtual IXPathDataNavigable GetFirstHeaderSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			return this.GetNextHeaderSibling();
		}

		protected virtual IXPathDataNavigable GetNextHeaderSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return this.GetPreviousHeaderSibling();
		}

		protected virtual IXPathDataNavigable GetPreviousHeaderSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			// The parent node is the owning column, or null when the header is not attached.
			return this.Column;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return null;
		}

		#endregion

		// This Hashtable is created only when HasAttributes is invoked. 
		// It represents the attributes we want to display in the current node.  The name is the key
		protected Hashtable xpathAttributes;
	}
}
