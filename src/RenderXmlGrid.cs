using System;
using System.Globalization;
using System.Web.UI;
using System.Xml;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Renders the grid as XML, for the Xml browser level and for the answers to XML callbacks.
	/// The document is
	/// <code>
	/// &lt;UltraWebGrid id name request serverRowsLength rowsRange [rowsCountToBind] sortedColumns [filterParentRowId]&gt;
	///   &lt;Response statusMessage tag responseStatus cancel&gt;[&lt;Row .../&gt;]&lt;/Response&gt;   (callbacks only)
	///   &lt;Bands&gt;&lt;Band index key&gt;&lt;Column index key caption [hidden] width type sort/&gt;...&lt;/Band&gt;&lt;/Bands&gt;
	///   &lt;Rows band [parent]&gt;
	///     &lt;Row index level [key] [expanded] [selected] [showExpand]&gt;
	///       &lt;Cell column [value]&gt;text&lt;/Cell&gt;... [&lt;Rows band ...&gt;child rows&lt;/Rows&gt;]
	///     &lt;/Row&gt;
	///     &lt;GroupByRow index level text [expanded]&gt;&lt;Rows ...&gt;...&lt;/Rows&gt;&lt;/GroupByRow&gt;
	///   &lt;/Rows&gt;
	///   &lt;FilterConditions column parentRowId&gt;&lt;Condition&gt;text&lt;/Condition&gt;...&lt;/FilterConditions&gt;
	/// &lt;/UltraWebGrid&gt;
	/// </code>
	/// A level is the row's path of indexes, e.g. "0_3". The stylesheet ig_WebGrid.xslt turns
	/// the document into HTML tables.
	/// </summary>
	internal class RenderXmlGrid : GridRendererBase
	{
		/// <summary>
		/// Creates an XML renderer of the layout.
		/// </summary>
		public RenderXmlGrid(UltraGridLayout lo) : base(lo)
		{
		}

		/// <summary>
		/// Writes the document: for a page the whole grid, for a callback its answer and the rows
		/// the request asked for.
		/// </summary>
		public override void VisitObjects(HtmlTextWriter output)
		{
			if (this.lo == null)
				return;
			this.o = output;
			UltraWebGrid grid = this.lo.Grid;
			bool callback = grid.IsXmlHttpRequest;
			if (this.lo.Bands.Count > 0)
				this.PreBuildAll();

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.CloseOutput = false;
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			using (XmlWriter xw = XmlWriter.Create(output, settings))
			{
				xw.WriteStartElement("UltraWebGrid");
				xw.WriteAttributeString("id", grid.UniqueID);
				xw.WriteAttributeString("name", this.lo.Name);
				xw.WriteAttributeString("request", callback ? grid.XmlRequestType.ToString() : string.Empty);
				xw.WriteAttributeString("serverRowsLength", grid.serverRowsLength.ToString(CultureInfo.InvariantCulture));
				xw.WriteAttributeString("rowsRange", this.lo.RowsRange.ToString(CultureInfo.InvariantCulture));
				if (this.lo.RowsCountToBind >= 0)
					xw.WriteAttributeString("rowsCountToBind", this.lo.RowsCountToBind.ToString(CultureInfo.InvariantCulture));
				xw.WriteAttributeString("sortedColumns", this.RenderGridAddnlPropertiesArray());
				if (grid.filterConditionsParentRowId != null && grid.filterConditionsParentRowId.Length > 0)
					xw.WriteAttributeString("filterParentRowId", grid.filterConditionsParentRowId);
				if (callback)
					this.WriteResponse(xw, grid.ClientResponse);
				this.WriteBands(xw);
				this.WriteRequestedRows(xw, grid, callback);
				if (grid.filterConditionsViaXmlRequest != null)
					this.WriteFilterConditions(xw, grid);
				xw.WriteEndElement();
			}
		}

		#region Response and bands

		private void WriteResponse(XmlWriter xw, XmlHTTPResponse response)
		{
			xw.WriteStartElement("Response");
			xw.WriteAttributeString("statusMessage", response.StatusMessage == null ? string.Empty : response.StatusMessage);
			xw.WriteAttributeString("tag", response.Tag == null ? string.Empty : response.Tag);
			xw.WriteAttributeString("responseStatus", Convert.ToString(response.ResponseStatus, CultureInfo.InvariantCulture));
			xw.WriteAttributeString("cancel", response.Cancel ? "true" : "false");
			if (response.Row != null)
				this.WriteRow(xw, response.Row, response.Row.Index, RowPath(response.Row));
			xw.WriteEndElement();
		}

		private void WriteBands(XmlWriter xw)
		{
			xw.WriteStartElement("Bands");
			foreach (UltraGridBand band in this.lo.Bands)
			{
				xw.WriteStartElement("Band");
				xw.WriteAttributeString("index", band.Index.ToString(CultureInfo.InvariantCulture));
				xw.WriteAttributeString("key", band.Key == null ? string.Empty : band.Key);
				foreach (UltraGridColumn column in band.Columns)
				{
					if (column.ServerOnly)
						continue;
					xw.WriteStartElement("Column");
					xw.WriteAttributeString("index", column.Index.ToString(CultureInfo.InvariantCulture));
					xw.WriteAttributeString("key", column.Key == null ? string.Empty : column.Key);
					xw.WriteAttributeString("caption", column.HeaderText == null ? string.Empty : column.HeaderText);
					if (!this.IsColumnShown(column))
						xw.WriteAttributeString("hidden", "true");
					xw.WriteAttributeString("width", column.WidthResolved.ToString(CultureInfo.InvariantCulture));
					xw.WriteAttributeString("type", column.Type.ToString());
					xw.WriteAttributeString("sort", column.SortIndicator.ToString());
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
		}

		#endregion Response and bands

		#region Rows

		/// <summary>
		/// The rows of the request. A page gets every top row (of the current page when paging)
		/// with their loaded children. Child rows, sorting and filtering answer with the rows of
		/// the row the request's path leads to, or the top rows without a path; more rows answer
		/// with the top rows numbered from the client's start index; paging answers with the
		/// page's rows. Edits, custom requests and filter lists carry no rows.
		/// </summary>
		private void WriteRequestedRows(XmlWriter xw, UltraWebGrid grid, bool callback)
		{
			if (!callback)
			{
				this.WriteRows(xw, this.lo.Rows, string.Empty, 0, true);
				return;
			}
			switch (grid.XmlRequestType)
			{
				case XmlHTTPRequestType.LoadChildRows:
				case XmlHTTPRequestType.Sort:
				case XmlHTTPRequestType.Filter:
					UltraGridRow target = this.FindRequestRow(grid.rowToExpand);
					if (target != null)
						this.WriteRows(xw, target.Rows, String.Join("_", Array.ConvertAll(grid.rowToExpand, i => i.ToString(CultureInfo.InvariantCulture))), 0, false);
					else
						this.WriteRows(xw, this.lo.Rows, string.Empty, 0, true);
					break;
				case XmlHTTPRequestType.LoadMoreRows:
					this.WriteRows(xw, this.lo.Rows, string.Empty, grid.indexToStart, false);
					break;
				case XmlHTTPRequestType.Page:
					this.WriteRows(xw, this.lo.Rows, string.Empty, 0, true);
					break;
			}
		}

		/// <summary>
		/// The row the path of indexes leads to. At each level the binding loaded either only the
		/// row on the path (then it is the first) or all rows (then it is at its index).
		/// </summary>
		private UltraGridRow FindRequestRow(int[] path)
		{
			if (path == null || path.Length == 0)
				return null;
			RowsCollection rows = this.lo.Rows;
			UltraGridRow row = null;
			foreach (int index in path)
			{
				if (rows == null || rows.Count == 0)
					return null;
				row = rows.Band != null && rows.Band.RowToExpand == index ? rows[0] : rows[index];
				if (row == null)
					return null;
				rows = row.Rows;
			}
			return row;
		}

		/// <summary>
		/// A Rows element with the rows of the collection; for the top rows of a paged page only
		/// the current page. Row indexes start at offset and levels continue the parent level.
		/// </summary>
		private void WriteRows(XmlWriter xw, RowsCollection rows, string parentLevel, int offset, bool page)
		{
			int start = 0, end = rows.Count;
			Pager pager = this.lo.Pager;
			if (page && rows.Owner == null && pager.AllowPaging && !pager.AllowCustomPaging)
			{
				// Without internal rows management the collection holds the current page only.
				if (this.lo.EnableInternalRowsManagement)
					start = (pager.CurrentPageIndex - 1) * pager.PageSize;
				end = Math.Min(rows.Count, start + pager.PageSize);
			}
			xw.WriteStartElement("Rows");
			if (rows.Band != null)
				xw.WriteAttributeString("band", rows.Band.Index.ToString(CultureInfo.InvariantCulture));
			if (parentLevel.Length > 0)
				xw.WriteAttributeString("parent", parentLevel);
			for (int i = Math.Max(0, start); i < end; i++)
			{
				UltraGridRow row = rows[i];
				int index = i + offset;
				string level = parentLevel.Length > 0 ? parentLevel + "_" + index.ToString(CultureInfo.InvariantCulture) : index.ToString(CultureInfo.InvariantCulture);
				this.WriteRow(xw, row, index, level);
			}
			xw.WriteEndElement();
		}

		private void WriteRow(XmlWriter xw, UltraGridRow row, int index, string level)
		{
			GroupByRow group = row as GroupByRow;
			xw.WriteStartElement(group != null ? "GroupByRow" : "Row");
			xw.WriteAttributeString("index", index.ToString(CultureInfo.InvariantCulture));
			xw.WriteAttributeString("level", level);
			if (group != null)
				xw.WriteAttributeString("text", group.Text == null ? string.Empty : group.Text);
			if (row.DataKey != null)
				xw.WriteAttributeString("key", RenderDHTMLGrid.UrlEncode(KeyText(row.DataKey), true));
			if (row.Expanded)
				xw.WriteAttributeString("expanded", "true");
			if (row.Selected)
				xw.WriteAttributeString("selected", "true");
			if (row.ShowExpand)
				xw.WriteAttributeString("showExpand", "true");
			if (row.Hidden || row.IsFilteredOut())
				xw.WriteAttributeString("hidden", "true");
			if (group == null)
				foreach (UltraGridColumn column in row.Band.Columns)
				{
					UltraGridCell cell = row.Cells[column.Index];
					if (cell == null || column.ServerOnly)
						continue;
					xw.WriteStartElement("Cell");
					xw.WriteAttributeString("column", column.Index.ToString(CultureInfo.InvariantCulture));
					// The raw value is sent only when the text shows something else.
					string text = cell.GetText();
					string value = cell.Value == null ? null : column.GetCulturedText(cell.Value, CultureInfo.InvariantCulture);
					if (value != null && value != text)
						xw.WriteAttributeString("value", value);
					xw.WriteString(text == null ? string.Empty : text);
					xw.WriteEndElement();
				}
			if (row.Rows.Count > 0)
				this.WriteRows(xw, row.Rows, level, 0, false);
			xw.WriteEndElement();
		}

		/// <summary>
		/// The data key as text; the parts of a composite key are joined with "\x07".
		/// </summary>
		private static string KeyText(object key)
		{
			object[] parts = key as object[];
			if (parts == null)
				return Convert.ToString(key, CultureInfo.InvariantCulture);
			string[] texts = new string[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				texts[i] = Convert.ToString(parts[i], CultureInfo.InvariantCulture);
			return String.Join("\x07", texts);
		}

		#endregion Rows

		#region Filter conditions

		/// <summary>
		/// The entries of a filter drop-down the callback filled, for the column and parent row.
		/// </summary>
		private void WriteFilterConditions(XmlWriter xw, UltraWebGrid grid)
		{
			xw.WriteStartElement("FilterConditions");
			xw.WriteAttributeString("column", grid.filterConditionsColumn == null ? string.Empty : grid.filterConditionsColumn);
			xw.WriteAttributeString("parentRowId", grid.filterConditionsParentRowId == null ? string.Empty : grid.filterConditionsParentRowId);
			foreach (object condition in grid.filterConditionsViaXmlRequest)
				xw.WriteElementString("Condition", Convert.ToString(condition, CultureInfo.InvariantCulture));
			xw.WriteEndElement();
		}

		#endregion Filter conditions
	}
}
