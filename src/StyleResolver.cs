using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Works out the style a cell or a column header is rendered with. The result is a new style:
	/// the most specific style's values win and each less specific style only fills what is
	/// still unset, in the precedence order the renderer uses.
	/// </summary>
	public class StyleResolver : IResolveStyles
	{
		private UltraGridLayout lo;
		private StyleContext context = StyleContext.Default;

		/// <summary>
		/// Creates a resolver for the styles of the layout.
		/// </summary>
		public StyleResolver(UltraGridLayout layout)
		{
			this.lo = layout;
		}

		/// <summary>
		/// The context the styles are resolved for.
		/// </summary>
		public StyleContext Context
		{
			get { return this.context; }
			set { this.context = value; }
		}

		/// <summary>
		/// The resolved style of a cell: selection styles when the cell, its row or its column is
		/// selected, then the cell's merged style, the add-new row, fixed cell, alternate row and
		/// row styles of the band and then of the layout.
		/// </summary>
		public GridItemStyle Resolve(UltraGridCell cell)
		{
			GridItemStyle s = new GridItemStyle(this.lo.Grid);
			UltraGridColumn column = cell.Column;
			UltraGridRow row = cell.Row;
			UltraGridBand band = row.Band;

			if (this.lo.SelectedCells.Contains(cell) || this.lo.SelectedRows.Contains(row) || this.lo.SelectedColumns.Contains(column))
			{
				if (column.HasSelectedCellStyle)
					s.MergeWith(column.SelectedCellStyleMerged);
				if (band.HasSelectedRowStyle)
					s.MergeWith(band.SelectedRowStyleMerged);
				s.MergeWith(this.lo.SelectedRowStyleMerged);
			}

			s.MergeWith(cell.StyleMerged);

			if (row.isAddNewRow)
			{
				if (band.AddNewRow.HasStyle)
					s.MergeWith(band.AddNewRow.StyleMerged);
				if (this.lo.AddNewRowDefault.HasStyle)
					s.MergeWith(this.lo.AddNewRowDefault.StyleMerged);
			}

			if (column.Header.IsFixed)
			{
				if (band.HasFixedCellStyle)
					s.MergeWith(band.FixedCellStyleMerged);
				if (this.lo.HasFixedCellStyleDefault)
					s.MergeWith(this.lo.FixedCellStyleMerged);
			}

			if (row.IsAlternate())
			{
				if (band.HasRowAlternateStyle)
					s.MergeWith(band.RowAlternateStyleMerged);
				if (this.lo.HasRowAlternateStyleDefault)
					s.MergeWith(this.lo.RowAlternateStyleMerged);
			}

			s.MergeWith(band.RowStyleMerged);
			s.MergeWith(this.lo.RowStyleMerged);
			return s;
		}

		/// <summary>
		/// The resolved header style of a column: selected header styles when the column is
		/// selected, then the fixed header styles for a fixed column, the column's header style
		/// and the header styles of the band and of the layout.
		/// </summary>
		public GridItemStyle Resolve(UltraGridColumn column)
		{
			GridItemStyle s = new GridItemStyle(this.lo.Grid);
			UltraGridBand band = column.Band;

			if (this.lo.SelectedColumns.Contains(column))
			{
				if (column.HasSelectedHeaderStyle)
					s.MergeWith(column.SelectedHeaderStyleMerged);
				if (band.HasSelectedHeaderStyle)
					s.MergeWith(band.SelectedHeaderStyleMerged);
				s.MergeWith(this.lo.SelectedHeaderStyleMerged);
			}

			if (column.Header.IsFixed)
			{
				if (band.HasFixedHeaderStyle)
					s.MergeWith(band.FixedHeaderStyleMerged);
				if (this.lo.HasFixedHeaderStyleDefault)
					s.MergeWith(this.lo.FixedHeaderStyleMerged);
			}

			if (column.HasHeaderStyle)
				s.MergeWith(column.HeaderStyleMerged);
			s.MergeWith(band.HeaderStyleMerged);
			s.MergeWith(this.lo.HeaderStyleMerged);
			return s;
		}
	}
}
