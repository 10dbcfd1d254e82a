using System;
using System.ComponentModel;
using System.Web.UI;
using System.Collections;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using Infragistics.WebUI.Shared;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Util;
using Infragistics.WebUI.Util.Serialization;
using System.Runtime.InteropServices;
using System.Xml;
using Infragistics.WebUI.Core.Optimization;
using Infragistics.WebUI.WebControls;
using Infragistics.WebUI.CalcEngine;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid 
{	
	#region UltraWebGrid
	/// <remarks>
	/// <P>
	/// The UltraWebGrid control is used to display sets of data items in a hierarchical grid layout that is based on a user configurable XML-based grid layout. The UltraWebGrid has
	/// many behaviors including Editing, Navigation, Sorting and Summaries.  All behaviors are fully accessible from server-side code. 
	/// </P>
	/// <P>The UltraWebGrid automatically detects the capabilities of each client and adjusts the visual style and features supported. Users of the UltraWebGrid are shielded from the 
	/// internal mechanics of distinguishing between browsers.  The UltraWebGrid has server-side events for working with actions that occur on the clients.</P>
	/// </remarks>
	public partial class UltraWebGrid
	{

		/// <summary>
		/// This event is fired when the UltraWebGrid is about to update data.
		/// </summary>
		/// <remarks>
		///	<p>
		///	This event is fired when a number of changes is made to the underlying grid data.  These changes include adding, deleting or updating rows in the grid.  The Message
		///	event provides a list of the changes using a StringBuilder.  Once the changes are persisted in a datasource and the underlying datasource is updated, the 
		///	DataBind method should be called.  This allows the grid to re-bind to any new or deleted data on the subsequent postback.  If the recordset returned by the Recordset 
		///	method is empty or contains no rows, this event will be automatically fired when the control is bound to the empty recordset.  
		///	</p>
		/// <p class="code">
		/// [C#]<br>
		///	<br>
		/// private void ugBatching_UpdateGrid(object sender, Infragistics.WebUI.UltraWebGrid.UpdateEventArgs e) {<br>
		/// </p>
		///	<p class="indent">
		/// // Return the messages to console <br>
		///	Console.WriteLine ( e.Message.ToString() ); <br>
		///	<br>
		///	// mark that we need to rebind once we persist changes.<br>
		///	bNeedToBind = true; <br>
		///	</p>	
		/// <p class="code">
		///	}<br>
		///	<br>
		///	[Visual Basic]<br>
		///	<br>
		///	Private Sub ugBatching_UpdateGrid(ByVal sender As Object, ByVal e As Infragistics.WebUI.UltraWebGrid.UpdateEventArgs)<br>
		/// </p>
		///	<p class="indent">
		///	' Return the messages to console<br>
		///	Console.WriteLine(e.Message.ToString())<br>
		///	<br>
		///	' mark that we need to rebind once we persist changes.<br>
		///	bNeedToBind = True<br>
		///	</p>
		/// <p class="code">
		///	End Sub<br>
		///	</p>
		/// </remarks>
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateGrid")]
		[LocalizedCategory("LC_Data")]
		public event UpdateGridEventHandler UpdateGrid 
		{
			add
			{
				updateGridHandler += value;
			}
			remove 
			{
				updateGridHandler -= value;
			}
		}
		/// <summary>
		/// PROTECTED: This method will fire the UpdateGrid event.
		/// </summary>
		/// <param name="grid">The UltraWebGrid </param>
		public virtual void OnUpdateGrid(UltraWebGrid grid)
		{
			// Each event is kept in its own private delegate field. A null field means no handler,
			// and the matching Handled method reports the same test.
			if ( updateGridHandler != null )
				updateGridHandler( this, new UpdateEventArgs( grid ));
		}

		/// <summary>
		/// PROTECTED: This method returns whether the UpdateGrid event is handled.
		/// </summary>
		internal bool UpdateGridHandled()
		{
			return ( updateGridHandler != null);
		}

		/// <summary>
		/// This event is fired when an individual UltraGridCell may have its value changed.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The UpdateCell event allows columns, cells and rows to be validated when a cell is updated by a user.  The event can be canceled by setting the Cancel property of the
		/// RowEventArgs instance to true.  This event is cancelable by default.  The UpdateCell event can be switched from Cancelable to Notification by setting the
		/// EventMode property of the ActivationObject any of the UpdateCell event sets to Notification. 
		/// </p>
		/// </remarks>
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateCell")]
		[LocalizedCategory("LC_Data")]
		public event UpdateCellEventHandler UpdateCell 
		{
			add
			{
				updateCellHandler += value;
			}
			remove 
			{
				updateCellHandler -= value;
			}
		}
		/// <summary>
		/// PROTECTED: This method will fire the UpdateCell event.
		/// </summary>
		/// <param name="cell">The associated <see cref="UltraGridCell">UltraGridCell</see></param>
		/// <param name="oldValue">The old value associated with the cell.</param>
		public virtual void OnUpdateCell(UltraGridCell cell, object oldValue)
		{
			if ( updateCellHandler != null )
			{
				// A new CellEventArgs is built only when a handler exists, and it carries the
				// value held before the change.
				CellEventArgs e = new CellEventArgs( cell , oldValue );
				updateCellHandler( this, e );
			}
		}

		/// <summary>
		/// PROTECTED: Returns whether the UpdateCell event is handled.
		/// </summary>
		internal bool UpdateCellHandled()
		{
			return ( updateCellHandler != null);
		}

		/// <summary>
		/// This event is fired when an individual UltraGridCell may have its value changed during Server Side Batching.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The UpdateCellBatch event allows columns and cells to be validated when a cell is updated by a user during Server Side
		/// Batching. The event can be canceled by setting the Cancel property of the RowEventArgs instance to true.  This event is 
		/// cancelable by default.  The UpdateCellBatch event can be switched from Cancelable to Notification by setting the
		/// EventMode property of the ActivationObject any of the UpdateCellBatch event sets to Notification. 
		/// </p>
		/// <p class="code">
		/// [C#]<br>
		///	<br>
		///	private void UltraWebGrid_UpdateCellBatch(object sender, Infragistics.WebUI.UltraWebGrid.CellEventArgs e){<br>
		///	<br>
		///	if ( e.Cell.Column != null){<br>
		///	<br>
		///	object value = Convert.DBNull;<br>
		///	<br>
		///	if  (e.Cell.Value != null)<br>
		///	value = e.Cell.Value;<br>
		///	<br>
		///	switch (e.Cell.Column.Key){<br>
		///	case "UnitPrice":<br>
		///	break;<br>
		///	<br>
		///	case "Quantity":<br>
		///	break;<br>
		///	<br>
		///	case "Discount":<br>
		///	break;<br>
		///	}	<br>
		///	}<br>
		///	}<br>
		///	<br>
		///	[Visual Basic]<br>
		///	<br>
		///	Private Sub UltraWebGrid_UpdateCellBatch(ByVal sender As Object, ByVal e As Infragistics.WebUI.UltraWebGrid.CellEventArgs)<br>
		///	<br>
		///	If Not e.Cell.Column Is Nothing Then<br>
		///	<br>
		///	Dim value As Object = Convert.DBNull<br>
		///	<br>
		///	If Not e.Cell.Value Is Nothing Then<br>
		///	value = e.Cell.Value<br>
		///	End If<br>
		///	<br>
		///	Select Case e.Cell.Column.Key<br>
		///	Case "UnitPrice"<br>
		///	Case "Quantity"<br>
		///	Case "Discount"<br>
		///	End Select<br>
		///	<br>
		///	End If<br>
		///	End Sub<br>
		///	</p>
		/// </remarks>
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateCellBatch")]
		[LocalizedCategory("LC_Data")]
		public event UpdateCellBatchEventHandler UpdateCellBatch 
		{
			add
			{
				updateCellBatchHandler += value;
			}
			remove 
			{
				updateCellBatchHandler -= value;
			}
		}
		/// <summary>
		/// PROTECTED: This method will fire the UpdateCellBatch event.
		/// </summary>
		/// <param name="cell">The associated <see cref="UltraGridCell">UltraGridCell</see></param>
		/// <param name="oldValue">The old value associated with the cell.</param>
		public virtual void OnUpdateCellBatch(UltraGridCell cell, object oldValue)
		{
			if ( updateCellBatchHandler != null )
			{
				CellEventArgs e = new CellEventArgs( cell , oldValue );
				updateCellBatchHandler( this, e );
			}
		}

		/// <summary>
		/// PROTECTED: Returns whether the UpdateCellBatch event is handled.
		/// </summary>
		internal bool UpdateCellBatchHandled()
		{
			return ( updateCellBatchHandler != null);
		}

		/// <summary>
		/// This event is fired when an UltraGridCell row is about to be updated.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The UpdateRow event is custom logic to be implemented while a row is being updated.  This is the opportunity to validate
		/// fields for the row, and also used to set the ActiveRowDirty flag to control canceling of the event.
		/// </p>		
		/// </remarks>
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateRow")]
		[LocalizedCategory("LC_Data")]
		public event UpdateRowEventHandler UpdateRow
		{
			add
			{
				updateRowHandler += value;
			}
			remove
			{
				updateRowHandler -= value;
			}
		}
		/// <summary>
		/// PROTECTED: This method will fire the UpdateRow event.
		/// </summary>
		/// <param name="row">The associated <see cref="UltraGridRow">UltraGridRow</see></param>
		/// <param name="oldRow">The old row associated with the row.</param>
		public virtual bool OnUpdateRow(UltraGridRow row, object oldRow)
		{
			if (updateRowHandler != null)
			{
				RowEventArgs e = new RowEventArgs( row, oldRow );
				updateRowHandler(this,e);
				// The caller receives the handler's Cancel value. With no handler, the update is
				// never cancelled.
				return e.Cancel;
			}

			return false;
		}

		/// <summary>
		/// PROTECTED: Returns whether the UpdateRow event is handled.
		/// </summary>
		internal bool UpdateRowHandled()
		{
			return (updateRowHandler != null);
		}

		/// <summary>
		/// This event is fired when an UltraGridCell row is about to be updated during Server Side Batching.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The UpdateRowBatch event is custom logic to be implemented while a row is being updated during Server Side Batching.  This is the 
		/// opportunity to validate fields for the row, and also used to set the ActiveRowDirty flag to control canceling of the 
		/// event.
		/// </p>		
		/// </remarks>
		[LocalizedDescription("LD_UltraWebGrid_E_UpdateRowBatch")]
		[LocalizedCategory("LC_Data")]
		public event UpdateRowBatchEventHandler UpdateRowBatch
		{
			add
			{
				updateRowBatchHandler += value;
			}
			remove
			{
				updateRowBatchHandler -= value;
			}
		}
		/// <summary>
		/// PROTECTED: This method will fire the UpdateRowBatch event.
		/// </summary>
		/// <param name="row">The associated <see cref="UltraGridRow">UltraGridRow</see></param>
		/// <param name="oldRow">The old row associated with the row.</param>
		public virtual bool OnUpdateRowBatch(UltraGridRow row, object oldRow)
		{
			if (updateRowBatchHandler != null)
			{
				RowEventArgs e = new RowEventArgs( row, oldRow );
				updateRowBatchHandler(this,e);
				// As with OnUpdateRow, the result is the handler's Cancel value, or false when no
				// handler is attached.
				return e.Cancel;
			}

			return false;
		}

		/// <summary>
		/// PROTECTED: Returns whether the UpdateRowBatch event is handled.
		/// </summary>
		internal bool UpdateRowBatchHandled()
		{
			return (updateRowBatchHandler != null);
		}

		/// <summary>
		/// This event is fired when an UltraGridRow parent is being expanded.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The DemandLoad event is fired when the LoadOnDemand property in the UltraGridLayout object is enabled to load the child
		/// rows of this data structure in the UltraGridCollection. The DataMember property associated with the UltraGridBand object
		/// specifies the database or datasource structure to use when loading the child rows.
		/// </p>
		/// </remarks>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebGrid_E_DemandLoad")]
		public event DemandLoadEventHandler DemandLoad
		{
			add
			{
				demandLoadHandler += value;
			}
			remove
			{
				demandLoadHandler -= value;
			}
		}
		/// <summary>
		/// PROTECTED: This method will fire the DemandLoad event.
		/// </summary>
		/// <param name="row">The parent <see cref="UltraGridRow">UltraGridRow</see>.</param>		
		public virtual void OnDemandLoad(UltraGridRow row )
		{
			// With no handler attached, no RowEventArgs is built and the call does nothing.
			if ( demandLoadHandler != null )
				demandLoadHandler( this, new RowEventArgs(row) );
		}

		/// <summary>
		/// PROTECTED: Returns whether the DemandLoad event is handled.
		/// </summary>
		internal bool DemandLoadHandled()
		{
			return ( demandLoadHandler != null);
		}

		/// <summary>
		/// Event triggered if the templates collection is lost while the grid is in inline
		/// code rendering mode (i.e., for a callback such as expanding a row).
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_TemplatedColumnRestored")]
		public event TemplatedColumnRestoredEventHandler TemplatedColumnRestored
		{
			add { templatedColumnRestoredHandler += value; }
			remove { templatedColumnRestoredHandler -= value; }
		}

		/// <summary>
		/// Event raised if the templates used in the grid are lost due to a callback.
		/// </summary>
		/// <param name="column">The column containing one or more templates.</param>
		public virtual void OnTemplatedColumnRestored(UltraGridColumn column)
		{
			// This is raised per column, so a handler sees each column with templates separately.
			if ( templatedColumnRestoredHandler != null )
				templatedColumnRestoredHandler(this, new ColumnEventArgs(column));
		}

		/// <summary>
		/// PROTECTED: Returns whether the TemplatedColumnRestored event is handled.
		/// </summary>
		internal bool TemplatedColumnRestoredHandled()
		{
			return ( templatedColumnRestoredHandler != null) ;
		}


		/// <remarks>
		/// <p class="body">
		/// The <b>SelectedIndexChanged</b>event is not rendered in the grid since the concept of a selected index is altogether different
		/// in a hierarchical grid.   To have equivalent behavior on an UltraWebGrid, examine the "Selected.Rows" collection in the
		/// layout or the "Selected.Rows" collection in a band to get a list of selected rows.
		/// </p>
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler SelectedIndexChanged 
		{
			add
			{
				// The handler is stored but is never invoked in this file.
				genericEventHandler += value;
			}
			remove 
			{
				genericEventHandler -= value;
			}
		}

		#region ISupportLicensing Members
		Infragistics.WebUI.Shared.UltraLicense IUltraLicensedComponent.License 
		{
			get{ return this.license; }
		}
		#endregion


		#region IDisposable Members
		/// <summary>
		/// Clean-up any license references and internal object's used by the grid.
		/// </summary>
		public override void Dispose()
		{
			this.isDisposing = true;

			// The license is disposed and then nulled, so a second Dispose skips it.
			if ( this.license != null )
			{
				((System.ComponentModel.License)this.license).Dispose();
				this.license = null;
			}
			// Only the references are dropped here, and no call is made on the calc manager.
			if (this.calcManager != null)
			{
				// Forget the registration.
				this.calcManager = null;
				
				this.lastCalcManagerGridRegisteredTo = null;
			}

			// Base disposal runs last, after the grid's own references are released.
			base.Dispose();
		}
		#endregion


		#region UI

		/// <remarks>
		/// <p class="body">Returns the Infragistics About dialog box for version information and licensing information.</p>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DesignOnly(true),
		LocalizedDescription("LD_UltraWebGrid_P_Aboutgetreturn"),
		LocalizedCategory("LC_Design"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		ParenthesizePropertyName(true)]
		public object About
		{
			// This is design-time only, and the getter always returns null. The editor named in
			// the attribute supplies the dialog.
			get { return null; }
		
		}

		#endregion

		#region Renderers
		/// <summary>
		/// PROTECTED: Sets renderer, protection determines whether Dynamic HTML or
		/// document write rendering is done, the order of tests to determine the
		/// renderer could be more efficient.
		/// </summary>
		internal GridRendererBase getRenderer(bool protection)
		{
			// The renderer is chosen once and cached. Later calls ignore protection and any change
			// in the request or in the Browser setting.
			if ( this.renderer != null )
				return this.renderer;
			

			UltraGridLayout layout = this.DisplayLayout;

			// Design mode is tested first and always gets the design renderer with an IE6 target.
			if ( this.IsDesign)
			{
				this.renderer = new Infragistics.WebUI.UltraWebGrid.RenderDesignHTML( layout );
				// Force DHTML mode here in which the client-side browser language differences are handled.
				layout.Browser = BrowserTarget.IE6;
				return this.renderer;
			}

			// Previously CodeRendering mode didn't pass through the following block
			// so we force it here. 
			if ( protection || this.Page == null || this.IsDesign )
			{
				// With protection set or no page there is no request to inspect, so DHTML with an
				// IE6 target is used.
				this.renderer = new Infragistics.WebUI.UltraWebGrid.RenderDHTMLGrid( layout );
				layout.Browser = BrowserTarget.IE6;
				return this.renderer;
			}
			if (this.Browser == BrowserLevel.DownLevel)
			{
				// DownLevel skips browser detection, so layout.Browser is left as it was.
				this.renderer = new Infragistics.WebUI.UltraWebGrid.RenderDnLvlHTML( layout );
				return this.renderer;
				
			}

			// determin browser and rendering system
			string brows = this.Page.Request.Browser.Browser;
			string ver = this.Page.Request.Browser.Version;
			string [] brwsVer = ver.Split(new char[] {'.'});
	
			// Both version parts default to zero. A part that is not a number, or is too large for
			// Int32, stays at zero. The major part is read first, so a bad minor part does not
			// clear it.
			int majVer = 0;
			int subVer = 0;
			try 
			{
				if ( brwsVer.Length > 0) majVer = Convert.ToInt32(brwsVer[0]);
				if ( brwsVer.Length > 1) subVer = Convert.ToInt32(brwsVer[1]);
			}
			catch(System.ArgumentException)
			{
			}
			catch(System.FormatException)
			{
			}
			catch(System.OverflowException)
			{
			}

			// first we consider the client and according to it                //  we choose UpLevel or DownLevel or Xml
			if (brows.Equals("IE"))
			{
				// An UpLevel setting overrides the version number, so an IE reporting below 5
				// still gets an IE5 or IE6 target.
				if (majVer >= 5 || this.Browser == BrowserLevel.UpLevel)
				{
					// For example, "5.01" gives 5 and 1, which is IE5. "5.5" gives 5 and 5, which
					// is IE6, and "6.0" is also IE6. An UpLevel setting with "4.0" also reaches
					// this test and yields IE5.
					if ((majVer <= 5 && subVer < 5 ))
						layout.Browser = BrowserTarget.IE5;
					else
						layout.Browser = BrowserTarget.IE6;					
				}
				else
				{
					layout.Browser = BrowserTarget.IE4;					
				}
			}
			else if ( brows.Equals("Netscape") ) 
			{
				if ( majVer >= 5 || Browser == BrowserLevel.UpLevel)
				{
					// Firefox and Netscape 8 share the FireFox target. The tests run in this
					// order, so a user agent naming both Firefox and Netscape/7 gets FireFox.
					if ( this.Page.Request.UserAgent.IndexOf("Firefox") >= 0)
					{
						layout.Browser = BrowserTarget.FireFox;					
					}
					else if ( this.Page.Request.UserAgent.IndexOf("Netscape/8") >= 0)
					{
						layout.Browser = BrowserTarget.FireFox;					
					}
					else if ( this.Page.Request.UserAgent.IndexOf("Netscape/7" ) >= 0)
					{
						layout.Browser = BrowserTarget.Net7;					
					}
					else
					{
						layout.Browser = BrowserTarget.Net6;					
					}
				}
				else
				{
					layout.Browser = BrowserTarget.Net4;					
				}
			}
			else if ( brows.Equals("Gecko") ) 
			{
				// For Gecko and unknown browsers only Firefox changes the target. Any other agent
				// keeps whatever Browser value the layout already holds.
				if ( this.Page.Request.UserAgent.IndexOf("Firefox") >= 0)
				{
					layout.Browser = BrowserTarget.FireFox;					
				}
			} 
			// unknown browser
			else 
			{
				if ( this.Page.Request.UserAgent.IndexOf("Firefox") >= 0)
				{
					layout.Browser = BrowserTarget.FireFox;					
				}
			}

			// second we consider the other settings on server               // choosing the exact type of rendering
			if (this.Browser == BrowserLevel.Xml && ! layout.IsNetscape() )
			{
				// XML rendering is taken only for non-Netscape targets. It is tested before the
				// DHTML branch, so an Xml setting wins over it.
				this.renderer = new Infragistics.WebUI.UltraWebGrid.RenderXmlGrid( lo );
			}
			// A Browser target still at Auto (not detected) does not pick DHTML by itself.
			else if (DisplayLayout.Browser != BrowserTarget.Auto && layout.Browser != BrowserTarget.Net4 
				|| this.Browser == BrowserLevel.UpLevel)
			{
				// The && part binds tighter than the ||. A non-zero Browser target that is not
				// Net4 picks DHTML, and an UpLevel setting picks it on its own.
				this.renderer = new Infragistics.WebUI.UltraWebGrid.RenderDHTMLGrid( lo );
			}
			else 			
			{
				// A Net4 target, or a zero Browser target without UpLevel, falls back to
				// down-level HTML.
				this.renderer = new Infragistics.WebUI.UltraWebGrid.RenderDnLvlHTML( lo );
			}
			return this.renderer;
		}

		#endregion

		#region Misc

		/// <summary>
		/// The result depends only on str and the split characters. str is split on any of them,
		/// and gridName plays no part.
		/// </summary>
		internal static string[] SplitName(
			string str, string gridName, params char [] splitChar )
		{
			return str.Split( splitChar );
		}

		#endregion



		#region Overrides





		/// <summary>
		/// Restores the bound item count from the view state, or records it when
		/// binding to a datasource.
		/// </summary>
		/// <param name="useDataSource"><b>true</b> if a datasource is eing used for binding, <b>false</b> 
		/// otherwise</param>
		protected override void CreateControlHierarchy(bool useDataSource) 
		{
			object dataSource=null;
			int rowCount = -1 ;


			// Without a datasource, ItemCount must already be in ViewState from an earlier bind. A
			// missing entry fails the int unboxing.
			if (!useDataSource) 
			{
				// we are postback and in the previous page
				// there was some data bound
				// restore the item count
				rowCount = ((int) ViewState["ItemCount"]);
				// A count of -1 marks that nothing was bound before, so no placeholder source is
				// created.
				if (rowCount != -1) 
				{
					dataSource = new DummyDataSource(rowCount);
				}
			}
			else 
			{
				// we are binding after a post back
				// save the itemCount in the view state
				dataSource = this.DataSource;
			}

			// Only a bind writes ItemCount, and a null datasource stores -1.
			if ( useDataSource )
				ViewState["ItemCount"] = ((dataSource != null) ? rowCount : -1);
		}		








		/// <summary>
		/// Performs no additional preparation of the control hierarchy.
		/// </summary>
		protected override void PrepareControlHierarchy()
		{
		}
		#endregion Overrides

		#region Expand/Collapse Api
		/// <summary>
		/// Expands all rows in the Rows collection.
		/// </summary>
		public void ExpandAll()
		{
			ExpandRows(null, this.Rows, true );
		}

		/// <remarks>
		/// <p class="body"> The <b>ExpandAll</b> method exists to expand all Rows in the Rows collection.</p>
		/// </remarks>
		/// <param name="expand">A <b>bool</b> indicating whether to expand (true) or collapse (false) the rows</param>
		public void ExpandAll(bool expand)
		{
			ExpandRows(null, this.Rows, expand );
		}

		/// <summary>
		/// PRIVATE: Operator to expand rows, will collapse all rows if parameter expand is false.
		/// </summary>
		/// <param name="band">The maximum <see cref="UltraGridBand">UltraGridBand</see> to expand.</param>
		/// <param name="rows">The parent <see cref="RowsCollection">RowsCollection</see>.</param>
		/// <param name="expand">A <b>bool</b> indicating whether to expand or collapse the rows.</param>
		internal void ExpandRows(UltraGridBand band, RowsCollection rows, bool expand )
		{
			// This is checked on every recursive call. Under XML load-on-demand the call fails
			// before any row changes.
			if ( DisplayLayout.LoadOnDemand == LoadOnDemand.Xml )
			{
				throw( new Exception( SR.GetString("LD_UltraGridLayout_ExpandAll_Not_Supported") ) );
			}

			foreach ( UltraGridRow row in rows )
			{
				// With a band given, rows deeper than it are never visited. Rows in shallower
				// bands are walked only to reach its rows. A null band covers every level.
				if ( band == null || row.Band.Index <= band.Index )  
				{
					// Rows without child rows are neither changed nor descended into.
					if ( row.HasChildRows )
					{
						if ( band == null ||  row.Band == band )
						{
							// Only rows of the given band, or every parent row when band is null,
							// change state.
							row.Expanded = expand;
						}
						
						this.ExpandRows( band, row.Rows, expand );
					}
				}
			}
		}

		#endregion Expand/Collapse API
		
		#region Misc

		internal static string ConvertToUrlEncode(string input)
		{
			// Null is returned unchanged.
			if (input == null) return input;

			input = RenderDHTMLGrid.UrlEncode(input);

			// Every '+' in the encoded text becomes a space, including any the encoder produced.
			return input.Replace("+"," ");
		}

		#endregion

		#region MergeStyle

		/// <summary>
		/// Merges the passed in GridItemStyle to the current frame style 
		/// of the <see cref="UltraGridLayout"/> object of the 
		/// UltraWebGrid.  The properties of the passed-in GridItemStyle will 
		/// be merged with the non-default properites of the frame's style 
		/// property and may possibly modify the external appearance of the grid.
		/// </summary>
		/// <param name="style">GridItemStyle to be merged with the current value of the 
		/// FrameStyle property on the UltraWebGrid control.</param>
		public void MergeStyle(GridItemStyle style)
		{
			// Only the frame style of the layout is changed, and the merge rules belong to
			// MergeWith.
			this.DisplayLayout.FrameStyle.MergeWith( style );
		}

		#endregion MergeStyle

		#region ChildControls
		// We are currently implementing templatized columns using the same mechanism used
		// by ASP's DataGrid. The UI is stored in memory and any postback data is loaded into the
		// instantiated controls.
		// We need to keep track of those templates that have been instantiated since that may
		// not be all of the templates in the control tree.
        //
		/// <summary>
		/// PROTECTED: Called to create the child controls for the templatized columns.
		/// </summary>
		protected override void CreateChildControls()
		{
			// When child creation is not allowed, the existing Controls collection is left
			// untouched.
			if (!this.bCreateChildrenAllowed)
				return;

			// No children are built on a first, non-design request that has a DataSource.
			// Otherwise Controls is cleared below, so each call rebuilds the items instead of
			// adding copies.
			if (this.Page != null && !this.IsDesign && !this.Page.IsPostBack && 
				this.DataSource != null)
				return;


			// get rid of the old control
			this.Controls.Clear();
			
			bool cellTemplatesPresent = false;
			
			// create the header and footer templates
			for ( int bandIndex = 0; bandIndex < this.DisplayLayout.Bands.Count; bandIndex++ )
			{
				// create the row-edit template's item
				if ( this.DisplayLayout.Bands[bandIndex].RowEditTemplate != null )
				{
					// create a new item
					this.DisplayLayout.Bands[bandIndex].RowEditItem = new RowEditItem(this.DisplayLayout.Bands[bandIndex]);
					// create the control hierarchy
					this.DisplayLayout.Bands[bandIndex].RowEditTemplate.InstantiateIn( 
							this.DisplayLayout.Bands[bandIndex].RowEditItem );
					// add the item to our controls collection
					this.Controls.Add( this.DisplayLayout.Bands[bandIndex].RowEditItem );
					// after instantiation, call DataBind
					this.DisplayLayout.Bands[bandIndex].RowEditItem.DataBind();
				}

				// As with the row-edit item above, each header or footer item is added to Controls
				// before DataBind. Binding therefore runs with the item already in the control
				// tree.
				for ( int i = 0; i < this.DisplayLayout.Bands[bandIndex].Columns.Count; i++ )
				{
					// if the column is templatized, process the header and footer templates
					if ( this.DisplayLayout.Bands[bandIndex].Columns[i] is TemplatedColumn)
					{
						// get the current selected column
						TemplatedColumn col = (TemplatedColumn)this.DisplayLayout.Bands[bandIndex].Columns[i];
						
						// create the header's item if there is a header template
						if ( col.HeaderTemplate != null )
						{
							// create a new item 
							col.HeaderItem = new HeaderItem( col );
							// create the control hierarchy
							col.HeaderTemplate.InstantiateIn( col.HeaderItem );
							// add the item to our controls collection
							this.Controls.Add( col.HeaderItem );
							// after instantiation, call DataBind
							col.HeaderItem.DataBind();
						}
						
						// create the footer's item if there is a footer template
						if ( col.FooterTemplate != null )
						{
							// create a new item 
							col.FooterItem = new FooterItem( col );
							// create the control hierarchy
							col.FooterTemplate.InstantiateIn( col.FooterItem );
							// add the item to our controls collection
							this.Controls.Add( col.FooterItem );
							// after instantiation, call DataBind
							col.FooterItem.DataBind();
						}

						// CellItems is emptied here and refilled by InstantiateCellItems. Cells
						// that kept an index from the earlier request are padded back into place
						// there.
						if ( col.CellTemplate != null )
						{
							cellTemplatesPresent = true;
							col.CellItems.Clear();
						}
					}
				}
			}
			
			// if column is templatized, process the cell templates
			if ( cellTemplatesPresent )
			{
				// Instantiation must run first, because FillCellItemsControlsCollection only reads
				// what it stored in CellItems.
				this.InstantiateCellItems(this.DisplayLayout.Rows);
				this.FillCellItemsControlsCollection(this.DisplayLayout.Rows);
			}
		}


		/// <summary>
		/// PRIVATE: This method is called recursively to instantiate all the cell items that belong to templatized column cells
		/// this method will also call DataBind for the item as well
		/// </summary>
		/// <param name="rows">Collection of rows for which so far we need to add cell controls to column CellItems collection</param>
		private void InstantiateCellItems( RowsCollection rows )
		{   
			//loop through all the rows
			for ( int i = 0; i < rows.Count; i++ )
			{
				// Group-by rows get no cell items, but their child rows are still visited below.
				if ( !( rows[i] is GroupByRow) )
				{
					// loop through all of the cells in this row and sub rows
					// first create the controls associated with the cells under the row
					for ( int cellCount = 0; cellCount < rows[i].Cells.Count; cellCount ++ )
					{
						if ( rows[i].Cells[cellCount].Column is TemplatedColumn )
						{
							// A new cell takes the next free index returned by Add. A cell that
							// already has an index is padded up to it with nulls. For example,
							// index 3 on a collection of 1 adds nulls at 1, 2 and 3, then slot 3
							// takes the item. The ID built from band index, cell position and that
							// index, such as ci_0_2_5, keeps child control names unique.
							if ( ((TemplatedColumn) rows[i].Cells[cellCount].Column).CellTemplate != null )
							{
								// get a handle to the column we are discussing
								TemplatedColumn col = (TemplatedColumn) rows[i].Cells[cellCount].Column;
								
								// create a new item
								CellItem item = new CellItem( rows[i].Cells[cellCount] );
								
								// create the control hierarchy
								col.CellTemplate.InstantiateIn( item );
								// after instantiation, call DataBind
								item.DataBind();
								
								// set the CellItemIndex - to maintain the teplated cell item during a postback
								// we collct all the items in an array and 
								// we associate values entered by users with the unique index in this array.
								if ( rows[i].Cells[cellCount].CellItemIndex == -1 )
								{
									//first time around we don't have this index we create a new one
									//these cell items will be added and value will come back in the form on postback
									rows[i].Cells[cellCount].CellItemIndex = col.CellItems.Add( item );
								}
								else 
								{
									// pad the collection up to the existing index
									while ( rows[i].Cells[cellCount].CellItemIndex >= col.CellItems.Count )
										//we use all the panels after postback to set values
										//and these cell items will be added after user enters the values
										col.CellItems.Add( null );
	
									// then update the items at the index of the collection
									// while this seems silly the actual value will always be forms-posted back
									col.CellItems[rows[i].Cells[cellCount].CellItemIndex] = item;
								}

								//Have to set the id here so that the aspnet.xheckNames class is
								//going to get id's with legal unique names attached to the control
								//hierarachy. Without doing this you will get the ID error message.
								item.ID = "ci_" + rows.Band.Index.ToString() + "_" + cellCount.ToString() 
									+ "_" + rows[i].Cells[cellCount].CellItemIndex.ToString();
							}
						}
					}
				}
				//if there are child row, the items have been instantiated
				//recurse on it
				if ( rows[i].Rows.Count > 0 )
				{
					// Recursion covers every level, including rows beneath group-by rows.
					this.InstantiateCellItems( rows[i].Rows );
				}
			}
		}
		
		/// <summary>
		/// PRIVATE: This method is called recusirvely to build a collection of all cell items associated with templatized cells to be a
		/// part of the control hierarchy on the page
		/// this method will the the CellControls collection in columns
		/// </summary>
		/// <param name="rows">Collection of rows for which so far we need to add cell controls to column CellItems collection</param>
		private void FillCellItemsControlsCollection( RowsCollection rows )
		{   
			//loop through all the rows
			for ( int i = 0; i < rows.Count; i++ )
			{
				// loop through all of the cells in this row and sub rows
				// first create the controls associated with the cells under the row
				for ( int cellCount = 0; cellCount < rows[i].Cells.Count; cellCount ++ )
				{
					if ( rows[i].Cells[cellCount].Column is TemplatedColumn )
					{
						if ( ((TemplatedColumn) rows[i].Cells[cellCount].Column).CellTemplate != null )
						{
							// get a handle to the column we are discussing
							TemplatedColumn col = (TemplatedColumn) rows[i].Cells[cellCount].Column;
							
							// The item is read back at the cell's CellItemIndex, where it was
							// stored. An index outside CellItems adds nothing, and null padding
							// slots are skipped.
							int collectionIndex = rows[i].Cells[cellCount].CellItemIndex;
							if ( collectionIndex >= 0 && collectionIndex < col.CellItems.Count )
							{
								// get a handle to the cell item
								CellItem item = (CellItem) col.CellItems[collectionIndex];

								//may be there -- no code but creating a place holder
								if ( item != null )
									this.Controls.Add( item );
							}
						}
					}
				}
				
				//if there are child row, the items have been instantiated
				//recurse on it
				if ( rows[i].Rows.Count > 0 )
				{
					this.FillCellItemsControlsCollection( rows[i].Rows );
				}
			}
		}
		#endregion
		#region InvalidCells
		/// <summary>
		/// Implements an enumerator over the <see cref="InvalidCellsEnumerator">InvalidCellsEnumerator</see> in a grid.
		/// </summary>
		/// <returns>An object implementing the IEnumerator interface.</returns>
		public InvalidCellsEnumerator GetInvalidCellsEnumerator() 
		{
			// Each call returns a new enumerator bound to this grid.
			return new InvalidCellsEnumerator( this );


		}
		#endregion
		#region EnsureChildControls
		public new void EnsureChildControls() 
		{
			// This exposes the base method publicly so code outside the control can force child
			// controls to be created.
			base.EnsureChildControls();
		}
		#endregion	
    }
	#endregion


}
