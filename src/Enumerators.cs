using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraGridRowsEnumerator

	/// <summary>
	/// Walks every data row of one band across the whole grid, depth first from the root rows,
	/// passing through group rows and the rows of the bands above.
	/// </summary>
	public class UltraGridRowsEnumerator : IEnumerator
	{
		private UltraGridBand band;
		private Stack<RowsCollection> collections;
		private Stack<int> positions;
		private UltraGridRow current;

		/// <summary>
		/// Creates an enumerator over the rows of the band.
		/// </summary>
		public UltraGridRowsEnumerator(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>
		/// The current row.
		/// </summary>
		public UltraGridRow Current
		{
			get { return this.current; }
		}

		object IEnumerator.Current
		{
			get { return this.current; }
		}

		/// <summary>
		/// Moves to the next row of the band; false after the last one.
		/// </summary>
		public bool MoveNext()
		{
			if (this.collections == null)
			{
				this.collections = new Stack<RowsCollection>();
				this.positions = new Stack<int>();
				if (this.band != null && this.band.Layout != null)
					this.Push(this.band.Layout.Rows);
			}

			while (this.collections.Count > 0)
			{
				RowsCollection rows = this.collections.Peek();
				int index = this.positions.Pop() + 1;
				if (index >= rows.Count)
				{
					this.collections.Pop();
					continue;
				}
				this.positions.Push(index);

				UltraGridRow row = rows[index];
				bool isGroupRow = row is GroupByRow;
				UltraGridBand rowBand = row.Band;
				// Only group rows and rows of the bands above can hold rows of this band.
				if (row.HasChildRows && (isGroupRow || rowBand == null || rowBand.Index < this.band.Index))
					this.Push(row.Rows);
				if (!isGroupRow && rowBand == this.band)
				{
					this.current = row;
					return true;
				}
			}

			this.current = null;
			return false;
		}

		/// <summary>
		/// Starts the walk again.
		/// </summary>
		public void Reset()
		{
			this.collections = null;
			this.current = null;
		}

		private void Push(RowsCollection rows)
		{
			this.collections.Push(rows);
			this.positions.Push(-1);
		}
	}

	#endregion

	#region InvalidCellsEnumerator

	/// <summary>
	/// Walks the cells whose posted values the page validators rejected in the last validation.
	/// </summary>
	public class InvalidCellsEnumerator : IEnumerator
	{
		private UltraWebGrid grid;
		private int index = -1;

		/// <summary>
		/// Creates an enumerator over the grid's invalid cells.
		/// </summary>
		public InvalidCellsEnumerator(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// The current invalid cell.
		/// </summary>
		public UltraGridCell Current
		{
			get
			{
				ChangedCellPair pair = this.index >= 0 && this.index < this.grid.invalidChangedCellPairs.Count
					? (ChangedCellPair)this.grid.invalidChangedCellPairs[this.index] : null;
				return pair != null ? pair.Cell : null;
			}
		}

		object IEnumerator.Current
		{
			get { return this.Current; }
		}

		/// <summary>
		/// Moves to the next invalid cell; false after the last one.
		/// </summary>
		public bool MoveNext()
		{
			if (this.index < this.grid.invalidChangedCellPairs.Count)
				this.index++;
			return this.index < this.grid.invalidChangedCellPairs.Count;
		}

		/// <summary>
		/// Starts the walk again.
		/// </summary>
		public void Reset()
		{
			this.index = -1;
		}
	}

	#endregion

	#region CellText

	/// <summary>
	/// The text node of a cell in the grid's XML view; its value is the cell's text.
	/// </summary>
	public class CellText : IXPathDataNavigable, IRenderable
	{
		private UltraGridCell cell;

		/// <summary>
		/// Creates the text node of the cell.
		/// </summary>
		public CellText(UltraGridCell cell)
		{
			this.cell = cell;
		}

		string IXPathDataNavigable.GetAttribute(string name)
		{
			return null;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			return null;
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			return -1;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			return null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get { return false; }
		}

		string IXPathDataNavigable.LocalName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// The cell's text; empty for a cell without text.
		/// </summary>
		string IXPathDataNavigable.Value
		{
			get
			{
				string text = this.cell.Text;
				return text != null ? text : string.Empty;
			}
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Text;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get { return false; }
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
			return this.cell;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return null;
		}

		/// <summary>
		/// Writes the cell's rendered text; the cell itself writes the nobr pair around it.
		/// </summary>
		void IRenderable.Render(System.Web.UI.HtmlTextWriter stream)
		{
			RenderDHTMLGrid renderer = (RenderDHTMLGrid)this.cell.Column.Band.Layout.Grid.getRenderer(false);
			stream.Write(renderer.GetRenderedCellText(this.cell, false));
		}

		void IRenderable.RenderInner(System.Web.UI.HtmlTextWriter stream)
		{
			((IRenderable)this).Render(stream);
		}
	}

	#endregion

	#region IUltraGridExporter

	/// <summary>
	/// Receives the grid's layout and then every row in order when the grid is exported
	/// (<see cref="UltraWebGrid.Export"/>).
	/// </summary>
	public interface IUltraGridExporter
	{
		/// <summary>Called first, with the layout and the root rows.</summary>
		void BeginExport(UltraGridLayout layout, RowsCollection rows);

		/// <summary>
		/// Called for each row, parents before their child rows. The flags of
		/// <paramref name="processRowParams"/> skip the row's children or its remaining siblings,
		/// or stop the export.
		/// </summary>
		void ProcessRow(UltraGridRow row, ProcessRowParams processRowParams);

		/// <summary>Called last; <paramref name="cancelled"/> is true when the export was stopped.</summary>
		void EndExport(bool cancelled);
	}

	#endregion
}
