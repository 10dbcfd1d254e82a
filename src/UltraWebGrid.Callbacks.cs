/*
 * Handles one asynchronous callback for the grid. The argument string is split on
 * control-character separators, and its first field picks the request kind. The remaining fields
 * are parsed into band, column, row-path, data-key, sort, filter and paging values, and most of
 * them are stored in grid fields before any binding so the bind sees them. Every recognised kind
 * first reports the parsed request to OnXmlHTTPRequest; a true result ends that branch early, and
 * only the Custom kind ignores it. Otherwise the branch rebinds through OnInitializeDataSource or
 * DataBind, raises the matching grid events, and for edits can write back through UpdateDBRow,
 * InsertDBRow or DeleteDBRow before OnUpdateGrid is raised.
 */
#region Using directives

using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Xml.XPath;
using System.Collections.Generic;


using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.CalcEngine;
using Infragistics.WebUI.Util.Serialization;
using Infragistics.WebUI.WebControls;

#endregion

namespace Infragistics.WebUI.UltraWebGrid
{
    /// <summary>
    /// <p class="body">Use the Ultra Web Grid control to develop line of service applications. Advanced features supported by the 
    /// Ultra Web Grid control include multi-band (hierarchical) grids, client-side scrolling, credit card style browsing 
    /// using expandable rows, mixed scrolling, column templates, grouping and filtering, print and export capability, cell styling, 
    /// and more.</p>
    /// </summary>
    public partial class UltraWebGrid
    {

