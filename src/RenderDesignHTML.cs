/*
 * Renders the grid's HTML with every look written as an inline style attribute, and with no CSS
 * class block, script or row edit templates. PreBuildAll clears all merged style properties before
 * the base build runs. The style-class overrides then write style="..." text, either straight to
 * output or into a StringBuilder, from styles chosen by the Resolve methods, where the first style
 * present in a fixed order wins. RenderCell works out merged values and spanned cells through the
 * shared mergedColumns and mergedCells lists, so a cell is skipped when an earlier cell already
 * covers it.
 */
using Infragistics.WebUI.Shared;
using System;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Infragistics.WebUI.UltraWebGrid
{
	internal class RenderDesignHTML: RenderDHTMLGrid
	{
		public RenderDesignHTML(UltraGridLayout lo):base(lo){}

		/// <summary>
		/// Emits nothing, because each element rendered here carries its own inline style attribute
		/// instead of a class.
		/// </summary>
		internal override void RenderCSSClasses()
		{
		}

		/// <summary>
		/// No script is produced: the general script is null and the specific script, like
		/// RenderPostJavaScript below, writes nothing.
		/// </summary>
		public override string RenderGeneralJavaScript(Page page){return null;}
		public override void RenderSpecificJavaScript(){}

		/// <summary>
		/// The merged styles are cleared before base.PreBuildAll, so anything the base build reads
		/// from them comes after the reset. Clearing them after the base call would instead throw
		/// away what the build had just set.
		/// </summary>
		protected override void PreBuildAll()
		{
			ResetMergedStyles();
			base.PreBuildAll();
		}

		/// <summary>
		/// Sets to null each merged style on the layout, on each band and its columns, on the
		/// add-new box, the group-by box and the pager. AddNewBox, GroupByBox and Pager are used
		/// without a null check, while Bands is checked first.
		/// </summary>
		private void ResetMergedStyles()
		{
			lo.FooterStyleMerged = null;
			lo.GroupByRowStyleMerged = null;
			lo.HeaderStyleMerged = null;
			lo.RowAlternateStyleMerged = null;
			lo.RowExpAreaStyleMerged = null;
			lo.RowSelectorStyleMerged = null;
			lo.RowStyleMerged = null;
			lo.SelectedGroupByRowStyleMerged = null;
			lo.SelectedHeaderStyleMerged = null;
			lo.SelectedRowStyleMerged = null;
			lo.FixedCellStyleMerged = null;
			lo.FixedFooterStyleMerged = null;
			lo.FixedHeaderStyleMerged = null;
			if(lo.Bands != null){
				for(int ib = 0; ib < lo.Bands.Count; ib++){
					lo.Bands[ib].EditCellStyleMerged = null;
					lo.Bands[ib].FooterStyleMerged = null;
					lo.Bands[ib].GroupByRowStyleMerged = null;
					lo.Bands[ib].HeaderStyleMerged = null;
					lo.Bands[ib].RowAlternateStyleMerged = null;
					lo.Bands[ib].RowExpAreaStyleMerged = null;
					lo.Bands[ib].RowSelectorStyleMerged = null;
					lo.Bands[ib].RowStyleMerged = null;
					lo.Bands[ib].RowTemplateStyleMerged = null;
					lo.Bands[ib].SelectedGroupByRowStyleMerged = null;
					lo.Bands[ib].SelectedHeaderStyleMerged = null;
					lo.Bands[ib].SelectedRowStyleMerged = null;
					lo.Bands[ib].FixedCellStyleMerged = null;
					lo.Bands[ib].FixedFooterStyleMerged = null;
					lo.Bands[ib].FixedHeaderStyleMerged = null;
					// A band's AddNewRow is touched only when HasAddNewRow is true, and the
					// layout's AddNewRowDefault further down is guarded the same way.
					if(lo.Bands[ib].HasAddNewRow){
						lo.Bands[ib].AddNewRow.StyleMerged = null;
					}
					for(int ic = 0; ic < lo.Bands[ib].Columns.Count; ic++){
						lo.Bands[ib].Columns[ic].CellStyleMerged = null;
						lo.Bands[ib].Columns[ic].FooterStyleMerged = null;
						lo.Bands[ib].Columns[ic].HeaderStyleMerged = null;
						lo.Bands[ib].Columns[ic].SelectedCellStyleMerged = null;
						lo.Bands[ib].Columns[ic].SelectedHeaderStyleMerged = null;
					}
				}
			}
			lo.AddNewBox.ButtonStyleMerged = null;
			lo.AddNewBox.StyleMerged = null;
			lo.GroupByBox.BandLabelStyleMerged = null;
			lo.GroupByBox.StyleMerged = null;
			lo.Pager.PagerStyleMerged = null;
			if(lo.HasAddNewRow){
				lo.AddNewRowDefault.StyleMerged = null;
			}
		}

		/// <summary>
		/// Writes one style attribute for the outer frame. For most properties a value set on
		/// FrameStyle wins, and otherwise the matching key from the grid's own CssStyle is copied
		/// as text, if it is present. The writes run in sequence and the closing quote comes last,
		/// so nothing may be written between them.
		/// </summary>
		internal override void RenderTableFrameStyle()
		{
			w(" Style=\"overflow:hidden;");
			w("table-layout:fixed;");
			// Left and top are written only when Position is exactly "absolute"; any other value
			// leaves the frame in normal flow.
			if(lo.Position == "absolute"){
				w("position:absolute;");
				w("left:"+lo.Left+";top:"+lo.Top+";");
			}

			// An empty width falls back to a fixed 400px.
			if(lo.FrameStyle.Width == Unit.Empty){
				w("width:400px;");
			}
			else{
				writeStyle(lo.FrameStyle, "width");
			}

			// An empty height, or one given as "100%", becomes 250px. For example, a FrameStyle
			// height of 100% is written as height:250px; rather than taken from the style.
			if(lo.FrameStyle.Height == Unit.Empty || lo.FrameStyle.Height.ToString() == "100%"){
				w("height:250px;");
			}
			else{
				writeStyle(lo.FrameStyle, "height");
			}

			if(lo.FrameStyle.IsFontEmpty()){
				if(lo.Grid.Attributes.CssStyle["font-family"] != null)
					w("font-family:" + lo.Grid.Attributes.CssStyle["font-family"] + ";");	
				if(lo.Grid.Attributes.CssStyle["font-size"] != null)
					w("font-size:" + lo.Grid.Attributes.CssStyle["font-size"] + ";");	
				if(lo.Grid.Attributes.CssStyle["font-weight"] != null)
					w("font-weight:" + lo.Grid.Attributes.CssStyle["font-weight"] + ";");	
				if(lo.Grid.Attributes.CssStyle["font-style"] != null)
					w("font-style:" + lo.Grid.Attributes.CssStyle["font-style"] + ";");	
				if(lo.Grid.Attributes.CssStyle["text-decoration"] != null)
					w("text-decoration:" + lo.Grid.Attributes.CssStyle["text-decoration"] + ";");	
			}
			else
				writeStyle(lo.FrameStyle, "font");

			if(lo.FrameStyle.BackColor.IsEmpty)
			{
				if(lo.Grid.Attributes.CssStyle["background-color"] != null)
					w("background-color:" + lo.Grid.Attributes.CssStyle["background-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "background");

			if(lo.FrameStyle.BorderColor.IsEmpty)
			{
				if(lo.Grid.Attributes.CssStyle["border-color"] != null)
					w("border-color:" + lo.Grid.Attributes.CssStyle["border-color"] + ";");
			}

			else
				writeStyle(lo.FrameStyle, "border-color");

			// A side colour falls back to the grid's CssStyle when there are no border details at
			// all or when that one side is empty. The same test is repeated below for each side's
			// width.
			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.ColorLeft.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-left-color"] != null)
					w("border-left-color:" + lo.Grid.Attributes.CssStyle["border-left-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-left-color");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.ColorTop.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-top-color"] != null)
					w("border-top-color:" + lo.Grid.Attributes.CssStyle["border-top-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-top-color");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.ColorRight.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-right-color"] != null)
					w("border-right-color:" + lo.Grid.Attributes.CssStyle["border-right-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-right-color");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.ColorBottom.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-bottom-color"] != null)
					w("border-bottom-color:" + lo.Grid.Attributes.CssStyle["border-bottom-color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-bottom-color");


			if(lo.FrameStyle.ForeColor.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["color"] != null)
					w("color:" + lo.Grid.Attributes.CssStyle["color"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "color");

			if(lo.FrameStyle.BorderStyle == BorderStyle.NotSet){
				if(lo.Grid.Attributes.CssStyle["border-style"] != null)
					w("border-style:" + lo.Grid.Attributes.CssStyle["border-style"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-style");

			if(lo.FrameStyle.BorderWidth.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-width"] != null)
					w("border-width:" + lo.Grid.Attributes.CssStyle["border-width"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-width");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.WidthLeft.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-left-width"] != null)
					w("border-left-width:" + lo.Grid.Attributes.CssStyle["border-left-width"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-left-width");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.WidthTop.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-top-width"] != null)
					w("border-top-width:" + lo.Grid.Attributes.CssStyle["border-top-width"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-top-width");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.WidthRight.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-right-width"] != null)
					w("border-right-width:" + lo.Grid.Attributes.CssStyle["border-right-width"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-right-width");

			if(!lo.FrameStyle.HasBorderDetails || lo.FrameStyle.BorderDetails.WidthBottom.IsEmpty){
				if(lo.Grid.Attributes.CssStyle["border-bottom-width"] != null)
					w("border-bottom-width:" + lo.Grid.Attributes.CssStyle["border-bottom-width"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "border-bottom-width");

			// The border shorthands for each side are copied only when no border details exist.
			// Once any detail is set they are ignored entirely and no writeStyle call replaces
			// them.
			if(!lo.FrameStyle.HasBorderDetails){
				if(lo.Grid.Attributes.CssStyle["border-top"] != null)
					w("border-top:" + lo.Grid.Attributes.CssStyle["border-top"] + ";");
				if(lo.Grid.Attributes.CssStyle["border-left"] != null)
					w("border-left:" + lo.Grid.Attributes.CssStyle["border-left"] + ";");
				if(lo.Grid.Attributes.CssStyle["border-bottom"] != null)
					w("border-bottom:" + lo.Grid.Attributes.CssStyle["border-bottom"] + ";");
				if(lo.Grid.Attributes.CssStyle["border-right"] != null)
					w("border-right:" + lo.Grid.Attributes.CssStyle["border-right"] + ";");
			}

			// With no margin on FrameStyle, both the margin shorthand and each side key are copied
			// if present. Padding below is handled the same way.
			if(!lo.FrameStyle.HasMargin){
				if(lo.Grid.Attributes.CssStyle["margin"] != null)
					w("margin:" + lo.Grid.Attributes.CssStyle["margin"] + ";");
				if(lo.Grid.Attributes.CssStyle["margin-top"] != null)
					w("margin-top:" + lo.Grid.Attributes.CssStyle["margin-top"] + ";");
				if(lo.Grid.Attributes.CssStyle["margin-left"] != null)
					w("margin-left:" + lo.Grid.Attributes.CssStyle["margin-left"] + ";");
				if(lo.Grid.Attributes.CssStyle["margin-bottom"] != null)
					w("margin-bottom:" + lo.Grid.Attributes.CssStyle["margin-bottom"] + ";");
				if(lo.Grid.Attributes.CssStyle["margin-right"] != null)
					w("margin-right:" + lo.Grid.Attributes.CssStyle["margin-right"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "margin");

			if(!lo.FrameStyle.HasPadding){
				if(lo.Grid.Attributes.CssStyle["padding"] != null)
					w("padding:" + lo.Grid.Attributes.CssStyle["padding"] + ";");
				if(lo.Grid.Attributes.CssStyle["padding-top"] != null)
					w("padding-top:" + lo.Grid.Attributes.CssStyle["padding-top"] + ";");
				if(lo.Grid.Attributes.CssStyle["padding-left"] != null)
					w("padding-left:" + lo.Grid.Attributes.CssStyle["padding-left"] + ";");
				if(lo.Grid.Attributes.CssStyle["padding-bottom"] != null)
					w("padding-bottom:" + lo.Grid.Attributes.CssStyle["padding-bottom"] + ";");
				if(lo.Grid.Attributes.CssStyle["padding-right"] != null)
					w("padding-right:" + lo.Grid.Attributes.CssStyle["padding-right"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "padding");

			if(lo.FrameStyle.Cursor == Cursors.NotSet){
				if(lo.Grid.Attributes.CssStyle["cursor"] != null)
					w("cursor:" + lo.Grid.Attributes.CssStyle["cursor"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "cursor");

			// An empty background image string counts as not set and triggers the CssStyle
			// fallback.
			if(lo.FrameStyle.BackgroundImage.Length == 0){
				if(lo.Grid.Attributes.CssStyle["background-image"] != null)
					w("background-image:" + lo.Grid.Attributes.CssStyle["background-image"] + ";");
			}
			else
				writeStyle(lo.FrameStyle, "background-image");

			writeStyle(lo.FrameStyle, "");
			w("\"");
		}

		internal override void RenderRowEditTemplates(){}

		internal override void RenderColumnNonSelHeaderStyleClass()
		{
			w(" style=\"");
			w(writeStyles(lo.HeaderStyleMerged, ""));
			w("\"");
		}

		internal override void RenderColumnNonSelHeaderStyleClass(StringBuilder res) {
			res.Append(" style=\"");
			res.Append(writeStyles(lo.HeaderStyleMerged, ""));
			res.Append("\"");
		}

		/// <summary>
		/// Works on a new GridItemStyle filled by CopyFrom, so writeStyles receives that copy
		/// rather than the band's merged style object. The footer version further down follows the
		/// same pattern.
		/// </summary>
		internal override void RenderColumnNonSelHeaderBandStyleClass(UltraGridBand band)
		{
			GridItemStyle style = new GridItemStyle(lo.Grid);
			style.CopyFrom(band.HeaderStyleMerged);
			w(" style=\"");
			w(writeStyles(style, ""));
			w("\"");
		}

		internal override void RenderColumnNonSelHeaderBandStyleClass(StringBuilder res, UltraGridBand band)
		{
			GridItemStyle style = new GridItemStyle(lo.Grid);
			style.CopyFrom(band.HeaderStyleMerged);
			res.Append(" style=\"");
			res.Append(writeStyles(style, ""));
			res.Append("\"");
		}

		/// <summary>
		/// The expansion area uses the layout header style. When its back colour is neither empty
		/// nor transparent, the border colour is set to that same colour, and the text is always
		/// centred.
		/// </summary>
		internal override void RenderRowExpAreaStyleClass()
		{
			w(" style=\"");
			GridItemStyle style = lo.HeaderStyleMerged;
			writeStyle(style, "background");
			writeStyle(style, "border-width");
			writeStyle(style, "border-style");
			if(style.BackColor != Color.Empty && style.BackColor != Color.Transparent){
			 wl("border-color:"+tohex(style.BackColor.ToArgb())+";");
			}
			if(style.HasPadding)
				wl(writePadding(style.Padding));
			wl("text-align:center;");
			w("\"");
		}

		internal override void RenderRowExpAreaStyleClass(StringBuilder res) {
			res.Append(" style=\"");
			GridItemStyle style = lo.HeaderStyleMerged;
			writeStyle(res, style, "background");
			writeStyle(res, style, "border-width");
			writeStyle(res, style, "border-style");
			if(style.BackColor != Color.Empty && style.BackColor != Color.Transparent){
				res.Append("border-color:"+tohex(style.BackColor.ToArgb())+";");
			}
			if(style.HasPadding)
				res.Append(writePadding(style.Padding));
			res.Append("text-align:center;");
			res.Append("\"");
		}

		/// <summary>
		/// Returns without appending anything when the band's expansion area style is empty, so the
		/// element gets no style attribute at all rather than an empty one.
		/// </summary>
		internal override void RenderRowExpAreaBandStyleClass(StringBuilder res, UltraGridBand band) {
			if(band.RowExpAreaStyleMerged.IsEmpty())
				return;
			res.Append(" style=\"");
			GridItemStyle style = band.RowExpAreaStyleMerged;
			writeStyle(res, style, "background");
			writeStyle(res, style, "border-width");
			writeStyle(res, style, "border-style");
			if(style.BackColor != Color.Empty && style.BackColor != Color.Transparent){
				res.Append("border-color:"+tohex(style.BackColor.ToArgb())+";");
			}
			if(style.HasPadding)
				res.Append(writePadding(style.Padding));
			res.Append("text-align:center;");
			res.Append("\"");
		}

		internal override void RenderRowLabelStyleClass(UltraGridRow row)
		{
			w(" style=\"");
			w(writeStyles(ResolveRowLabelStyle(row), ""));
			w("\"");
		}

		internal override void RenderColumnHeaderBeforeText(UltraGridColumn column){}
		internal override void RenderColumnHeaderBeforeText(StringBuilder res, UltraGridColumn column) {}

		internal override void RenderColumnFooterStyleClass(UltraGridColumn column)
		{
			w(" style=\"");
			w(writeStyles(ResolveColumnFooterStyle(column), ""));
			w("\"");
		}

		internal override void RenderColumnNonSelFooterStyleClass()
		{
			w(" style=\"");
			w(writeStyles(lo.FooterStyleMerged, ""));
			w("\"");
		}

		internal override void RenderColumnNonSelFooterStyleClass(StringBuilder res) {
			res.Append(" style=\"");
			res.Append(writeStyles(lo.FooterStyleMerged, ""));
			res.Append("\"");
		}

		internal override void RenderColumnNonSelFooterBandStyleClass(UltraGridBand band)
		{
			GridItemStyle style = new GridItemStyle(lo.Grid);
			style.CopyFrom(band.FooterStyleMerged);
			w(" style=\"");
			w(writeStyles(style, ""));
			w("\"");
		}

		internal override void RenderColumnNonSelFooterBandStyleClass(StringBuilder res, UltraGridBand band)
		{
			GridItemStyle style = new GridItemStyle(lo.Grid);
			style.CopyFrom(band.FooterStyleMerged);
			res.Append(" style=\"");
			res.Append(writeStyles(style, ""));
			res.Append("\"");
		}

		/// <summary>
		/// Writes one td for a cell, or nothing when the cell is hidden by grouping, merged into
		/// the row above, or covered by an earlier spanned cell. It relies on mergedColumns and
		/// mergedCells keeping their contents from one call to the next as the rows are rendered in
		/// order.
		/// </summary>
		internal override void RenderCell(UltraGridRow row, UltraGridColumn column)
		{
			UltraGridCell cell = row.Cells[column.Index];
			if(cell == null)
				return;

			if(column.ServerOnly)
				return;

			// When group-by columns are hidden in OutlookGroupBy view, a group-by column is
			// rendered only if it is the last entry in currentBand.SortedColumns and every column
			// of that band is grouped. Otherwise the method returns with no td.
			if(column.Band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No && column.IsGroupByColumn && lo.ViewType == ViewType.OutlookGroupBy)
			{
				if(currentBand.SortedColumns.IndexOf(column) != currentBand.SortedColumns.Count - 1 || currentBand.GrouppedColumnsCount() != currentBand.Columns.Count)
				{
					return;
				}
			}

			object value = cell.Value;

			// A cell merges into the row above when its column has MergeCells, a previous row
			// exists, and both values are null or equal. With paging on internal rows, a PageSize
			// of 10 on page 3 gives a bound of 20, so a row whose Index is 20 or lower is never
			// merged. A previous row that has child rows and can expand also stops the merge
			// outside Flat view.
			if(column.MergeCells && row.PrevRow != null && !(lo.EnableInternalRowsManagement && lo.Pager.AllowPaging && row.Index <= (lo.Pager.CurrentPageIndex - 1)*lo.Pager.PageSize) &&
				!(lo.ViewType != ViewType.Flat && row.PrevRow.HasChildRows && row.Band.ExpandableResolved != Expandable.No) &&
				(value == null && row.PrevRow.Cells[column.Index].Value == null || value != null && value.Equals(row.PrevRow.Cells[column.Index].Value)))
			{
				// A merged cell records its column and writes no td at all; the column is taken
				// out of the list again as soon as a value differs.
				if(!mergedColumns.Contains(column))
					mergedColumns.Add(column);
				return;
			}
			else
			{
				if(mergedColumns.Contains(column))
					mergedColumns.Remove(column);
			}

			// Skips the cell when it falls inside the rectangle of a spanned cell already written
			// in the same band and parent collection. Entries from another band, or whose row span
			// ended above this row, are removed. The index advances only when nothing was removed,
			// since Remove brings the next entry to position i.
			for(int i = 0; i < mergedCells.Count; )
			{
				UltraGridCell c = (UltraGridCell)mergedCells[i];
				if(cell.Band == c.Band && cell.Column.Index >= c.Column.Index && cell.Column.Index <
					c.Column.Index + c.ColSpan && cell.Row.Index >= c.Row.Index && cell.Row.Index < c.Row.Index + 
					c.RowSpan && cell.Row.ParentCollection == c.Row.ParentCollection)
					return;
				if(cell.Band != c.Band || cell.Row.Index >= c.Row.Index + c.RowSpan)
					mergedCells.Remove(c);
				else
					i++;
			}

			// Because && binds tighter than ||, this reads as: a visible column span over 1, whose
			// column is not server-only and is not a hidden group-by column, or else a row span
			// over 1 on a visible row.
			if(cell.ColSpan > 1 && !cell.Column.Hidden && ((!cell.Column.IsGroupByColumn || column.Band.GroupByColumnsHiddenResolved  == GroupByColumnsHidden.No) && !cell.Column.ServerOnly) || cell.RowSpan > 1 && !cell.Row.Hidden)
			{
				// The column span is cut at the band's last column or at the first column with
				// MergeCells, and a result of 0 is raised to 1. For example, ColSpan 4 starting at
				// column index 5 in a band of 7 columns stops at i = 2, giving ColSpan 2.
				for(int i = 0; i < cell.ColSpan; i++)
				{
					if(cell.Column.Index + i >= cell.Row.Band.Columns.Count || cell.Row.Band.Columns[cell.Column.Index + i].MergeCells){
						cell.ColSpan = i;
						if(cell.ColSpan == 0){cell.ColSpan = 1;}
						break;
					}
				}

				// The row span is cut at the end of the parent collection or at the first row that
				// has child rows. The cell's own row is checked at i = 0, so a row with children
				// ends up with RowSpan 1.
				for(int i = 0; i < cell.RowSpan; i++)
				{
					if(cell.Row.Index + i >= cell.Row.ParentCollection.Count || cell.Row.ParentCollection[cell.Row.Index+i].HasChildRows)
					{
						cell.RowSpan = i;
						if(cell.RowSpan == 0){cell.RowSpan = 1;}
						break;
					}
				}
				// Spanned cells are remembered so that the cells they cover are skipped later, and
				// client sorting is turned off once any span is rendered.
				mergedCells.Add(cell);
				allowClientSort = false;
			}

			siw("<td");
			RenderCellPreArea(row, column);
			w(">");
			RenderCellBeforeText(cell);
			RenderCellText(cell);
			RenderCellAfterText(cell);
			swl("");
		}

		/// <summary>
		/// Returns a new style for a cell or a column, copied from the first matching source in a
		/// fixed order of precedence, and returns null for any other type. Selection is checked
		/// first, then styles set on the object itself, and the layout defaults are checked last.
		/// </summary>
		internal override GridItemStyle ResolveStyle(object obj)
		{
			GridItemStyle s = new GridItemStyle(lo.Grid);
			if(obj is UltraGridCell)
			{
				UltraGridCell cell = (UltraGridCell)obj;

				// A cell counts as selected when the cell, its row or its column is in the
				// layout's selection lists. Its style then comes from the column's selected-cell
				// style, then the band's selected-row style, then the layout's selected-row style.
				if(lo.SelectedCells.Contains(cell) || lo.SelectedRows.Contains(cell.Row) || lo.SelectedColumns.Contains(cell.Column)){
					if(cell.Column.HasSelectedCellStyle)
						s.CopyFrom(cell.Column.SelectedCellStyleMerged);
					else if(cell.Column.Band.HasSelectedRowStyle)
						s.CopyFrom(cell.Column.Band.SelectedRowStyleMerged);
					else
						s.CopyFrom(lo.SelectedRowStyleMerged);
				}
				else if(cell.HasStyle || cell.Row.HasStyle || cell.Column.HasCellStyle)
					s.CopyFrom(cell.StyleMerged);
				else
				{
					// For an add-new row, the layout default is copied first and the band's style
					// is copied after it, so the band's CopyFrom is the one applied last when both
					// exist.
					if(cell.Row.isAddNewRow && (lo.AddNewRowDefault.HasStyle || cell.Band.AddNewRow.HasStyle))
					{
						if(lo.AddNewRowDefault.HasStyle)
							s.CopyFrom(lo.AddNewRowDefault.StyleMerged);
						if(cell.Band.AddNewRow.HasStyle)
							s.CopyFrom(cell.Band.AddNewRow.StyleMerged);
					}
					else if(cell.Column.Header.IsFixed && cell.Row.Band.HasFixedCellStyle)
						s.CopyFrom(cell.Row.Band.FixedCellStyleMerged);
					else if(cell.Column.Header.IsFixed && lo.HasFixedCellStyleDefault)
						s.CopyFrom(lo.FixedCellStyleMerged);
					else if(cell.Row.Band.HasRowAlternateStyle && cell.Row.IsAlternate())
						s.CopyFrom(cell.Row.Band.RowAlternateStyleMerged);
					else if(cell.Row.Band.HasRowStyle)
						s.CopyFrom(cell.Row.Band.RowStyleMerged);
					else if(lo.HasRowAlternateStyleDefault && cell.Row.IsAlternate())
						s.CopyFrom(lo.RowAlternateStyleMerged);
					else
						s.CopyFrom(lo.RowStyleMerged);
				}
			}
			else if(obj is UltraGridColumn)
			{
				// Column headers follow the same pattern: selected styles first, then fixed header
				// styles for a fixed column, then column, band and layout header styles.
				UltraGridColumn column = (UltraGridColumn)obj;
				if(lo.SelectedColumns.Contains(column))
				{
					if(column.HasSelectedHeaderStyle)
						s.CopyFrom(column.SelectedHeaderStyleMerged);
					else if(column.Band.HasSelectedHeaderStyle)
						s.CopyFrom(column.Band.SelectedHeaderStyleMerged);
					else
						s.CopyFrom(lo.SelectedHeaderStyleMerged);
				}
				else if(column.Header.IsFixed && column.Band.HasFixedHeaderStyle)
					s.CopyFrom(column.Band.FixedHeaderStyleMerged);
				else if(column.Header.IsFixed && lo.HasFixedHeaderStyleDefault)
					s.CopyFrom(lo.FixedHeaderStyleMerged);
				else if(column.HasHeaderStyle)
					s.CopyFrom(column.HeaderStyleMerged);
				else if(column.Band.HasHeaderStyle)
					s.CopyFrom(column.Band.HeaderStyleMerged);
				else
					s.CopyFrom(lo.HeaderStyleMerged);
			}
			else
				return null;
			return s;
		}

		/// <summary>
		/// Turns the resolved style of a cell or column into a single-quoted style attribute. An
		/// empty style gives an empty string, and in that case no grid-line or display:none text is
		/// added either.
		/// </summary>
		internal override string ResolveStyleString(object obj)
		{
		       string ln = "";
			GridItemStyle s = ResolveStyle(obj);
			if(!s.IsEmpty())
			{
				ln = " style='";
				ln += writeStyles(s, "");
				if(obj is UltraGridCell)
				{
					UltraGridCell cell = (UltraGridCell)obj;
					string strEx = "";
					// Zeroes the border widths of the lines that are switched off. None zeroes all
					// four sides; Horizontal zeroes left and right, which leaves the horizontal
					// lines; Vertical zeroes top and bottom. Both adds nothing.
					if(cell.Band.GridLinesResolved != UltraGridLines.Both)
					{
						switch(cell.Band.GridLinesResolved)
						{
						case UltraGridLines.None:
							strEx = "border-left-width:0px;border-top-width:0px;border-right-width:0px;border-bottom-width:0px;";
							break;
						case UltraGridLines.Horizontal:
							strEx = "border-left-width:0px;border-right-width:0px;";
							break;
						case UltraGridLines.Vertical:
							strEx = "border-top-width:0px;border-bottom-width:0px;";
							break;
						}
					}
					ln = ln + strEx;

					// Hidden columns that are not server-only stay in the markup but are given
					// display:none.
					if(cell.Column.Hidden && !cell.Column.ServerOnly)
						ln += "display:none;";
				}
				else if(obj is UltraGridColumn)
				{
					UltraGridColumn column = (UltraGridColumn)obj;
					if(column.Hidden && !column.ServerOnly)
						ln += "display:none;";
				}
				ln += "'";
			}
			return ln;
		}

		/// <summary>
		/// Works like ResolveStyleString for footers: an empty footer style yields an empty string,
		/// and a hidden column that is not server-only gets display:none.
		/// </summary>
		internal override string ResolveColumnFooterStyleString(UltraGridColumn column)
		{
		       string s = String.Empty;
			GridItemStyle st = ResolveColumnFooterStyle(column);
			if(!st.IsEmpty())
			{
				s = " style='";
				s += writeStyles(st, "");
				if(column.Hidden && !column.ServerOnly)
					s += "display:none;";
				s += "'";
			}
			return s;		
		}

		internal override void RenderGroupByBoxItemColumnStyleClass()
		{
			w(" style='");
			w(writeStyles(lo.HeaderStyleMerged, ""));
			w("'");
		}

		internal override void RenderGroupByBoxBandLabelStyleClass()
		{
			w(" style='");
			w(writeStyles(lo.GroupByBox.BandLabelStyleMerged, ""));
			w("'");
		}

		internal override void RenderAddNewBoxItemBandStyleClass()
		{
			w(" style='");
			w(writeStyles(lo.AddNewBox.ButtonStyleMerged, ""));
			w("'");
		}

		/// <summary>
		/// Adds the column's resolved width as a width attribute after whatever the base writes.
		/// </summary>
		internal override void RenderColumnHeaderPreArea(UltraGridColumn column)
		{
			base.RenderColumnHeaderPreArea(column);
			w(" width='" + column.WidthResolved.ToString() + "'");
		}

		/// <summary>
		/// Builds a full-size button that shows the cell's text, and appends the column's cell
		/// button style only when the column has one.
		/// </summary>
		internal override string RenderCellButton(UltraGridCell cell)
		{
			return "<input type=button style='width:100%;height=100%;" + (cell.Column.HasCellButtonStyle?writeStyles(cell.Column.CellButtonStyle, ""):"") +
				"' value='" + cell.GetText() + "'>";
		}

		/// <summary>
		/// The checkbox is disabled when the column is not editable and is checked according to
		/// cellValue. It takes the cell button style when the column has one.
		/// </summary>
		internal override string RenderCellCheckbox(UltraGridCell cell, bool cellValue)
		{
			return "<input type=checkbox" + (cell.Column.IsEditable()?"":" disabled") + (cellValue?" checked":"") +
				(cell.Column.HasCellButtonStyle?" style='" + writeStyles(cell.Column.CellButtonStyle, "") + "'":"") + ">";
		}

		internal override void RenderPostJavaScript(){}

		/// <summary>
		/// Takes the column footer style first, then the band footer style. The band style is used
		/// when the band has either a footer or a header style, so a band that has only a header
		/// style still supplies its FooterStyleMerged. The layout footer style is used last.
		/// </summary>
		internal override GridItemStyle ResolveColumnFooterStyle(UltraGridColumn column)
		{
			GridItemStyle s = new GridItemStyle(lo.Grid);
			if(column.Band != null && column.HasFooterStyle)
				s.CopyFrom(column.FooterStyleMerged);
			else if(column.Band != null && (column.Band.HasFooterStyle || column.Band.HasHeaderStyle))
				s.CopyFrom(column.Band.FooterStyleMerged);
			else
				s.CopyFrom(lo.FooterStyleMerged);
			return s;
		}

		/// <summary>
		/// Takes the row's own selector style first, then the band's selector style when the band
		/// has a selector or a header style, and the layout's selector style last. Only this last
		/// fallback forces centred alignment, and a null row goes straight to it.
		/// </summary>
		internal override GridItemStyle ResolveRowLabelStyle(UltraGridRow row)
		{
			GridItemStyle s = new GridItemStyle(lo.Grid);
			if(row != null)
			{
				if(row.HasRowSelectorStyle)
				{
					s.CopyFrom(row.RowSelectorStyleMerged);
					return s;
				}
				else if(row.Band != null && (row.Band.HasRowSelectorStyle || row.Band.HasHeaderStyle))
				{
					s.CopyFrom(row.Band.RowSelectorStyleMerged);
					return s;
				}
			}
			s.CopyFrom(lo.RowSelectorStyleMerged);
			s.HorizontalAlign = HorizontalAlign.Center;
			return s;
		}

		internal override void RenderRowLabel(UltraGridRow row)
		{
			base.RenderRowLabel(row);
		}

		internal override void RenderColumnsHeaders(RowsCollection rows)
		{
			base.RenderColumnsHeaders(rows);
		}
	}
}
