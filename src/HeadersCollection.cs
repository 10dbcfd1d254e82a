using System;
using System.ComponentModel;
using System.Collections;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Represents a collection of <see cref="HeaderBase"/> objects.
	/// </summary>
	public class HeadersCollection : ArrayList
	{
        /// <summary>
        /// Stands in for the column index of a header without a column when the change code is
        /// packed.
        /// </summary>
        private const int NoColumnIndex = 5535;

        /// <summary>
        /// While set, adds, inserts and removes are not logged to the columns' change list.
        /// </summary>
        internal bool insideColumn;
        
        // The band is private because it would otherwise serialize the collection recursively
        // causing a lot of performance overhead on the client viewstate persist.
        private UltraGridBand band = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public HeadersCollection()
		{
		}


		private int Add( HeaderBase item, bool checkExisted )
		{
			if ( checkExisted && item.Column != null )
			{
				// With checkExisted, a second header for the same column is not added and -1 is
				// returned; headers without a column are never checked for duplicates.
				int nCount = this.Count;
				for ( int i = 0; i < nCount; i++ )
				{
					if ( this[i].Column == item.Column )
						return -1;
				}
			}
			UltraGridBand band = this.Band;
			if ( band != null )
			{
				ColumnsCollection columns = band.Columns;
				// Changes are logged only once the columns collection tracks view state; before
				// that, the initial state is saved as a whole.
				if ( columns != null && ((IStateManager)columns).IsTrackingViewState )
				{
					if ( !((IStateManager)item).IsTrackingViewState )
						((IStateManager)item).TrackViewState();

					if (!insideColumn)
					{
						// The participant code packs the header kind with the column index times
						// ten, e.g. a header for column 3 gives kind + 30. The change records the
						// position the item will take (Count), so it is built before base.Add.
						columns.changes.Add( UltraWebGrid.CreateCollectionChangeTriplet( (ushort)UltraWebGrid.TrackingCollectionChangeOperation.Add,
							(uint)Count, (ushort)((item is ColumnHeader ? (int)UltraWebGrid.TrackingParticipantType.ColumnHeader :
							(item is ColumnFooter ? (int)UltraWebGrid.TrackingParticipantType.ColumnFooter :
							(int)UltraWebGrid.TrackingParticipantType.System)) + 
							(item.Column == null ? NoColumnIndex : item.Column.Index) * 10) ) );
					}

					// Marks the header dirty so its own state goes into the tracked changes.
					item.SetDirty();
				}
			}
			// Only headers without a column get the band here; column headers keep their own band.
			if ( item.Column == null )
				item.Band = band;
			return base.Add( item );
		}
		/// <summary>
		/// Adds a new object to the end of the collection.
		/// </summary>
		/// <param name="item">An object of the same type this collection holds.</param>
		/// <returns>An integer representing the position in the collection where the object was added.</returns>
		public int Add( HeaderBase item )
		{
			// The public Add gives the header this collection's band when it has none and always
			// checks for duplicates.
			if ( item.Band == null )
				item.Band = this.Band;
			return this.Add( item, true );
		}

		/// <summary>
		/// Inserts a new object into the collection at the specified position.
		/// </summary>
		/// <param name="index">An integer representing the index where the object should be placed in the collection.</param>
		/// <param name="item">An object of the same type this collection holds.</param>
		public void Insert( int index, HeaderBase item )
		{
			// Out-of-range indexes are clamped rather than thrown, so Insert(-1) prepends and
			// Insert(Count+5) appends.
			if ( index < 0 )
				index = 0;
			if ( index >= this.Count )
				index = this.Count;


			UltraGridBand band = this.Band;
			if ( band != null )
			{
				ColumnsCollection columns = band.Columns;
				if ( columns != null && ((IStateManager)columns).IsTrackingViewState )
				{
					if ( !((IStateManager)item).IsTrackingViewState )
						((IStateManager)item).TrackViewState();

					if (!insideColumn)
					{
						// Logs the clamped index, which is the slot the item will occupy.
						columns.changes.Add( UltraWebGrid.CreateCollectionChangeTriplet( (ushort)UltraWebGrid.TrackingCollectionChangeOperation.Add,
							(uint)index, (ushort)((item is ColumnHeader ? (int)UltraWebGrid.TrackingParticipantType.ColumnHeader :
							(item is ColumnFooter ? (int)UltraWebGrid.TrackingParticipantType.ColumnFooter :
							(int)UltraWebGrid.TrackingParticipantType.System)) + 
							(item.Column == null ? NoColumnIndex : item.Column.Index) * 10) ) );
					}

					item.SetDirty();
				}
			}
			// Unlike the private Add, every header without a band gets the collection's band here,
			// column header or not.
			if ( item.Band == null )
				item.Band = band;


			if ( index >= this.Count )
			{
				base.Add( item );
			}
			else
			{
				base.Insert( index, item );
			}
		}

		/// <summary>
		/// Removes the specific object from the collection.
		/// </summary>
		/// <param name="item">An object of the same type this collection holds.</param>
		public void Remove( HeaderBase item )
		{
			// IndexOf returns -1 for an item that is not present, and RemoveAt ignores it, so
			// removing an absent header does nothing.
			this.RemoveAt( this.IndexOf( item ) );
		}

		/// <summary>
		/// Removes an object from the collection at the specified position.
		/// </summary>
		/// <param name="index">An integer representing the position where the object should be removed from the collection.</param>
		public override void RemoveAt(int index)
		{
			// Bad indexes are ignored rather than throwing.
			if (index < 0 || index >= this.Count)
				return;

			UltraGridBand band = this.Band;

			if( band != null )
			{
				ColumnsCollection columns = Band.Columns;

				if ( !insideColumn && columns != null && ((IStateManager)columns).IsTrackingViewState )
				{
					// Remove entries carry only the header kind, not the column index.
					columns.changes.Add( UltraWebGrid.CreateCollectionChangeTriplet( (ushort)UltraWebGrid.TrackingCollectionChangeOperation.Remove,
						(uint)index , (ushort)(this[index] is ColumnHeader ? (int)UltraWebGrid.TrackingParticipantType.ColumnHeader :
						(this[index] is ColumnFooter ? (int)UltraWebGrid.TrackingParticipantType.ColumnFooter :
						(int)UltraWebGrid.TrackingParticipantType.System))) );
				}
				
			}

			base.RemoveAt( index );
		}

		/// <summary>
		/// Removes all objects from the collection.
		/// </summary>
		public override void Clear()
		{
			if ( !this.insideColumn && this.Band != null && this.Band.Columns != null && ((IStateManager)Band.Columns).IsTrackingViewState )
			{
				foreach ( HeaderBase header in this )
				{
					// Each header is logged as a removal at position 0, as if the list were
					// emptied from the front.
					this.Band.Columns.changes.Add( UltraWebGrid.CreateCollectionChangeTriplet( (ushort)UltraWebGrid.TrackingCollectionChangeOperation.Remove,
										0 , (ushort)(header is ColumnHeader ? (int)UltraWebGrid.TrackingParticipantType.ColumnHeader :
										(header is ColumnFooter ? (int)UltraWebGrid.TrackingParticipantType.ColumnFooter : 
										(int)UltraWebGrid.TrackingParticipantType.System))) );
				}
			}

			base.Clear();
		}

		/// <summary>
		/// Copies the objects in the collection to an HeaderBase[] array starting at the index specified.
		/// </summary>
		/// <param name="items">An array that will received the objects stored within the collection.</param>
		/// <param name="index">An integer indicating the position in the passed to array to start adding the items in this collection to.</param>
		public void CopyTo(HeaderBase[] items, int index)
		{
			base.CopyTo(items, index);
		}

		/// <summary>
		/// Returns true if the object specified is part of this collection.
		/// </summary>
		/// <param name="item">An object of the same type this collection holds.</param>
		/// <returns>Returns true if the object specified is part of this collection.</returns>
		public bool Contains(HeaderBase item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Returns the position of the specified object in the collection.
		/// </summary>
		/// <param name="item">An object of the same type this collection holds.</param>
		/// <returns>Returns an integer value indicating the position of the specified object in the collection.</returns>
		public int IndexOf(HeaderBase item)
		{
			return base.IndexOf(item);
		}

        /// <summary>
        /// Returns a bool value indicating whether the HeaderCollection has the default layout.
        /// </summary>
        /// <returns>Returns a bool value.</returns>
        public bool IsDefault()
        {
            UltraGridBand band = this.Band;
            if (null == band)
                return false;
            ColumnsCollection columns = band.Columns;


            int headerCount = this.Count;
            // The default layout has exactly one header per column, in column order.
            if (columns.Count != headerCount)
                return false;

            
            RowLayoutColumnInfo info = null;

            for (int i = 0; i < headerCount; i++)
            {
                info = this[i].RowLayoutColumnInfo;
                // Each header must sit at (i, 0) with default size and belong to the column at the
                // same position.
                if (!info.IsDefaultSize || info.OriginX != i || info.OriginY != 0 || this[i].Column != columns[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the layout of the HeadersCollection to the default.
        /// </summary>
        public void Reset()
        {
            if (this.Count == 0 || this.Band == null)
                return;

            bool isHeaders = true;
            
            int i = 0;
            // The first header with a column decides whether this collection holds headers or
            // footers.
            for (; i < this.Count; i++)
                if (this[i].Column != null)
                {
                    if (this[i] is ColumnHeader)
                        break;
                    
                    isHeaders = false;
                    break;
                }

            // Nothing to do.
            if (i == this.Count)
                return;

            // Clear logs the removals before the headers are rebuilt.
            this.Clear();

            for (i = 0; i < this.Band.Columns.Count; i++)
            {
                if (isHeaders)
                    this.Add(this.Band.Columns[i].Header);
                else
                    this.Add(this.Band.Columns[i].Footer);

                // The header just added is the last one; it is placed in a single cell at (i, 0).
                this[this.Count - 1].RowLayoutColumnInfo.OriginX = i;
                this[this.Count - 1].RowLayoutColumnInfo.OriginY = 0;
                this[this.Count - 1].RowLayoutColumnInfo.SpanX = 1;
                this[this.Count - 1].RowLayoutColumnInfo.SpanY = 1;
            }
        }

		#region Rendering

        internal int GetHeight()
        {
            // Height is at least one row even for an empty collection; otherwise it is the lowest
            // OriginY + SpanY.
            int height = 1;
            for (int i = 0; i < Count; i++)
                if (this[i].RowLayoutColumnInfo.OriginY +
                    this[i].RowLayoutColumnInfo.SpanY > height)
                    height = this[i].RowLayoutColumnInfo.OriginY +
                        this[i].RowLayoutColumnInfo.SpanY;

            return height;
        }

		internal int[][] CalculateRenderMatrix()
		{
			if (this.Band == null)
				return null;

            // Server-only columns get no matrix column, so the width is the count of rendered
            // columns.
            int width = this.Band.Columns.Count;
            for (int i = 0; i < this.Band.Columns.Count; i++)
                if(this.Band.Columns[i].ServerOnly)
                    width--;

            // rm[x][y] holds the index of the header that covers cell (x, y), or -1 for an empty
            // cell.
            int[][] rm = new int[width][]; // rm stands for return matrix;
            
            int height = this.GetHeight();

            for (int x = 0; x < width; x++)
            {
                rm[x] = new int[height];
                for (int j = 0; j < height; j++)
                    rm[x][j] = -1;
            }

            for (int i = 0; i < Count; i++)
            {
                RowLayoutColumnInfo info = this[i].RowLayoutColumnInfo;
                int w = info.SpanX;
                int h = info.SpanY;

                // Placement is clipped to the matrix; spans past the edge are cut off.
                for (int x = info.OriginX; x < info.OriginX + w && x < width; x++)
                    for (int y = info.OriginY; y < info.OriginY + h && y < height; y++)
                        if (rm[x][y] == -1)
                            rm[x][y] = i;
                        else
                        {
                            // On hitting a cell already held by an earlier header, the cells of
                            // this column placed above are cleared again; the first header keeps
                            // the cell.
                            w = info.OriginX - x;
                            h = info.OriginY - y;
                            
                            for (int k = y - 1; k >= info.OriginY; k--)
                                rm[x][k] = -1;
                        }
            }

            return rm;
		}

        internal void Render(GridRendererBase r)
        {
            r.newLine = "\r\n";
            System.Text.StringBuilder renderer = ((RenderDHTMLGrid)r).sbRender;
            // The shared builder is emptied first, so this output never mixes with earlier
            // content.
            renderer.Remove(0, renderer.Length);

			string indent = "";
			// Indentation is added only for readable output: not in compact mode or for Netscape.
			if ( this.Band != null && !this.Band.Layout.IsNetscape() && !this.Band.Layout.CompactRendering )
			{
				for (int i = 0; i < r.level; i++)
					indent += r.inchar;
			}
		    this.Render(renderer, r, indent);
            r.w(renderer.ToString());
        }

		internal void Render(System.Text.StringBuilder res, GridRendererBase r , string indent)
		{
            int[][] rm = this.CalculateRenderMatrix();
            int height = 	this.GetHeight();	 
			bool fc = this.Band.Layout.UseFixedHeaders;
			int fcCount = 0;

			if (fc)
			{
				int dw = this.Band.Columns.Count;
                for (int i = 0; i < this.Band.Columns.Count; i++)
                    if (this.Band.Columns[i].ServerOnly)
                        dw--;

				// Fixed columns are the unbroken run of fixed, non-server-only columns from the
				// left.
				for (; fcCount < Band.Columns.Count && !Band.Columns[fcCount].ServerOnly && Band.Columns[fcCount].Header.Fixed; fcCount++);
				if (fcCount < dw)
				{
					if ( fcCount > 0 )
					{
						// If a header spans the boundary between the last fixed and the first
						// scrolling column, the split cannot be drawn, so fixed rendering is
						// turned off.
						for (int y = 0; y < height && fc; y++)
							if (rm[fcCount - 1][y] == rm[fcCount][y])
								fc = false;
					}
				}
				else
					fc = false;
			}

			this.RenderMatrix( res, r, rm, 0, 0, rm.Length, height, fc, fcCount, indent, true );
		}

		private void RenderMatrix( System.Text.StringBuilder res, GridRendererBase r , int[][] rm, int sx, int sy, int w, int h, bool isFixed, int fcCount, string indent, bool topLevel )
		{
			bool bind = indent != null && indent.Length > 0;

			for (int y = sy; y < sy + h; y++)
			{
				// Row 0's <tr> is written by the caller; later rows open their own, except at the
				// top level with fixed headers and no fixed columns.
				if (y > 0)
				{
					if (!isFixed || !topLevel || fcCount > 0)
					{
					if (bind)
						res.Append(indent);
					res.Append("<tr>");
					if (bind)
					{
						indent += r.inchar;
						res.Append(r.newLine);
					}
					}
				}

				for (int x = sx; x < sx + w; x++)
				{
					if (y == 0)
						if (isFixed && x == fcCount)
							if (topLevel)    // rendering logic for fixed columns, only for the top level
						{

								if (bind)
									res.Append(indent);
								// A header spanning several rows gets the one-row height times the
								// number of rows, e.g. 20px over 3 rows gives 60px.
								Unit height = Band.HeaderStyleMerged.Height.IsEmpty ? this.Band.RowHeightResolved : this.Band.HeaderStyleMerged.Height;
								if (h > 1)
									switch (height.Type)
									{
										case UnitType.Pixel:
											height = Unit.Pixel((int)height.Value * h);
											break;
										case UnitType.Percentage:
											height = Unit.Percentage(height.Value * h);
											break;
										case UnitType.Point:
											height = Unit.Point((int)height.Value * h);
											break;
								}

								res.Append(r.concat("<th",
									(w - fcCount > 1 ? r.concat(" colspan='", (w - fcCount).ToString(), "'") : String.Empty),
									(h > 1 ? r.concat(" rowspan='", h.ToString(), "'") : string.Empty),
									" style='",
									(this.Band.Index == 0 && this.Band.Layout.UseFixedHeaders || this.Band.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? String.Empty : "width:100%;"),
									(height.IsEmpty ? String.Empty : "height:"), height.ToString(), (height.IsEmpty ? String.Empty : ";"),
									"vertical-align:top;'>"));

								if (bind)
								{
									res.Append(r.newLine);
									indent += r.inchar;
									res.Append(indent);
								}
								// The scrolling part goes inside a div named after the layout with
								// "_drs", with overflow hidden.
								res.Append(r.concat("<div id='", this.Band.Layout.Name, "_drs' style='", (height.IsEmpty ? "overflow-x:hidden;": "overflow:hidden;"), "height:100%;"));
								res.Append("position:relative;");
								res.Append("'>");
								if (bind)
								{
									res.Append(r.newLine);
									indent += r.inchar;
									res.Append(indent);
								}
								res.Append(r.concat("<table border='0' cellspacing='0' cellpadding='0' style='position:relative;table-layout:fixed;' height='100%'",
									(this.Band != null && this.Band.Layout.IsNetscapeUpLevelBrowser() ? " width='1'" : String.Empty), ">"));
								if (bind)
								{
									res.Append(r.newLine);
									indent += r.inchar;
									res.Append(indent);
								}
								res.Append("<colgroup>");
								if (bind)
								{
									res.Append(r.newLine);
									indent += r.inchar;
								}
								// Visible columns get their widths first and hidden ones follow as
								// zero-display cols.
								for (int i = fcCount; i < w; i++)
								{
									UltraGridColumn c = this.Band.Columns[i];
									if (!c.ServerOnly && !c.Hidden)
									{
										if ( c.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No ||
											!c.IsGroupByColumn )
										{
											if (bind)
												res.Append(indent);
											res.Append(r.concat("<col width='", c.WidthResolved.ToString(), "'", ">"));
											if (bind)
												res.Append(r.newLine);
										}
									}
								}
								for (int i = fcCount; i < w; i++)
								{
									UltraGridColumn c = this.Band.Columns[i];
									if (!c.ServerOnly && c.Hidden)
									{
										if ( c.Band.GroupByColumnsHiddenResolved == GroupByColumnsHidden.No ||
											!c.IsGroupByColumn )
										{
											if (bind)
												res.Append(indent);
											res.Append("<col width='1px' style='display:none;'>");
											if (bind)
												res.Append(r.newLine);
										}
									}
								}
								if (bind)
								{
									indent = indent.Substring(0, indent.Length - 1);
									res.Append(indent);
								}
								res.Append("</colgroup>");
								if (bind)
								{
									res.Append(r.newLine);
									res.Append(indent);
								}
								res.Append("<tr>");
								if (bind)
								{
									res.Append(r.newLine);
									indent += r.inchar;
								}

								// The scrolling columns render recursively into the inner table as
								// a non-top-level call.
								RenderMatrix(res, r, rm, x, 0, w - fcCount, h, isFixed, fcCount, indent, false);

								if (bind)
								{
									indent = indent.Substring(0, indent.Length - 1);
									res.Append(indent);
								}
								res.Append("</tr>");							
								if (bind)
								{
									res.Append(r.newLine);
									indent = indent.Substring(0, indent.Length - 1);
									res.Append(indent);
								}
								res.Append("</table>");
								if (bind)
								{
									res.Append(r.newLine);
									indent = indent.Substring(0, indent.Length - 1);
									res.Append(indent);
								}
								res.Append("</div>");
								if (bind)
								{
									res.Append(r.newLine);
									indent = indent.Substring(0, indent.Length - 1);
									res.Append(indent);
								}
								res.Append("</th>");
								// Without indentation the trailing newline and outdent are
								// skipped.
								if (!bind)
									break;
								res.Append(r.newLine);
								indent = indent.Substring(0, indent.Length - 1);

								break;
					}

					// At the top level, rows after the first stop at the fixed boundary because
					// the inner table already holds the scrolling columns.
					if (y > 0)
						if (isFixed && x == fcCount)
							if (topLevel)    
								break;		// end TR for first row and end the recursion
	
					// A cell is written only where a header starts; cells it spans below are
					// covered by rowspan.
					if (y == 0 || rm[x][y - 1] != rm[x][y])
					{
						int i = rm[x][y];

						int spanY = 0;
						// Spans are measured from the matrix, not from the layout info, so clipped
						// or overlapping headers render at their real size.
						for (; y + spanY < sy + h && rm[x][y + spanY] == i; spanY++);

						int spanX = 0;
						for (; x + spanX < rm.Length && rm[x + spanX][y] == i; spanX++);

						if (spanX > 1)
							x += spanX - 1;

						// Empty cells and server-only headers get a placeholder cell so the table
						// grid stays aligned.
						if (i == -1 || this[i].Column != null && this[i].Column.ServerOnly)
						{
							bool makeInvisible = true;
							bool makeHidden = true;
							for (int k = y - 1; k >= 0; k--)
							{
								UltraGridColumn column = Band.Columns[rm[x][k]];
								if (column != null && !column.Hidden)
								{
									makeInvisible = false;
									break;
								}
							}

							if (makeInvisible)
							{
								for (int k = y; k < rm[x].Length; k++)
								{
									UltraGridColumn column = Band.Columns[rm[x][k]];
									if (column != null && !column.Hidden)
									{
										makeInvisible = false;
										makeHidden = false;
										break;
									}
								}
							}
							if (bind)
								res.Append(indent);

							res.Append("<th");

							if (spanX > 1)
								res.Append(string.Format(" colspan='{0}'", spanX.ToString()));
							if (spanY > 1)
								res.Append(string.Format(" rowspan='{0}'", spanY.ToString()));

							if (makeInvisible)
								// we need the display:none to hide the default borders
								res.Append(@" style=""display:none;"" ");

							if (makeHidden)
								res.Append(@" style=""visibility:hidden;"" ");

                            // A non-breaking space keeps the empty header from being
                            // taller than the ones with content.
							res.Append(">");
							res.Append("&nbsp;");
							res.Append("</th>");

							if (bind)
								res.Append(r.newLine);
						}
						else
						{
							// The measured span and position go to the header before it renders.
							this[i].spanX = spanX;
							this[i].origX = x;
							this[i].spanY = spanY;
							this[i].Render(res, r, indent);
						}
					}
				}

				// The last row's </tr> is left for the caller to write.
				if (y < sy + h - 1)
				{
					if (!isFixed || !topLevel || fcCount > 0)
					{
						if (bind)
						{
							indent = indent.Substring(0, indent.Length - 1);
							res.Append(indent);
						}
						res.Append("</tr>");
						if (bind)
							res.Append(r.newLine);
					}
				}
			}
		}


		#endregion // Rendering

		#region CopyFrom

		/// <summary>
		/// Returns this collection unchanged; nothing is copied from the source collection.
		/// </summary>
		/// <param name="source">Source collection</param>
		/// <returns>Returns this collection.</returns>
		public HeadersCollection CopyFrom( HeadersCollection source ) 
		{
			return this;
		}

		#endregion // CopyFrom	


		#region Properties and Indexers

		/// <summary>
		/// The band containing the headers within this collection.
		/// </summary>
		[Browsable(false)]
		public UltraGridBand Band
		{
			get
			{
				return band;
			}
			set
			{
				band = value;
			}
		}

		/// <summary>
		/// Indexer, returns the HeaderBase object within this collection at the specified position.
		/// </summary>
		public new HeaderBase this[int index]
		{
			get
			{
				// Out-of-range indexes return null rather than throwing.
				if (index >= this.Count || index < 0)
					return null;
                
				return (HeaderBase)base[index];
			}
		}

		#endregion // Properties and Indexers
	}
}