		/// <summary>
		/// The whole request arrives in eventArgument. Its first field, split on '\x0001', is the
		/// command name. Later fields use further control characters ('\x0002' to '\x0007') as
		/// nested separators. An unrecognised command matches no case, so nothing is parsed, bound
		/// or raised before the method's closing steps.
		/// </summary>
		private void RaiseCallbackEventHandler(string eventArgument)
        {
            // These mode flags are set before any parsing or binding, so every
            // OnInitializeDataSource and DataBind call made later in this request runs with the
            // grid already in XML/load-on-demand mode.
            this.Browser = BrowserLevel.Xml;

            this.DisplayLayout.LoadOnDemand = LoadOnDemand.Xml;
            this.IsXmlHttpRequest = true;

            this.EnableViewState = false;

            string line = eventArgument;

#region ExecuteRequestDefault
                // These locals carry the request description passed to OnXmlHTTPRequest. The
                // values null and -1 stand for "not supplied", and several kinds, such as Custom
                // and Page, pass them on unchanged.
                UltraGridBand section = null;
                UltraGridColumn column = null;
                int row = -1;
                object[] dataKey = null;
                object cellOrActionType = null;
                // Only the UpdateCell, UpdateRow and DeleteRow branches set this flag, and it
                // decides whether OnUpdateGrid is raised after the switch.
                bool needToRender = false;

                // Each case splits the argument again rather than sharing one array. The value at
                // index 0 is the command, and index 1 onward holds the command's payload.
                switch (line.Split('\x0001')[0])
                {
                    case ("LODXml"):
                    case ("Sort"):
                        // LODXml and Sort share one parsing block, and the command is checked
                        // again only to record which request type is being served.
                        if (line.Split('\x0001')[0] == "LODXml")
                            this.xmlRequestType = XmlHTTPRequestType.LoadChildRows;
                        else
                            this.xmlRequestType = XmlHTTPRequestType.Sort;

                        #region ExecuteSortAndLoad
                        {
                            // Payload fields separated by '\x0002' are: [0] the row path joined by
                            // '_', [1] the where clause, [2] the sort order, [3] the column order
                            // and [4] the sort specification. Only [0] is required to exist. For
                            // example "3_0_2" gives rowToExpand {3,0,2} and row 2, the last
                            // element.
                            string[] info = line.Split('\x0001')[1].Split('\x0002');
                            if (info[0].Length > 0)
                            {
                                string[] rowsToExpand = info[0].Split('_');
                                this.rowToExpand = new int[rowsToExpand.Length];
                                for (int j = 0; j < this.rowToExpand.Length; j++)
                                {
                                    this.rowToExpand[j] = int.Parse(rowsToExpand[j]);
                                    if (j == this.rowToExpand.Length - 1)
                                        row = this.rowToExpand[j];
                                }
                                // The sort specification is read only inside the row-path branch,
                                // so with an empty row path section stays null here and the column
                                // order in info[3] is dropped. The format is the band index, then
                                // '|'-separated entries "column:groupBy:direction". For example
                                // "1|2:false:2" selects band 1 and adds column 2 to SortedColumns
                                // with a Descending indicator.
                                if (info.Length > 4)
                                {
                                    UltraGridColumn oColumn;
                                    string[] sort = info[4].Split('|');
                                    section = this.Bands[int.Parse(sort[0])];
                                    for (int j = 1; j < sort.Length; ++j)
                                    {
                                        string[] info2 = sort[j].Split(':');
                                        oColumn = section.Columns[int.Parse(info2[0])];
                                        // A group-by column is flagged as such and is not added to
                                        // SortedColumns, while every other listed column is
                                        // appended in the order sent.
                                        if (info2[1] == "true")
                                            oColumn.IsGroupByColumn = true;
                                        else
                                            section.SortedColumns.Add(oColumn);
                                        // Direction codes map as "1" Ascending, "2" Descending and
                                        // "3" Disabled. Any other text, including an empty string,
                                        // resets the indicator to None.
                                        switch (info2[2])
                                        {
                                            case "1":
                                                oColumn.SortIndicator = SortIndicator.Ascending;
                                                break;
                                            case "2":
                                                oColumn.SortIndicator = SortIndicator.Descending;
                                                break;
                                            case "3":
                                                oColumn.SortIndicator = SortIndicator.Disabled;
                                                break;
                                            default:
                                                oColumn.SortIndicator = SortIndicator.None;
                                                break;
                                        }
                                    }
                                }
                            }
                            // These fields are stored before the bind further down, which runs
                            // with them.
                            if (info.Length > 1)
                                this.sqlWhere = info[1];
                            if (info.Length > 2)
                                this.sortOrder = info[2];
                            if (info.Length > 3)
                            {
                                // The column order can only be applied to a band resolved from the
                                // sort specification, so it is silently skipped when no
                                // specification was sent.
                                if (section != null)
                                    section.columnsOrder = info[3];
                            }
                        }
                        #endregion //ExecuteSortAndLoad

                        // Only a Sort request needs the columns and the sorted column resolved
                        // before the request is reported.
                        if (this.xmlRequestType == XmlHTTPRequestType.Sort)
                        {
                            // Reread the data so we can detect a column that is added to band 0
                            if (this.Bands.Count == 0 || this.Columns.Count == 0)
                            {
                                // A columns-only bind builds band 0 and its columns when none
                                // exist yet. The option then switches to rows-only so the full
                                // bind below fills rows without rebuilding columns. Throughout
                                // this method, a true result from OnInitializeDataSource means
                                // DataBind is skipped.
                                this.BindingOption = BindingOption.ColumnsOnly;
                                if (!this.OnInitializeDataSource())
                                    this.DataBind();
                                this.BindingOption = BindingOption.RowsOnly;
                            }

                            // Without a sort specification the request is treated as targeting the
                            // root band.
                            if (section == null)
                                section = this.Bands[0];
                            // The band's own sortOrder is comma separated, and the last entry
                            // names the column reported as sorted. For example "Name,Price DESC"
                            // yields "Price". The check for a length greater than five leaves an
                            // entry that is exactly " DESC" untouched, and the suffix test ignores
                            // case.
                            if (section.sortOrder != null && section.sortOrder.Length > 0)
                            {
                                string[] sortColumns = section.sortOrder.Split(',');
                                string lastColumnId = sortColumns[sortColumns.Length - 1];
                                if (lastColumnId.Length > 5 && lastColumnId.Substring(lastColumnId.Length - 5).ToUpper() == " DESC")
                                    lastColumnId = lastColumnId.Substring(0, lastColumnId.Length - 5);
                                column = section.Columns.FromKey(lastColumnId);
                            }
                        }

                        // When the handler returns true it has served the request itself, so the
                        // page's control tree is cleared and no binding or events follow.
                        if (this.OnXmlHTTPRequest(this.xmlRequestType, section, column, row, dataKey, cellOrActionType))
                        {
                            this.Page.Controls.Clear();
                            return;
                        }

                        if (!this.OnInitializeDataSource())
                            this.DataBind();

                        // The option is reset after the bind so a columns-only or rows-only
                        // setting from above does not carry into later binds.
                        this.BindingOption = BindingOption.Default;
                        break;
                    case ("NeedMoreRows"):

                        // NeedMoreRows always targets the root band, and its payload fields are:
                        // [0] start row, [1] start index, [2] column order, [3] sort order, [4]
                        // where clause and [5] filters.
                        this.xmlRequestType = XmlHTTPRequestType.LoadMoreRows;

                        #region LoadMoreRows
                        {
                            section = this.Bands[0];

                            string[] info = line.Split('\x0001')[1].Split('\x0002');
                            if (info.Length > 3)
                            {
                                this.sortOrder = info[3];
                            }
                            if (info.Length > 4)
                                this.sqlWhere = info[4];
                            if (info.Length > 5)
                            {
                                // Filters are separated by '\x0004', and each filter holds column
                                // id, operator number and compare value separated by '\x0003'.
                                // Empty entries, such as one left by a trailing separator, are
                                // skipped.
                                string[] filterConditions = info[5].Split('\x0004');
                                ColumnFiltersCollection colFilters = null;
                                // Filters go to the band-wide collection when the band filters all
                                // its rows. Otherwise they go to the collection of the top-level
                                // Rows.
                                if (section.RowFilterModeResolved == RowFilterMode.AllRowsInBand)
                                    colFilters = section.ColumnFilters;
                                else
                                    colFilters = this.Rows.ColumnFilters;

                                for (int j = 0; j < filterConditions.Length; ++j)
                                {
                                    if (filterConditions[j].Length == 0)
                                    {
                                        continue;
                                    }
                                    string[] filterData = filterConditions[j].Split('\x0003');
                                    UltraGridColumn colFilter = this.ResolveColumnLevel(filterData[0]);
                                    ColumnFilter colFilterObj = colFilters.Add(colFilter);

                                    // The operator arrives as the integer value of
                                    // FilterComparisionOperator and is cast without a range check,
                                    // while the compare value starts out as the raw string.
                                    FilterCondition filterCond = colFilterObj.FilterConditions.Add(
                                        (FilterComparisionOperator)int.Parse(filterData[1]),
                                        filterData[2]);
                                    // Conversion is tried only for operators other than Equals,
                                    // Empty and NotEmpty, and only when the column names a
                                    // DataType. Type.GetType returns null for a name it cannot
                                    // resolve, and then the string value stays as it is.
                                    if (filterCond.ComparisonOperator != FilterComparisionOperator.Equals
                                        && filterCond.ComparisonOperator != FilterComparisionOperator.Empty
                                        && filterCond.ComparisonOperator != FilterComparisionOperator.NotEmpty
                                        && colFilter.DataType != null
                                        && colFilter.DataType.Length > 0)
                                    {
                                        Type colDataType = Type.GetType(colFilter.DataType);
                                        // A string-typed column needs no conversion, and a
                                        // converter that cannot read strings leaves the value
                                        // unchanged. A conversion that fails, such as "abc" into
                                        // Int32, raises an exception out of the request.
                                        if (colDataType != null
                                            && filterData[2] != null
                                            && colDataType != filterData[2].GetType()
                                            && TypeDescriptor.GetConverter(colDataType).CanConvertFrom(filterData[2].GetType()))
                                        {
                                            try
                                            {
                                                filterCond.CompareValue = TypeDescriptor.GetConverter(colDataType).ConvertFrom(filterData[2]);
                                            }
                                            catch (Exception e)
                                            {
                                                throw e;
                                            }
                                        }
                                    }
                                }
                            }
                            // The start row and start index are required and are parsed with
                            // int.Parse, so a missing or non-numeric field throws. The start row
                            // also becomes the row reported to the handler.
                            this.rowToStart = int.Parse(info[0]);
                            this.indexToStart = int.Parse(info[1]);
                            row = this.rowToStart;
                            if (info.Length > 2)
                            {
                                if (section != null)
                                    section.columnsOrder = info[2];
                            }
                        }
                        #endregion //LoadMoreRows

                        if (this.OnXmlHTTPRequest(this.xmlRequestType, section, column, row, dataKey, cellOrActionType))
                        {
                            this.Page.Controls.Clear();
                            return;
                        }

                        if (!this.OnInitializeDataSource())
                            this.DataBind();

                        this.BindingOption = BindingOption.Default;
                        break;
                    case ("Custom"):

                        // A Custom request passes its whole second field to the handler as
                        // cellOrActionType. It does no binding, and the handler's result is not
                        // checked.
                        this.xmlRequestType = XmlHTTPRequestType.Custom;

                        #region CustomClientRequest

                        cellOrActionType = line.Split('\x0001')[1];
                        this.OnXmlHTTPRequest(xmlRequestType, null, null, -1, dataKey, cellOrActionType);

                        #endregion //CustomClientRequest

                        break;
                    case ("UpdateCell"):
                        this.xmlRequestType = XmlHTTPRequestType.UpdateCell;

                        #region ExecuteUpdateCell
                        // The grid is bound before the payload is read so that the cell id in
                        // field [5] can be resolved against loaded rows.
                        if (!this.OnInitializeDataSource())
                            this.DataBind();
                        {
                            // Payload fields separated by '\x0002' are: [0] band index, [1] column
                            // index, [2] row, [3] data key parts joined by '\x0007', [4] new
                            // value, [5] cell id and [6] the first value for a row that does not
                            // exist yet.
                            string[] cell = line.Split('\x0001')[1].Split('\x0002');
                            section = this.Bands[int.Parse(cell[0])];
                            if (section != null)
                            {
                                column = section.Columns[int.Parse(cell[1])];
                            }
                            row = int.Parse(cell[2]);
                            if (cell[3].Length > 0)
                            {
                                // CreateDataKeyArray turns the split key parts into the object
                                // array that the handler and the new row receive.
                                dataKey = this.CreateDataKeyArray(section, cell[3].Split('\x0007'));
                            }
                            if (cell[4].Length > 0)
                            {
                                cellOrActionType = cell[4];
                            }
                            UltraGridCell ultraCell = this.ResolveCellLevel(cell[5]);

                            // When the cell id does not resolve, a row is added to the band and
                            // the column's cell is seeded from field [6]. The en-US culture makes
                            // numbers and dates parse the same way whatever the server culture is.
                            if (ultraCell == null) // add a row to the grid
                            {
                                UltraGridRow ultraRow = section.AddNewInternal();
                                //Apply format culture info when setting new cell value
                                ultraCell = ultraRow.Cells[column.Index];
                                SetCellValue(ultraCell, cell[6], CultureInfo.CreateSpecificCulture("en-US"));
                                ultraRow.DataKey = dataKey;
                            }
                            if (ultraCell != null)
                            {
                                // The affected row is recorded in the client response before the
                                // handler runs.
                                this.ClientResponse.Row = ultraCell.Row;
                            }

                            if (OnXmlHTTPRequest(xmlRequestType, section, column, row, dataKey, cellOrActionType))
                            {
                                this.Page.Controls.Clear();
                                return;
                            }

                            if (ultraCell != null)
                            {
                                // The value is captured before it is overwritten so OnUpdateCell
                                // can see both the old value and the new one.
                                object oldValue = ultraCell.Value;

                                //Apply format culture info when setting new cell value
                                SetCellValue(ultraCell, cell[4], CultureInfo.CreateSpecificCulture("en-US"));
                                OnUpdateCell(ultraCell, oldValue);

                                // The row is written back after the cell event, and needToRender
                                // then triggers OnUpdateGrid after the switch.
                                this.UpdateDBRow(ultraCell.Row);
                                needToRender = true;
                            }
                        }
                        #endregion //ExecuteUpdateCell

                        break;
                    case ("UpdateRow"):
                        {
                        // UpdateRow applies a batch of edits to one row. rowInfos[0] is the
                        // header, and each later '\x0004' section is "kind\x0006payload" with kind
                        // CellValues, AddNewRow or UpdateCell.
                        this.xmlRequestType = XmlHTTPRequestType.UpdateRow;

                        UltraGridRow partialRow2 = null;
                        UltraGridRow insertRow = null;
                        UltraGridRow updateRow = null;
                        object oldObject = null;

                        #region ExecuteUpdateRow
                        string[] rowInfos = line.Split('\x0001')[1].Split('\x0004');

                        // Header fields are: [0] mode bits, [1] band index, [2] row id, [3] data
                        // key parts joined by '\x0007' and [4] the number of rows to bind.
                        string[] rowInfo = rowInfos[0].Split('\x0002');

                        // Reread the data so the OnUpdateRow can be initialized properly.
                        if (!this.OnInitializeDataSource())
                        {
                            // reread only the row being updated.
                            int oldStart = this.rowToStart;
                            // Only the rows from 0 up to the sent count are bound here. For
                            // example "50" binds rows 0 to 49. The start row and RowsRange are
                            // restored afterwards so later binds use the original paging.
                            this.rowToStart = 0;
                            int oldRange = this.DisplayLayout.RowsRange;
                            this.DisplayLayout.RowsRange = int.Parse(rowInfo[4]);
                            this.DataBind();
                            this.rowToStart = oldStart;
                            this.DisplayLayout.RowsRange = oldRange;
                        }
                        int nMode = int.Parse(rowInfo[0]);

                        section = this.Bands[int.Parse(rowInfo[1])];
                        dataKey = this.CreateDataKeyArray(section, rowInfo[3].Split('\x0007'));
                        // Bit 0 of the mode marks an insert. When it is clear, the row being
                        // edited is resolved by id, and if that fails a detached row is placed in
                        // a new collection for the band so cell values can still be filled in.
                        if ((nMode & 0x01) == 0)
                        {
                            partialRow2 = this.ResolveRowLevel(rowInfo[2]);

                            if (partialRow2 == null)
                            {
                                RowsCollection rowsOfOwner = new RowsCollection();
                                rowsOfOwner.Band = section;
                                partialRow2 = new UltraGridRow();
                                rowsOfOwner.Add(partialRow2, false, false);
                                partialRow2.setParentCollection(rowsOfOwner);

                                partialRow2.DataKey = rowInfo[3];

                                dataKey = this.CreateDataKeyArray(section, rowInfo[3].Split('\x0007'));
                            }

                            // The resolved or rebuilt row is marked Modified before any section is
                            // applied.
                            partialRow2.DataChanged = DataChanged.Modified;
                        }

                        for (int k = 1; k < rowInfos.Length; ++k)
                        {
                            // split into cells
                            string[] values = rowInfos[k].Split('\x0006');
                            // The payload is also split on '\x0002' for the AddNewRow and
                            // UpdateCell kinds, which read cellinfo. CellValues splits it
                            // separately on '\x0003'.
                            string[] cellinfo = values[1].Split('\x0002');

                            switch (values[0])
                            {

                                case ("CellValues"):
                                    string[] changedCells = values[1].Split('\x0003');
                                    int updatePos = 0;
                                    foreach(string cellInfoInternal in changedCells)
                                    {
                                        // Each entry is URL-decoded and then split on character 5
                                        // into column key, cell index and new value.
                                        string[] cellData = RenderDHTMLGrid.UrlDecode(cellInfoInternal).Split((char)5);
                                        UltraGridCell cCell = partialRow2.Cells.FromKey(cellData[0]);
                                        if (cCell == null)
                                        {
                                            int itemIndex = int.Parse(cellData[1]);
                                            // When the key does not match a cell, empty cells are
                                            // appended until the index exists. For example index 4
                                            // with two cells appends three, and the value lands in
                                            // the fifth cell.
                                            while (itemIndex >= partialRow2.Cells.Count)
                                            {
                                                partialRow2.Cells.Add(new UltraGridCell());
                                            }
                                            cCell = partialRow2.Cells[itemIndex];
                                        }
                                        //Use .Text if the value is null
                                        object cellValue = cCell.Value != null ? cCell.Value.ToString() : cCell.Text;

                                        // The current value, or Text when the value is null, is
                                        // compared as a string, so a cell whose text already
                                        // matches the sent value is left untouched.
                                        if (cCell != null && (string)cellValue != cellData[2])
                                        {
                                            //Apply format culture info when setting new cell value
                                            SetCellValue(cCell, cellData[2], CultureInfo.CreateSpecificCulture("en-US"));
                                        }
                                        updatePos++;
                                    }
                                    break;
                                case ("AddNewRow"):
                                    // cellinfo[0] is an optional parent row id and cellinfo[1] an
                                    // optional data key. Either can be empty, and then the earlier
                                    // row or key is kept.
                                    if (cellinfo[0].Length > 0)
                                        partialRow2 = this.ResolveRowLevel(cellinfo[0]);
                                    if (cellinfo[1].Length > 0)
                                    {
                                        dataKey = this.CreateDataKeyArray(section, cellinfo[1].Split('\x0007'));
                                    }

                                    // Root-band inserts go through the band's AddNew. Child rows
                                    // are appended to the parent's Rows, or to a placeholder
                                    // parent when no parent resolved, and the data key becomes the
                                    // old object passed to OnUpdateRow.
                                    if (section.Index == 0)
                                        insertRow = section.AddNew();
                                    else
                                    {
                                        RowsCollection rowsOfOwner;
                                        if (partialRow2 != null)
                                            rowsOfOwner = partialRow2.Rows;
                                        else
                                        {
                                            UltraGridRow curRow = new UltraGridRow();
                                            rowsOfOwner = curRow.Rows;
                                            rowsOfOwner.SetOwner(curRow);
                                            rowsOfOwner.Band = section;
                                        }
                                        insertRow = new UltraGridRow();
                                        rowsOfOwner.Add(insertRow, false, true);
                                        insertRow.setParentCollection(rowsOfOwner);
                                        oldObject = dataKey;
                                    }

                                    insertRow.DataChanged = DataChanged.Added;

                                    // Sections that follow now edit the new row, so an UpdateCell
                                    // section after AddNewRow fills in the inserted row.
                                    partialRow2 = insertRow;
                                    break;
                                case ("UpdateCell"):
                                    if (section != null)
                                    {
                                        // The column is looked up by key, and the value in
                                        // cellinfo[1] is URL-decoded before it is set.
                                        column = section.Columns.FromKey(cellinfo[0]);
                                    }
                                    // On an existing row, the first UpdateCell section copies
                                    // every current cell value into a detached snapshot row before
                                    // anything is overwritten. Later sections reuse that snapshot,
                                    // so it keeps the values from before the edits.
                                    if (insertRow != null)
                                        partialRow2 = insertRow;
                                    else if (updateRow == null)
                                    {
                                        updateRow = new UltraGridRow();
                                        updateRow.setParentCollection(partialRow2.ParentCollection);
                                        for (int idx = 0; idx < partialRow2.Cells.Count; idx++)
                                        {
                                            updateRow.Cells.Add();
                                            updateRow.Cells[idx].Value = partialRow2.Cells[idx].Value;
                                        }
                                        oldObject = updateRow;
                                    }
                                    //Apply format culture info when setting new cell value
                                    SetCellValue(partialRow2.Cells[column.Index], RenderDHTMLGrid.UrlDecode(cellinfo[1]), CultureInfo.CreateSpecificCulture("en-US"));
                                    // Setting DataChanged on the cell is what later selects it for
                                    // OnUpdateCell.
                                    partialRow2.Cells[column.Index].DataChanged = true;
                                    break;
                            }
                        }

                        this.ClientResponse.Row = partialRow2;

                        // The row is passed as the last argument, so a handler can inspect the
                        // edited row before any events or database write.
                        if (OnXmlHTTPRequest(XmlHTTPRequestType.UpdateRow, section, null, -1, dataKey, partialRow2))
                        {
                            this.Page.Controls.Clear();
                            return;
                        }

                        bool needBeRendered = false;
                        // In insert mode OnAddRow runs first, and a true result ends the branch
                        // without cell or row events, without a database write and without
                        // OnUpdateGrid.
                        if ((nMode & 0x01) != 0)
                            needBeRendered = this.OnAddRow(partialRow2);
                        if (needBeRendered)
                            break;

                        for (int j = 0; j < partialRow2.Cells.Count; j++)
                        {
                            if (partialRow2.Cells[j].DataChanged)
                            {
                                // The old value comes from the snapshot row when one was made.
                                // Otherwise, as for inserts or rows that had only CellValues
                                // sections, null is passed.
                                this.OnUpdateCell(partialRow2.Cells[j], updateRow == null ? null : updateRow.Cells[j].Value);
                            }
                        }

                        // The second argument is the snapshot row, the data key of a child insert,
                        // or null. A true result means the handler stored the change itself, so
                        // the built-in insert or update is skipped.
                        bool bHandled = this.OnUpdateRow(partialRow2, oldObject);

                        if (!bHandled)
                        {
                            if ((nMode & 0x01) != 0)
                                this.InsertDBRow(partialRow2);
                            else
                                this.UpdateDBRow(partialRow2);
                        }

                        needToRender = true;

                        #endregion //ExecuteUpdateRow
                        }
                        break;
                    case ("AddNewRow"):
                        // AddNewRow only parses the band and an optional row and reports them. No
                        // row is created on this path.
                        this.xmlRequestType = XmlHTTPRequestType.AddNewRow;

                        #region ExecuteAddNewRow
                        {
                            string[] rowInfo = line.Split('\x0001')[1].Split('\x0002');
                            section = this.Bands[int.Parse(rowInfo[0])];

                            if (rowInfo[1].Length > 0)
                            {
                                row = int.Parse(rowInfo[1]);
                            }

                            if (this.OnXmlHTTPRequest(this.xmlRequestType, section, column, row, dataKey, cellOrActionType))
                            {
                                this.Page.Controls.Clear();
                                return;
                            }
                        }
                        #endregion //ExecuteAddNewRow
                        break;
                    case ("DeleteRow"):
                        this.xmlRequestType = XmlHTTPRequestType.DeleteRow;

                        #region ExecuteDeleteRow
                        {
                            // Sections are: [0] the header, then optional '\x0006' cell-value
                            // sections, and section [2] may carry page information. Header fields
                            // are [0] band index, [1] row, [2] data key and [3] row id.
                            string[] rowInfos = line.Split('\x0001')[1].Split('\x0004');
                            string[] rowInfo = rowInfos[0].Split('\x0002');

                            if (rowInfo[1].Length > 0)
                            {
                                row = int.Parse(rowInfo[1]);
                            }
                            string[] clientForcedPageIndex = null;
                            if (rowInfos.Length >= 3)
                            {
                                clientForcedPageIndex = rowInfos[2].Split('\x0003');
                            }
                            int forcedPageIndex = -1;
                            // The page section must split on '\x0003' into exactly two parts, and
                            // its second part is the page index. A non-numeric index is swallowed,
                            // so forcedPageIndex stays -1 and paging is left as it was.
                            if (clientForcedPageIndex != null && clientForcedPageIndex.Length == 2)
                            {
                                try
                                {
                                    forcedPageIndex = int.Parse(clientForcedPageIndex[1]);
                                }
                                catch (FormatException)
                                {
                                    // noop
                                }
                            }
                            if (forcedPageIndex >= 0)
                            {
                                this.DisplayLayout.Pager.CurrentPageIndex = forcedPageIndex;
                                // The start row is set before binding so the rows of the forced
                                // page get loaded. For example page 3 with PageSize 20 gives a
                                // start row of 40.
                                this.rowToStart = (forcedPageIndex - 1) * this.DisplayLayout.Pager.PageSize;
                            }
                            // Reread the data so the OnDeleteRow can be initialized properly.
                            if (!this.OnInitializeDataSource())
                                this.DataBind();

                            section = this.Bands[int.Parse(rowInfo[0])];
                            if (rowInfo[2].Length > 0)
                            {
                                dataKey = this.CreateDataKeyArray(section, rowInfo[2].Split('\x0007'));
                            }

                            // When the row id does not resolve, a detached row is rebuilt from the
                            // following sections. The loop stops at the first empty section or one
                            // without a payload, and each section replaces the row built by the
                            // previous one.
                            UltraGridRow partialRow2 = this.ResolveRowLevel(rowInfo[3]);

                            if (partialRow2 == null)
                            {
                                for (int j = 1; j < rowInfos.Length; ++j)
                                {
                                    if (rowInfos[j] == null || rowInfos[j] == "")
                                    {
                                        break;
                                    }
                                    // split into cells
                                    string[] values = rowInfos[j].Split('\x0006');
                                    if (values.Length <= 1)
                                    {
                                        break;
                                    }
                                    partialRow2 = new UltraGridRow();


                                    RowsCollection rowsOfOwner = new RowsCollection();
                                    rowsOfOwner.Band = section;
                                    rowsOfOwner.Add(partialRow2, false, false);
                                    partialRow2.setParentCollection(rowsOfOwner);

                                    switch (values[0])
                                    {
                                        case ("CellValues"):
                                            string[] changedCells = values[1].Split('\x0003');
                                            foreach(string cellInfoInternal in changedCells)
                                            {
                                                // Each entry splits on character 5 into column key,
                                                // cell index and value, with the same padding and
                                                // compare-then-set rule used for UpdateRow.
                                                string[] cellData = cellInfoInternal.Split((char)5);
                                                UltraGridCell cCell = partialRow2.Cells.FromKey(cellData[0]);
                                                if (cCell == null)
                                                {
                                                    int itemIndex = int.Parse(cellData[1]);
                                                    while (itemIndex >= partialRow2.Cells.Count)
                                                    {
                                                        partialRow2.Cells.Add(new UltraGridCell());
                                                    }
                                                    cCell = partialRow2.Cells[itemIndex];
                                                }
                                                //Use .Text if the value is null
                                                object cellValue = cCell.Value != null ? cCell.Value.ToString() : cCell.Text;

                                                if (cCell != null && (string)cellValue != cellData[2])
                                                {
                                                    //Apply format culture info when setting new cell value
                                                    SetCellValue(cCell, cellData[2], CultureInfo.CreateSpecificCulture("en-US"));
                                                }
                                            }
                                            break;
                                    }

                                }
                                // A key with a single part is stored as that one value. Otherwise
                                // the whole array, or null, becomes the row's DataKey.
                                partialRow2.DataKey = dataKey != null && dataKey.Length == 1 ?
                                    dataKey[0] : dataKey;
                            }

                            this.ClientResponse.Row = partialRow2;
                            // The row to be deleted is handed to the handler as cellOrActionType.
                            cellOrActionType = partialRow2;

                            // A handled delete clears the grid's rows and the response row instead
                            // of the page controls.
                            if (this.OnXmlHTTPRequest(this.xmlRequestType, section, column, row, dataKey, cellOrActionType))
                            {
                                this.Rows.Clear();
                                this.ClientResponse.Row = null;
                                return;
                            }

                            if (partialRow2 != null)
                            {
                                // A true result from OnDeleteRow means the handler dealt with the
                                // delete, so the database delete is skipped. The grid is still
                                // re-rendered in both cases.
                                bool mustRender = this.OnDeleteRow(partialRow2, row);
                                if (!mustRender)
                                {
                                    this.DeleteDBRow(partialRow2);
                                }
                                needToRender = true;
                            }
                        }
                        #endregion //ExecuteDeleteRow
                        break;
                    case ("Page"):
                        this.xmlRequestType = XmlHTTPRequestType.Page;

                        // The fields are [1] the new page, [2] the previous page and an optional
                        // [3] sort order. The new page is also passed to the handler as
                        // cellOrActionType.
                        object[] pageIndexes = line.Split(new char[] { '\x0001' });
                        int forwardIndex = int.Parse((string)pageIndexes[1]);
                        int backwardIndex = int.Parse(pageIndexes[2] as string);
                        cellOrActionType = forwardIndex;

                        if (pageIndexes.Length > 3)
                            this.sortOrder = pageIndexes[3] as string;

                        // The start row is derived from the new page. For example page 2 with
                        // PageSize 25 starts at row 25, and page 1 starts at 0.
                        this.rowToStart = (forwardIndex - 1) * this.DisplayLayout.Pager.PageSize;
                        // A null cast to string selects the OnXmlHTTPRequest overload whose
                        // data-key argument is a string.
                        if (this.OnXmlHTTPRequest(XmlHTTPRequestType.Page, null, null, -1, (string)null, forwardIndex))
                        {
                            this.Page.Controls.Clear();
                            return;
                        }
                        // The page index is set before OnInitializeDataSource so the data source
                        // initialisation sees the new page. Its result is kept to decide about
                        // DataBind after the page event.
                        this.DisplayLayout.Pager.CurrentPageIndex = forwardIndex;

                        // Now that the page index is set, we need to re-read the data after firing OnInitializeDataSource
                        bool oldSkipInitialize = this.OnInitializeDataSource();

                        // A true result from OnPageIndexChanged means the page change was handled,
                        // so the page controls are cleared and no bind happens.
                        bool mustHandle = this.OnPageIndexChanged(forwardIndex, backwardIndex);
                        if (mustHandle)
                        {
                            this.Page.Controls.Clear();
                            return;
                        }

                        // Now that the page index is set, we need to re-read the data after firing OnInitializeDataSource
                        if (oldSkipInitialize)
                            break;

                        this.DataBind();
                        break;
                    case ("FilterDropFill"):
                        {
                            this.xmlRequestType = XmlHTTPRequestType.FilterDropFill;

                            // Field [1] is the column id. A column that cannot be resolved raises
                            // an exception, because the drop-down has nothing to fill.
                            UltraGridColumn filteredColumn = this.ResolveColumnLevel(line.Split('\x0001')[1]);
                            if (filteredColumn == null)
                            {
                                throw new System.NullReferenceException("Filter Column was null.");
                            }

                            UltraGridBand filteredBand = filteredColumn.Band;

                            string parentRowId = "";
                            string sRowId = "";

                            // Only child bands that filter sibling rows send extra fields: [2]
                            // parent row id, [3] row id, [4] where clause and [5] the row path
                            // joined by '_'. For other bands the parent row id stays empty.
                            if (filteredBand.RowFilterModeResolved == RowFilterMode.SiblingRowsOnly && filteredBand.Index > 0)
                            {
                                parentRowId = line.Split('\x0001')[2];
                                sRowId = line.Split('\x0001')[3];
                                this.sqlWhere = line.Split('\x0001')[4];
                                string[] rowsToExpand = line.Split('\x0001')[5].Split('_');
                                this.rowToExpand = new int[rowsToExpand.Length];
                                for (int j = 0; j < this.rowToExpand.Length; j++)
                                {
                                    this.rowToExpand[j] = int.Parse(rowsToExpand[j]);
                                    if (j == this.rowToExpand.Length - 1)
                                        row = this.rowToExpand[j];
                                }
                            }

                            if (this.OnXmlHTTPRequest(XmlHTTPRequestType.FilterDropFill, filteredBand, filteredColumn, -1, parentRowId, null))
                            {
                                this.Page.Controls.Clear();
                                return;
                            }

                            // The condition list starts from the column's own FilterCollection and
                            // can then be changed by OnFilterPopulating.
                            ArrayList conditions = new ArrayList();
                            if (filteredColumn.HasFilterCollection)
                            {
                                conditions.AddRange(filteredColumn.FilterCollection);
                            }

                            this.OnFilterPopulating(filteredColumn, parentRowId, conditions);

                            // Each standard entry is inserted at position 0, so the final list
                            // starts with All, then Empty, then NonEmpty, followed by the
                            // populated conditions.
                            if (filteredBand.ShowNonEmptyConditionResolved == ShowFilterString.Yes)
                                conditions.Insert(0, filteredBand.FilterNonEmptyStringResolved());
                            if (filteredBand.ShowEmptyConditionResolved == ShowFilterString.Yes)
                                conditions.Insert(0, filteredBand.FilterEmptyStringResolved());
                            if (filteredBand.ShowAllConditionResolved == ShowFilterString.Yes)
                                conditions.Insert(0, filteredBand.FilterAllStringResolved());

                            this.OnFilterPopulated(filteredColumn, parentRowId, conditions);

                            // The finished list, the column id and the row id are kept in grid
                            // fields for the callback's output.
                            this.filterConditionsViaXmlRequest = conditions;
                            this.filterConditionsColumn = filteredColumn.Id;
                            this.filterConditionsParentRowId = sRowId;

                            break;
                        }
                    case ("Filter"):
                        {
                            this.xmlRequestType = XmlHTTPRequestType.Filter;
                            column = this.ResolveColumnLevel(line.Split('\x0001')[1]);
                            if (column == null)
                            {
                                throw new System.NullReferenceException("Filter Column was null.");
                            }
                            section = column.Band;
                            string parentRowId = "";
                            string sRowId = "";
                            // The fields are [1] column id, [2] parent row id, [3] row id and [4]
                            // the filter conditions. Fields [2] and [3] must be present even when
                            // empty.
                            parentRowId = line.Split('\x0001')[2];
                            sRowId = line.Split('\x0001')[3];
                            if (sRowId.Length > 0)
                            {
                                // The first two '_' parts of the row id are skipped and the rest
                                // form the row path. For example "a_b_3_1" gives rowToExpand {3,1}
                                // and row 1.
                                string[] rowsToExpand = sRowId.Split('_');
                                this.rowToExpand = new int[rowsToExpand.Length - 2];
                                for (int j = 0; j < this.rowToExpand.Length; j++)
                                {
                                    this.rowToExpand[j] = int.Parse(rowsToExpand[j + 2]);
                                    if (j == this.rowToExpand.Length - 1)
                                        row = this.rowToExpand[j];
                                }
                            }
                            // Reread the data so we can detect a column that is added to band 0
                            if (this.Bands.Count == 0 || this.Columns.Count == 0)
                            {
                                this.BindingOption = BindingOption.ColumnsOnly;
                                if (!this.OnInitializeDataSource())
                                    this.DataBind();
                                this.BindingOption = BindingOption.RowsOnly;
                            }

                            if (section == null)
                                section = this.Bands[0];
                            // When the band has a sort order, the column is replaced by the last
                            // sorted column, so that column, not the filtered one, is reported and
                            // used for the band-level filter below.
                            if (section.sortOrder != null && section.sortOrder.Length > 0)
                            {
                                string[] sortColumns = section.sortOrder.Split(',');
                                string lastColumnId = sortColumns[sortColumns.Length - 1];
                                if (lastColumnId.Length > 5 && lastColumnId.Substring(lastColumnId.Length - 5).ToUpper() == " DESC")
                                    lastColumnId = lastColumnId.Substring(0, lastColumnId.Length - 5);
                                column = section.Columns.FromKey(lastColumnId);
                            }
                            string[] filterConditions = line.Split('\x0001')[4].Split('\x0003');

                            if (this.OnXmlHTTPRequest(XmlHTTPRequestType.Filter, section, column, row, parentRowId, null))
                            {
                                // A handled filter ends the HTTP response directly instead of
                                // clearing the page controls.
                                this.Page.Response.End();
                                return;
                            }
                            UltraGridColumn filterColFilter = null;
                            ColumnFilter curFilter = null;
                            bool hasAdditionalFilters = false;
                            ColumnFiltersCollection colFilters = null;

                            // There are three targets: the band-wide collection, the top-level
                            // Rows collection for the root band, or a fresh standalone collection
                            // for a child band filtering sibling rows, which is attached to a row
                            // after binding.
                            if (section.RowFilterModeResolved == RowFilterMode.AllRowsInBand)
                            {
                                colFilters = section.ColumnFilters;
                                curFilter = colFilters.GetFilterByColumn(column);
                                if (curFilter == null)
                                    curFilter = colFilters.Add(column);
                            }
                            else
                            {
                                if (section.Index == 0)
                                {
                                    colFilters = this.Rows.ColumnFilters;
                                    curFilter = colFilters.GetFilterByColumn(column);
                                    if (curFilter == null)
                                        curFilter = colFilters.Add(column);
                                }
                                else
                                {
                                    if (colFilters == null)
                                        colFilters = new ColumnFiltersCollection();

                                    curFilter = new ColumnFilter(column);
                                    colFilters.Add(curFilter);
                                    hasAdditionalFilters = true;
                                }
                            }
                            FilterCondition lastCondition = null;

                            for (int j = 0; j < filterConditions.Length; ++j)
                            {
                                if (filterConditions[j].Length == 0)
                                {
                                    continue;
                                }
                                // Conditions are separated by '\x0003', and their fields by
                                // '\x0002': column id, operator number, value and a flag. An
                                // existing filter for the column is reused, so conditions for the
                                // same column accumulate.
                                string[] filterData = filterConditions[j].Split('\x0002');
                                filterColFilter = this.ResolveColumnLevel(filterData[0]);
                                ColumnFilter colFilter = colFilters.GetFilterByColumn(filterColFilter);
                                if (colFilter == null)
                                    colFilter = colFilters.Add(filterColFilter);
                                FilterCondition filterCond = colFilter.FilterConditions.Add(
                                    (FilterComparisionOperator)int.Parse(filterData[1]),
                                    filterData[2]);
                                if (filterCond.ComparisonOperator != FilterComparisionOperator.Equals
                                    && filterCond.ComparisonOperator != FilterComparisionOperator.Empty
                                    && filterCond.ComparisonOperator != FilterComparisionOperator.NotEmpty
                                    && filterColFilter.DataType != null
                                    && filterColFilter.DataType.Length > 0)
                                {
                                    Type colDataType = Type.GetType(filterColFilter.DataType);
                                    if (colDataType != null
                                        && filterData[2] != null
                                        && colDataType != filterData[2].GetType()
                                        && TypeDescriptor.GetConverter(colDataType).CanConvertFrom(filterData[2].GetType()))
                                    {
                                        try
                                        {
                                            filterCond.CompareValue = TypeDescriptor.GetConverter(colDataType).ConvertFrom(filterData[2]);
                                        }
                                        catch (Exception e)
                                        {
                                            throw e;
                                        }
                                    }
                                }
                                // A condition flagged "true" becomes the one reported to
                                // OnRowFilterApplying. When several are flagged, the last one
                                // wins.
                                if (filterData[3] == "true")
                                    lastCondition = filterCond;
                            }
                            // A true result from OnRowFilterApplying cancels the filter, and the
                            // response ends before any rebind.
                            if (this.OnRowFilterApplying(curFilter, lastCondition))
                            {
                                this.Page.Response.End();
                                return;
                            }

                            // Reread the data so the GroupByList can be set for band 0
                            if (!this.OnInitializeDataSource())
                                this.DataBind();

                            this.BindingOption = BindingOption.Default;
                            // Starting from the first top-level row, the loop follows the first
                            // child row once for each row-path level after the first, then
                            // attaches the standalone filters there. For example a path of length
                            // 3 reaches Rows[0].Rows[0].Rows[0].
                            if (hasAdditionalFilters)
                            {
                                UltraGridRow parentRow = this.Rows[0];
                                for (int j = 1; j < this.rowToExpand.Length; j++)
                                {
                                    parentRow = parentRow.Rows[0];
                                }
                                if (colFilters != null)
                                    parentRow.Rows.setColumnFilters(colFilters);
                            }

                            // OnRowFilterApplied runs after the rebind, so handlers see the
                            // filtered rows.
                            this.OnRowFilterApplied(curFilter);

                            this.filterConditionsParentRowId = sRowId;
                            break;
                        }
                }
                // Only edit branches that reached their write-back step set the flag, so other
                // kinds and early exits never raise OnUpdateGrid.
                if (needToRender)
                {
                    this.OnUpdateGrid(this);
                }
#endregion
                //clear out the internal data source to make sure the next bind is behaving like
                //a standard server side bind (Mono refuses the assignment while DataSource is set)
                if (this.IsBoundUsingDataSourceID)
                    this.DataSourceID = string.Empty;
        }
   }


}
