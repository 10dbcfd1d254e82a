/*
 * Exposes the grid's column, band, size, script and image settings by passing them through to
 * DisplayLayout, and drives the server-side life of the grid. Before rendering, PreRenderGrid
 * hides and links custom editor controls, regroups rows when needed, readies footer formulas and
 * registers the grid for postback. PerformGroupRows, SortGroupRows, GroupRows and UnGroupRows
 * rebuild the rows tree: they flatten any group-by levels, sort, and group again by the leading
 * group-by columns. CalculatePageCount then updates the pager. SaveViewState and LoadViewState
 * wrap the layout's own state, and LoadViewState rebuilds the back-references inside it. DataBind
 * fills rows from DataSource or from a DataSourceID control, and OnFilterPopulating can run it
 * again to gather filter values.
 */
#pragma warning disable 1591
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using Infragistics.WebUI.CalcEngine;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util.Serialization;
using Infragistics.WebUI.WebControls;

using Infragistics.WebUI.UltraWebGrid;
namespace Infragistics.WebUI.UltraWebGrid{
	public partial class UltraWebGrid
	{
	
		/// <summary>
		/// The root band's columns. Reading this property reads DisplayLayout.Bands[0], so bands
		/// beyond the first are reached only through Bands.
		/// </summary>
		[LocalizedCategory("LC_Data"), LocalizedDescription("LD_UltraWebGrid_P_Columns")]
		[ Editor( typeof( ColumnsEditor ), typeof( UITypeEditor ) ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ColumnsCollection Columns
		{
			get { return DisplayLayout.Bands[0].Columns;  }
			
		}

		/// <summary>
		/// Used by design time to answer whether the property is set ("Columns")
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeColumns()
		{
			// Reports a value to serialize only when lo is set, a root band exists and it holds at
			// least one column.
			return lo != null && 
				DisplayLayout.Bands[0] != null &&
				DisplayLayout.Bands[0].Columns != null && 
				DisplayLayout.Bands[0].Columns.Count > 0;
		}

		/// <summary>
		/// Used by design time to reset the property ("Columns")
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetColumns()
		{
			if ( !ShouldSerializeColumns() )
			{
				return;
			}
			
			// Only the root band's columns are cleared; other bands keep theirs.
			this.Columns.Clear();
			
			// At design time the designer is told that Columns changed, so the edit is persisted.
			if ( IsDesign )
				Infragistics.WebUI.Shared.Style.UpdateDesigner( this, "Columns" );
		}

		[ LocalizedCategory("LC_Data"), LocalizedDescription("LD_UltraWebGrid_P_Bands") ]
		[ Editor( typeof( BandsEditor ), typeof( UITypeEditor ) ) ]
		public BandsCollection Bands
		{
			get
			{
				// With no lo yet, a temporary collection is created once and returned on every
				// later call, so callers can still add bands at this stage.
				if ( lo == null )
				{
					if ( tempBands == null )
						tempBands = new BandsCollection();

					return tempBands;
				}
				else 
					return DisplayLayout.Bands;
			}
			
		}

		/// <summary>
		/// Used by design time to answer whether the property is set ("Bands")
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeBands()
		{
			// The root band is always present, so bands count as set only when there are two or
			// more.
			return lo != null && DisplayLayout.Bands.Count > 1;
		}

		/// <summary>
		/// Used by design time to reset the property ("Bands")
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetBands()
		{
			if ( !ShouldSerializeBands() )
			{
				return;
			}
			
			// we need to leave the root band
			for ( int i = this.Bands.Count - 1; i > 0; i--)
				this.Bands.RemoveAt(i);

			if ( IsDesign )
				Infragistics.WebUI.Shared.Style.UpdateDesigner( this, "Bands" );
		}

		[ LocalizedDescription("LD_UltraWebGrid_P_Height") ]
		[ LocalizedCategory("LC_Layout") ]
		[ NotifyParentProperty(true) ]
		public override System.Web.UI.WebControls.Unit Height
		{
			// The height is stored on the frame style of DisplayLayout rather than on the control
			// itself.
			get { return DisplayLayout.FrameStyle.Height;  }
			set {
				  // When lo is null the assigned value is dropped, and the getter then reads
				  // whatever DisplayLayout returns.
				  if ( lo != null ) DisplayLayout.FrameStyle.Height = value;
				  if ( IsDesign ) RaiseComponentChanged();
				}
			
		}
		[ LocalizedDescription("LD_UltraWebGrid_P_Width") ]
		[ NotifyParentProperty(true) ]
		[ LocalizedCategory("LC_Layout") ]
		public override System.Web.UI.WebControls.Unit Width
		{
			// Stored on the frame style like Height, and also dropped when lo is null.
			get { return DisplayLayout.FrameStyle.Width;  }
			set {  
				   if ( lo != null ) DisplayLayout.FrameStyle.Width = value;
				   if ( IsDesign ) RaiseComponentChanged();
				}
			
		}

		[NotifyParentProperty(true)]
		[Browsable(false)]
    	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    	[DefaultValue(false)]
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool DropDownCombo { get {return dropDownCombo; } set {dropDownCombo = value; } }

		[ Browsable(false) ]
        [EditorBrowsable( EditorBrowsableState.Never )]
		[ NotifyParentProperty(true) ]   
		[ DefaultValue(false) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DropDownComboInitDataSource { get { return dropDownComboInitDS; } set { dropDownComboInitDS = value; } }

		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        [EditorBrowsable( EditorBrowsableState.Never )]
		[DefaultValue(false)]
		public System.Text.StringBuilder RenderedPostJavaScript { get {return renderedPostJavaScript; } set {renderedPostJavaScript = value; } }

		/// <summary>
		/// Row count set when grouping runs; CalculatePageCount prefers it over the raw row count
		/// whenever it is nonzero.
		/// </summary>
		internal int AutoRowCount { get { return _autoRowCount; } set { _autoRowCount = value; } }

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ Browsable(false) ]
		[ DefaultValue(false) ]
		public bool IsXmlHttpRequest { get { return isXmlHttpRequest; } set { isXmlHttpRequest = value; } }

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileName") ]
		[ NotifyParentProperty(true) ]
		[ DefaultValue(null) ]
		[ LocalizedCategory("LC_JavaScript")]
		public string JavaScriptFileName
		{
			get
			{
				// Passed straight through to DisplayLayout; the setter also notifies the designer.
				return DisplayLayout.JavaScriptFileName;
			}
			set
			{
				DisplayLayout.JavaScriptFileName = value;

				if(this.IsDesign)
					this.RaiseComponentChanged();
			}
    
		}

		[ DefaultValue(null) ]
		[ LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileNameCommon") ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ NotifyParentProperty(true) ]
		[ LocalizedCategory("LC_JavaScript")]
		public string JavaScriptFileNameCommon
		{
			get
			{
				return DisplayLayout.JavaScriptFileNameCommon;
			}
			set
			{
				DisplayLayout.JavaScriptFileNameCommon = value;

				if(this.IsDesign)
					this.RaiseComponentChanged();
			}
    
		}
		[ LocalizedCategory("LC_Images") ]
		[ LocalizedDescription("LD_UltraGridLayout_P_ImageUrls") ]
		[ NotifyParentProperty(true) ]
		[ TypeConverter(typeof(ExpandableObjectConverter)) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ImageUrls ImageUrls
		{
			get
			{
				// Sets the back-reference to this grid on first read, so the ImageUrls object can
				// reach its grid.
				if(this.DisplayLayout.ImageUrls.grid == null)
					this.DisplayLayout.ImageUrls.grid = this;
				return this.DisplayLayout.ImageUrls;
			}
			set
			{
				this.DisplayLayout.ImageUrls = value;
			}
		}
		
		/// <summary>
		/// Kept in ViewState so it survives postbacks. It reads as false whenever
		/// InitializeDataSourceHandled returns true, whatever was stored, and also when nothing was
		/// stored.
		/// </summary>
		private bool RowsDeleted 
		{
			get
			{
				if (InitializeDataSourceHandled())
				{
					return false;
				}
				object obj = ViewState["RowsDeleted"]; 
				if (obj == null)
				{
					return false;
				}
				return (bool)obj;			
			}
			set
			{				
				ViewState["RowsDeleted"] = value;
			}
		}
	
		
		private void PreRenderGrid(object sender, EventArgs e)
		{
			// The renderer is created only once and reused; Render asks getRenderer for one again
			// with a true argument.
			if (this.renderer == null) this.renderer = this.getRenderer( false );

			IdentifyDocumentType( Page );

			// Checks every column of every band. Only Custom columns with a nonempty
			// EditorControlID are looked up.
			for ( int i=0; i < DisplayLayout.Bands.Count; i++  )
				for ( int j=0; j < DisplayLayout.Bands[i].Columns.Count; j++  )
					if ( DisplayLayout.Bands[i].Columns[j].Type == ColumnType.Custom &&
						DisplayLayout.Bands[i].Columns[j].EditorControlID != null &&
						DisplayLayout.Bands[i].Columns[j].EditorControlID.Length > 0 )
					{
						// first try the naming container of the grid
						Control c = RenderDHTMLGrid.FindControlNearGrid( DisplayLayout.Grid, DisplayLayout.Bands[i].Columns[j].EditorControlID );

						if ( c != null )
						{
							// A custom editor control whose first child is a grid is taken as the
							// column's web combo, unless one is already assigned. Every editor
							// control found with a style of its own is hidden, because the grid
							// shows it on the client.
							if ( c.Controls != null && c.Controls.Count > 0 && c.Controls[0] is UltraWebGrid )
								if ( DisplayLayout.Bands[i].Columns[j].ValueList.WebCombo == null )
									DisplayLayout.Bands[i].Columns[j].ValueList.WebCombo = (WebControl)c;

							if ( c is WebControl )
								((WebControl)c).Style.Add( "display", "none" );
							else if ( c is HtmlControl )
								((HtmlControl)c).Style.Add( "display", "none" );
						}
					}

			// An XmlHttp request only marks render time and returns, so it skips regrouping,
			// footer formulas, postback registration and the general JavaScript.
			if ( this.IsXmlHttpRequest )
			{
				this.isRendertime = true;
				return;
			}

			// Regroups when a grouping is pending. It also regroups when there is no DataSource,
			// paging is on, the pager shows a single page and there are more rows than one page
			// holds. For example, with PageSize 10, PageCount 1 and 25 rows, PerformGroupRows runs
			// and recalculates the page count.
			if ( this.NeedPerformGroupRows || ( this.DataSource == null && 
					this.DisplayLayout.Pager.AllowPaging && 
					this.DisplayLayout.Pager.PageCount == 1 &&
					this.DisplayLayout.Rows.Count > this.DisplayLayout.Pager.PageSize ))
				this.PerformGroupRows();

			// Footer formulas are prepared before the calc manager runs, so EnsureCalculated can
			// include them.
			ReadyFooterFormulas();

			if ( this.CalcManager != null )
				this.CalcManager.EnsureCalculated(this.DisplayLayout.CalcReference, true );
			
			if ( DisplayLayout.Grid.Page.Validators.Count > 0 ) {}
			
			// Without a Page there is nothing to register with, so registration and script output
			// are skipped.
			if (this.Page == null) return;
			// Registering for postback and raise-event makes the page hand postback data and
			// events back to this grid. GetPostBackEventReference makes the page emit its postback
			// script.
			this.Page.RegisterRequiresRaiseEvent(this);
			this.Page.RegisterRequiresPostBack(this);
			this.Page.GetPostBackEventReference(this);

			renderer.RenderGeneralJavaScript( Page );

			this.isRendertime = true;
			return;
		}
		
		/// <summary>
		/// Computes the number of pages and stores it in the pager. With custom paging the pager's
		/// own PageCount is returned unchanged.
		/// </summary>
		internal int CalculatePageCount()
		{
			if ( DisplayLayout.Pager.AllowCustomPaging )
				return DisplayLayout.Pager.PageCount;

			int pageCount = 1;
			if (DisplayLayout.Pager.AllowPaging)
			{		
				// If PerformGroupRows resulted in an AutoRowCount, use that so
				// the groups are not broken across pages.
				int totalRows = AutoRowCount;

				// When no grouped count exists, the total comes from serverRowsLength: under XML
				// load-on-demand when it is not negative, or for CustomBind. Otherwise the count
				// of rows held in DisplayLayout is used.
				if ( totalRows == 0 )
					totalRows = DisplayLayout.Pager.AllowPaging && (DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && this.serverRowsLength >= 0 || CustomBind) ? this.serverRowsLength : DisplayLayout.Rows.Count;

				int	pageSize = DisplayLayout.Pager.PageSize;

				// A page size of zero means one page holds every row. The pager's PageSize is
				// overwritten to match.
				if ( pageSize == 0 )
				{
					pageSize = totalRows;
					DisplayLayout.Pager.PageSize = pageSize;
				}

				// Rounds up, and an empty grid still gets one page. For example, 25 rows with
				// PageSize 10 gives 25 / 10 = 2, and the remainder 5 adds a page, so 3. Zero rows
				// gives 0, and the zero-total test raises it to 1. With PageSize 0 and 25 rows,
				// the size becomes 25 and the result is 1.
				pageCount = pageSize > 0 ? totalRows / pageSize : 0;

				if (pageSize > 0 && totalRows % pageSize > 0 || totalRows == 0 )
					pageCount++;

				DisplayLayout.Pager.PageCount = pageCount;
			}

			return pageCount;
		}

		


		/// <summary>
		/// Performs the grouping of data rows.
		/// </summary>
		public void PerformGroupRows()
		{
			// Child controls are ensured first, so the rows tree exists before it is rebuilt.
			this.EnsureChildControls();
			// The active cell and row are saved before regrouping and put back afterwards. A
			// group-by row is not kept as the active row, because the group-by rows are recreated.
			UltraGridCell activeCell = DisplayLayout.ActiveCell;
			UltraGridRow activeRow = DisplayLayout.ActiveRow is GroupByRow ? null : DisplayLayout.ActiveRow;

			// Suppress calc notifications while the rows are being reorganized
			if ( this.DisplayLayout.HasCalcReference )
				this.DisplayLayout.SuspendCalcManagerNotifications();

			// Replaces the top-level rows collection with the regrouped tree. SortGroupRows
			// recurses into child rows.
			DisplayLayout.Rows = this.SortGroupRows(DisplayLayout.Rows);

			DisplayLayout.ActiveRow = activeRow;
			DisplayLayout.ActiveCell = activeCell;

			// Page count is recalculated because regrouping changes how the rows divide into
			// pages.
			this.CalculatePageCount();

			// Clears the pending flag that PreRenderGrid checks, so the same request does not
			// regroup again.
			this.NeedPerformGroupRows = false;

			// Verify the group level footer formulas now that the rows
			// have been reorganized.
			if ( this.DisplayLayout.HasCalcReference )
			{
				this.DisplayLayout.ResumeCalcManagerNotifications();

				// now go through each band's reference
				for(int i = 0; i < this.DisplayLayout.Bands.Count; i++)
				{
					UltraGridBand band = this.DisplayLayout.Bands[i];

					// Footer formulas are checked per band, after notifications resume, so they
					// apply to the new group levels.
					band.CalcReference.VerifyGroupLevelFooterFormulas();
				}
			}
		}

		/// <summary>
		/// Sorts a rows collection
		/// <param name="rows">Rows collection</param>
		/// </summary>
		protected RowsCollection SortGroupRows(RowsCollection rows)
		{			
			// convert any GroupByRows to normal rows
			//
			rows = this.UnGroupRows(rows);

			// The band is read after ungrouping; UnGroupRows copies the Band onto the flat
			// collection it returns.
			UltraGridBand band = rows.Band;
			
			// restore any group by rows
			bool groupingColumn = false;

			// Grouping applies only in OutlookGroupBy view, and only when the first sorted column
			// is a group-by column.
			if ( this.DisplayLayout.ViewType == ViewType.OutlookGroupBy && 
				 band.SortedColumns.Count > 0 && 
				 band.SortedColumns[ 0 ].IsGroupByColumn )
				 groupingColumn = true;
		
			// Sorting runs on the flat rows, so equal group values sit next to each other.
			// GroupRows relies on that.
			rows.Sort( false );
									
			for ( int i = 0, count = rows.Count; i < count; i++ )
			{
				UltraGridRow row = rows[ i ];

				// When grouping, DataSourceIndex is renumbered to each row's sorted position.
				// UnGroupRows sets it to -1 beforehand.
				if ( groupingColumn )
					row.DataSourceIndex = i;
				// Child rows of each row are re-sorted and regrouped recursively, then reattached
				// with setRows.
				if ( row.HasChildRows ) 
					row.setRows( this.SortGroupRows( row.Rows ) );
			}


			if ( groupingColumn )
				rows = this.GroupRows(rows, band.SortedColumns[ 0 ]);
			else
				OnInitializeFooter( rows );
			
			return rows;
		}

		/// <summary>
		/// Groups the specified rows collection based on the specified column.
		/// </summary>
		/// <param name="rows">Collection fo UltraGridRows to be grouped</param>
		/// <param name="column">Column to use for grouping</param>
		/// <returns>A new RowsCollection that contains the re-arranged data source rows as GroupByRows.</returns>
		protected RowsCollection GroupRows( RowsCollection rows, UltraGridColumn column )
		{
			// A column that is not a group-by column leaves the rows as they are. Recursion into
			// the next sorted column ends here for non-group columns.
			if (!column.IsGroupByColumn)
				return rows;

			// The new collection takes over the source rows' recorded changes, band and owner, so
			// it stands in for the original.
			RowsCollection groupedRows = new RowsCollection(DisplayLayout.IsTrackingViewState);

            // keep the recorded changes of the original rows
            if(rows.IsTrackingViewState)
            {
                groupedRows.CopyChanges(rows.changes);
            }

			groupedRows.Band = rows.Band;
			groupedRows.SetOwner( rows.Owner );

			DisplayLayout.RegisterGroupByColumn( column );

			// The group by hierarchy version only needs to be bumped once for the collection of rows.
			column.BumpGroupByHierarchyVersion();

			// Walks the sorted rows and turns each run of equal values into one group. For
			// example, values A, A, B give two GroupByRows: the first holds two rows, the second
			// one row.
			for (int i=0; i<rows.Count; i++)
			{
				GroupByRow gbr = new GroupByRow(DisplayLayout.IsTrackingViewState);
				gbr.Rows.Band = rows.Band;
				gbr.Column = column;
				gbr.Value = rows[i].GetCellValue( column );
				gbr.setParentCollection( groupedRows );

				object val = rows[ i ].GetCellValue( column );                

				if ( rows.IsTrackingViewState && i < rows.Count )
					groupedRows.RecordChange( CreateCollectionChangeTriplet(CollectionChangeType.GroupByRowAdded, 0, 0) );	


				// Consumes consecutive rows whose value matches the group's value. Two nulls count
				// as equal; a null never matches a non-null value. Each matched row is moved into
				// the group's child rows.
				while ( i < rows.Count && 
					(( val == null && rows[ i ].GetCellValue( column ) == null ) ||
					( val != null && rows[ i ].GetCellValue( column ) != null && rows[ i ].GetCellValue( column ).Equals( val ) ) ) )
				{
					if ( rows.IsTrackingViewState )
						groupedRows.RecordChange( CreateCollectionChangeTriplet(CollectionChangeType.GroupByRowCollectionModified, 0, 0) );	

					gbr.Rows.InternalAdd( rows[ i ] );
					rows[ i ].setParentCollection( gbr.Rows );
					
					i++;
				}
				// Steps back one row, because the for loop's own increment would otherwise skip
				// the first row of the next group.
				i--;
				groupedRows.Add( gbr, false, false );

				// Finds this column's place among the sorted columns to decide whether the group
				// is the innermost level.
				int ndx = rows.Band.SortedColumns.IndexOf( column );

				// If no group-by column follows, the group is a leaf level, so the group row and
				// its row footer are initialized here.
				if ( ndx >= rows.Band.SortedColumns.Count - 1 || 
				     rows.Band.SortedColumns[ ndx + 1 ].IsGroupByColumn == false )
				{
					OnInitializeGroupByRow( gbr );
					OnInitializeFooter( gbr.Rows );
				}
			}
			// When another sorted column follows, each group's rows are grouped again by that
			// column. GroupRows returns the rows unchanged if that column is not a group-by
			// column. The group row is then initialized after its children are built.
			if ( rows.Band.SortedColumns.IndexOf( column ) < rows.Band.SortedColumns.Count - 1 )
			{
				foreach ( GroupByRow cBr in groupedRows ) 
				{
					cBr.setRows( this.GroupRows( 
						cBr.Rows, rows.Band.SortedColumns[ rows.Band.SortedColumns.IndexOf( column ) + 1 ] ) );
					OnInitializeGroupByRow( cBr );
				}
			}

			return groupedRows;
		}

		/// <summary>
		/// Ungroups a GroupByRows collection.
		/// </summary>
		/// <param name="rows">RowsCollection from which the GroupByRows are to be removed.</param>
		/// <returns>A RowsCollection of unaltered UltraGridRow's</returns>
		protected RowsCollection UnGroupRows( RowsCollection rows )
		{
			// Only the first row is tested; if it is not a GroupByRow, the collection is taken as
			// already flat and returned.
			if ( rows.Count == 0 || !(( rows[0] is GroupByRow ) ) )
				return rows;
			

			RowsCollection  ungroupedRows = new RowsCollection(DisplayLayout.IsTrackingViewState);
			// Recorded changes are copied across, so tracked state is not lost when the collection
			// is replaced.
			ungroupedRows.CopyChanges( rows.changes );

			ungroupedRows.Band = rows.Band;
			ungroupedRows.SetOwner( rows.Owner );

			// The grouping column is taken from the first group row and unregistered from the
			// layout.
			UltraGridColumn column = ((GroupByRow)rows[0]).Column;

			DisplayLayout.UnRegisterGroupByColumn( column );

			column.BumpGroupByHierarchyVersion();

			if ( rows.IsTrackingViewState )
				ungroupedRows.RecordChange( CreateCollectionChangeTriplet(CollectionChangeType.GroupByRowCollectionRemovedAll, 0, 0) );	

			foreach ( GroupByRow gBr in rows )
			{
				foreach ( UltraGridRow r in gBr.Rows )
				{
					// Use the internal add method since we don't want
					// duplicate recording of changes
					ungroupedRows.InternalAdd( r );
					// DataSourceIndex is reset to -1 on each row; SortGroupRows assigns fresh
					// indexes when it regroups.
					r.DataSourceIndex = -1;
					r.setParentCollection( ungroupedRows );
				}
			}
			// Removes one level per call and recurses, so nested groups flatten fully. For
			// example, groups by Country then City take two passes before plain rows remain.
			return this.UnGroupRows( ungroupedRows );
		}

		
		internal bool RenderStarted
		{
			get
			{
				return this.renderStarted;
			}
			set
			{
				this.renderStarted = value;
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			String gridName = GetGridName();

			// The layout name is reset on a first request. It is also reset when the computed name
			// differs, except during an XmlHttp request. The && operators bind before ||.
			if ( this.Page != null && !this.Page.IsPostBack || gridName != DisplayLayout.Name && !IsXmlHttpRequest )
				DisplayLayout.Name = gridName;
	
			// In design mode child controls are built directly on every render; otherwise they are
			// built only if not yet created.
			if (IsDesign)
			{
				this.CreateChildControls();
			}
			else
			{
				base.EnsureChildControls();
			}	

			// Throws unless the grid sits inside a server form, as ASP.NET requires for postback
			// controls.
			if ( Page != null )
				Page.VerifyRenderingInServerForm( this );

			// Absolute-positioning values from the inline style are copied to the layout for the
			// renderer.
			DisplayLayout.Left		= Attributes.CssStyle["LEFT"];
			DisplayLayout.Top		= Attributes.CssStyle["TOP"];
			DisplayLayout.Position	= Attributes.CssStyle["POSITION"];
			// Marks rendering as started before the renderer writes output.
			this.RenderStarted = true;

			getRenderer( true ).Render( output );
	
		}

		protected void RenderDesignTime( HtmlTextWriter output )
		{
			// Writes a fixed three-by-three placeholder table.
			output.Write( "<table>\r\n<tr><td>Cell11</td><td>Cell11</td><td>Cell11</td></tr><tr><td>Cell11</td><td>Cell11</td><td>Cell11</td></tr><tr><td>Cell11</td><td>Cell11</td><td>Cell11</td></tr></table>");
		}

		#region IPlugInConsumer Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		void IPlugInConsumer.AddFactory( IPlugInFactory factoryImpl )
		{
			((IPlugInConsumer)this.mRendererConsumer).AddFactory( factoryImpl );

			// Adding a plug-in factory marks the designer dirty so the change is saved; removing
			// one does not.
			if ( this.gridDesigner != null )
				this.gridDesigner.IsDirty = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void IPlugInConsumer.RemoveFactory( IPlugInFactory factoryImpl )
		{
			((IPlugInConsumer)this.mRendererConsumer).RemoveFactory( factoryImpl );
		}


		#endregion

		protected override void TrackViewState()
		{
			// Layout state tracking starts together with the control's own tracking, so later
			// layout changes get saved.
			base.TrackViewState();

			((IStateManager)DisplayLayout).TrackViewState();
		}

		// Override SaveViewState to also save the state of the layout
		// object
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object layoutState = ((IStateManager)DisplayLayout).SaveViewState();

			// The state is a two-element array of control and layout state. Null is returned only
			// when both parts are null.
			if ( baseState != null || layoutState != null )
			{
				object[] state = new object[2];

				state[0] = baseState;
				state[1] = layoutState;

				return state;
			}

			return null;

		}

		// Override LoadViewState to also load the state of the layout
		// object
		protected override void LoadViewState(object savedState) 
		{
			object baseState = null;
			object[] state = null;

			if ( savedState != null )
			{
				state = (object[])savedState;

				// The saved state must have exactly the shape that SaveViewState produces;
				// anything else throws.
				if ( state.Length != 2 )
					throw new ArgumentException("Invalid ViewState");

				baseState = state[0];
			}


			base.LoadViewState(baseState);

			// The layout loads its own part only when that part was saved.
			if ( state != null && state[1] != null )
				((IStateManager)lo).LoadViewState(state[1]);

			// set the layout's grid reference
			DisplayLayout.Grid = this;

			// reset any back references to the grid and layout objects as well
			this.DisplayLayout.Bands.Lo = this.DisplayLayout;
			if ( this.DisplayLayout.HasAddNewBox )
				this.DisplayLayout.AddNewBox.lo = this.DisplayLayout;
		
			if (this.DisplayLayout.GroupByBox != null)
				this.DisplayLayout.GroupByBox.lo = this.DisplayLayout;
		
			if (this.DisplayLayout.Pager != null) 
				this.DisplayLayout.Pager.lo = this.DisplayLayout;
		
			// Each selection collection is created if absent, or else given back its layout
			// reference.
			if ( DisplayLayout.selectedRows == null )
				DisplayLayout.selectedRows = new SelectedRowsCollection( DisplayLayout );
			else
				DisplayLayout.selectedRows.lo = DisplayLayout;

			if ( DisplayLayout.selectedCells == null )
				DisplayLayout.selectedCells = new SelectedCellsCollection( DisplayLayout );
			else
				DisplayLayout.selectedCells.lo = DisplayLayout;

			if ( DisplayLayout.selectedColumns == null )
				DisplayLayout.selectedColumns = new SelectedColsCollection( DisplayLayout );
			else
				DisplayLayout.selectedColumns.lo = DisplayLayout;

			// now that selected rows, cells, and columns exist we need to setup the 
			// rows again
			SetupRows( 0, DisplayLayout.Rows, null );

			// set up the back references of the bands, columns and value lists
			for ( int i=0; i < DisplayLayout.Grid.Bands.Count; i++ )
			{
				UltraGridBand band = DisplayLayout.Grid.Bands[i];
				band.setPrimaryCollection( DisplayLayout.Grid.Bands );
				// Each band's back-references to its collection and layout are restored, along
				// with those of its columns and value list items. Sorted columns are then rebuilt
				// from the strings held in state.
				band.Layout = lo;
				
				band.Columns.setBand( band );
				band.SortedColumns.setBand ( band );
				
				for ( int j=0; j < band.Columns.Count; j++ )
				{
					UltraGridColumn col = band.Columns[j];
					col.setPrimaryCollection( band.Columns );

					if ( col.HasValueList == true )
					{
						foreach ( ValueListItem item in col.ValueList.ValueListItems )
							item.PrimaryCollection  = col.ValueList.ValueListItems;

						col.ValueList.ValueListItems.ValueList = col.ValueList; 
					}
				}
				band.SortedColumns.RestoreFromStrings();
			}
            
			// Selection and the active row and cell are restored only when rows exist. They are
			// rebuilt from saved strings that point into the rows.
			if ( this.Rows.Count > 0 )
			{
				// Now restore the references to the selected rows and cells
				DisplayLayout.SelectedRows.RestoreFromStrings();
				DisplayLayout.SelectedCells.RestoreFromStrings();
				DisplayLayout.SelectedColumns.RestoreFromStrings();

				DisplayLayout.RestoreActiveRow();
				DisplayLayout.RestoreActiveCell();
			}

			// get access to GroupByColumnRegistry to
			// trigger deserialization
			object registry = this.DisplayLayout.GroupByColumnRegistry;

			// Records the DataSourceID in effect when state was loaded.
			BoundDataSourceID = this.DataSourceID;

		}	// LoadViewState{}

		/// <summary>
		/// Reattaches each row to its collection and its cells to the row, walking the tree
		/// recursively. The oldRows argument is not used.
		/// </summary>
		private void SetupRows( int bandIndex, RowsCollection rows, RowsCollection oldRows )
		{
			if ( rows == null )
				return;
			
			rows.Band = DisplayLayout.Bands[bandIndex];

			for ( int i=0; i < rows.Count; i++ )
			{
				UltraGridRow row = rows[i];

				row.setParentCollection( rows );
				row.Cells.Row = row;

				if ( !( row is GroupByRow ) )
					for ( int j=0; j < row.Cells.Count; j++ )
						row.Cells[ j ].PrimaryCollection  = row.Cells;
				else
					((GroupByRow)row).RestoreGroupColumn();

				if ( row.HasChildRows )
				{
					// A group-by row's children stay in the same band, while a data row's children
					// move to the next band. For example, a band 0 row under two group levels
					// still has band 0 rows beneath it.
					int childBandIndex = bandIndex;
					if ( !(row is GroupByRow ) )
						childBandIndex = bandIndex + 1;

					row.Rows.Band = DisplayLayout.Bands[childBandIndex];
					row.Rows.SetOwner( row );

					this.SetupRows( childBandIndex, row.Rows, null );
				}
			}
		}


		#region DataBinding Functions
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        [EditorBrowsable( EditorBrowsableState.Never )]
		public IDataSourceFieldSchema[] DataSourceSchema
		{
			get { return dataSourceSchema; }
			set { dataSourceSchema = value; }
		}

	
		// do the work required to get a hierarchical web data sourceview
		//
		public override void DataBind() 
		{
			base.DataBind();
			
			// A DataSourceID binding is tried first as a hierarchical view, then as a flat view,
			// and finally through GetData. An assigned DataSource binds directly with DataMember.
			if ( DataSource == null && IsBoundUsingDataSourceID)
			{				
				HierarchicalDataSourceView dataSource = GetHierarchicalDataSourceView();
				if ( dataSource != null ) 
				{
					dataBinding.DataBind( dataSource.Select(), string.Empty );
				}
				else
				{
					DataSourceView dv = GetDataSourceView() ;
					if ( dv != null )
					{
						dsArguments = new DataSourceSelectArguments();
						// Paging arguments are sent only when the view can page and can return a
						// total count.
						if (dv.CanPage == true && dv.CanRetrieveTotalRowCount == true) 
						{
							if (DisplayLayout.Pager.AllowPaging == true)
							{
								dsArguments.RetrieveTotalRowCount = true;
								dsArguments.MaximumRows = DisplayLayout.Pager.PageSize;
								// CurrentPageIndex counts from 1 here. For example, PageSize 20
								// and page 3 start at row 20 * 2 = 40.
								dsArguments.StartRowIndex = DisplayLayout.Pager.PageSize * (DisplayLayout.Pager.CurrentPageIndex - 1);
							}
							else if (DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && DisplayLayout.RowsRange > 0)
							{
								// Under XML load-on-demand with a positive RowsRange, one range of
								// rows is requested, starting at rowToStart.
								dsArguments.RetrieveTotalRowCount = true;
								dsArguments.MaximumRows = DisplayLayout.RowsRange; 
								dsArguments.StartRowIndex = rowToStart;
							}
						}
						// The rows arrive in DataSourceViewSelectCallBack, which records the total
						// row count before binding.
						dv.Select(dsArguments, new DataSourceViewSelectCallback(DataSourceViewSelectCallBack)); 
					}
					else
					{
						try
						{
							// An HttpException thrown while getting or binding the data is caught
							// and ignored, leaving the rows unbound.
							dataBinding.DataBind( GetData( ), string.Empty );
						}
						catch(System.Web.HttpException)
						{} 
					}
				}
				
			}
				// Follow through DataSource assignment here
			else 
			{
				dataBinding.DataBind( DataSource, DataMember );
			}

			// The bound rows get their cell template items here, since CreateChildControls does
			// not run once the children count as created.
			bool cellTemplatesPresent = false;
			for ( int i = 0; i < this.Bands.Count && !this.IsDesign; i++ )
				foreach ( UltraGridColumn col in this.Bands[i].Columns )
					cellTemplatesPresent |= col is TemplatedColumn && ((TemplatedColumn)col).CellTemplate != null;
			if ( cellTemplatesPresent )
			{
				this.InstantiateCellItems( this.Rows );
				this.FillCellItemsControlsCollection( this.Rows );
			}

			// Marking children as created keeps a later EnsureChildControls from rebuilding them
			// over the bound rows.
			ChildControlsCreated = true ;
			
			// When the grid was registered with a calc manager before, it unregisters and
			// registers again after binding.
			if ( lastCalcManagerGridRegisteredTo != null )
			{
				UnRegisterFromCalcManager();
				RegisterWithCalcManager();
			}
						
			// The number of top-level rows is saved to ViewState under the key shown.
			ViewState["_!ItemCount"] = this.Rows.Count;

			// Only the value lists need to be initialized here, the grid and the
			// columns bound to it initialize themselves.
			if (!this.IsDesign)
			{
				// Code to initialize the data bound Value Lists
				for (int i=0;i<this.Bands.Count;i++)
				{
					UltraGridBand band = this.Bands[i];
					for (int k=0; k<band.Columns.Count;k++)
					{
						UltraGridColumn column = band.Columns[k];
						// Only value lists that name a DataSourceID are bound here.
						if (column.HasValueList == true &&  !String.IsNullOrEmpty(column.ValueList.DataSourceID)  )
						{
							column.ValueList.DataBind();
						}
					}
				}		
			}
		}
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        [EditorBrowsable( EditorBrowsableState.Never )]
		public string BoundDataSourceID {
			get {
				return boundDataSourceID;
			}
			set {
				this.boundDataSourceID = value;
			}
		}
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable( false )]
		public string DesignDataSourceID
		{
			get{ 
				return designDataSourceID;	
			}
			set {
				designDataSourceID = value; 
			}
		}
		// do the work required to get a data sourceview
		//
		protected DataSourceView GetDataSourceView() 
		{
			if ( IsBoundUsingDataSourceID)
			{
				// The page is searched first, then each parent up the chain, so a data source in
				// the same naming container is found.
				Control ctrl = Page.FindControl(DataSourceID);

				if (ctrl == null)
				{
					// we didn't find the control. Search from the parent up
					for (Control ctl = Parent; (ctl != null) && (ctrl == null); ctl = ctl.Parent)
					{
						ctrl = ctl.FindControl(DataSourceID);
					}

					if (ctrl == null)
						return null;
				}

				IDataSource ds = ctrl as IDataSource;

				if (ds == null)
					return null;

				// The view is chosen by DataMember. Null is returned when no control is found or
				// it is not an IDataSource.
				return ds.GetView(DataMember);
			}
			return null;
		}
		
		
		/// <summary>
		/// Method to retrieve the DataSourceView from the DataSource
		/// </summary>
		public HierarchicalDataSourceView GetHierarchicalDataSourceView() 
		{
			if ( IsBoundUsingDataSourceID)
			{
				// Unlike GetDataSourceView, only the page is searched, with no parent walk.
				Control ctrl = Page.FindControl(DataSourceID);

				if (ctrl == null)
					return null;

				IHierarchicalDataSource ds = ctrl as IHierarchicalDataSource;

				if (ds == null)
					return null;
				
				return ds.GetHierarchicalView( DataMember );
			}
			else
				return null;
		}

		#endregion	
		#region Server Side Events
		private void DataSourceViewSelectCallBack(IEnumerable dataSource)
		{
			// The total count is read only when it was requested. It feeds serverRowsLength, which
			// CalculatePageCount uses for XML load-on-demand and CustomBind.
			if (dsArguments != null && dsArguments.RetrieveTotalRowCount == true)
				serverRowsLength = dsArguments.TotalRowCount;
			dataBinding.DataBind( dataSource, string.Empty );
		}

		#endregion

		#region Filter Drop-Down Population

		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraWebGrid_E_BeforeFilterPopulated")]
		public event FilterPopulatingEventHandler FilterPopulating
		{
			// Synchronized accessors lock on the instance while the handler list is combined or
			// removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { filterPopulatingHandler = (FilterPopulatingEventHandler) Delegate.Combine(filterPopulatingHandler, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { filterPopulatingHandler = (FilterPopulatingEventHandler) Delegate.Remove(filterPopulatingHandler, value); }
		}
		internal bool HasFilterPopulatingHandler()
		{
			return filterPopulatingHandler != null;
		}
		/// <summary>
		/// Raises FilterPopulating first. If a handler cancels or marks the event handled, the
		/// cancel flag is returned and no data is gathered.
		/// </summary>
		public virtual bool OnFilterPopulating(UltraGridColumn c, string parentDataKey, ArrayList al )
		{
			if ( filterPopulatingHandler != null )
			{
				FilterDropDownEventArgs args = new FilterDropDownEventArgs( c, parentDataKey, al );
				filterPopulatingHandler( this, args );
				if (args.Cancel || args.Handled)
					return args.Cancel;
			}
			// When OnInitializeDataSource returns false, the target list and column are stored in
			// fields before DataBind runs, and the list is sorted afterwards. For example,
			// gathered values C, A, B come back as A, B, C.
			if ( !OnInitializeDataSource() )
			{
				_filterValuesGatheredAtBind = al;
				_filterColumnForDataAck = c;
				DataBind();
				al.Sort();
			}
			// Reached when no handler canceled or handled the request, so the result is always
			// false.
			return false;

		}
		/// <summary>
		/// True only under XML load-on-demand with row filtering enabled on the layout or on at
		/// least one band.
		/// </summary>
		internal bool HasXmlFilteringButNoEvent()
		{
			if ( lo.LoadOnDemand != LoadOnDemand.Xml )
				return false;

			if ( lo.AllowRowFilteringResolved != RowFiltering.No )
				return true;

			foreach ( UltraGridBand band in Bands )
			{
				if ( band.AllowRowFilteringResolved != RowFiltering.No )
					return true;
			}

			return false;
		}
		#endregion
	}	// UltraWebGrid
}
