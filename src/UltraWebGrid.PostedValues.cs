/*
 * Connects an UltraWebGrid to an ASP.NET DataSourceView and reads the client state posted back to
 * the grid. The first three methods turn one grid row into the key, value and old-value hashtables
 * that DataSourceView.Update, Insert and Delete expect, and they pass the overridable
 * DataSourceViewOperationCallback with each call. The Resolve methods turn underscore-separated
 * index paths into a row, cell, column or rows collection, adding a page offset when the grid
 * pages its own rows. SetCellValue converts one posted string into a typed cell value.
 * ApplyPostBackAttribute and GetChangedPostBackValue read the posted XML held in _valueXml, so
 * they do nothing until that document has been loaded.
 */
namespace Infragistics.WebUI.UltraWebGrid {
    
    
    public partial class UltraWebGrid {

        /// <summary>
        ///     Updates the values of the given row. An exception that DataSourceViewOperationCallback does not handle reaches the caller.
        /// </summary>
        /// <param name="row">The row that should be updated into the database.</param>
public virtual bool UpdateDBRow(UltraGridRow row) {
            // Passes no old row, so the view gets an empty old-values table and the change is
            // described only by the key values and the current cell values.
            return UpdateDBRow(row, null);
        }
        
        /// <summary>
        /// Builds the key table from the row's DataKey and the band's DataKeyField, and builds the
        /// value tables from the cells of row and of oldRow. It then hands all three tables to the
        /// view in one Update call. The result is false when there is no updatable view, no row or
        /// key, or when the number of key values differs from the number of key field names. In
        /// those cases the view is never called.
        /// </summary>
        public virtual bool UpdateDBRow(UltraGridRow row, UltraGridRow oldRow) {
            // A null view means nothing is bound, so the method falls through to return false.
            System.Web.UI.DataSourceView view = this.GetDataSourceView();
            if ((((view != null) 
                        && view.CanUpdate) 
                        && (row != null) 
                        && (row.DataKey != null))) {
                // A single DataKey counts as one key value. An object[] DataKey is a composite key
                // with one entry for each key field.
                int keyCount = 1;
                object[] keyValues = null;
                if ((row.DataKey is object[])) {
                    keyValues = ((object[])(row.DataKey));
                    keyCount = keyValues.Length;
                }
                else {
                    keyValues = new object[] { row.DataKey };
                }
                // DataKeyField holds the key field names separated by commas. For example,
                // "OrderID, LineNo" with DataKey {10248, 1} gives two names and two values.
                string[] dataKeys = row.Band.DataKeyField.Split(',');
                // Names and values are paired by position, so the counts must match. An empty
                // object[] key never matches, because splitting any string gives at least one
                // name.
                if ((dataKeys.Length == keyCount)) {
                    System.Collections.Hashtable keys = new System.Collections.Hashtable(keyCount);
                    for (int i = 0; (i < keyCount); i = (i + 1)) {
                        // Trim removes the space after each comma. In the example, the table
                        // becomes {"OrderID" → 10248, "LineNo" → 1}.
                        keys[dataKeys[i].Trim()] = keyValues[i];
                    }
                    // Every cell, key columns included, goes into the new values under its column
                    // key. If two columns share a key, the later cell overwrites the earlier one.
                    System.Collections.Hashtable values = new System.Collections.Hashtable(row.Cells.Count);
                    for (int i = 0; (i < row.Cells.Count); i = (i + 1)) {
                        UltraGridCell cell = row.Cells[i];
                        values[cell.Column.Key] = cell.Value;
                    }
                    // Without an old row this table stays empty but is still passed, so the view
                    // always receives a non-null old-values table.
                    System.Collections.Hashtable oldValues = new System.Collections.Hashtable(((oldRow != null) ? oldRow.Cells.Count : 0));
                    if ((oldRow != null)) {
                        for (int i = 0; (i < oldRow.Cells.Count); i = (i + 1)) {
                            UltraGridCell cell = oldRow.Cells[i];
                            oldValues[cell.Column.Key] = cell.Value;
                        }
                    }
                    // As with Insert and Delete, an exception that DataSourceViewOperationCallback
                    // leaves unhandled reaches the caller.
                    view.Update(keys, values, oldValues, new System.Web.UI.DataSourceViewOperationCallback(this.DataSourceViewOperationCallback));
                    // True means only that the update was handed to the view. The affected-record
                    // count goes to DataSourceViewOperationCallback and is not checked here.
                    return true;
                }
            }
            // Reached when the view is missing or cannot update, when the row or its key is null,
            // or when the key counts differ.
            return false;
        }

