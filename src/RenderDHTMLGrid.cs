/*
 * Renders a web grid as HTML markup with script hooks, and can also render a script object for an
 * XML HTTP response. VisitObjects is the entry point: it stores the output writer, either emits a
 * no-data message and stops or runs PreBuildAll, and patches Netscape styles. It then writes CSS
 * classes, script, the table frame, an optional XML HTTP response object, and closing script, in
 * that order. RenderTableFrame builds the outer table, pagers, heading, status line and hidden
 * indicator elements, and puts RenderTableDiv in one cell. RenderTableDiv reads the
 * useFixedHeaders and useXmlLoadOnDemandType flags, so PreBuildAll must set them before the frame
 * is rendered.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;   
using Infragistics.WebUI.Shared.Util;

namespace Infragistics.WebUI.UltraWebGrid
{
    /// <summary>
    /// Render engine for the 4.0 client version
    /// This client version requires script in order to work
    /// </summary>
    internal partial class RenderDHTMLGrid: GridRendererBase
    {
        protected System.Collections.ArrayList mergedColumns = new System.Collections.ArrayList();
        protected string wbgPrefix = "wbg:";
		protected string litPrefix = "";
        protected internal bool allowClientSort=true;
		protected System.Collections.ArrayList mergedCells = new System.Collections.ArrayList();
		internal StringBuilder sbRender = new StringBuilder();
        internal System.Text.StringBuilder expandedRowsInfo=null;
        private StringBuilder _filteredRowsInfo=null;
        internal System.Text.StringBuilder FilteredRowsInfo
        {
            set
            {
                this._filteredRowsInfo = value;
            }
            get
            {
                return this._filteredRowsInfo;
            }
        }
        internal System.Text.StringBuilder selectedRowsInfo=null;
        internal System.Text.StringBuilder selectedCellsInfo=null;
		internal RowsCollection currentRows=null;
        private bool enableClientSideSorting
        {
            get
            {
                return lo.Grid.enableClientSideSorting;
            }
        }
	
		private StringBuilder cellButtonRenderer = new StringBuilder(128);

        // fixed header suppots.
        internal bool useFixedHeaders = false;
		
		// Xml On-Demand Support
        internal bool useXmlLoadOnDemandType = false;
        private bool insideOfCallBack = false;
        internal bool noTemplateRendering = false;

        private string resolvedItemClassName;
        private string resolvedAltClassName;
        private string resolvedRowLabelClassName;
        private string resolvedRowExpAreaClassName;
        private string resolvedGroupClassName;
        internal RowsCollection groupByRows;

		/// <summary>
		/// The callback check runs once here, so insideOfCallBack keeps the same value for the
		/// whole life of this renderer.
		/// </summary>
		public RenderDHTMLGrid(UltraGridLayout lo ): base(lo)
		{
            // ClientSide CallBack Support
            if(Infragistics.WebUI.Shared.Util.ClientScript.IsInsideOfCallBack(lo.Grid)) insideOfCallBack = true;
        }

		private StringBuilder sb = new StringBuilder();
		/// <summary>
		/// Script text defining igtblro_initGrid: if the main table has no inline height and the
		/// "_div" element overflows vertically, it appends a spacer div and hides vertical
		/// overflow. For example, scrollHeight 500 and clientHeight 300 give a 200 spacer.
		/// </summary>
		const string gridReadOnlyInitCode =
		"function igtblro_initGrid(gridId){\n" +
		"var mainGrid=document.getElementById(gridId+\"_main\");\n" +
		"var de=document.getElementById(gridId+\"_div\");\n" +
		"if(!mainGrid.style.height && de.clientHeight!=de.scrollHeight)\n" +
		"{\n" +
		"var scDiv=document.createElement(\"DIV\");\n" +
		"scDiv.innerHTML=\"&nbsp;\";\n" +
		"scDiv.style.height=de.scrollHeight-de.clientHeight;\n" +
		"de.appendChild(scDiv);\n" +
		"de.style.overflowY=\"hidden\";\n" +
		"}\n}";

        public override void VisitObjects(System.Web.UI.HtmlTextWriter output)
        {
            // this is the main render method for the DHTML renderer
            if(lo==null) 
            {
                return;
            }
            // RenderTableFrame later passes this writer to the external renderer, so it must be
            // stored before any rendering step runs.
            o = output;

            // When the no-data message is emitted, nothing else is written: PreBuildAll, CSS,
            // script and the table are all skipped.
            if ( ShouldEmitNoDataMessage( this.lo.Grid.Bands ) )
            {
                this.EmitNoDataMessage( this.lo.NoDataMessage );
                return;
            }

            // Do all the cache building
            this.PreBuildAll();

            // RowStyleDefault gets the extra rule whenever the browser is Netscape, but the other
            // seven defaults get it only when MergeStyles is false.
            if (lo.IsNetscape())
            {
                //NN ignores styles on a GI element if it's in a table, so add the required extra CssText
                lo.RowStyleDefault.CustomRules = lo.RowStyleDefault.CustomRules + "overflow:hidden;";
                if (lo.MergeStyles == false)
                {
                    lo.FooterStyleDefault.CustomRules = lo.FooterStyleDefault.CustomRules + "overflow:hidden;";
                    lo.GroupByRowStyleDefault.CustomRules = lo.GroupByRowStyleDefault.CustomRules + "overflow:hidden;";
                    lo.HeaderStyleDefault.CustomRules = lo.HeaderStyleDefault.CustomRules + "overflow:hidden;";
                    lo.RowAlternateStyleDefault.CustomRules = lo.RowAlternateStyleDefault.CustomRules + "overflow:hidden;";
                    lo.SelectedGroupByRowStyleDefault.CustomRules = lo.SelectedGroupByRowStyleDefault.CustomRules + "overflow:hidden;";
                    lo.SelectedHeaderStyleDefault.CustomRules = lo.SelectedHeaderStyleDefault.CustomRules + "overflow:hidden;";
                    lo.SelectedRowStyleDefault.CustomRules = lo.SelectedRowStyleDefault.CustomRules + "overflow:hidden;";
                }
            }
            //write out css classes used in the render
            RenderCSSClasses();
            RenderSpecificJavaScript();
            RenderTableFrame();
            // The response object is written only for Xml browser level on an XmlHttp request,
            // after the table frame and before the closing script.
            if (lo.Grid.Browser == BrowserLevel.Xml && lo.Grid.IsXmlHttpRequest) 
            {
                RenderXMLHTTPResponse();
            }
            RenderPostJavaScript();

        }

		protected override void PreBuildAll()
		{
		    //get first band
		    currentBand = lo.Bands[0];
            // Any load-on-demand type other than Synchronous switches RenderTableDiv to its nested
            // wrapper-div layout.
            useXmlLoadOnDemandType = lo.XmlLoadOnDemandType != XmlLoadOnDemandType.Synchronous;
            useFixedHeaders = lo.UseFixedHeaders;
            // Turn off the fixed heading support in the design mode because it 
            // messes up the layout of the grid during the design time.
            // 
            if (this.lo.Grid != null && this.lo.Grid.IsDesign)
            {
                useFixedHeaders = false;
                useXmlLoadOnDemandType = false;
            }
			// addNewIncl starts from the layout default, and the band loop can only turn it from
			// false to true. For example, default No, band 0 No and band 1 Yes give true.
			addNewIncl			= lo.AllowAddNewDefault == AllowAddNew.Yes;

            // The check comes first so header styles that were never set are not touched; the same
            // applies to each band below.
            if (lo.HasHeaderStyleDefault)
            {
                lo.HeaderStyleDefault.renderNoBold = true;
            }

            //loop through bands
            int count = lo.Bands.Count;
            UltraGridBand band = null;
            for (int i = 0; i < count; i++) 
            {
                band = lo.Bands[i];

                if (band.HasHeaderStyle)
                {
                    band.HeaderStyle.renderNoBold = true;
                }

				if (!addNewIncl) 
				{
					addNewIncl = band.AllowAdd == AllowAddNew.Yes;
				}
			}
		}

        /// <summary>
        /// Builds a script object literal named after the grid's UniqueID, with status, tag,
        /// response status, cancel flag and, optionally, server row count.
        /// </summary>
        internal void RenderXMLHTTPResponse()
        {
            XmlHTTPResponse resp = lo.Grid.ClientResponse;

            siw("var " + lo.Grid.UniqueID + "_XmlHttpResponseObj={");
            // Null becomes empty before encoding. The "+" signs that URL encoding produces for
            // spaces are turned back into spaces, so "a b" ends up as "a b".
            string statusMessage = resp.StatusMessage == null ? string.Empty : resp.StatusMessage;
            statusMessage = UrlEncode(statusMessage);
            siw(" \"StatusMessage\" : \"{0}\" ," , statusMessage.Replace("+"," "));

            string tag = resp.Tag == null ? string.Empty : resp.Tag;
            tag = UrlEncode(tag);
            siw(" \"Tag\" : \"{0}\" ," , tag.Replace("+"," "));

            siw(" \"ResponseStatus\" : \"{0}\" ,", resp.ResponseStatus);
            // Lowercasing turns True into "true", but it is still written as a quoted string.
            siw(" \"Cancel\" : \"{0}\" ,", resp.Cancel.ToString().ToLower());
            // ServerRowsLength is written only for a row count of zero or more.
            if( ( lo.Grid.DisplayLayout.RowsCountToBind) >= 0 )
                siw(" \"ServerRowsLength\" : \"{0}\" ",lo.Grid.DisplayLayout.RowsCountToBind );

            siw("};");
        }		
        internal override void RenderTableFrame() 
		{
			// With no bands, or no columns in band 0, the frame writes nothing at all.
			if (lo.Grid.Bands.Count == 0 ||
				lo.Grid.Bands[ 0 ].Columns == null ||
				lo.Grid.Bands[ 0 ].Columns.Count == 0)
			{
				return;
			}

			indent();

			if (!lo.Grid.IsDesign)
			{
				// The hidden input's value is empty unless a scroll offset is positive. In that
				// case it carries URL-encoded markup with the ScrollLeft and ScrollTop values.
				StringBuilder action = new StringBuilder();
				if (lo.ScrollLeft > 0 || lo.ScrollTop > 0)
				{
					action.Append("%3CWEBGRID%3E%3CScrollLeft%20value%3D%22" + lo.ScrollLeft.ToString() + "%22%3E%3C/ScrollLeft%3E%3CScrollTop%20value%3D%22" + lo.ScrollTop.ToString() + "%22%3E%3C/ScrollTop%3E%3C/WEBGRID%3E");
				}

				//create table root object element to program against
				siwl("<input type='hidden' id='" + lo.Name + "' name='" + lo.Name + "' value=\"" + action.ToString() +"\" />");
			}
			siw("<table border='0' cellpadding='0' cellspacing='0' id='" + lo.Name + "_main'" + (lo.Section508Compliant ? " summary=''" : ""));

			RenderTableFrameStyle();

			// NotSet gets the full igtbl handlers, LevelOne and LevelTwo get the igtblro handlers,
			// and any other ReadOnly value gets no table handlers.
			if ( lo.ReadOnly==ReadOnly.NotSet )
				w(" onresize=\"igtbl_onResize('" + lo.Name + "');\" onmousemove=\"igtbl_tableMouseMove(event,'" + lo.Name + "');\" onmouseup=\"igtbl_tableMouseUp(event,'" + lo.Name + "');\"");

			if( lo.ReadOnly==ReadOnly.LevelOne || lo.ReadOnly==ReadOnly.LevelTwo )
				w(" onmousemove=\"igtblro_tableMouseMove(event,'" + lo.Name + "');\" onmouseup=\"igtblro_tableMouseUp(event,'" + lo.Name + "');\"");
			swl(">");

			indent();

			// Location must be set before each RenderExternal call: Top here, ahead of the top
			// pager, and Bottom after the bottom pager.
			lo.Grid.mRendererConsumer.Location	= RenderLocation.Top;
			lo.Grid.mRendererConsumer.RenderExternal(o);
	
			//Pager - not in header or footer and AllowPaging is true
			if(lo.Pager != null && lo.Pager.AllowPaging) 
			{
				if( lo.Pager.PagerAppearance == PagerAppearance.Top ||
					lo.Pager.PagerAppearance == PagerAppearance.Both ) // render top pager
					lo.Pager.RenderPager(this, lo, true /* topPager true*/);       
			}

			RenderHeadingArea();

			//Render Status Area
			siw("<tr style=\"");
			// On Netscape with a non-percentage height, the row gets the frame's real height;
			// otherwise any set height becomes 100%. For example, 300px gives height 300px on
			// Netscape and 100% elsewhere.
			if (lo.IsNetscape() && lo.FrameStyle.Height.Type != UnitType.Percentage)
			{
				if(lo.FrameStyle.Height != Unit.Empty)
					writeStyle(lo.FrameStyle, "height");
			}
			else if (lo.FrameStyle.Height != Unit.Empty)
			{
				w("height:100%;");
			}

			w("\"><td align='left' style=\"");

			if (lo.IsNetscape() && lo.FrameStyle.Height.Type != UnitType.Percentage)
			{
				if(lo.FrameStyle.Height != Unit.Empty)
					writeStyle(lo.FrameStyle, "height");
			}
			else if (lo.FrameStyle.Height != Unit.Empty)
			{
                w("height:100%;");
			}

			// The width branch depends on the height's unit type, not the width's. For example,
			// Netscape with a percentage height and a 500px width writes width:100%.
			if (!lo.IsNetscape() || lo.FrameStyle.Height.Type == UnitType.Percentage)
			{
				if(lo.FrameStyle.Width != Unit.Empty)
					w("width:100%;");
			}
			else if (lo.FrameStyle.Width != Unit.Empty)
			{
				writeStyle(lo.FrameStyle, "width");
			}
			
			w("vertical-align:top;");
            w("\">");
			
			// The scrollable div and all data rows go inside this status-row cell.
			RenderTableDiv();

			w("\n");
			swl("");

			RenderStatusLineArea();
			
			//Pager - not in header or footer and AllowPaging is true
			if(lo.Pager != null && lo.Pager.AllowPaging) 
			{
				if( lo.Pager.PagerAppearance == PagerAppearance.Bottom ||
					lo.Pager.PagerAppearance == PagerAppearance.Both ) // render bottom pager
					lo.Pager.RenderPager(this, lo, false /* topPager false*/);
			}

			lo.Grid.mRendererConsumer.Location	= RenderLocation.Bottom;
			lo.Grid.mRendererConsumer.RenderExternal(o);
			outdent();
			siwl("</table>");

			// Row edit templates are written after the main table has been closed.
			RenderRowEditTemplates();

			bool containsMoveable = false;
			int i=0;
			// In Flat view only band 0 is scanned. The scan stops at the first band that allows
			// column moving on the server or on the client.
			while(i<(lo.ViewType==ViewType.Flat? 1:lo.Bands.Count) && !containsMoveable)
			{
				if(lo.Bands[i].AllowColumnMovingResolved == AllowColumnMoving.OnServer ||
					lo.Bands[i].AllowColumnMovingResolved == AllowColumnMoving.OnClient)
					containsMoveable = true;
				i++;
			}

			// The hidden, absolutely positioned arrow images are written for OutlookGroupBy view
			// or when a scanned band allows column moving, but never in design mode.
			if(lo.ViewType == ViewType.OutlookGroupBy || containsMoveable)
			{
				if(!lo.Grid.IsDesign)
				{
					//render the outlook up/down group by area indicator imgs - initially hidden
					siwl("<img src='"+lo.ImageUrls.GroupUpArrowResolved +"' border='0px' width='10px' height='12px' id=\"" + lo.Name + "_pimgUp\""+(lo.Section508Compliant ? " alt=''" : "")+" style=\"overflow:hidden;position:absolute;left:0px;top:0px;display:none;\" />");
					siwl("<img src='"+lo.ImageUrls.GroupDownArrowResolved +"' border='0px' width='10px' height='12px' id=\"" + lo.Name + "_pimgDn\""+(lo.Section508Compliant ? " alt=''" : "")+" style=\"overflow:hidden;position:absolute;left:0px;top:0px;display:none;\" />");
				}
			}

			outdent();
		}
        
        /// <summary>
        /// Returns false at the first column that is neither fixed nor server-only. It returns true
        /// when no such column exists in any band, which includes the case of no columns.
        /// </summary>
        private bool AllColumnsFixed()
        {
            foreach(UltraGridBand band in lo.Bands)
            {
                foreach(UltraGridColumn column in band.Columns)
                { 
                    if (column.Header.Fixed == false && column.ServerOnly == false)
                        return false; 
                }
            }
            return true;
        }

        internal override void RenderTableDiv() 
		{
			// PrintingFriendly writes no scroll divs, so the rows go straight into the cell.
			if(lo.ReadOnly != ReadOnly.PrintingFriendly)
			{
				w("<div");
                                
				// In fixed-header or load-on-demand mode, an outer hidden-overflow div is opened
				// first, and the scroll style goes on an inner div whose id ends in _divscr.
				// Otherwise the single div is the _div element.
				if (useFixedHeaders || useXmlLoadOnDemandType)
				{			
					w(" style=\"overflow:hidden;width:100%;height:100%\" onscroll='igtbl_onScrollFixed(event,\"" + lo.Name + "\");'>" + "<div");
					w(" id=\"" + lo.Name + "_divscr\"");
				}
				else
				{
					//tag identifier for the scrollable portion of the table
					w(" id=\"" + lo.Name + "_div\"");
				}

				w(" style=\"");

				ScrollBarView scrollBarView = lo.ScrollBarView;

				// Relative positioning is also used for XHTML transitional output. When every
				// column is fixed and the scrollbar is not Always, only vertical scrolling is
				// offered.
				if (useFixedHeaders || lo.Grid.DocumentType == RenderDtdType.Xhtml10Transitional || useXmlLoadOnDemandType)
				{
					w("position:relative;");

					if(AllColumnsFixed() && lo.ScrollBar != ScrollBar.Always)
						scrollBarView = ScrollBarView.Vertical;
				}
				// Netscape ignores scrollBarView and gets a plain overflow property. Other
				// browsers hide both axes and then open overflow-x or overflow-y.
				if (lo.IsNetscape())
				{
					w("overflow:");
				}
				else
				{
					switch ( scrollBarView )
					{
						case ScrollBarView.Horizontal:
							w("overflow:hidden;");
							w("overflow-x:");
							break;
						case ScrollBarView.Vertical:
							w("overflow:hidden;");
							w("overflow-y:");
							break;
						default:
							w("overflow:");
							break;
					}
				}

				// The value completes the property opened above. For example, Vertical view with
				// an Auto scrollbar yields "overflow:hidden;overflow-y:auto;".
				switch (lo.ScrollBar)
				{
					case ScrollBar.Always:
						w("scroll;");
						break;
					case ScrollBar.Never:
						w("hidden;");
						break;
					default:
						w("auto;");
						break;
				}

				w("width:100%;");

				// Upper-level Netscape gets the frame height itself; other browsers get 100% when
				// a height is set.
				if(lo.IsNetscapeUpLevelBrowser())
				{
					if (lo.FrameStyle.Height != Unit.Empty)
						wf("height:{0}", lo.FrameStyle.Height);
				}
				else if (lo.FrameStyle.Height != Unit.Empty)
				{
					w("height:100%;");
				}

				w("\"");
			
				// NotSet gets the full scroll handler. LevelTwo gets scroll and resize handlers
				// only when stationary margins are in use.
				if( lo.ReadOnly == ReadOnly.NotSet )
					w(" onscroll='igtbl_onScroll(event,\"" + lo.Name + "\");'");
				else if(lo.ReadOnly == ReadOnly.LevelTwo)
				{
					if( lo.StationaryMargins!=StationaryMargins.None )
						w(" onscroll='igtblro_onScrollResize(\"" + lo.Name + "\");' onresize=\"igtblro_onScrollResize('" + lo.Name + "');\"");
				}

				// The empty handler div and two closing tags finish the _divscr element. A
				// zero-size, hidden-overflow _div is then opened inside the outer div, and it
				// resets its own scroll to zero and cancels the event.
				if (useFixedHeaders || useXmlLoadOnDemandType)
				{
					swl("><div onscroll='igtbl_onScrollFixed(event,\"" + lo.Name + "\");' onresize='igtbl_onResizeFixed(event,\"" + lo.Name + "\");'></div></div>");
					siw("<div ");
					w("id=\"" + lo.Name + "_div\"");
					w(" style=\"" );
					w("position:relative;left:0;top:0;width:0;height:0;overflow:hidden;\"");
					w(" onscroll=\"this.scrollLeft=0;this.scrollTop=0;return igtbl_cancelEvent(event);\"");
				}

				// These attributes go on the element that is opened last, which is the _div
				// element in both layouts.
				w(" tabIndexPage='" + lo.Grid.TabIndex.ToString() + "' hideFocus='true'");
				swl(">");
			}
			// The rows go inside the _div element, or directly into the cell for PrintingFriendly.
			this.RenderTable(this.lo.Grid.Rows);

			//ensure add new, and expand collapse states have been cleared during html designing, for re-rending purposes
			if (lo.Grid.IsDesign)
			{
				lo.CurrentRowNumber=0;

				if(	lo.ViewType==ViewType.Hierarchical	|| 
					lo.ViewType==ViewType.OutlookGroupBy)
				{
					foreach( UltraGridBand band in this.lo.Grid.Bands ) 
					{
						band.CurrentRowNumber=0;

						if( band.AllowRowNumberingResolved == RowNumbering.ByDataIsland )
							this.ClearRowNumbersFromDataIslands(lo.Rows);
					}
				}
			}

			if(lo.ReadOnly == ReadOnly.NotSet)
			{
				// Only hasButtonCols affects output here. The inner loop stops once all four flags
				// are set, and the outer loop stops once the drop-down, editable and button flags
				// are set.
				bool hasEditableCols = false;
				bool hasMultilineCols = false;
				bool hasDropDownCols = false;
				bool hasButtonCols = false;
				for(int c=0; c < (this.lo.ViewType==ViewType.Flat? 1:this.lo.Bands.Count) && (!hasDropDownCols || !hasEditableCols || !hasButtonCols); c++)
				{
					for(int i=0; i< this.lo.Bands[c].Columns.Count && (!hasDropDownCols || !hasEditableCols || !hasMultilineCols || !hasButtonCols); i++)
					{
						UltraGridColumn currColumn = this.lo.Bands[c].Columns[i];

						// A drop-down column counts only if its value list has items.
						if(currColumn.ValueList.ValueListItems.Count>0 && 
							currColumn.Type == ColumnType.DropDownList)
						{
							hasDropDownCols = true;
						}

						// Editable columns are split by CellMultiline, so each one sets only one
						// of the two flags.
						if(currColumn.IsEditable())
						{
							if(currColumn.CellMultiline == CellMultiline.Yes)
								hasMultilineCols = true;
							else
								hasEditableCols = true;
						}

						if(	currColumn.Type == ColumnType.Button &&
							currColumn.CellButtonDisplay == CellButtonDisplay.OnCellActivate )
						{
							hasButtonCols = true;
						}
					}
				}

				// A single hidden button is shared by every button column that shows its button on
				// cell activate.
				if(hasButtonCols)
					siwl("<input type='button' id=\"" + lo.Name + "_bt\" style=\"overflow:hidden;position:absolute;left:0px;top:0px;display:none;\" onclick=\"igtbl_colButtonClick(event,'" + lo.Name + "');\" />");
			}
			// The closing tags mirror what was opened: one div normally, and in fixed-header or
			// load-on-demand mode both the _div element and the outer wrapper.
			if(lo.ReadOnly != ReadOnly.PrintingFriendly)
			{
				siw("</div>");

				if (useFixedHeaders || useXmlLoadOnDemandType)
					siw("</div>");
			}
		}
	}
}
