namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Text;
	using System.Web;
	using System.Web.UI;

	/// <summary>
	/// The footer of a column: a caption, or a summary (sum, average, ...) of the column's
	/// values in the rows above it, or a formula result.
	/// </summary>
	public class ColumnFooter : HeaderBase
	{
		private GridItemStyle footerStyleMerged;
		private GridItemStyle formulaErrorStyle;
		private GridItemStyle formulaErrorStyleMerged;
		private UltraCalc.FormulaHolder formulaHolder;

		#region Constructor

		/// <summary>
		/// Creates a column footer.
		/// </summary>
		public ColumnFooter() : base()
		{
		}

		#endregion //Constructor

		#region Total and formula

		/// <summary>
		/// The summary shown in the footer; Text shows the caption only.
		/// </summary>
		[DefaultValue(SummaryInfo.Text), NotifyParentProperty(true)]
		public SummaryInfo Total
		{
			get
			{
				object o = this.ViewState["Total"];
				return o == null ? SummaryInfo.Text : (SummaryInfo)o;
			}
			set { this.ViewState["Total"] = value; }
		}

		/// <summary>
		/// The formula whose result the footer shows when Total is Formula.
		/// </summary>
		[DefaultValue(null), NotifyParentProperty(true)]
		public string Formula
		{
			get { return this.ViewState["Formula"] as string; }
			set
			{
				this.ViewState["Formula"] = value;
				if (this.formulaHolder != null)
					this.formulaHolder.Formula = value;
			}
		}

		/// <summary>
		/// Holds the footer's formula for the calc network.
		/// </summary>
		internal UltraCalc.FormulaHolder FormulaHolder
		{
			get
			{
				if (this.formulaHolder == null)
				{
					this.formulaHolder = new UltraCalc.FormulaHolder(this.Column);
					this.formulaHolder.Formula = this.Formula;
				}
				return this.formulaHolder;
			}
		}

		/// <summary>
		/// True when the footer has a formula and the grid a calc manager to calculate it.
		/// Reading it readies the formula holder.
		/// </summary>
		internal bool HasActiveFormula
		{
			get { return this.Column != null && this.FormulaHolder.HasActiveFormula; }
		}

		/// <summary>
		/// True when the footer's column has its reference in the calc network.
		/// </summary>
		internal bool HasCalcReference
		{
			get { return this.Column != null && this.Column.HasCalcReference; }
		}

		/// <summary>
		/// Called when the column is initialized: the formula loaded from markup or view state
		/// goes into the formula holder.
		/// </summary>
		internal void OnInit()
		{
			if (this.Column != null)
				this.FormulaHolder.Formula = this.Formula;
		}

		/// <summary>
		/// The references a formula of this footer can use: the columns of its band.
		/// </summary>
		internal Infragistics.WebUI.CalcEngine.ReferenceNode GetDesignerReferences()
		{
			UltraGridBand band = this.Band;
			return band == null ? null : UltraGridColumn.GetReferenceNode(band);
		}

		#endregion //Total and formula

		#region Styles

		/// <summary>
		/// The footer's style completed from the band's footer style when the layout merges
		/// styles; the height always comes from the band.
		/// </summary>
		internal override GridItemStyle StyleMerged
		{
			get
			{
				if (this.footerStyleMerged == null)
				{
					this.footerStyleMerged = new GridItemStyle();
					if (this.HasStyle)
						this.footerStyleMerged.CopyFrom(this.Style);
					if (this.Band != null && this.Band.Layout.MergeStyles)
					{
						this.footerStyleMerged.MergeWith(this.Band.FooterStyleMerged);
						this.footerStyleMerged.MergeWith(this.Band.FooterStyleMerged, "height");
					}
				}
				return this.footerStyleMerged;
			}
			set { this.footerStyleMerged = value; }
		}

		/// <summary>
		/// The look of the footer when its formula fails.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), DefaultValue(null)]
		public GridItemStyle FormulaErrorStyle
		{
			get
			{
				if (this.formulaErrorStyle == null)
					this.formulaErrorStyle = new GridItemStyle(this.IsTrackingViewState);
				return this.formulaErrorStyle;
			}
			set { this.formulaErrorStyle = value; }
		}

		/// <summary>
		/// True when FormulaErrorStyle was set.
		/// </summary>
		[Browsable(false)]
		public bool HasFormulaErrorStyle
		{
			get { return this.formulaErrorStyle != null; }
		}

		internal GridItemStyle FormulaErrorStyleMerged
		{
			get
			{
				if (this.formulaErrorStyleMerged == null)
				{
					this.formulaErrorStyleMerged = new GridItemStyle();
					if (this.HasFormulaErrorStyle)
						this.formulaErrorStyleMerged.CopyFrom(this.formulaErrorStyle);
					if (this.Band != null && this.Band.Layout.MergeStyles)
						this.formulaErrorStyleMerged.MergeWith(this.Band.FormulaErrorStyleMerged);
				}
				return this.formulaErrorStyleMerged;
			}
			set { this.formulaErrorStyleMerged = value; }
		}

		#endregion //Styles

		#region CopyFrom

		/// <summary>
		/// Copies the caption, styles, layout info, image, total and formula of the source.
		/// </summary>
		public ColumnFooter CopyFrom(ColumnFooter source)
		{
			if (source == this)
				return this;
			base.CopyFrom(source);
			this.Total = source.Total;
			this.Formula = source.Formula;
			if (this.HasFormulaErrorStyle)
				this.formulaErrorStyle.Reset();
			if (source.HasFormulaErrorStyle)
				this.FormulaErrorStyle.CopyFrom(source.FormulaErrorStyle);
			return this;
		}

		#endregion //CopyFrom

		#region Render

		/// <summary>
		/// Writes the footer cell through the renderer's shared buffer.
		/// </summary>
		internal override void Render(GridRendererBase renderer)
		{
			StringBuilder res = ((RenderDHTMLGrid)renderer).sbRender;
			res.Remove(0, res.Length);
			string indent = "";
			if (this.Band != null && !this.Band.Layout.IsNetscape() && !this.Band.Layout.CompactRendering)
			{
				for (int i = 0; i < renderer.level; i++)
					indent += renderer.inchar;
			}
			this.Render(res, renderer, indent);
			renderer.w(res.ToString());
		}

		/// <summary>
		/// Appends the footer cell: the footer template's control, or the footer text.
		/// </summary>
		internal override void Render(StringBuilder res, GridRendererBase renderer, string indent)
		{
			RenderDHTMLGrid render = renderer as RenderDHTMLGrid;
			UltraGridColumn col = this.Column;
			UltraGridBand band = this.Band;
			if (render == null || band == null || (col != null && col.ServerOnly))
				return;
			UltraGridLayout layout = band.Layout;

			// Like its header, the footer of a hidden group-by column is skipped, except for the
			// last sorted column when every column of the band is grouped.
			if (col != null && col.IsGroupByColumn && layout.ViewType == ViewType.OutlookGroupBy
				&& band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No
				&& (band.SortedColumns.IndexOf(col) != band.SortedColumns.Count - 1 || band.GrouppedColumnsCount() != band.Columns.Count))
				return;

			bool hasIndent = indent != null && indent.Length > 0;
			if (hasIndent)
				res.Append(indent);
			res.Append("<th");
			if (col != null)
				render.RenderColumnFooterPreArea(res, col);
			else
			{
				res.Append(render.concat(new string[] { " id='", layout.Name, "_fb_", band.Index.ToString(), "_", band.FooterLayout.IndexOf(this).ToString(), "'" }));
				if (this.Title != null && this.Title.Length > 0)
					res.Append(" title=\"" + HttpUtility.HtmlEncode(this.Title) + "\"");
				if (this.Key != null && this.Key.Length > 0)
					res.Append(" key='" + this.Key + "'");
				string newLine = render.newLine;
				res.Append(" style='" + render.writeStyles(this.StyleMerged, string.Empty) + "'");
				render.newLine = newLine;
				if (this.StyleMerged.CssClass != null && this.StyleMerged.CssClass.Length > 0)
					res.Append(" class=\"" + this.StyleMerged.CssClass + "\"");
			}

			// Row layout placement, as for headers: offsets past the pinned columns count from
			// the first column that is not pinned.
			if (this.origX != -1)
			{
				int offs = this.origX;
				if (layout.UseFixedHeaders && this.origX >= band.FirstNonFixedIndex)
					offs -= band.FirstNonFixedIndex;
				res.Append(" coloffs='" + offs.ToString() + "'");
			}
			if (this.spanX > 1)
				res.Append(" colspan='" + this.spanX.ToString() + "'");
			if (this.spanY > 1)
				res.Append(" rowspan='" + this.spanY.ToString() + "'");
			res.Append(">");

			TemplatedColumn templated = col as TemplatedColumn;
			if (templated != null && templated.FooterItem != null && !render.noTemplateRendering)
			{
				// The template writes straight to the output, so the buffered markup goes first.
				render.w(res.ToString());
				templated.FooterItem.RenderControl(render.o);
				res.Remove(0, res.Length);
			}
			else
				res.Append(this.GetText(render, col));

			res.Append("</th>");
			if (hasIndent)
				res.Append(render.newLine);
		}

		/// <summary>
		/// The footer text: the caption followed by the summary of the rows being rendered (the
		/// root rows for a stationary footer). A formula summary brings its own text.
		/// </summary>
		private string GetText(RenderDHTMLGrid render, UltraGridColumn col)
		{
			string caption = this.Caption;
			string text = string.Empty;
			if (caption != null && caption.Length > 0)
				text = col != null ? col.ConvertToBrowserFriendly(caption) : HttpUtility.HtmlEncode(caption).Replace(" ", "&nbsp;");

			if (col != null && this.Total != SummaryInfo.Text)
			{
				RowsCollection rows = render.currentRows;
				if (rows == null && col.Band.Index == 0)
					rows = col.Band.Layout.Rows;
				string summary = RenderDHTMLGrid.ColumnFooterSummary(rows, col, this.Total);
				if (summary != null)
					text = this.Total == SummaryInfo.Formula ? summary : text + summary;
			}
			return text.Length == 0 ? "&nbsp;" : text;
		}

		#endregion //Render

		#region ViewState

		/// <summary>
		/// Saves the header state and the formula error style.
		/// </summary>
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object errorState = this.formulaErrorStyle == null ? null : ((IStateManager)this.formulaErrorStyle).SaveViewState();
			return baseState == null && errorState == null ? null : new object[] { baseState, errorState };
		}

		/// <summary>
		/// Loads what SaveViewState saved.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
			object[] state = (object[])savedState;
			base.LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)this.FormulaErrorStyle).LoadViewState(state[1]);
			if (this.formulaHolder != null)
				this.formulaHolder.Formula = this.Formula;
		}

		/// <summary>
		/// Starts recording changes, the formula error style's as well.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (this.formulaErrorStyle != null)
				((IStateManager)this.formulaErrorStyle).TrackViewState();
		}

		#endregion //ViewState

		#region XPath

		/// <summary>
		/// Footers are "Footer" nodes.
		/// </summary>
		protected override string GetLocalName()
		{
			return "Footer";
		}

		/// <summary>
		/// The first sibling of a column's footer is the column's header.
		/// </summary>
		protected override IXPathDataNavigable GetFirstHeaderSibling()
		{
			return this.Column == null ? (IXPathDataNavigable)this : this.Column.Header;
		}

		/// <summary>
		/// The footer follows its column's header.
		/// </summary>
		protected override IXPathDataNavigable GetPreviousHeaderSibling()
		{
			return this.Column == null ? null : this.Column.Header;
		}

		#endregion //XPath
	}
}
