using System;
using System.Text;
using System.Drawing;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.WebUI.UltraWebGrid.Design;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region RenderDHTMLGrid class
	/// <summary>
	/// Summary description for RenderDHTMLGrid.
	/// </summary>
	internal partial class RenderDHTMLGrid
	{
		#region COLUMNS AND HEADERS RENDERING

		/// <summary>
		/// Renders the column definitions and the header row of a band.
		/// </summary>
		/// <param name="band"></param>
		/// <param name="res"></param>
		/// <param name="indent"></param>
		internal override void RenderColumnsHeaders( StringBuilder res, UltraGridBand band, string indent )
		{
			bool hasIndent = indent != null && indent.Length > 0;
			
			// GroupBy headers rendering
			if ( this.lo.ViewType == ViewType.OutlookGroupBy && currentRows != null && currentRows[0] is GroupByRow )			
			{
				// we need to put it there to make the scroller visible and move the table according to the scroll position
				this.ws( res, "<thead style='display:none'><tr>", indent );
				res.Append( "<th>&nbsp;</th>" );
				res.Append( "</tr></thead>" );

				if ( hasIndent )
					res.Append( this.newLine );

				return;
			}

			// Line breaks are set before the colgroup so its col elements come out one per line.
			this.newLine = "\r\n";
			wsl( res,"<colgroup>",indent );

			if( hasIndent )
				indent += this.inchar;
			this.indent();

			string tempStr;
			bool addIndentCell = false;

			// OWC-like view
			if ( lo.Bands.Count > 1 && lo.ViewType != ViewType.Flat )
			{
				addIndentCell =  true;

				tempStr = "<col width='" + 
					band.GetIndentationString( !band.HasStationaryHeader ) + 	
					"'" +  
					(band.IndentationResolved == 0 ?  " style='display:none'" : string.Empty) + 
					" />";
				wsl( res, tempStr, indent );
			}
			// The row-selector column is written before data columns, in the same order as the
			// corner cells in the header row, so widths line up with cells.
			if( band.RowSelectorsResolved != RowSelectors.No )
			{
				tempStr = "<col width='" + 
					band.GetRowSelectorWidthString() + 	
					"' />";
				wsl( res, tempStr, indent );
			}
			
			// write out headers for columns not in column layout
			for( int i=0; i < band.Columns.Count; i ++)
			{
				UltraGridColumn col = band.Columns[i];

				// skip column for client-only (printing) layout
				if( col.ServerOnly || col.Hidden ) 
					continue;  
				// GroupBy columns are skipped whenever the band hides them, whether they are
				// hidden or not.
				if( col.IsGroupByColumn && band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No ) 
					continue;  
				// current resulted width of column is used
				tempStr = "<col width='" + 
					col.WidthResolved.ToString() + 	
					"'" +  
					" />";

				wsl( res, tempStr, indent );
			}

			// write out hidden headers for columns not in column layout
			for( int i=0; i < band.Columns.Count; i ++)
			{
				UltraGridColumn col = band.Columns[i];

				// skip column for client-only (printing) layout

				if( !col.Hidden || col.ServerOnly ) 
					continue;  
				if( col.IsGroupByColumn && band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No ) 
					continue;  

				wsl( res, "<col width='1px" +  "'" + " style='display:none;' />", indent );
			}

			// Each indent step taken on the string is undone with Substring and paired with
			// outdent, so the indentation depth returns to where it was.
			if( hasIndent )
				indent = indent.Substring(0, indent.Length - 1 );
			outdent();
			wsl( res,"</colgroup>",indent );
			
			//			
			// Headers
			//
			// if the header row should be visible
			if( ( this.lo.Grid.IsDesign == false ) || band.ColHeadersVisibleResolved != ShowMarginInfo.No && 
				( 	// in Design Mode header shoulod be visible to be able to adjust columns sizes
				( band.HasStationaryHeader == false) ||
				( !this.lo.ReadOnly.Equals(ReadOnly.NotSet) && !this.lo.ReadOnly.Equals(ReadOnly.LevelTwo) )
				)
				)
			{
				// start Header row
				this.ws( res, "<thead", indent );

				// The header is still emitted but hidden when headers are turned off, or when a
				// stationary header is in use and the grid is editable or LevelTwo read-only, so
				// the table keeps its column structure.
				if( band.ColHeadersVisibleResolved == ShowMarginInfo.No ||
					(band.HasStationaryHeader && ((this.lo.ReadOnly.Equals(ReadOnly.NotSet) || this.lo.ReadOnly.Equals(ReadOnly.LevelTwo)))) ||
					this.lo.HeaderStyleDefault.Height != Unit.Empty )
				{
					res.Append( " style='" );
					if( this.lo.HeaderStyleDefault.Height != Unit.Empty )
						res.Append( "height:"+ lo.HeaderStyleDefault.Height.ToString() +";" );
					if( band.ColHeadersVisibleResolved == ShowMarginInfo.No ||
						(band.HasStationaryHeader && (this.lo.ReadOnly.Equals(ReadOnly.NotSet) ||
						this.lo.ReadOnly.Equals(ReadOnly.LevelTwo)))
						)
						res.Append( "display:none;");
					res.Append( "'" );
				}

				// Full header interaction handlers are attached only for an editable grid;
				// read-only levels get a reduced set below, and any other ReadOnly value gets
				// none.
				if ( this.lo.ReadOnly.Equals(ReadOnly.NotSet) )
				{
					res.Append( " onmousedown='igtbl_headerClickDown(event,\"" + lo.Name + "\");'" );
					res.Append( " onmouseup='igtbl_headerClickUp(event,\"" + lo.Name + "\");'" );
					res.Append( " onmouseout='igtbl_headerMouseOut(event,\"" + lo.Name + "\");'" );
					res.Append( " onmousemove='igtbl_headerMouseMove(event,\"" + lo.Name + "\");'" );
					res.Append( " onmouseover='igtbl_headerMouseOver(event,\"" + lo.Name + "\");'" );
					res.Append( " oncontextmenu='igtbl_headerContextMenu(event,\"" + lo.Name + "\");'" );
				}
				else if ( this.lo.ReadOnly.Equals(ReadOnly.LevelOne) || this.lo.ReadOnly.Equals(ReadOnly.LevelTwo) )
				{
					// read only grid behavior
					res.Append( " onmousedown='igtblro_headerClickDown(event" + ");'" );
					res.Append( " onmouseup='igtblro_headerClickUp(event,\"" + this.lo.Grid.UniqueID + "\");'" );
					res.Append( " onmousemove='igtblro_headerMouseMove(event" + ");'" );
				}

				res.Append( ">" );

				// start header cells row
				res.Append( "<tr>" );
				if( hasIndent )
					res.Append( this.newLine );

				// The header cells are indented one level deeper than the tr.
				if( hasIndent )
					indent += this.inchar;
				this.indent();

				//[3] ---------------------- write out indentation header cell
				bool isAdjustableIndentationHeaderRendered = false;
				int headerHeight = band.HeaderLayout.GetHeight();
				Unit height = Unit.Empty;
				// [3.1]
				if( lo.Bands.Count  > 1 && lo.ViewType != ViewType.Flat )
				{
					isAdjustableIndentationHeaderRendered = true;

					ws( res, "<th", indent );

					// 1-st-level styles with merged properties
					if ( band.IndentationTypeResolved == IndentationType.Flat && band.Index > 0 )
					{
						if ( band.HasHeaderStyle )
							this.RenderRowExpAreaBandStyleClass( res, band );
						else
							this.RenderRowExpAreaStyleClass( res );
					}
					else
					{
						if ( band.HasHeaderStyle )
							this.RenderColumnNonSelHeaderBandStyleClass( res, band );
						else
							this.RenderColumnNonSelHeaderStyleClass( res );
					}

					// A zero indentation cell is hidden only for Netscape up-level browsers.
					if( band.IndentationResolved == 0 && this.lo.IsNetscapeUpLevelBrowser())
						res.Append(" style='display:none'");
					// note: should be here -- onclick for corner image (expand/collapse)
					if( band.HasHeaderLayout && headerHeight > 1 )
						res.Append( " rowspan='"+ headerHeight.ToString()  +"'" );

					// Calc header cell height in multirow ( |band NTHRow|band=0 SUCCRow|band=1|data)
					height = band.HeaderStyleMerged.Height.IsEmpty ? band.RowHeightResolved : band.HeaderStyleMerged.Height;
					// A multi-row header layout makes the corner cell span every header row, so
					// its height is the single-row height times the row count; for example 20px
					// over 3 rows gives 60px. Other unit types keep the single-row height.
					if( headerHeight > 1 )
					{
						switch (height.Type )
						{
							case UnitType.Percentage: 
								height = Unit.Percentage(height.Value * headerHeight);
								break;
							case UnitType.Pixel: 
								// The pixel value is cast to int before multiplying, so a
								// fractional height is truncated first.
								height = Unit.Pixel((int)height.Value * headerHeight);
								break;
							case UnitType.Point: 
								height = Unit.Point((int)height.Value * headerHeight);
								break;
						}
					}
						// set resulted height
					if( height.IsEmpty == false )
						res.Append( " height='" + height.ToString() + "'" );

                    // OnClick for the corner (small up/down arrow)
                    if( band.Index == 0 && lo.ClientSideEvents.GridCornerImageClickHandler != null )
                        res.Append(" onclick='" + lo.ClientSideEvents.GridCornerImageClickHandler + "(\"" + lo.Name + "\");'" );

                    res.Append( ">" );

					// write out corner image
					if( band.Index == 0 && lo.ImageUrls.GridCornerImage != null ) 
						res.Append( "<img src='" + lo.ImageUrls.GridCornerImageResolved + "' border='0'" + (this.lo.Section508Compliant?" alt=''":"")  + " />" );
					else
						res.Append( "<img src='" + lo.ImageUrls.BlankImageResolved + "' border='0' imgType='blank' style='visibility:hidden;'" + (this.lo.Section508Compliant?" alt=''":"")  + " />" );
					res.Append( "</th>" );
					if( hasIndent )
						res.Append( this.newLine );
				}
				
				// [3.2]
                if (band.RowSelectorsResolved != RowSelectors.No)
                {
					ws( res, "<th", indent );
					
					// 2-nd-level styles with merged properties
					if( band.HasHeaderStyle )
						this.RenderColumnNonSelHeaderBandStyleClass( res, band );
					else
						this.RenderColumnNonSelHeaderStyleClass( res );
					
					// note: should be here -- onclick for corner image (expand/collapse)
					if( band.HasHeaderLayout && headerHeight > 1 )
						res.Append( " rowspan='"+ headerHeight.ToString()  +"'" );

					// Calc header cell height in multirow ( |band NTHRow|band=0 SUCCRow|band=1|data)
					height = band.HeaderStyleMerged.Height.IsEmpty ? band.RowHeightResolved : band.HeaderStyleMerged.Height;
					// Same scaling as for the indentation cell, so the row-selector corner matches
					// the height of a multi-row header.
					if( headerHeight > 1 )
					{
						switch (height.Type )
						{
							case UnitType.Percentage: 
								height = Unit.Percentage(height.Value * headerHeight);
								break;
							case UnitType.Pixel: 
								height = Unit.Pixel((int)height.Value * headerHeight);
								break;
							case UnitType.Point: 
								height = Unit.Point((int)height.Value * headerHeight);
								break;
						}
					}
					// set resulted height
					if( height.IsEmpty == false )
						res.Append( " height='" + height.ToString() + "'" );

                    res.Append( ">" );

					// write out corner image if it was not rendered with indentation
					if( band.Index == 0 && !isAdjustableIndentationHeaderRendered && lo.ImageUrls.GridCornerImage != null ) 
                        res.Append("<img src='" + lo.ImageUrls.GridCornerImageResolved + "'" + (this.lo.Section508Compliant ? " alt=''" : "") + " border='0'" + (lo.ClientSideEvents.GridCornerImageClickHandler == null ? "" : " onclick='" + lo.ClientSideEvents.GridCornerImageClickHandler + "(\"" + lo.Name + "\");'") + " />");
					else
						res.Append( "<img src='" + lo.ImageUrls.BlankImageResolved + "'" + (this.lo.Section508Compliant?" alt=''":"") + " border='0' imgType='blank' style='visibility:hidden;' />" );

					res.Append( "</th>" );
					if( hasIndent )
						res.Append( this.newLine );
				}

				// when grid has StationaryMargin = HEADER|FOOTER, template should be parsed
				// children should not be populated - 
				// Defer the loading of iframe -- use timer in the pagebuilder to have it parsed and loaded
				if( lo.StationaryMargins == StationaryMargins.Header ||
					lo.StationaryMargins == StationaryMargins.HeaderAndFooter
					)
					this.noTemplateRendering = true;


				//[4] ---------------- rendering actual columns headers
				if( band.HeaderLayout.IsDefault() == false ) //  > 0
					band.HeaderLayout.Render( res, this, indent );
				else
				{
					// With fixed headers, columns before the first non-fixed one render as plain
					// cells of the outer row.
					bool doubleTRNeeded = lo.UseFixedHeaders;

					for( int i = 0 ; i < band.Columns.Count ; i ++ )
					{
						UltraGridColumn col = band.Columns[i]; // as UltraGridColumn;

						// for column fixing, at the first non-fixed column
						if( !col.Header.IsFixed && doubleTRNeeded ) 
						{	// only first time
							// The first non-fixed column opens one header cell that spans every
							// remaining column, so the fixed headers stay outside it and the rest
							// scroll inside a nested table; doubleTRNeeded is cleared below so
							// this happens once per band.
							this.wsl( res, "<th colspan='" + (col.Band.Columns.Count - col.Index) + "' style='text-align:left;vertical-align:top;" + 
								(lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional || lo.Grid.IsDesign ? "height:" + 
									col.GetHeaderHeightResolved(true) + ";" : string.Empty ) +
								(lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? string.Empty : "width:100%" ) + 
								"'>", indent );	

							if( hasIndent )
								indent += this.inchar;
							this.indent();

                            //	 To support scrollable set of one-colspan cells a new tag <DIV> introduced. 
                            //	 
                            //	 The width of the TD is strictly defined as aggregate of internal cells, so 
                            //	 in no way can exceed the width of parental <table>. Otherwise the <th> width
                            //	 will not work in IE and other devices as well.
                            //	 
                            //	 When cells are moving the client job is to detect the resulted width of the 
                            //	 TD tag (a row of leftmost items). It is obtained either through property "offsetWidth"
                            //	 or, most likely, through summing of each <COL> element. (colspan attr = 1 for leftmost!).
                            //	 Resulted width is used to adjust the total width of a grid parent table, 
                            //	 for example: rightmost cells should be scrollable.

                            // render <DIV> -> <TABLE> -> <COL>... -> <TR> -> <TH>... .. 
                            this.wsl( res, "<div id='" + lo.Name + "_drs' style='" +
                            (height.IsEmpty ? "overflow-x:hidden;" : "overflow:hidden;") +
                            "height:100%;"+ 
                            (lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ? string.Empty : "width:100%;" ) +
                            "position:relative;" +
							"'>", indent );
							if( hasIndent )
								indent += this.inchar;
							this.indent();
					
							this.wsl( res, "<table border='0' cellspacing='0' cellpadding='0'" + " style='position:relative;table-layout:fixed;' height='100%'" +
								( lo.IsNetscapeUpLevelBrowser() ? " width='1'" : string.Empty) +
								">", indent );
							if( hasIndent )
								indent += this.inchar;
							this.indent();


							// <colgroup> to set scrollable cells width
							this.wsl( res, "<colgroup>", indent );
							if( hasIndent )
								indent += this.inchar;
							this.indent();

							// Only columns from the first non-fixed one onward go into the inner
							// colgroup, so its widths line up with the header cells rendered
							// inside the nested table.
							for( int j=col.Index; j < col.Band.Columns.Count; j ++)
							{
								UltraGridColumn colInBand = col.Band.Columns[j];

								// skip column for client-only (printing) layout
								if( colInBand.ServerOnly || colInBand.Hidden ) 
									continue;  
								if( colInBand.IsGroupByColumn && colInBand.Band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No ) 
									continue;  
								// current resulted width of column is used
								tempStr = "<col width='" + 
									colInBand.WidthResolved.ToString()  + 
									"'" +
									" />";
						
								wsl( res, tempStr, indent );
							}

							// hidden columns as well
							for( int j=col.Index; j < col.Band.Columns.Count; j ++)
							{
								UltraGridColumn colInBand = col.Band.Columns[j];

								// skip column for client-only (printing) layout
								if( colInBand.ServerOnly || !colInBand.Hidden ) 
									continue;  
								if( colInBand.IsGroupByColumn && colInBand.Band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No ) 
									continue;  
								wsl( res, "<col width='1px" + "'" + " style='display:none;' />", indent );
							}

							if( hasIndent )
								indent = indent.Substring(0, indent.Length - 1 );
							outdent();
							wsl( res,"</colgroup>",indent );

							this.wsl( res, "<tr>", indent );
							if( hasIndent )
								indent += this.inchar;
							this.indent();

							// Clearing the flag both stops a second spanning cell and tells the
							// closing block after the loop that four tags were opened and must be
							// closed.
							doubleTRNeeded = false;
						} 
					
						RenderColumnHeader( res, col );
					}		
					
					// end fixed headers
					// for column fixing
					if( lo.UseFixedHeaders && doubleTRNeeded == false )
					{
						if( hasIndent )
							indent = indent.Substring(0, indent.Length - 1 );
						outdent();
						wsl( res, "</tr>", indent );
						if( hasIndent )
							indent = indent.Substring(0, indent.Length - 1 );
						outdent();
						wsl( res, "</table>", indent );
						if( hasIndent )
							indent = indent.Substring(0, indent.Length - 1 );
						outdent();
						wsl( res, "</div>", indent );
						if( hasIndent )
							indent = indent.Substring(0, indent.Length - 1 );
						outdent();
						wsl( res, "</th>", indent );
					}					
				}

				// we do not want to intrude in rendering of footer in any way 
				// therefore we need to restore
				this.noTemplateRendering = false;

				// end header row
				if( hasIndent )
					indent = indent.Substring(0, indent.Length - 1 );
				outdent();
				wsl( res, "</tr></thead>", indent );
			}
			return;
		}

		//
		// ------ write out headers of columns ------
		//	
		internal override void RenderColumnNonSelHeaderStyleClass()
		{
			// sbRender is a shared buffer, cleared before each use; nothing is written when no
			// class results.
			sbRender.Remove(0, sbRender.Length);
			this.RenderColumnNonSelHeaderStyleClass( sbRender );
			if( sbRender.Length > 0 )
				w( sbRender.ToString() );
		}

		internal override void RenderColumnNonSelHeaderStyleClass( StringBuilder res )
		{
			// An empty merged header style yields no class attribute at all.
			if( this.lo.HeaderStyleMerged.IsEmpty() == true )
				return;

			GridItemStyle itemStyle = lo.HeaderStyleMerged; 

			string classStr = GetStyleName( itemStyle, this.lo.Name + DASH + headerClassStr );
			if( classStr.Length > 0 )
				res.Append( " class='" + classStr + "'" );
		}

		internal override void RenderColumnNonSelHeaderBandStyleClass( UltraGridBand band )
		{
			sbRender.Remove(0, sbRender.Length);
			this.RenderColumnNonSelHeaderBandStyleClass( sbRender, band );
			if( sbRender.Length > 0 )
				w( sbRender.ToString() );
		}

		internal override void RenderColumnNonSelHeaderBandStyleClass( StringBuilder res, UltraGridBand band )
		{
			if( band.HeaderStyleMerged.IsEmpty() == true )
				return;

			GridItemStyle itemStyle = band.HeaderStyleMerged; 

			// Band-level class names include the band index so each band gets its own header
			// class.
			string classStr = GetStyleName( itemStyle, this.lo.Name + DASH + band.Index + DASH + headerClassStr );
			if( classStr.Length > 0 )
				res.Append( " class='" + classStr + "'" );
		}

		#endregion
	}
	#endregion
}
