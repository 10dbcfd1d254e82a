/*
 * Keeps a grid column header's click action, pinned state and pin-indicator mode in ViewState, and
 * works out the effective value of each from the header, then its band, then the layout. Render
 * writes the header as an HTML th cell into the DHTML renderer's shared StringBuilder and then to
 * the output. It adds id, style and span attributes, the caption or image, sort and filter markup,
 * and an optional pin button. Setting Fixed on a header that is attached to a column moves that
 * column to the edge of the band's pinned block. The XPath overrides make the header its own first
 * sibling, with the column's footer as the next one.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;

#pragma warning disable 1591

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Column Header.
	/// </summary>
	public class ColumnHeader : HeaderBase
	{
		#region Constructor

		/// <summary>
		/// Column Header.
		/// </summary>
		public ColumnHeader() : base () {}
		/// <summary>
		/// Create column header.
		/// </summary>
		/// <param name="bTrack"></param>
		public ColumnHeader( bool bTrack ) : base ( bTrack ) {}

		#endregion // Constructor

		#region ClickAction

		/// <summary>
		/// Specifies/gets the action that will take place if the header is clicked.
		/// Acceptable values are defined by the <see cref="HeaderClickAction"/> enum.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_HeaderClickAction")]
		[DefaultValue(typeof(HeaderClickAction), "NotSet")]
		[NotifyParentProperty(true)]
		public HeaderClickAction ClickAction
		{
			get
			{
				// ViewState yields null for a key that was never set, so an unset header reports
				// NotSet.
				object o = ViewState["ClickAction"];
				if ( o != null )
					return (HeaderClickAction)o;
				return HeaderClickAction.NotSet;
			}

			set
			{
				ViewState["ClickAction"] = value;
			}
		}

		[ Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
			public HeaderClickAction ClickActionResolved
		{
			get
			{
				// The header's own value wins, then the band's, then the layout default. Select is
				// only used when there is no column. For example, header NotSet with band Sort
				// gives Sort, whatever the layout default is.
				HeaderClickAction action = HeaderClickAction.Select;
					if (this.Column != null)
				{
					action = this.Column.Band.Layout.HeaderClickActionDefault;
				}
				if (this.ClickAction != HeaderClickAction.NotSet)
				{	
					action = this.ClickAction;				
				}
				else if (this.Column != null && this.Column.Band.HeaderClickAction != HeaderClickAction.NotSet)  
				{
					action = this.Column.Band.HeaderClickAction;
				}

				return action;
			}
		}
		#endregion
		#region Fixed
		/// <summary>
		/// Sets/gets whether the header is fixed or not.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedDescription("LD_ColumnHeader_P_Fixed")]
		public bool Fixed
		{
			get 
			{ 
				object o = ViewState["Fixed"];
				return o != null && (bool)o; 
			}
			set
			{
				// Returning early on an unchanged value keeps a repeated assignment from moving
				// the column again.
				if (value == this.Fixed)
				{
					return;
				}
				if (this.Column != null && this.Column.Band != null)
				{
					// When the layout does not allow fixed headers, the stored flag is dropped, so
					// Fixed reads false and the column stays where it is.
					if (!this.Column.Band.Layout.UseFixedHeaders)
					{
						ViewState.Remove("Fixed");
						return;
					}					
					
					// Counts the unbroken run of pinned columns at the start of the primary
					// collection. This header's stored value is still the old one here, because
					// ViewState is written last. For example, if columns 0 and 1 are pinned and
					// column 2 is not, the count is 2.
					int fixedCount = 0;
					while (fixedCount < this.Column.PrimaryCollection.Count && ((ColumnsCollection)this.Column.PrimaryCollection)[fixedCount].Header.Fixed)
					{
						fixedCount++;
					}
					// When unpinning, the target becomes the last slot of the pinned block. With
					// two pinned columns, unpinning column 0 moves it to index 1, just before the
					// unpinned columns, because its own old flag was counted.
					fixedCount -= (value==false)?1:0;
					
					// The && operators bind before ||. So pinning moves the column whenever it is
					// not already at the block's end, and unpinning moves it only when it sits
					// inside the block.
					if (value && this.Column.Index != fixedCount || !value && this.Column.Index < fixedCount)
					{
						this.Column.Move(fixedCount);
					}

					// Pinning a column while a fixed cell style exists on the band or layout turns
					// off the band's OptSelectRow.
					if (this.Column.Band.HasFixedCellStyle || this.Column.Band.Layout.HasFixedCellStyleDefault)
					{
						if (value)
						{
							this.Column.Band.OptSelectRow = false;
						}
					}
				}
				
				// The value is stored only after the move, which the counting loop above relies
				// on.
				ViewState["Fixed"] = value;				
			}
		}
		#endregion
		#region FixedHeaderIndicator
		/// <summary>
		/// Sets/gets the way column header pinning is handled.
		/// </summary>
		/// <remarks>
		/// <p class="body">Acceptable values are the members of the <see cref="Infragistics.WebUI.UltraWebGrid.FixedHeaderIndicator"/> enumeration.</p>
		/// <p class="note"><B>Note: </B>UseFixedHeaders property of layout must be true to allow users to pin headers and columns. </p>
		/// </remarks>
		[ LocalizedDescription("LD_ColumnHeader_P_FixedHeaderIndicator") ]
		[ NotifyParentProperty(true) ]
		[ DefaultValue(typeof(FixedHeaderIndicator),"NotSet") ]
		public FixedHeaderIndicator FixedHeaderIndicator
		{
			get 
			{
				object o = ViewState["FixedHeaderIndicator"];
				if ( null != o )
					return (FixedHeaderIndicator)o;
				return FixedHeaderIndicator.NotSet;
			}
			set 
			{
				ViewState["FixedHeaderIndicator"] = value;
			}	
		}

		/// <summary>
		/// Resolves the FixedHeaderIndicator property
		/// according to the inheritance hierarchy of the UltraGridLayout,
		/// UltraGridBand and ColumnHeader object models.
		/// </summary>
		[ Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public FixedHeaderIndicator FixedHeaderIndicatorResolved
		{
			get
			{
				// Uses the same header, band, layout precedence as ClickActionResolved. It falls
				// back to None when there is no column.
				FixedHeaderIndicator action = FixedHeaderIndicator.None;

				if (this.Column != null)
				{
					action = this.Column.Band.Layout.FixedHeaderIndicatorDefault;
				}

				if (this.FixedHeaderIndicator != FixedHeaderIndicator.NotSet)
				{	
					action = this.FixedHeaderIndicator;				
				}
				else if (this.Column != null && this.Column.Band.FixedHeaderIndicator != FixedHeaderIndicator.NotSet)  
				{					
					action = this.Column.Band.FixedHeaderIndicator;
				}

				return action;
			}
		}
		#endregion //FixedHeaderIndicator		
		/// <summary>
		/// Without a full column, band and layout chain, the stored flag is all there is. Otherwise
		/// a pinned header also needs UseFixedHeaders on the layout.
		/// </summary>
		internal bool IsFixed 
		{ 
			get
			{
				if (this.Column == null || this.Column.Band == null || this.Column.Band.Layout == null)
				{
					return Fixed;
				}
				else
				{
					return this.Fixed && this.Column.Band.Layout.UseFixedHeaders;
				}
			}
		}

		/// <summary>
		/// NotSet means pinning cannot apply, either because the parent chain is incomplete or
		/// because the layout disables fixed headers. Otherwise the stored flag is returned as True
		/// or False.
		/// </summary>
		internal DefaultableBoolean IsFixedResolved 
		{ 
			get
			{
				if (this.Column == null || this.Column.Band == null || this.Column.Band.Layout == null || 
					!this.Column.Band.Layout.UseFixedHeaders)
				{
					return DefaultableBoolean.NotSet;
				}
				else
				{
					if (this.Fixed)
					{
						return DefaultableBoolean.True;
					}
					else
					{
						return DefaultableBoolean.False;
					}
				}
			}
		}	

		internal string FixedHeaderIndicatorHTMLCode
		{
			get 
			{
				System.Text.StringBuilder sb;

				// Markup appears only for the Button indicator with fixed headers enabled. The on
				// or off image follows the current Fixed state, the empty alt is added only for
				// Section508Compliant layouts, and a click calls the client-side igtbl_fixedClick.
				if (this.Column != null && this.Column.Band.Layout.UseFixedHeaders && 
					this.FixedHeaderIndicatorResolved == FixedHeaderIndicator.Button)					
				{
					if (this.Fixed)
					{
						sb = new StringBuilder();
						return GridRendererBase.concat(sb, new string[] {"<img src='",
							this.Column.Band.Layout.ImageUrls.FixedHeaderOnImageResolved,
							"' border='0'", ((this.Column.Band.Layout.Section508Compliant)?" alt=''":"")," width='12' height='12' imgType='fixed' onclick='igtbl_fixedClick(event)'>"});  
					}
					else
					{
						sb = new StringBuilder();
						return GridRendererBase.concat(sb, new string[] {"<img src='",
							this.Column.Band.Layout.ImageUrls.FixedHeaderOffImageResolved,
							"' border='0'", ((this.Column.Band.Layout.Section508Compliant)?" alt=''":""), " width='12' height='12' imgType='fixed' onclick='igtbl_fixedClick(event)'>"});  
					}
				}
				return string.Empty;
			}
		}
		#region CopyFrom
		/// <summary>
		/// Copies from another ColumnHeader object.
		/// </summary>
		/// <param name="source">Source object</param>
		/// <returns>This ColumnHeader</returns>
		public ColumnHeader CopyFrom( ColumnHeader source )
		{
			// Copying a header onto itself returns at once without touching any state.
			if ( this == source )
				return this;

			base.CopyFrom(source);

			this.ClickAction = source.ClickAction;

			// This goes through the Fixed setter, so copying into an attached header can move its
			// column.
			this.Fixed = source.Fixed;
									
			this.FixedHeaderIndicator = source.FixedHeaderIndicator;
			
			return this;
		}

		#endregion // CopyFrom

		#region Overrides

		#region Render
		internal override void Render(GridRendererBase renderer)
		{
			// The renderer's buffer is shared, so it is cleared before each header is built and
			// written out afterwards.
			StringBuilder res = ((RenderDHTMLGrid)renderer).sbRender;
			res.Remove(0, res.Length);
			string indent = "";
			if (this.Band != null && !this.Band.Layout.IsNetscape() 
				&& !this.Band.Layout.CompactRendering)
			{
				// The indent is renderer.level copies of inchar. It stays empty for Netscape or
				// compact rendering, and that also suppresses the trailing newline.
				for (int i=0; i<renderer.level; i++)
				{
					indent += renderer.inchar;
				}
			}
			Render(res, renderer, indent);			
			renderer.w(res.ToString());
		}

		internal void Render(GridRendererBase renderer, RowsCollection rows)
		{
			StringBuilder res = ((RenderDHTMLGrid)renderer).sbRender;
			res.Remove(0, res.Length);
			string indent = "";
			if (this.Band != null && !this.Band.Layout.IsNetscape() 
				&& !this.Band.Layout.CompactRendering)
			{
				for (int i=0; i<renderer.level; i++)
				{
					indent += renderer.inchar;
				}
			}
			Render(res, renderer, indent, rows);			
			renderer.w(res.ToString());
		}

		internal void RenderHeaderImage(ColumnHeader header, StringBuilder sb)
		{
			// Nothing is written unless the header has an image with a non-empty Url.
			if (header == null || header.Image == null || header.Image.Url == null || header.Image.Url.Length <= 0)
				return;
			
			// The image control renders into a temporary writer, and its text is then appended to
			// the caller's buffer.
			HtmlTextWriter tw = new HtmlTextWriter(new StringWriter());
			header.Image.Render(tw);
			tw.Flush();
			sb.Append(tw.InnerWriter.ToString());
			tw.Close();
		}
		
		internal override void Render(StringBuilder res , GridRendererBase renderer, string indent)
		{
			this.Render(res, renderer, indent, null);
		}

		internal void Render(StringBuilder res , GridRendererBase renderer, string indent, RowsCollection rows)
		{
			RenderDHTMLGrid render = renderer as RenderDHTMLGrid;
			if (render == null)
				return;
			
			UltraGridColumn col = Column;
			UltraGridBand band = this.Band;
			if (band == null)
				return;
			
			UltraGridLayout layout = band.Layout;
			
			bool hasIndent = indent != null && indent.Length > 0;
			
			// ServerOnly columns produce no header cell at all.
			if (col != null && col.ServerOnly)
				return;

			// In OutlookGroupBy view with group-by columns hidden, a grouped column's header is
			// emitted only when it is the last sorted column and every column of the band is
			// grouped.
			if (col != null && col.Band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No 
				&& col.IsGroupByColumn && layout.ViewType == ViewType.OutlookGroupBy)
			{
				if (band.SortedColumns.IndexOf(col) != band.SortedColumns.Count-1 || band.GrouppedColumnsCount()!=band.Columns.Count)
				{
					return;
				}
			}

			if (hasIndent)
						res.Append(indent);

			res.Append("<th");
				
			if (col != null)
						render.RenderColumnHeaderPreArea(res, col);
			else
			{
					// A header without a column gets an id made of the layout name, "_hb_", the
					// band index and its position in HeaderLayout. Spaces in its title become
					// &nbsp;.
					res.Append(render.concat(new string[]{" id='", layout.Name, "_hb_", band.Index.ToString(), "_", band.HeaderLayout.IndexOf(this).ToString(), "'"})); 
				if (Title != null && Title.Length > 0)
							res.Append( render.concat( new string[] {" title=\"" , HttpUtility.HtmlEncode( Title ).Replace(" ", "&nbsp;"), "\"" } ));
				if (Key != null && Key.Length > 0) 
							res.Append(render.concat(new string[]{" key='",Key,"'"}));
						res.Append(" style='");
				// The renderer's newLine is saved and restored around writeStyles so the style
				// text cannot change it.
				string newLine = render.newLine;
						res.Append(render.writeStyles(StyleMerged, string.Empty));
				render.newLine = newLine;
						res.Append("'");
				if (StyleMerged.CssClass != null && StyleMerged.CssClass.Length > 0)
							res.Append(" class=\"" + StyleMerged.CssClass + "\"");
			}

			// An origX of -1 means no offset is written. For a non-pinned column, the offset
			// counts from the first non-fixed index. For example, origX 5 with FirstNonFixedIndex
			// 2 writes coloffs='3'.
			if (this.origX != -1)
						{
				int offs = this.origX;

				if (Band.Grid.DisplayLayout.UseFixedHeaders && this.origX >= Band.FirstNonFixedIndex)
				{
					offs -= Band.FirstNonFixedIndex;
				}

						res.Append(render.concat(new string[]{" coloffs='", offs.ToString(), "'"})); 
						}
				// Span attributes are written only for spans above 1, since 1 is the HTML default.
				if (spanX > 1)
							res.Append(render.concat(new string[]{" colspan='", spanX.ToString(), "'"})); 
				if (spanY > 1)
							res.Append(render.concat(new string[]{" rowspan='", spanY.ToString(), "'"})); 
					res.Append(">");

			if (col != null)
						render.RenderColumnHeaderBeforeText(res, col);

			if (col != null && col is TemplatedColumn && ((TemplatedColumn)col).HeaderItem != null && !render.noTemplateRendering)
					{
				// The buffer is flushed to the output before the template control writes there
				// directly, which keeps the opening th ahead of the control's markup. The buffer
				// is then cleared so that text is not written twice.
				render.w(res.ToString());
				((TemplatedColumn)col).HeaderItem.RenderControl(render.o);
						res.Remove(0, res.Length);
					}
			else
			{
				RenderHeaderImage(this, res);
				
						// An empty caption still gets content: the sort indicator when sorted,
						// otherwise &nbsp;. For column headers the filter image markup follows.
						if (Caption == null || Caption.Length == 0)
						{
							if (col != null && (col.SortIndicator == SortIndicator.Ascending || col.SortIndicator == SortIndicator.Descending))
								res.Append(col.SortIndicatorHTMLCode);
							else
								res.Append("&nbsp;");

					if (col != null)
								res.Append(col.FilterImageHTMLCode( rows ));
						}
						else
						{
							if (col != null)
							{
								// nobr wraps the caption, sort and filter markup when the merged
								// header style disables wrapping; the matching close tag follows
								// them.
								if (!col.HeaderStyleMerged.Wrap)
									res.Append("<nobr>");
							}
						if (col != null)
								res.Append(col.ConvertToBrowserFriendly(Caption));
						else
								res.Append(HttpUtility.HtmlEncode(Caption).Replace(" ", "&nbsp;"));
							if (col != null && (col.SortIndicator == SortIndicator.Ascending || col.SortIndicator == SortIndicator.Descending))
						res.Append(render.concat(new string[]{" ",  col.SortIndicatorHTMLCode}));
					if (col != null)
							res.Append(col.FilterImageHTMLCode( rows ));
							if (col != null)
							{
								if (!col.HeaderStyleMerged.Wrap)
									res.Append("</nobr>");
							}
						}
					}    
			// The pin button is appended after all other content, just before the closing tag.
			if (col != null && col.Band.Layout.UseFixedHeaders && FixedHeaderIndicatorResolved == FixedHeaderIndicator.Button)
			{
				res.Append(" ");
				res.Append(FixedHeaderIndicatorHTMLCode);
			}
				res.Append("</th>");
				// A newline is added only in indented output, matching the indent written before
				// the tag.
				if (hasIndent)
						res.Append(render.newLine);
		}
		#endregion

		#region GenerateHeaderAttributes
		/// <summary>
		/// Override this method to serialize stye member into xml string.
		/// </summary>
		protected override void GenerateHeaderAttributes()
		{
			// column has all properties for serialization
		}

		#endregion // GenerateHeaderAttributes

		#region GetLocalName
		/// <summary>
		/// Return local name for xpath.
		/// </summary>
		/// <returns></returns>
		protected override string GetLocalName()
		{
			// Headers are addressed as "Header" elements in XPath navigation.
			return "Header";
		}

		#endregion // GetLocalName

		#region GetFirstHeaderSibling
		/// <summary>
		/// Return first header sibling in this row.
		/// </summary>
		/// <returns></returns>
		protected override IXPathDataNavigable GetFirstHeaderSibling()
		{
			// A column header is its own first sibling.
			return this;
		}

		#endregion //GetFirstHeaderSibling

		#region GetNextHeaderSibling		
		/// <summary>
		/// Returns next header sibling relative to this header .
		/// </summary>
		/// <returns>The column's footer, or null</returns>
		protected override IXPathDataNavigable GetNextHeaderSibling()
		{			
			// The column's footer is the only sibling after the header. Null ends the sibling
			// chain when there is no column or no footer.
			if (Column == null || Column.Footer == null)
				return null;

			return Column.Footer;
		}		
		#endregion //GetNextHeaderSibling

		#endregion // Overrides

	}
}