        /// <summary>
        /// Adds the given row to the database.
        /// </summary>
        /// <param name="row">The new row to be inserted into the database.</param>
public virtual bool InsertDBRow(UltraGridRow row) {
            // An insert needs no key. Only a view that reports CanInsert and a non-null row are
            // required.
            System.Web.UI.DataSourceView view = this.GetDataSourceView();
            if ((((view != null) 
                        && view.CanInsert) 
                        && (row != null))) {
                // The values are built the same way as for an update: one entry per cell under its
                // column key, with the last duplicate key winning.
                System.Collections.Hashtable values = new System.Collections.Hashtable(row.Cells.Count);
                for (int i = 0; (i < row.Cells.Count); i = (i + 1)) {
                    UltraGridCell cell = row.Cells[i];
                    values[cell.Column.Key] = cell.Value;
                }
                view.Insert(values, new System.Web.UI.DataSourceViewOperationCallback(this.DataSourceViewOperationCallback));
                // As with the update, true reports that Insert was called, not how many records it
                // affected.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the given row from the database. If any exceptions occur then they will be handled in the DeleteError event that can be handled at the grid level.
        /// </summary>
        /// <param name="row">The row that should be deleted from the database.</param>
public virtual bool DeleteDBRow(UltraGridRow row) {
            // Uses the same preconditions and key pairing as UpdateDBRow, but checks CanDelete.
            System.Web.UI.DataSourceView view = this.GetDataSourceView();
            if ((((view != null) 
                        && view.CanDelete) 
                        && (row != null) 
                        && (row.DataKey != null))) {
                // A single key gives one value. An object[] key gives one value per key field,
                // which must line up with the names in DataKeyField.
                int keyCount = 1;
                object[] keyValues = null;
                if ((row.DataKey is object[])) {
                    keyValues = ((object[])(row.DataKey));
                    keyCount = keyValues.Length;
                }
                else {
                    keyValues = new object[] { row.DataKey };
                }
                string[] dataKeys = row.Band.DataKeyField.Split(',');
                // A count mismatch returns false without calling Delete, just as it does for an
                // update.
                if ((dataKeys.Length == keyCount)) {
                    System.Collections.Hashtable keys = new System.Collections.Hashtable(keyCount);
                    for (int i = 0; (i < keyCount); i = (i + 1)) {
                        keys[dataKeys[i].Trim()] = keyValues[i];
                    }
                    // Only the keys identify the record. The old-values table is empty; its
                    // capacity is merely sized to the cell count.
                    view.Delete(keys, new System.Collections.Hashtable(row.Cells.Count), new System.Web.UI.DataSourceViewOperationCallback(this.DataSourceViewOperationCallback));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every Update, Insert and Delete call in this class uses this callback. Returning false
        /// tells the DataSourceView that an exception was not handled, so the view rethrows it.
        /// Affected-record counts are ignored. A derived grid can override this method to inspect
        /// the count or to return true after handling an exception.
        /// </summary>
        protected virtual bool DataSourceViewOperationCallback(int affectedRecords, System.Exception exception) {
            return false;
        }

        /// <summary>
        /// Resolves a path such as "2_0_3": top-level row 2, then its child 0, then that row's
        /// child 3. The result is null as soon as a step finds no row. A segment that is not an
        /// integer makes int.Parse throw a FormatException.
        /// </summary>
        internal UltraGridRow ResolveRowLevel(string level) {
            string[] rowPath = level.Split('_');
            int parentIdx = int.Parse(rowPath[0]);
            // When the grid pages its own rows (paging on, internal rows management on, custom
            // paging off), the first index is relative to the current page. For example, on page 3
            // with PageSize 20, index 5 becomes 45. Page 1 gets no offset.
            if ((this.DisplayLayout.Pager.AllowPaging && this.DisplayLayout.EnableInternalRowsManagement && !this.DisplayLayout.Pager.AllowCustomPaging && this.DisplayLayout.Pager.CurrentPageIndex > 1)) {
                 parentIdx += (this.DisplayLayout.Pager.CurrentPageIndex - 1) * this.DisplayLayout.Pager.PageSize;
            }
            UltraGridRow parent = this.DisplayLayout.Rows.GetRow(parentIdx, true);
            // Each remaining segment selects a child in the Rows of the row found so far. The loop
            // stops early once a step returns null.
            for (int i = 1; ((i < rowPath.Length) 
                        && (parent != null)); i = (i + 1)) {
                parent = parent.Rows.GetRow(int.Parse(rowPath[i]), true);
            }
            if ((parent == null)) {
                return null;
            }
            return parent;
        }

        /// <summary>
        /// The path lists row indexes followed by one cell index. For example, "1_4_2" is cell 2 of
        /// child row 4 of top-level row 1. The same paging offset as in ResolveRowLevel applies to
        /// the first segment.
        /// </summary>
        internal UltraGridCell ResolveCellLevel(string level) {
            string[] rowPath = level.Split('_');
            int parentIdx = int.Parse(rowPath[0]);
            if ((this.DisplayLayout.Pager.AllowPaging && this.DisplayLayout.EnableInternalRowsManagement && !this.DisplayLayout.Pager.AllowCustomPaging && this.DisplayLayout.Pager.CurrentPageIndex > 1)) {
                 parentIdx += (this.DisplayLayout.Pager.CurrentPageIndex - 1) * this.DisplayLayout.Pager.PageSize;
            }
            UltraGridRow parent = this.DisplayLayout.Rows.GetRow(parentIdx, true);
            // The loop stops before the last segment, because that segment is the cell index, not
            // a row index.
            for (int i = 1; ((i < (rowPath.Length - 1)) 
                        && (parent != null)); i = (i + 1)) {
                parent = parent.Rows.GetRow(int.Parse(rowPath[i]), true);
            }
            // Group-by rows are rejected here, so a path that ends on a group-by row returns null
            // instead of a cell.
            if (((parent == null) 
                        || (parent is GroupByRow))) {
                return null;
            }
            // The last segment indexes the Cells of the resolved row. When the path has only one
            // segment, that segment serves as both the row index and the cell index.
            return parent.Cells[int.Parse(rowPath[(rowPath.Length - 1)])];
        }

        /// <summary>
        /// Resolves "band_column" paths. For example, "1_3" is column 3 of band 1. Segments after
        /// the second are ignored, and a path with fewer than two segments throws an
        /// IndexOutOfRangeException.
        /// </summary>
        internal UltraGridColumn ResolveColumnLevel(string level) {
            string[] columnPath = level.Split('_');
            return this.DisplayLayout.Bands[int.Parse(columnPath[0])].Columns[int.Parse(columnPath[1])];
        }

        /// <summary>
        /// Returns the collection that holds the row the path names, not that row's children. A
        /// single segment always means the top-level Rows.
        /// </summary>
        internal RowsCollection ResolveRowsCollection(string rowLevel) {
            string[] rowPath = rowLevel.Split('_');
            if ((rowPath.Length == 1)) {
                return this.DisplayLayout.Rows;
            }
            // The first segment is offset for the current page under the same conditions as in
            // ResolveRowLevel.
            int parentIdx = int.Parse(rowPath[0]);
            if ((this.DisplayLayout.Pager.AllowPaging && this.DisplayLayout.EnableInternalRowsManagement && !this.DisplayLayout.Pager.AllowCustomPaging && this.DisplayLayout.Pager.CurrentPageIndex > 1)) {
                 parentIdx += (this.DisplayLayout.Pager.CurrentPageIndex - 1) * this.DisplayLayout.Pager.PageSize;
            }
            UltraGridRow parent = this.DisplayLayout.Rows.GetRow(parentIdx, true);
            // Like ResolveCellLevel, the walk skips the last segment. For "2_5", the loop does not
            // run and the result is row 2's Rows, the collection that holds child 5; the 5 itself
            // is never parsed.
            for (int i = 1; ((i < (rowPath.Length - 1)) 
                        && (parent != null)); i = (i + 1)) {
                parent = parent.Rows.GetRow(int.Parse(rowPath[i]), true);
            }
            // Null when any step on the way finds no row.
            if ((parent == null)) {
                return null;
            }
            return parent.Rows;
        }

        /// <summary>
        /// Converts a posted string to the type named by cell.Column.DataType and stores it in the
        /// cell. It returns false when the conversion throws one of the caught exceptions; in that
        /// case no value-list mapping is done. Conversions use the culture that is passed in. The
        /// switch matches on Type.ToString, which gives the full type name such as "System.Int32".
        /// A nullable type such as Nullable&lt;int&gt; gives a different name, so it goes to the
        /// default branch.
        /// </summary>
        private bool SetCellValue(UltraGridCell cell, string cellValue, System.Globalization.CultureInfo usCulture) {
            // A null post is treated as an empty string. From here on, cellValue is never null.
            if ((cellValue == null)) cellValue = string.Empty;
            // Each numeric branch works the same way: a checkbox "true"/"false" becomes 1/0, null
            // text becomes null when the column allows nulls, and anything else goes through
            // Convert with the given culture. Any caught exception sets the cell to zero and
            // returns false.
            switch (cell.Column.DataType.ToString()) {
                case "System.SByte":
                    try {
                        // ToLower makes the checkbox test case-insensitive, so "True" and "FALSE"
                        // both qualify. Other text in a checkbox column goes through the normal
                        // conversion below.
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((sbyte)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            // Null is stored only when the column allows it. An empty string in a
                            // column without AllowNull reaches Convert, which throws a
                            // FormatException, so the cell becomes 0 and the method returns false.
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToSByte(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        // On a failed conversion the cell is set to zero rather than left
                        // unchanged, and the false result tells the caller the post did not
                        // convert.
                        cell.Value = System.SByte.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.SByte.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.SByte.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.SByte.Parse("0");
                        return false;
                    }
                    break;
                case "System.Int16":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((System.Int16)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToInt16(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Int16.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Int16.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Int16.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Int16.Parse("0");
                        return false;
                    }
                    break;
                case "System.Int32":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((cellValue.ToLower().Equals("true") ? 1 : 0));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                // For example, "42" gives the int 42. "abc" throws a
                                // FormatException and "3000000000" throws an OverflowException;
                                // both store 0 and return false.
                                cell.Value = System.Convert.ToInt32(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Int32.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Int32.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Int32.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Int32.Parse("0");
                        return false;
                    }
                    break;
                case "System.Int64":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((System.Int64)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToInt64(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Int64.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Int64.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Int64.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Int64.Parse("0");
                        return false;
                    }
                    break;
                case "System.Byte":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((byte)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                // Byte has the range 0 to 255, so "300" or "-1" throws an
                                // OverflowException and the cell becomes 0.
                                cell.Value = System.Convert.ToByte(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Byte.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Byte.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Byte.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Byte.Parse("0");
                        return false;
                    }
                    break;
                case "System.UInt16":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((System.UInt16)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToUInt16(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.UInt16.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.UInt16.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.UInt16.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.UInt16.Parse("0");
                        return false;
                    }
                    break;
                case "System.UInt32":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((System.UInt32)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToUInt32(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.UInt32.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.UInt32.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.UInt32.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.UInt32.Parse("0");
                        return false;
                    }
                    break;
                case "System.UInt64":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((System.UInt64)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToUInt64(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.UInt64.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.UInt64.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.UInt64.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.UInt64.Parse("0");
                        return false;
                    }
                    break;
                case "System.Single":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((float)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                // Separators are read with the supplied culture. The zero stored
                                // on failure comes from parsing "0.0".
                                cell.Value = System.Convert.ToSingle(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Single.Parse("0.0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Single.Parse("0.0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Single.Parse("0.0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Single.Parse("0.0");
                        return false;
                    }
                    break;
                case "System.Double":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            cell.Value = ((double)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToDouble(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Double.Parse("0.0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Double.Parse("0.0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Double.Parse("0.0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Double.Parse("0.0");
                        return false;
                    }
                    break;
                case "System.Decimal":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            // A decimal checkbox stores 1m or 0m.
                            cell.Value = ((decimal)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || cellValue.Equals(cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                cell.Value = System.Convert.ToDecimal(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Decimal.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Decimal.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Decimal.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Decimal.Parse("0");
                        return false;
                    }
                    break;
                case "System.Boolean":
                    try {
                        // Boolean columns have no checkbox branch. Convert.ToBoolean accepts
                        // "true" or "false" in any letter case, so "yes" or "1" throws a
                        // FormatException and stores false.
                        if (((((cellValue == null) 
                                    || ((cellValue.Length == 0) 
                                    || cellValue.Equals(cell.Column.NullTextResolved))) 
                                    && cell.Column.AllowNull))) {
                            cell.Value = null;
                        }
                        else {
                            cell.Value = System.Convert.ToBoolean(cellValue, usCulture);
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = false;
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = false;
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = false;
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = false;
                        return false;
                    }
                    break;
                case "System.Char":
                    try {
                        if (((cell.Column.Type == ColumnType.CheckBox) 
                                    && ((cellValue.ToLower().Equals("true") 
                                    || cellValue.ToLower().Equals("false"))))) {
                            // In a char checkbox column, the result is the character with code 1
                            // or 0, not the digits '1' and '0'.
                            cell.Value = ((char)(((cellValue.ToLower().Equals("true") ? 1 : 0))));
                        }
                        else {
                            if (((((cellValue == null) 
                                        || ((cellValue.Length == 0) 
                                        || (cellValue == cell.Column.NullTextResolved))) 
                                        && cell.Column.AllowNull))) {
                                cell.Value = null;
                            }
                            else {
                                // Convert.ToChar needs a string of exactly one character. "ab" or
                                // "" throws a FormatException, and the cell then gets the digit
                                // '0' from Char.Parse.
                                cell.Value = System.Convert.ToChar(cellValue, usCulture);
                            }
                        }
                    }
                    catch (System.FormatException) {
                        cell.Value = System.Char.Parse("0");
                        return false;
                    }
                    catch (System.OverflowException) {
                        cell.Value = System.Char.Parse("0");
                        return false;
                    }
                    catch (System.ArgumentException) {
                        cell.Value = System.Char.Parse("0");
                        return false;
                    }
                    catch (System.InvalidCastException) {
                        cell.Value = System.Char.Parse("0");
                        return false;
                    }
                    break;
                case "System.DateTime":
                    try {
                        if (((((cellValue == null) 
                                    || ((cellValue.Length == 0) 
                                    || (cellValue == cell.Column.NullTextResolved))) 
                                    && cell.Column.AllowNull))) {
                            cell.Value = null;
                        }
                        else {
                            // Only FormatException is caught here. On a bad date the cell keeps
                            // its previous value and the method returns false.
                            cell.Value = System.DateTime.Parse(cellValue, usCulture);
                        }
                    }
                    catch (System.FormatException) {
                        return false;
                    }
                    break;
                case "System.Guid":
                    try {
                        if (((((cellValue == null) 
                                    || ((cellValue.Length == 0) 
                                    || (cellValue == cell.Column.NullTextResolved))) 
                                    && cell.Column.AllowNull))) {
                            cell.Value = null;
                        }
                        else {
                            // As with DateTime, a malformed Guid leaves the cell unchanged, and
                            // only FormatException is caught.
                            cell.Value = new System.Guid(cellValue);
                        }
                    }
                    catch (System.FormatException) {
                        return false;
                    }
                    break;
                default:
                    // Strings and every type not listed above land here, including nullable types.
                    if (((((cellValue == null) 
                                || ((cellValue.Length == 0) 
                                || (cellValue == cell.Column.NullTextResolved))) 
                                && cell.Column.AllowNull))) {
                        cell.Value = null;
                    }
                    else {
                        // This branch sets Text rather than Value, and the column's
                        // ConvertFromBrowserFriendly turns the posted form into the text to store.
                        cell.Text = cell.Column.ConvertFromBrowserFriendly(cellValue);
                    }
                    break;
            }
            // For drop-down columns, the converted value is replaced by the matching item's own
            // DataValue object. For example, an Int32 cell holding 2 takes the DataValue of the
            // item whose DataValue prints as "2".
            if (((cell.Column.Type == ColumnType.DropDownList) 
                        && ((cell.Column.ValueList != null) 
                        && (cell.Column.ValueList.ValueListItems.Count > 0)))) {
                for (int i = 0; (i < cell.Column.ValueList.ValueListItems.Count); i = (i + 1)) {
                    if ((cell.Column.ValueList.ValueListItems[i].DataValue != null)) {
                        // Under the DataValue display style, a match on the cell's Text is also
                        // accepted. Items with a null DataValue are skipped, and the first match
                        // wins.
                        if ((((cell.Column.ValueList.DisplayStyle == ValueListDisplayStyle.DataValue) 
                                    && (cell.Column.ValueList.ValueListItems[i].DataValue.ToString() == cell.Text)) 
                                    || ((cell.Value != null) 
                                    && (cell.Column.ValueList.ValueListItems[i].DataValue.ToString() == cell.Value.ToString())))) {
                            cell.Value = cell.Column.ValueList.ValueListItems[i].DataValue;
                            break;
                        }
                    }
                }
            }
            // Reached by every branch that did not return false, including the DateTime and Guid
            // paths that succeed.
            return true;
        }
        
        /// <summary>
        /// Applies the expand and collapse entries from the posted XML for the names listed in
        /// attrList, such as "ExpandedRows;CollapsedRows". Nothing happens when there is no posted
        /// XML, when attrList is null or empty, or while bInsidePageChange is set.
        /// </summary>
        internal void ApplyPostBackAttribute(string attrList) {
            // The whole disjunction is compared with false, so work proceeds only when every one
            // of the five conditions is false.
            if ((((this._valueXml == null) 
                        || ((this._valueXml.ChildNodes.Count == 0) 
                        || ((attrList == null) 
                        || ((attrList.Length == 0) || this.bInsidePageChange))) == false))) {
                string[] attributesToApply = attrList.Split(';');
                // The entries are the children of the first child of _valueXml.
                System.Xml.XmlNodeList nodes = this._valueXml.ChildNodes[0].ChildNodes;
                for (int i = 0; (i < nodes.Count); i = (i + 1)) {
                    System.Xml.XmlNode node = nodes[i];
                    for (int j = 0; (j < attributesToApply.Length); j = (j + 1)) {
                        // Names are compared exactly and are case-sensitive. A requested name with
                        // no matching node does nothing.
                        if ((node.Name == attributesToApply[j])) {
                            // Only ExpandedRows and CollapsedRows act. Any other matching name
                            // falls through the switch with no effect.
                            switch (attributesToApply[j]) {
                                case "ExpandedRows":
                                case "CollapsedRows":
                                    System.Xml.XmlNodeList rowNodes = node.ChildNodes;
                                    for (int k = 0; (k < rowNodes.Count); k = (k + 1)) {
                                        // The node name is joined to its level attribute with the
                                        // U+0005 character, and ExtractRowPath turns the result
                                        // into segments. Each segment is then parsed as an integer
                                        // index, so non-numeric segments throw.
                                        string[] rowPath = this.ExtractRowPath((rowNodes[k].Name + ((rowNodes[k].Attributes["level"] == null) ? "" : ("\u0005" + rowNodes[k].Attributes["level"].Value))));
                                        int rowIdx = int.Parse(rowPath[0]);
                                        // This offset is applied when internal rows management is
                                        // off and paging is on. For example, on page 3 with
                                        // PageSize 25, index 4 becomes 54. Page 1 adds nothing,
                                        // because (1 - 1) × PageSize is 0.
                                        if (((this.DisplayLayout.EnableInternalRowsManagement == false) 
                                                    && (this.DisplayLayout.Pager.AllowPaging 
                                                    && (this.DisplayLayout.Pager.CurrentPageIndex > 0)))) {
                                             rowIdx += ((this.DisplayLayout.Pager.CurrentPageIndex - 1) 
                                                         * this.DisplayLayout.Pager.PageSize);
                                        }
                                        // Here rows are found through the Rows indexer. Every
                                        // segment after the first picks a child, and a null at any
                                        // step skips the entry.
                                        UltraGridRow row = this.DisplayLayout.Rows[rowIdx];
                                        if ((row != null)) {
                                            for (int l = 1; (l < rowPath.Length); l = (l + 1)) {
                                                row = row.Rows[int.Parse(rowPath[l])];
                                                if ((row == null)) {
                                                    break;
                                                }
                                            }
                                            if ((row != null)) {
                                                if (attributesToApply[j].Equals("ExpandedRows")) {
                                                    // OnExpandRow is called only for a collapsed row,
                                                    // and the row is expanded only when that call
                                                    // returns false. An already expanded row is left
                                                    // alone without the call.
                                                    if (((row.Expanded == false) 
                                                                && (this.OnExpandRow(row) == false))) {
                                                         row.Expanded = true;
                                                    }
                                                }
                                                else {
                                                    // Collapsing mirrors expanding: only an expanded row
                                                    // is considered, and it collapses only when
                                                    // OnCollapseRow returns false.
                                                    if (((row.Expanded == true) 
                                                                && (this.OnCollapseRow(row) == false))) {
                                                         row.Expanded = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a posted changed cell in the given column and pairs it with its posted string.
        /// With a null cell it returns the first match. With a cell it returns the next match after
        /// that cell, so a caller can pass the last cell found to walk every change in a column.
        /// For example, with changes A, B and C in one column: null gives A, A gives B, and C gives
        /// null.
        /// </summary>
        internal ChangedCellPair GetChangedPostBackValue(UltraGridColumn column, UltraGridCell cell) {
            if (((this._valueXml == null) 
                        || (this._valueXml.ChildNodes.Count == 0))) {
                return null;
            }
            // Only entries under a ChangedCells node are read. Other nodes are passed over.
            System.Xml.XmlNodeList nodes = this._valueXml.ChildNodes[0].ChildNodes;
            for (int i = 0; (i < nodes.Count); i = (i + 1)) {
                System.Xml.XmlNode node = nodes[i];
                switch (node.Name) {
                    case "ChangedCells":
                        System.Xml.XmlNodeList cellNodes = node.ChildNodes;
                        for (int j = 0; (j < cellNodes.Count); j = (j + 1)) {
                            // The path lists row indexes with the cell index last, built from the
                            // node name and level just as in ApplyPostBackAttribute.
                            string[] rowPath = this.ExtractRowPath((cellNodes[j].Name + ((cellNodes[j].Attributes["level"] == null) ? "" : ("\u0005" + cellNodes[j].Attributes["level"].Value))));
                            int rowIdx = int.Parse(rowPath[0]);
                            // The first index is used as it stands to pick a top-level row through
                            // the Rows indexer.
                            UltraGridRow row = this.DisplayLayout.Rows[rowIdx];
                            if ((row != null)) {
                                for (int k = 1; (k < (rowPath.Length - 1)); k = (k + 1)) {
                                    row = row.Rows[int.Parse(rowPath[k])];
                                    if ((row == null)) {
                                        break;
                                    }
                                }
                                if ((row != null)) {
                                    UltraGridCell gridCell = row.Cells[int.Parse(rowPath[(rowPath.Length - 1)])];
                                    // This break leaves the loop over all ChangedCells entries,
                                    // not just this entry, so later entries in that node are not
                                    // examined.
                                    if ((gridCell == null)) {
                                        break;
                                    }
                                    // Columns are compared by reference, so only the column object
                                    // that was passed in matches.
                                    if ((gridCell.Column == column)) {
                                        if (((cell == null) 
                                                    || (cell == gridCell))) {
                                            // Reaching the given cell clears it, so the next entry
                                            // in the same column is the one returned. Entries
                                            // before the given cell are skipped, because they
                                            // differ from it.
                                            if ((cell != null)) {
                                                cell = null;
                                            }
                                            else {
                                                // When the value attribute is absent, the empty
                                                // string is returned as the posted value.
                                                string val = "";
                                                if ((cellNodes[j].Attributes["value"] != null)) {
                                                    val = cellNodes[j].Attributes["value"].Value;
                                                }
                                                return  new ChangedCellPair(gridCell, val);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // Null when no changed cell matches, or when the given cell was the last change in its
            // column.
            return null;
        }
    }
}
