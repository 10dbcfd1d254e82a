/*
 * Provides the grid's design-time, rendering and XPath support. IsNavBarEditable and EditNavBar
 * find a component through the renderer consumer's factories and select it in the designer.
 * GetDesignTimeHtml adds placeholder rows, cells and columns so the grid has something to draw,
 * renders the layout into a memory stream, then removes what it added. Other members resolve image
 * URLs, raise ItemCommand for bubbled command events, render the control for callbacks or into a
 * string, and clear bands and rows. The XPath members present the grid as a root node with one
 * "id" attribute whose only child is DisplayLayout.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util.Serialization;
using System.Web;
using System.IO;
using Infragistics.WebUI.Design;
using System.Web.UI.Design.WebControls;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Infragistics.WebUI.UltraWebGrid.eFormula;
using Infragistics.WebUI.CalcEngine;
using Infragistics.WebUI.UltraWebGrid.PropertyGenerators;
using Infragistics.WebUI.WebControls;
using Infragistics.WebUI.UltraWebGrid.ComponentModel;
using Infragistics.WebUI.UltraWebGrid.ComponentModel.Design;
using Infragistics.WebUI.Util;
using System.Security.Permissions;
using System.Security;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SR = Infragistics.WebUI.UltraWebGrid.ComponentModel.SR;
using Infragistics.WebUI.Util.IO;
using System.Security.Cryptography;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The UltraWebGrid is a server-side object that creates an interactive grid.
	/// 
	/// Displays tabular data and offers powerful navigation, editing and sorting features.
	/// </summary>	
	public partial class UltraWebGrid
	{
		#region NavBar media type editor

		/// <summary>
		/// Walks the renderer consumer's factories in index order and keeps the Component of the
		/// first one that can be cast to ISite. Failed casts are swallowed, so factories that are
		/// not sites are skipped. navBar is reset to null first so a stale match is dropped, but
		/// when mRendererConsumer is null the earlier navBar value is kept and decides the result.
		/// </summary>
		bool ICanEditNavBar.IsNavBarEditable
		{
			get
			{
				if (this.mRendererConsumer != null)
				{
					this.navBar = null;
					for (int index = 0, count = this.mRendererConsumer.Count; index < count && this.navBar == null; index++)
					{
						IPlugInFactory factory = this.mRendererConsumer.GetFactoryByIndex(index);

						try
						{
							// A site whose Component is null leaves navBar null, so the loop moves
							// on to the next factory.
							this.navBar	= ((ISite)factory).Component;
						}
						catch (InvalidCastException) {}
					}
				}
				return !(null == this.navBar);
			}
		}

		/// <summary>
		/// Runs the IsNavBarEditable lookup again so navBar is current, then makes it the
		/// designer's selection. Nothing happens if no component is found or the site offers no
		/// ISelectionService.
		/// </summary>
		void ICanEditNavBar.EditNavBar()
		{
			if (((ICanEditNavBar)this).IsNavBarEditable)
			{
				ISelectionService selectionService = (ISelectionService)this.Site.GetService(typeof(ISelectionService));
				if (selectionService != null)
					selectionService.SetSelectedComponents(new IComponent[] {this.navBar});
			}
		}

		#endregion // NavBar media type editor

		#region IProvideDesignTimeHtml Members
		/// <summary>
		/// Adds whatever the grid lacks, records in flags what was added, renders, and uses those
		/// flags to remove the placeholders before returning. For example, with no rows and paging
		/// off, five rows of three "abc" cells are added; with paging on, PageSize rows are added
		/// instead.
		/// </summary>
		string IProvideDesignTimeHtml.GetDesignTimeHtml()
		{
			RenderDesignHTML controlHTML = null;
			bool blnEmptyCollection = false;
			bool blnEmptyColumns = false;
			bool blnEmptyCells = false;
			// Placeholder defaults: five rows, and three cells per row, which is also the number
			// of placeholder columns.
			int intNewRows = 5;
			int intNewCells = 3;
					
			//Need to duplicate the process of the property grid element editor in the event we have yet to generate these collections
			if (DisplayLayout.Version == null)
			{
				// Setting Version to "4.00" afterwards marks the layout as initialized, so the
				// default styles are applied only on the first call for this grid.
				// RaiseComponentChanged reports the change to the designer.
				InitializeStyles();
				DisplayLayout.Version = "4.00";
				this.RaiseComponentChanged();
			}
			UltraGridBand ret = this.Bands[0];

			//If No rows are returned - so lets create some temporary data, we want to render both the
			//headers as well as the rows so that we can override the Visibility property of both
			if (this.Rows.Count == 0)
			{
				blnEmptyCollection = true;
				if (this.DisplayLayout.Pager.AllowPaging)
				{
					intNewRows = this.DisplayLayout.Pager.PageSize;
				}
				for (int i = 0; i < intNewRows; i++)
				{
					UltraGridRow oNewRow = new UltraGridRow(this.DisplayLayout.IsTrackingViewState);
					this.Rows.Add(oNewRow, true, true);
					
					oNewRow.setParentCollection(this.Rows);
					for (int y = 0; y < intNewCells; y++)
					{
						// Set inside the cell loop, so it is true only once at least one
						// placeholder cell exists. It is set only in this branch, so it always
						// goes together with blnEmptyCollection.
						blnEmptyCells = true;
						UltraGridCell oNewCell = new UltraGridCell();
						oNewRow.Cells.Add(oNewCell);
						oNewCell.Text = "abc";
					}	 
				}
			}
			else
			{
				// Existing rows with no cells get one "abc" cell per column, and a single "Column
				// 0" column is created first if there are none. No flag is set in this branch, so
				// these cells and that column remain after rendering.
				foreach (UltraGridRow row in this.Rows)
				{
					row.setParentCollection(this.Rows);
					if (row.Cells.Count == 0)
					{
						//Need to generate cells if no rows are returned
						if (this.Columns.Count == 0)
						{
							UltraGridColumn oCol = new UltraGridColumn();
							oCol.HeaderText = "Column 0";
							this.Columns.Add(oCol);
						}

						for (int i = 0; i < this.Columns.Count; i++)
						{
							UltraGridCell oNewCell = new UltraGridCell();
							row.Cells.Add(oNewCell);
							oNewCell.Text = "abc";
						}	
					}
				}
			}
			
			//If no columns are returned (data is of an unknown data type e.g. DataReader or data contains a recordset)
			//we generate some columns ourselves so that we can render rows with a RendererControl
			if (this.Columns.Count == 0)
			{
				// Three columns named "Column0" to "Column2", each 33% wide, are added and flagged
				// for removal after rendering.
				blnEmptyColumns = true;
				for (int i = 0; i < intNewCells; i++)
				{
					UltraGridColumn oNewColumn = new UltraGridColumn();
					oNewColumn.HeaderText = "Column" + i.ToString();
					oNewColumn.Width = new Unit("33%");
					this.Columns.Add(oNewColumn);
				}
			}
			else
			{
				// Each existing column is linked to its collection, and on every pass the row cell
				// counts are matched to the column count. Short rows get cells with a default
				// value chosen from the column's DataType, and long rows are trimmed from the end.
				// The row pass runs once for each column.
				foreach (UltraGridColumn oNewColumn in this.Columns)
				{
					oNewColumn.setPrimaryCollection(this.Columns);	   
			   
					//Design time builds don't add in empty cells to rows with missing cells as runtime does
					//so we need to redo this scenario
					foreach (UltraGridRow row in this.Rows)
					{
						if (row.Cells.Count < this.Columns.Count)
						{
							for (int i = 0; i < this.Columns.Count - row.Cells.Count; i++)
							{
								UltraGridCell oNewCell = new UltraGridCell();
								row.Cells.Add(oNewCell);
								// Type.GetType returns null for a name it cannot resolve, which
								// falls through to the final "abc" branch. For example,
								// "System.Int32" gives 0, "System.Char" gives 'A' and
								// "System.Guid" gives "abc".
								System.Type colType = System.Type.GetType(oNewCell.Column.DataType);
								if (colType == typeof(System.Boolean))
								{
									oNewCell.Value = false;
								}
								else if (colType == typeof(System.DateTime))
								{
									oNewCell.Value = System.DateTime.Now;
								}
								else if (colType == typeof(short) || 
									colType == typeof(ushort) || 
									colType == typeof(int) || 
									colType == typeof(uint) ||
									colType == typeof(long) ||
									colType == typeof(ulong) || 
									colType == typeof(decimal) || 
									colType == typeof(sbyte) ||
									colType == typeof(byte))
								{
									// The value is a boxed int whatever the column's numeric type
									// is.
									oNewCell.Value = 0;
								}
								else if (colType == typeof(string))
								{
									oNewCell.Value = "abc";
								}
								else if (colType == typeof(char))
								{
									oNewCell.Value = 'A';
								}
								else
								{
									oNewCell.Value = "abc";
								}
							}
						}
						else if (row.Cells.Count > this.Columns.Count)
						{
							// Drops trailing cells until the row has exactly as many cells as
							// there are columns.
							while (this.Columns.Count < row.Cells.Count)
							{
								row.Cells.RemoveAt(row.Cells.Count - 1);
							}
						}
					}
				}
			}

			// Declared outside the try so the stream can still be read and closed after a caught
			// exception.
			Stream oStr = null;
			StreamWriter oStrWriter = null;
			StreamReader oReader = null;
			HtmlTextWriter output = null;

			// Child controls are built outside the try, so exceptions thrown there are not caught
			// by the handler below.
			this.CreateChildControls();
			try
			{
				this.IdentifyDocumentType(Page);
				oStr = new MemoryStream();
				oStrWriter = new StreamWriter(oStr);
				output = new HtmlTextWriter(oStrWriter);
				controlHTML = new RenderDesignHTML(this.lo);
				controlHTML.DesignTime = true;
				
				// Copies the control's size and its CSS LEFT, TOP and POSITION into the layout so
				// the rendered frame follows the designer placement. Only Position is reset
				// afterwards; Left, Top and the frame size keep the copied values.
				this.DisplayLayout.FrameStyle.Width = this.Width;
				this.DisplayLayout.FrameStyle.Height = this.Height;
				this.DisplayLayout.Left = this.Attributes.CssStyle["LEFT"];
				this.DisplayLayout.Top = this.Attributes.CssStyle["TOP"];
				this.DisplayLayout.Position = this.Attributes.CssStyle["POSITION"];
				//Needs to be a smarter way of doing this, but for now, on error we
				//will just not display sample data
				controlHTML.Render(output);
				//Reset temporarily modified properties
				this.DisplayLayout.Position = null;
				// Both the writer and the stream are flushed so every rendered character is in the
				// MemoryStream before it is rewound and read.
				output.Flush();
				oStr.Flush();
			}
			catch (NullReferenceException)
			{
				//Working Around Bug on design-time serialization on initial drag-drop - urls cannot be resolved as virtual root is not set
				//Should only replicate this on a live site - and not just in the design-time environment
				//Don't see this bug if we serialize once and then try generating additional design-time html
				this.DisplayLayout.Position = null;
			}

			// Rewinds and reads everything written. After a caught exception, only text the writer
			// had already passed to the stream is returned.
			oStr.Seek(0, SeekOrigin.Begin);
			oReader = new StreamReader(oStr);
			string sReturn = oReader.ReadToEnd();
			output.Close();
			oStr.Close();
			// Cleanup runs in this order: cells are cleared on every row, the placeholder rows are
			// removed, and then the placeholder columns are removed. Because blnEmptyCells is only
			// set with blnEmptyCollection, the first two blocks run together.
			if (blnEmptyCells == true)
			{
				foreach (UltraGridRow Row in this.Rows)
				{
					Row.Cells.Clear();
				}
			}
			if (blnEmptyCollection == true)
			{
				foreach (UltraGridRow Row in this.Rows)
				{
					Row.Cells.Clear();
				}
				this.Rows.Clear();
			}
			if (blnEmptyColumns == true)
			{
				this.Columns.Clear();
			}

			return sReturn;
		}

		/// <summary>
		/// Applies the default look for a freshly placed grid: a 1px solid frame, a 200px height
		/// and 325px width only where these are unset, and Verdana 8pt. It also sets separate
		/// borders, zero cell spacing, 20px rows and row selectors on. Rows, headers, footers,
		/// pager and add-new box get white top and left borders over gray, and edit cells get no
		/// border.
		/// </summary>
		private void InitializeStyles() 
		{
			Infragistics.WebUI.UltraWebGrid.UltraGridLayout lo = this.lo;

			lo.FrameStyle.BorderStyle = BorderStyle.Solid;
			lo.FrameStyle.BorderWidth = new Unit(1, UnitType.Pixel);
			if (lo.FrameStyle.Height == Unit.Empty) 
			{
				//Don't want to specify an explicit height since grids can occasionally get long
				lo.FrameStyle.Height = new Unit("200px");
			}

			if (lo.FrameStyle.Width == Unit.Empty) 
			{
				lo.FrameStyle.Width = new Unit("325px");
			}			
			
			lo.FrameStyle.Font.Name = "Verdana";
			lo.FrameStyle.Font.Size = new FontUnit("8pt");
			
			lo.BorderCollapseDefault = Infragistics.WebUI.UltraWebGrid.BorderCollapse.Separate;
			//We need to set a default RowHeight so that Internet Explorer does't expand the row height to 17 pixels
			//if the text does not fit within the row
			lo.CellSpacingDefault = 0;
			lo.RowHeightDefault = new Unit("20px");

			lo.RowStyleDefault.BorderColor = Color.Gray;
			lo.RowStyleDefault.BorderStyle = BorderStyle.Solid;
			lo.RowStyleDefault.BorderWidth = new Unit("1px");
			lo.RowStyleDefault.BackColor = Color.White;
			lo.RowStyleDefault.BorderDetails.ColorLeft = Color.White;
			lo.RowStyleDefault.BorderDetails.ColorTop = Color.White;
			lo.RowStyleDefault.Padding.Left = new Unit("3px");
			
			lo.HeaderStyleDefault.BackColor = Color.LightGray;
			lo.RowSelectorsDefault = RowSelectors.Yes;
			lo.HeaderStyleDefault.BorderStyle = BorderStyle.Solid;
			lo.HeaderStyleDefault.BorderDetails.ColorLeft = Color.White;
			lo.HeaderStyleDefault.BorderDetails.ColorTop = Color.White;
			lo.HeaderStyleDefault.BorderDetails.WidthLeft = new Unit("1px");
			lo.HeaderStyleDefault.BorderDetails.WidthTop = new Unit("1px");

			lo.FooterStyleDefault.BackColor = Color.LightGray;
			lo.FooterStyleDefault.BorderWidth = new Unit("1px");
			lo.FooterStyleDefault.BorderStyle = BorderStyle.Solid;
			lo.FooterStyleDefault.BorderDetails.ColorLeft = Color.White;
			lo.FooterStyleDefault.BorderDetails.ColorTop = Color.White;
			lo.FooterStyleDefault.BorderDetails.WidthLeft = new Unit("1px");
			lo.FooterStyleDefault.BorderDetails.WidthTop = new Unit("1px");

			lo.Pager.Style.BackColor = Color.LightGray;
			lo.Pager.Style.BorderWidth = new Unit("1px");
			lo.Pager.Style.BorderStyle = BorderStyle.Solid;
			lo.Pager.Style.BorderDetails.ColorLeft = Color.White;
			lo.Pager.Style.BorderDetails.ColorTop = Color.White;
			lo.Pager.Style.BorderDetails.WidthLeft = new Unit("1px");
			lo.Pager.Style.BorderDetails.WidthTop = new Unit("1px");			

			lo.AddNewBox.Style.BackColor = Color.LightGray;
			lo.AddNewBox.Style.BorderWidth = new Unit("1px");
			lo.AddNewBox.Style.BorderStyle = BorderStyle.Solid;
			lo.AddNewBox.Style.BorderDetails.ColorLeft = Color.White;
			lo.AddNewBox.Style.BorderDetails.ColorTop = Color.White;
			lo.AddNewBox.Style.BorderDetails.WidthLeft = new Unit("1px");
			lo.AddNewBox.Style.BorderDetails.WidthTop = new Unit("1px");

			lo.EditCellStyleDefault.BorderWidth = new Unit("0px");
			lo.EditCellStyleDefault.BorderStyle = BorderStyle.None;
		}
		#endregion IProvideDesignTimeHtml Members
				
		#region Caption
		/// <summary>
		/// Gets or sets the text displayed above the grid.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Caption
		{
			// Stores and returns the caption field unchanged; the attributes hide it from the
			// property grid and from IntelliSense.
			get {
				return caption;
			}
			set {
				caption = value;
			}
		}
		#endregion Caption

		#region UseAccessibleHeader
		/// <summary>
		/// Gets or sets a value indicating whether CELL TH elements are used to render the header when Accessiblity is enabled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool UseAccessibleHeader
		{
			get
			{
				return this.useAccessibleHeader;
			}
			set
			{
				this.useAccessibleHeader = value;
			}
		}

		#endregion UseAccessibleHeader
		
		#region ImageDirectory

		/// <summary>
		/// This property is obsolete!
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ImageDirectory
		{
			// Returns the layout's image directory as stored; ImageDirectoryResolved gives the
			// resolved form.
			get { return this.DisplayLayout.ImageUrls.ImageDirectory; }
		}
		#endregion ImageDirectory

		#region ImageDirectoryResolved

		/// <summary>
		/// This property is immutable and has been added to allow xslt to correctly process the image directory.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ImageDirectoryResolved
		{
			// Resolved against this control each time it is read, and hidden from designer
			// serialization, so the value is never written into markup.
			get { return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(this.DisplayLayout.ImageUrls.ImageDirectory, this); }
		}		
		#endregion //ImageDirectoryResolved	

		#region IProvideImageDirectoryResolution Members

		/// <summary>
		/// Null or empty URLs come back unchanged. If an image directory is set and the URL does
		/// not start with '~' or '.', backslashes become slashes, one leading slash is dropped, and
		/// the result is appended to the resolved directory. For example, if the directory resolves
		/// to "/app/images/", then "\icons\a.gif" becomes "/app/images/icons/a.gif". Every other
		/// URL goes through ResolveUrl as given.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		string IProvideImageDirectoryResolution.ResolveImageUrl(string url)
		{
			if (url != null && url.Length > 0)
			{
				string originalUrl = url;
				string imageDirectory = this.DisplayLayout.ImageUrls.ImageDirectory;

				char firstChar = originalUrl[0];

				// only use ImageDirectory if the specified value doesn't
				// already include a relative path.
				if (imageDirectory != null &&
					imageDirectory.Length > 0 &&
					firstChar != '~' &&
					firstChar != '.')
				{
					imageDirectory = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(imageDirectory, this);

					originalUrl = url.Replace("\\", "/");

					if (originalUrl[0] == '/')
					{
						originalUrl = originalUrl.Substring(1);
					}

					return imageDirectory + originalUrl;
				}

				return Infragistics.WebUI.Shared.Util.ClientScript.ResolveUrl(url, this);
			}

			return url;
		}

		/// <summary>
		/// Without a Page the path is returned as given. Otherwise the web resource URL is keyed on
		/// the runtime type, so a derived grid looks up the resource in its own assembly.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		string IProvideImageDirectoryResolution.ResolveImageResourceUrl(string path)
		{
			if (this.Page == null)
				return path;

			return this.Page.ClientScript.GetWebResourceUrl(this.GetType(), path);
		}
		#endregion

		#region OnBubbleEvent

		/// <summary>
		/// Wraps a CommandEventArgs bubbled up from a child control, with the sender's parent as
		/// the container, and raises ItemCommand. The method returns false in every case, so
		/// ASP.NET keeps bubbling the event to this control's parents.
		/// </summary>
		protected override bool OnBubbleEvent(object sender, EventArgs e)
		{
			bool cancel = false;
			if (e is CommandEventArgs)
			{
				Control source = sender as Control;

				UltraWebGridCommandEventArgs args = new UltraWebGridCommandEventArgs(sender, (CommandEventArgs)e, source.Parent);
				this.OnItemCommand(this, args);
			}
			return cancel;
		}

		#region ItemCommand
		/// <summary>
		/// Event that fires when a button integrated into the control is clicked.
		/// </summary>
		[LocalizedDescription("LD_UltraWebGrid_E_ItemCommand")]	
		[LocalizedCategory("LC_Behavior")]
		public event ItemCommandEventHandler ItemCommand
		{
			// Both accessors are synchronized on the instance while the delegate field is updated.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.itemCommandHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.itemCommandHandler -= value; }
		}


		/// <summary>
		/// Raises the <see cref="ItemCommand"/> event.
		/// </summary>
		protected virtual void OnItemCommand(object sender, UltraWebGridCommandEventArgs e)
		{
			// With no subscribers, nothing is raised.
			if (itemCommandHandler != null)
				itemCommandHandler(sender, e);
		}
		#endregion ItemCommand
		#endregion

		#region CustomBind
		[DefaultValue(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CustomBind
		{
			// The setter only stores the flag. The getter also returns true, without changing the
			// field, when paging is on and the data source view can page and report a total row
			// count. Setting it to false therefore does not turn it off in that case.
			get
			{
				if ( ! this.customBind && this.DisplayLayout.Pager.AllowPaging )
				{
					DataSourceView view = this.GetDataSourceView();
					if ( view != null && view.CanPage && view.CanRetrieveTotalRowCount )
						return true;
				}
				return this.customBind;
			}
			set
			{
				this.customBind = value;
			}
		}
		#endregion CustomBind

		#region ICallbackEventHandler Members
		void ICallbackEventHandler.RaiseCallbackEvent(string arg)
		{
		}
		/// <summary>
		/// Builds a fresh renderer and returns the whole control's markup for the client callback.
		/// </summary>
		string ICallbackEventHandler.GetCallbackResult()
		{
			StringWriter stringWriter = new StringWriter();
			HtmlTextWriter output = new HtmlTextWriter(stringWriter);

			this.renderer = this.getRenderer(false);
			this.RenderControl(output);
			return stringWriter.ToString();
		}
		#endregion

		#region DesignMode
		/// <summary>
		/// Makes the protected base DesignMode readable by other types in this assembly.
		/// </summary>
		internal new bool DesignMode
		{
			get
			{
				return base.DesignMode;
			}
		}
		#endregion

		#region Clear
		/// <summary>
		/// Clears the grid of columns, bands and rows.
		/// </summary>
		public void Clear()
		{
			// Empties the selected columns, removes every band after the first and the bound
			// columns of band 0 (unbound ones stay), and blanks band 0's table, key and
			// child-column names. Selected rows, selected cells and the rows themselves are
			// cleared last.
			this.DisplayLayout.SelectedColumns.Clear();
			if (this.Bands.Count > 0)
			{
				// Always removes the band at index 1, so the loop ends only when Bands[1] yields
				// null.
				while (this.Bands[1] != null)
				{
					this.Bands.Remove(this.Bands[1]);
				}
				for (int i = 0; i < this.Bands[0].Columns.Count; i++)
				{
					if (this.Bands[0].Columns[i].IsBound)
					{
						// i-- passes the current column and steps back, so the column that shifts
						// into index i is tested next. For example, with bound columns at 0 and 1,
						// removing column 0 sets i to -1, the loop moves i back to 0, and the
						// former column 1 is checked.
						this.Bands[0].Columns.Remove(this.Bands[0].Columns[i--]);
					}
				}
				this.Bands[0].BaseTableName = String.Empty;
				this.Bands[0].DataKeyField = String.Empty;
				this.Bands[0].ChildBandColumn = String.Empty;
			}
			this.DisplayLayout.SelectedRows.Clear();
			this.DisplayLayout.SelectedCells.Clear();
			this.DisplayLayout.Rows.Clear();
		}
		#endregion Clear

		#region BindingOption
		internal BindingOption BindingOption
		{
			get{return this.bindingOption;}
			set{this.bindingOption = value;}
		}
		#endregion BindingOption
		
	    #region Render
		/// <summary>
		/// Renders contents of UltraWebGrid, as if being shown in a browser.
		/// </summary>
		/// <param name="context">System.Collections.HashTable</param>
		/// <returns>System.IO.StringWriter</returns>
		public StringWriter Render(Hashtable context)
		{
			// Uses a new renderer, like the callback path, and returns the writer holding the
			// markup.
			StringWriter textWriter = new StringWriter();
			HtmlTextWriter output = new HtmlTextWriter(textWriter);
			this.renderer = this.getRenderer(false);

			this.RenderControl(output);

			return textWriter;
		}
		#endregion Render

		#region IXPathNavigable Members

		/// <summary>
		/// Returns a navigator over this grid; the IXPathDataNavigable members below describe it as
		/// a root node named "UltraWebGrid" with no value, siblings or parent, and DisplayLayout as
		/// its only child.
		/// </summary>
		System.Xml.XPath.XPathNavigator System.Xml.XPath.IXPathNavigable.CreateNavigator()
		{
			return new XPathDataNavigator(this);
		}

		#region IXPathDataNavigable implementation
		/// <summary>
		/// Each attribute lookup first goes through HasAttributes, which builds the table when it
		/// is needed. Only "id" exists, so GetAttributeIndex("id") gives 0 and GetAttribute(0)
		/// gives the layout name, while other names or indexes give -1 or null.
		/// </summary>
		string IXPathDataNavigable.GetAttribute(string name)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return null;

			return (string)xpathAttributes[name];
		}
		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return -1;

			int count=0;
			// Indexes follow the Hashtable's key enumeration order, which the index-based lookups
			// below also use, so the two agree.
			foreach (string key in xpathAttributes.Keys)
			{
				if (key == name)
					return count;
				count++;
			}
			return -1;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return null;

			int count=0;
			foreach (string key in xpathAttributes.Keys)
			{
				if (count == index)
					return (string)xpathAttributes[key];
				count++;
			}
			return null;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			if (!((IXPathDataNavigable)this).HasAttributes)
				return null;

			int count=0;
			foreach (string key in xpathAttributes.Keys)
			{
				if (count == index)
					return key;
				count++;
			}
			return null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				// The table is built once and not rebuilt, so a later change to DisplayLayout.Name
				// is not reflected. Because "id" is always added, even with a null value,
				// HasAttributes is true after the build.
				if (this.xpathAttributes == null)
					GenerateAttributes();
				return (this.xpathAttributes.Count > 0);
			}
		}

		private void GenerateAttributes()
		{
			xpathAttributes = new Hashtable();
			xpathAttributes["id"] = this.DisplayLayout.Name;
		}

		string IXPathDataNavigable.LocalName
		{
			get
			{
				return "UltraWebGrid";
			}
		}

		string IXPathDataNavigable.Value
		{
			get{return null;}
		}

		/// <summary>
		/// This interface member reports the XPath node type (Root) and is separate from
		/// object.GetType.
		/// </summary>
		System.Xml.XPath.XPathNodeType IXPathDataNavigable.GetType()
		{
			return System.Xml.XPath.XPathNodeType.Root;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get
			{
				return true;
			}
		}
		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return null;
		}

		/// <summary>
		/// HasChildren is always true, so this always returns DisplayLayout.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			if (!((IXPathDataNavigable)this).HasChildren)
				return null;
			return this.DisplayLayout;
		}
		#endregion

		#endregion // IXPathNavigable

		#region Filter strings
		/// <summary>
		/// Each of the three filter helpers returns the matching string from the layout's
		/// FilterOptionsDefault as stored.
		/// </summary>
		internal string FilterAllStringResolved()
		{
			return this.DisplayLayout.FilterOptionsDefault.AllString;
		}

		internal string FilterEmptyStringResolved()
		{
			return this.DisplayLayout.FilterOptionsDefault.EmptyString;
		}

		internal string FilterNonEmptyStringResolved()
		{
			return this.DisplayLayout.FilterOptionsDefault.NonEmptyString;
		}
		#endregion Filter strings
	}
}
