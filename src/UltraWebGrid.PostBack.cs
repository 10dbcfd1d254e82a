/*
 * Handles the grid's side of a postback. RaisePostBackEvent splits a colon-separated event
 * argument and dispatches on its first token to paging, expand/collapse, edit, selection, sorting,
 * group-by, column moving, click and fix actions. Each action resolves a row path or band/column
 * indices against the current rows and bands, usually raises an On* event, and applies the change
 * only when that event does not return true. LoadPostData turns the posted state string into XML,
 * loads it into the grid, may rebind data, then runs the state changes and collects the edited
 * cell texts; client callbacks are passed to RaiseCallbackEventHandler. The private helpers reset
 * selection, paging and edit state, sharing _value, the selection collections and the paging state
 * with both entry points.
 */
using System;
using System.Text;
using System.Web;
using System.Xml;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Collections.Specialized;

using System.Web.UI.Design;

using Infragistics.WebUI;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util;
using Infragistics.WebUI.Design;

using Infragistics.WebUI.DataSource;

using Infragistics.WebUI.Util.Serialization;

using Infragistics.WebUI.WebControls;
using Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid {
public partial class UltraWebGrid {

	#region [Public/Private/Internal Methods and Properties]

	/// <summary>
	/// Row paths in values[1] drop their first character and list underscore-separated indices, so
	/// a path like "?0_2_1" resolves to top-level row 0, its child 2, then that row's child 1. In
	/// most cases an On* handler that returns true cancels the action.
	/// </summary>
	public void RaisePostBackEvent(string eventArgument) {

		// A null argument does nothing.
		if (eventArgument == null) return;

		string[] values = eventArgument.Split(':');
	    
                if (values == null) return;    
              
		UltraGridLayout layout = this.DisplayLayout;
        
                 switch (values[0])
                                             {
  
		 case("Page"):

			Pager _pager = layout.Pager;
			int pI = Convert.ToInt16(values[1]);
			// Kept so that a cancelled page change can restore the previous page.
			int oldPageIndex = _pager.CurrentPageIndex;
			if (_pager.AllowPaging)
			{
				_pager.CurrentPageIndex = pI;

				// The flag stays set only while OnPageIndexChanged runs and is cleared on both the
				// cancel and the accept path.
				bInsidePageChange = true;

				// With automatic load on demand the current rows are dropped, so the new page's
				// rows must be loaded again.
				if (layout.LoadOnDemand == LoadOnDemand.Automatic)
					layout.Rows.Clear();

				// A true result cancels the change: the flag is cleared and the old page index is
				// put back.
				if (OnPageIndexChanged(pI, oldPageIndex))
				{
					bInsidePageChange = false;
					_pager.CurrentPageIndex = oldPageIndex;
					return;
				}

				bInsidePageChange = false;
				// The handler may change CurrentPageIndex, so it is read again here. ResetRowsOld
				// then sets the page to 1 because paging is allowed in this branch, so the chosen
				// index has to be reapplied after it.
				pI = _pager.CurrentPageIndex;
				
				ResetRowsOld();
				_pager.CurrentPageIndex = pI;

				// Rows are regrouped only when the grid manages its own rows.
				if (layout.EnableInternalRowsManagement)
					PerformGroupRows();
			}

			break;

		case("Toggle"):

			// Only the top-level lookup is checked for null before the path is walked through the
			// child rows.
			string rowPath1 = values[1].Substring(1);
			string[] toggleRowsIndex = rowPath1.Split('_');
			int toggleFirstLevelIndex = Convert.ToInt16(toggleRowsIndex[0]);
			UltraGridRow tRow = layout.Grid.Rows[toggleFirstLevelIndex];
			if (tRow == null) return;

			int j;

			for (j = 1; j < toggleRowsIndex.Length; j++) 
			{
				toggleFirstLevelIndex = Convert.ToInt16(toggleRowsIndex[j]);
				tRow = tRow.Rows[toggleFirstLevelIndex];				
			}

			// An expanded row collapses unless OnCollapseRow returns true. Otherwise the row
			// expands unless OnExpandRow returns true, and with manual load on demand a row that
			// has no child rows gets them through OnDemandLoad.
			if (tRow.Expanded)
			{
				if (!OnCollapseRow(tRow))
					tRow.Expanded = false;
			}
			else
			{					
				if(!OnExpandRow(tRow))
				{
				  tRow.Expanded = true;
				  if (DisplayLayout.LoadOnDemand == LoadOnDemand.Manual && !tRow.HasChildRows)
					OnDemandLoad(tRow);
				}
			}

			break;

		case("Edit"):

			// Before the target row is marked, selections are cleared and every row reachable from
			// the top-level rows loses its Modified mark. After this case the target is the only
			// row left Modified.
			layout.SelectedRows.Clear();
			layout.SelectedColumns.Clear();
			cancelEditRows(layout.Grid.Rows);

			rowPath1 = values[1].Substring(1);
			string[] editRowsIndex = rowPath1.Split('_');
			int editFirstLevelIndex = Convert.ToInt16(editRowsIndex[0]);
			UltraGridRow eRow = layout.Grid.Rows[editFirstLevelIndex];
			if (eRow == null) return;			
			
			for (int x = 1; x < editRowsIndex.Length; x++)
			{
				editFirstLevelIndex = Convert.ToInt16(editRowsIndex[x]);
				eRow = eRow.Rows[editFirstLevelIndex];				
			}

			// The row and each of its cells are flagged as changed.
			eRow.DataChanged = DataChanged.Modified;

			for (int cellsIndex = 0; cellsIndex < eRow.Cells.Count ; cellsIndex++)
			{
				eRow.Cells[cellsIndex].DataChanged = true;
			}
			
			break;

		case("SelectRow"):

			// Replaces any selection with this single row, makes it the active row with no active
			// cell, then reports the change; this event cannot cancel the selection.
			layout.SelectedRows.Clear();
			layout.SelectedColumns.Clear();			
			
			rowPath1 = values[1].Substring(1);
			string[] selectRowIndex = rowPath1.Split('_');

			int selectRowfirstLevelIndex = Convert.ToInt16(selectRowIndex[0]);
			UltraGridRow selectedRow = layout.Grid.Rows[selectRowfirstLevelIndex];
			if (selectedRow == null) return;

			for (int i = 1; i < selectRowIndex.Length; i++)
			{
				selectRowfirstLevelIndex = Convert.ToInt16(selectRowIndex[i]);
				selectedRow = selectedRow.Rows[selectRowfirstLevelIndex];				
			}
 
			selectedRow.Selected = true;	
			layout.SelectedRows.Add(selectedRow);
			layout.ActiveCell = null;
			layout.ActiveRow = selectedRow;
			OnSelectedRowsChange(layout.SelectedRows);

			break;

		// Cancel resets the row to Unchanged and clears the changed flag on each cell.
		case("Cancel"):

			rowPath1 = values[1].Substring(1);
			string[] cancelRowsIndex = rowPath1.Split('_');
			int firstLevelCancel = Convert.ToInt16(cancelRowsIndex[0]);
			UltraGridRow cancelRow = DisplayLayout.Grid.Rows[firstLevelCancel];
			if (cancelRow == null) return;

			for (int k = 1; k < cancelRowsIndex.Length; k++) 
			{
				firstLevelCancel = Convert.ToInt16(cancelRowsIndex[k]);
				cancelRow = cancelRow.Rows[firstLevelCancel];				
			}			

			cancelRow.DataChanged = DataChanged.Unchanged;
			
			for (int cellsIndex = 0; cellsIndex < cancelRow.Cells.Count; cellsIndex++)
			{
				cancelRow.Cells[cellsIndex].DataChanged = false;
			}			

			break;

		// Update applies the same reset as Cancel.
		case("Update"):

			rowPath1 = values[1].Substring(1);
			string[] updateRowsIndex = rowPath1.Split('_');
			int updateFirstLevelIndex = Convert.ToInt16(updateRowsIndex[0]);
			UltraGridRow uRow = DisplayLayout.Grid.Rows[updateFirstLevelIndex];			
			if (uRow == null) return;			
			
			for (int x = 1; x < updateRowsIndex.Length; x++) 
			{
				updateFirstLevelIndex = Convert.ToInt16(updateRowsIndex[x]);
				uRow = uRow.Rows[updateFirstLevelIndex];				
			}			

			uRow.DataChanged = DataChanged.Unchanged;
			
			for (int cellsIndex = 0; cellsIndex < uRow.Cells.Count; cellsIndex++)
			{
			    uRow.Cells[cellsIndex].DataChanged = false;
			}

			break;

		case("Sort"):

			// values[1] is "band_column". An optional values[2] with any text other than "false"
			// requests additive sorting, so "Sort:0_3:true" sorts band 0, column 3 while keeping
			// the earlier sorted columns.
			string[] sArgs = values[1].Split('_');
			bool incS = false;			
			if (values.Length > 2 && values[2] != "false")
				incS = true;

			int band = Convert.ToInt16(sArgs[0]);
			int cI = Convert.ToInt16(sArgs[1]);

			// A true result from OnSortColumn cancels before any sort state is touched.
			if (OnSortColumn(band, cI, incS)) return;			

			UltraGridBand Band = Bands[band];
       			if (Band == null) return;
			
			UltraGridColumn Column = Band.Columns[cI];
			if (Column == null) return;

			// The state is captured before other columns are reset, and it decides the next
			// direction.
			SortIndicator curState = Column.SortIndicator;

			// Unless the column is disabled, or it is a SortMulti column in an additive request,
			// every other sorted column that is not disabled loses its indicator and the sorted
			// list is emptied.
			if (Column.SortIndicator != SortIndicator.Disabled &&
				(Column.HeaderClickActionResolved != HeaderClickAction.SortMulti || !incS))
			{
				// Reset the SortIndicator option of the previosly sorted columns
				for (int i = 0; i < Band.SortedColumns.Count; i++)
				{
					if (Column != Band.SortedColumns[i] && Band.SortedColumns[i].SortIndicator != SortIndicator.Disabled)		
						Band.SortedColumns[i].SortIndicator = SortIndicator.None;
				}
									
				// Clears the SortedColumns collection which
				// contains the previosly sorted columns
				Band.SortedColumns.Clear();
			}

			// The direction cycles None to Ascending, Ascending to Descending and Descending to
			// Ascending; a Disabled indicator is left as it is.
			if (curState == SortIndicator.None)
				Column.SortIndicator = SortIndicator.Ascending;
			else if (curState == SortIndicator.Ascending)
				Column.SortIndicator = SortIndicator.Descending;
			else if (curState == SortIndicator.Descending)
				Column.SortIndicator = SortIndicator.Ascending;

			// Only a sortable column is added to the sorted list, and rows are regrouped with the
			// new order.
			if (Column.SortIndicator != SortIndicator.Disabled)		
			{
				Band.SortedColumns.Add(Column);	
				Column.setPrimaryCollection(Band.Columns);
				PerformGroupRows();
			}
			break;

		case("Select"):

			// values[1] is "band_column". The column selection is replaced, then
			// OnSelectedColumnsChange is raised without a cancel option.
			string[] sel = values[1].Split('_');

			int selectBandIndex = Convert.ToInt16(sel[0]);
			int selectColumnIndex = Convert.ToInt16(sel[1]);

			DisplayLayout.SelectedColumns.Clear();

       			Band = Bands[selectBandIndex];
       			if (Band == null) return;
			
			Column = Band.Columns[selectColumnIndex];
			if (Column == null) return;

			Column.Selected = true;
			OnSelectedColumnsChange(DisplayLayout.SelectedColumns);

			break;

		#region GroupByDrop
		case("GroupByDrop"):
				// Drops are ignored when the browser target is IE6.
				if (DisplayLayout.Browser == BrowserTarget.IE6)
					break;

				// values[1] is "group", "ungroup" or "move", and values[2] and values[3] give the
				// source band and column. A 10-part argument with "move" at index 4 also runs the
				// move block further down.
				if (values[1].Equals("group") || values[1].Equals("ungroup"))
				{
					UltraGridBand sourceBand;
					UltraGridColumn sourceColumn;
					int currentPage;
					int index;
					int insertIndex;						
					
					if (values[1].Equals("group"))
					{
						sourceBand = DisplayLayout.Bands[int.Parse(values[2])];
						if (sourceBand == null)
							return;

						sourceColumn = sourceBand.Columns[int.Parse(values[3])];
						if (sourceColumn == null)
							return;

						// Grouping shows page 1. The old page is kept so a cancel can restore it.
						currentPage = DisplayLayout.Pager.CurrentPageIndex;
						if (DisplayLayout.Pager.AllowPaging)
							DisplayLayout.Pager.CurrentPageIndex = 1;

						// The column is taken out of the sorted list, and its old position is kept
						// for a cancel.
						index = sourceBand.SortedColumns.IndexOf(sourceColumn);
						if (index != -1)
							sourceBand.SortedColumns.Remove(sourceColumn);

						// In an 8-part drop on a column of the same band, insertIndex is the
						// sorted position of the column whose index is values[7], or the count if
						// there is none. In shorter forms it counts the leading group-by columns,
						// so for a sorted list [G1, G2, S1] with two grouped columns it is 2.
						// Other forms insert at 0.
						insertIndex = 0;

						if (values.Length == 8 && values[5].Equals("col") && values[2].Equals(values[6]))
						{
							for (int i = 0; i < sourceBand.SortedColumns.Count; i++)
							{
								if (sourceBand.Columns.IndexOf(sourceBand.SortedColumns[i]) == int.Parse(values[7]))
                                                                   break;
								insertIndex++;
							}						
						}						
						else if (values.Length < 7 || (values.Length == 7 && values[2] == values[6]))
						{
							for (int i = 0; i < sourceBand.SortedColumns.Count; i++)
							{
								if (sourceBand.SortedColumns[i].IsGroupByColumn == false)
									break;
								insertIndex++;
							}
						}

						// A column that is not grouped yet is marked grouped, and the rows are
						// flagged for regrouping.
						if (sourceColumn.IsGroupByColumn == false)
						{
							sourceColumn.IsGroupByColumnInternal = true;
							NeedPerformGroupRows = true;
						}

						// The old header action and indicator are saved so a cancel can restore
						// them. A group-by column is forced to SortMulti and to at least
						// Ascending, because it sits in the sorted list.
						HeaderClickAction oldHeaderClickAction = sourceColumn.HeaderClickAction;
						SortIndicator oldSortIndicator = sourceColumn.SortIndicator;						
						
						sourceColumn.HeaderClickAction = HeaderClickAction.SortMulti;

						if (sourceColumn.SortIndicator == SortIndicator.None || sourceColumn.SortIndicator == SortIndicator.Disabled)
						{
							sourceColumn.SortIndicator = SortIndicator.Ascending;
						}

						// An 8-part drop with values[4] equal to "false" on a column target in the
						// same band inserts one place later, provided the index is still inside
						// the list.
						if (values.Length == 8 && values[4].Equals("false"))
						{
							if (insertIndex < sourceBand.SortedColumns.Count)
							{
								if (!values[5].Equals("band"))
								{
									if (values[2].Equals(values[6]))
										insertIndex++;
								}
							}
						}
						
						sourceBand.SortedColumns.Insert(insertIndex, sourceColumn);
						sourceColumn.setPrimaryCollection(sourceBand.Columns);

						// A true result from OnGroupColumn undoes the grouping. The column is
						// ungrouped, the page is restored, the column goes back to its old sorted
						// position if it had one, and its header action and indicator are
						// restored.
						if (OnGroupColumn(sourceColumn))
						{
							sourceColumn.IsGroupByColumn = false;

							if (DisplayLayout.Pager.AllowPaging)
								DisplayLayout.Pager.CurrentPageIndex = currentPage;

							if (index != -1)
								sourceBand.SortedColumns.Insert(index, sourceColumn);

							sourceColumn.HeaderClickAction = oldHeaderClickAction;
							sourceColumn.SortIndicator = oldSortIndicator;
							
							// With internal row management the switch exits without resetting or
							// regrouping. Otherwise the regroup flag is cleared and the method
							// returns.
							if (DisplayLayout.EnableInternalRowsManagement)
								break;
							else
							{
								NeedPerformGroupRows = false;
								return;
							}
						}

						// After a successful group, ResetRowsOld clears selection, scroll and
						// active items and returns the pager to page 1.
						ResetRowsOld();
					}
					else
					{
						sourceBand = DisplayLayout.Bands[int.Parse(values[2])];
						if (sourceBand == null)
							return;

						sourceColumn = sourceBand.Columns[int.Parse(values[3])];
						if (sourceColumn == null)
							return;

						currentPage = DisplayLayout.Pager.CurrentPageIndex;
						if (DisplayLayout.Pager.AllowPaging)
							DisplayLayout.Pager.CurrentPageIndex = 1;
					
						// Ungrouping happens before OnUnGroupColumn is raised, and a true result
						// regroups the column and restores the page.
						sourceColumn.IsGroupByColumn = false;
						
						if (OnUnGroupColumn(sourceColumn))
						{
							if (DisplayLayout.Pager.AllowPaging)
								DisplayLayout.Pager.CurrentPageIndex = currentPage;
		
							sourceColumn.IsGroupByColumn = true;
							
							if (DisplayLayout.EnableInternalRowsManagement)
								break;
							else
							{
								NeedPerformGroupRows = false;
								return;
							}
						}
						
						ResetRowsOld();
					}

					if (DisplayLayout.EnableInternalRowsManagement)
						PerformGroupRows();
				}
				
				if (values[1].Equals("move") || (values.Length == 10 && values[4].Equals("move")))
				{
					UltraGridBand sourceBand = null;
					UltraGridColumn sourceColumn = null;
					UltraGridColumn targetColumn = null;
					bool afterDrop = false;

					// The short form reads band, column, after-drop flag and target from indices
					// 2, 3, 4 and 6. The 10-part form reads them from indices 5, 6, 7 and 9.
					if (values[1].Equals("move"))
					{					
						sourceBand = DisplayLayout.Bands[int.Parse(values[2])];		
						if (sourceBand == null)
							return;

						sourceColumn = sourceBand.Columns[int.Parse(values[3])];
						if (sourceColumn == null)
							return;

						afterDrop = values[4].Equals("true") ? true : false;
						targetColumn = sourceBand.Columns[int.Parse(values[6])];
						if (targetColumn == null)
							return;
					}
					else
					{
						sourceBand = DisplayLayout.Bands[int.Parse(values[5])];		
						if (sourceBand == null)
							return;

						sourceColumn = sourceBand.Columns[int.Parse(values[6])];
						if (sourceColumn == null)
							return;

						afterDrop = values[7].Equals("true") ? true : false;
						targetColumn = sourceBand.Columns[int.Parse(values[9])];
						if (targetColumn == null)
							return;
					}

					// For source 2 and target 5 this gives 5 when afterDrop is false and 4 when it
					// is true. For source 6 and target 3 it gives 4 when false and 3 when true.
					int toIndex = targetColumn.Index + (sourceColumn.Index < targetColumn.Index ? (afterDrop ? -1 : 0) : (afterDrop ? 0 : 1));

					// A true result from OnColumnMove leaves the column where it is.
					if (OnColumnMove(sourceColumn, toIndex))
						break;

					sourceColumn.Move(toIndex);
					
				}
				break;
		#endregion

		case ("CellButtonClick"):

			string[] spl = null;
			object[] keysCB = null;

			string[] temp;
			// With Xml load on demand, values[1] is split on '\x02' into an id, an encoded row
			// string, a band index and key values. The id, or in other modes the whole value, is
			// then split on '\x05'.
			if (DisplayLayout.LoadOnDemand == LoadOnDemand.Xml)
			{
				spl = values[1].Split('\x02');
				temp = spl[0].Split('\x05');
			}
			else 
			{
				temp = values[1].Split('\x05');
			}

			int cind = 0;
			string[] arr;
			
			// When a second '\x05' part exists it is an underscore path ending in the cell index.
			// With built-in paging past page 1 its first index is made absolute: with PageSize 20
			// on page 3, local row 4 becomes 4 + 2 * 20 = 44.
			if (temp.Length > 1)
			{
				arr = temp[1].Split('_');

				if (DisplayLayout.Pager.AllowPaging && DisplayLayout.EnableInternalRowsManagement &&
					!DisplayLayout.Pager.AllowCustomPaging && DisplayLayout.Pager.CurrentPageIndex > 1)
				{
					arr[0] = (int.Parse(arr[0]) + (DisplayLayout.Pager.CurrentPageIndex - 1) * DisplayLayout.Pager.PageSize).ToString();
				}
			}
			else
			{
				// Otherwise the element id is split around the grid name. It needs at least three
				// parts, and the second must be "rc", or the click is ignored; the row index then
				// starts at part 2.
				arr = SplitName(temp[0], DisplayLayout.Name, '_');
				if (arr.Length < 3)
					return;

				if (arr[1] != "rc")
					break;

				cind = 2;
			}

			int ind = int.Parse(arr[cind]);	

			// When the row is not loaded, only Xml load on demand rebuilds it. It becomes a
			// detached row in a new collection for the posted band, with a single key or a key
			// array as its DataKey.
			UltraGridRow rowCB = DisplayLayout.Rows[ind];
			if (rowCB == null)
			{
				if (DisplayLayout.LoadOnDemand != LoadOnDemand.Xml)
					break;

				UltraGridBand bndCB = DisplayLayout.Bands[int.Parse(spl[2])];

				string rowStr = RenderDHTMLGrid.UrlDecode(spl[1]);

				RowsCollection rowsCB = new RowsCollection();
				rowsCB.Band = bndCB;

				rowCB = new UltraGridRow();

				rowsCB.Add(rowCB, false, false);
				rowCB.setParentCollection(rowsCB);

				keysCB = CreateDataKeyArray(bndCB, spl[3].Split('\x07'));
				
				if (keysCB.Length == 1)
					rowCB.DataKey = keysCB[0];
				else
					rowCB.DataKey = keysCB;						
				
				// Each '\x03' token is split on '\x05' into column index at 1 and value at 2. The
				// value is parsed with the en-US culture, and the cell's changed flag is cleared
				// so the rebuilt row does not look edited.
				foreach (string tok in rowStr.Split('\x03'))
				{
					string[] tok1 = tok.Split('\x05');
					int colIndex1 = int.Parse(tok1[1]);
					SetCellValue(rowCB.Cells[colIndex1], tok1[2], System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
					rowCB.Cells[colIndex1].DataChanged = false;
				}
			}

			// Outside Xml mode, the indices between the first and last entry walk down the child
			// rows. For example, arr ["4","1","2"] with cind 0 gives row 4, its child 1, cell 2.
			if (DisplayLayout.LoadOnDemand != LoadOnDemand.Xml)
			{
				int pathIndex = cind + 1;
				while (pathIndex < arr.Length - 1)
				{
					rowCB = rowCB.Rows[int.Parse(arr[pathIndex])];
					if (rowCB == null)
						break;

					pathIndex++;
				}

				if (rowCB == null)
					return;
			}

			UltraGridCell cb = rowCB.Cells[(int.Parse(arr[arr.Length - 1]))];
			if (cb == null)
				return;

			// The resolved cell is passed to OnClickCellButton.
			OnClickCellButton(cb);						

			break;

		case ("HeaderDblClick"):
			string hdrName = values[1];
			string gridName = this.DisplayLayout.Name;
			// The header id is split around the grid name, and parts 2 and 3 are the band and
			// column indices.
			string[] hdrSplit = SplitName(hdrName, gridName, '_');
			
			int bIndex = int.Parse(hdrSplit[2]);
			int cIndex = int.Parse(hdrSplit[3]);

			UltraGridBand hdrBand = DisplayLayout.Bands[bIndex];
			if (hdrBand == null)
				return;

			UltraGridColumn hdrColumn = hdrBand.Columns[cIndex];
			if (hdrColumn == null)
				return;

			// Passing only the column tells the handler that a header was double-clicked.
			OnDblClick(null, hdrColumn, null);
			
			break;

		case ("HeaderClick"):
			string hdrName1 = values[1];
			string gridName1 = this.DisplayLayout.Name;
			string[] hdrSplit1 = SplitName(hdrName1, gridName1, '_');
			
			int bIndex1 = int.Parse(hdrSplit1[2]);
			int cIndex1 = int.Parse(hdrSplit1[3]);

			UltraGridBand hdrBand1 = DisplayLayout.Bands[bIndex1];
			if (hdrBand1 == null)
				return;

			UltraGridColumn hdrColumn1 = hdrBand1.Columns[cIndex1];
			if (hdrColumn1 == null)
				return;

			// Passing only the column reports a header click.
			OnClick(null, hdrColumn1, null);
			
			break;

		case("RowDblClick"):
			// ExtractRowPath returns the row indices. The first is looked up in DisplayLayout.Rows
			// and the rest walk child rows, and any missing level ends the case.
			string[] rowPath2 = ExtractRowPath(values[1]);

			int fCind = int.Parse(rowPath2[0]);
			UltraGridRow dblClickRow = DisplayLayout.Rows[fCind];
			if (dblClickRow == null)
				return;

			for (int p = 1; p < rowPath2.Length; p++)
			{
				dblClickRow = dblClickRow.Rows[int.Parse(rowPath2[p])];
				if (dblClickRow == null)
					break;
			}

			if (dblClickRow == null)
				return;

			// Passing only the row reports a row double-click.
			OnDblClick(dblClickRow, null, null);

			break;

		case("RowClick"):
			string[] rowPath = ExtractRowPath(values[1]);
			
			int firstCellsRecordKey = int.Parse(rowPath[0]);
			UltraGridRow row = DisplayLayout.Rows[firstCellsRecordKey];
			if (row == null)
				return;

			for (int p = 1; p < rowPath.Length; p++)
			{
				row = row.Rows[int.Parse(rowPath[p])];
				if (row == null)
					break;
			}

			if (row == null)
				return;

			OnClick(row, null, null);

			break;

		case("CellDblClick"):
			// The last path entry is the cell index and the entries before it are the row path.
			string[] cellnames = ExtractRowPath(values[1]);
			
			int firstLevel = int.Parse(cellnames[0]);
			UltraGridRow cellrow1 = DisplayLayout.Rows[firstLevel];
			if (cellrow1 == null)
				return;

			int p2 = 1;
			while(p2 <cellnames.Length - 1)
			{
				cellrow1 = cellrow1.Rows[int.Parse(cellnames[p2])];
				if (cellrow1 == null)
					break;

				p2++;
			}

			if (cellrow1 == null)
				return;

			UltraGridCell ce = cellrow1.Cells[int.Parse(cellnames[cellnames.Length - 1])];	
			if (ce == null)
				return;

			OnDblClick(null, null, ce);

			break;

		case ("CellClick"):
			string[] cellsRec = ExtractRowPath(values[1]);		

			int firstCellsRec = int.Parse(cellsRec[0]);
			UltraGridRow cellRow = DisplayLayout.Rows[firstCellsRec];
			if (cellRow == null)
				return;

			int k2 = 1;
			while(k2 <cellsRec.Length - 1)
			{
				cellRow = cellRow.Rows[int.Parse(cellsRec[k2])];
				if (cellRow == null)
					break;

				k2++;
			}

			if (cellRow == null)
				return;

			UltraGridCell ce1 = cellRow.Cells[int.Parse(cellsRec[cellsRec.Length - 1])];	
			if (ce1 == null)
				return;

			// Passing only the cell reports a cell click.
			OnClick(null, null, ce1);

			break;

		case("Fix"):
			// values[1] is the band index and values[2] the column index; the column's header is
			// pinned.
			UltraGridBand bFix = DisplayLayout.Bands[int.Parse(values[1])];		
			if (bFix == null)
				return;

			UltraGridColumn cFix = bFix.Columns[int.Parse(values[2])];
			if (cFix == null)
				return;

			cFix.Header.Fixed = true;

			break;

		case("Unfix"):
			UltraGridBand bUnfix = DisplayLayout.Bands[int.Parse(values[1])];		
			if (bUnfix == null)
				return;

			UltraGridColumn cUnfix = bUnfix.Columns[int.Parse(values[2])];
			if (cUnfix == null)
				return;
			
			// Same lookup as Fix; the header is released.
			cUnfix.Header.Fixed = false;

			break;	
		}
	}

	/// <summary>
	/// Clears selected cells, rows and columns, scroll offsets and the active cell and row, and
	/// empties the posted state string read by LoadPostData. With paging it also returns to page 1,
	/// so callers that want another page must set it afterwards.
	/// </summary>
	private void ResetRowsOld()
	{										
		DisplayLayout.SelectedCells.Clear();
		DisplayLayout.SelectedRows.Clear();
		DisplayLayout.SelectedColumns.Clear();
		DisplayLayout.ScrollLeft = 0;
		DisplayLayout.ScrollTop = 0;						
		DisplayLayout.ActiveCell = null;
		DisplayLayout.ActiveRow = null;	

		_value = "";

		if (DisplayLayout.Pager.AllowPaging)
			DisplayLayout.Pager.CurrentPageIndex = 1;
	}

	/// <summary>
	/// Resets the state of all rows that were clicked after last postback.
	/// </summary>
	/// <param name="rows">UltraGridRows collection</param>
	private void ClearChangedRows(RowsCollection rows)
	{
		// A null collection is ignored. Every row at every depth is unselected and collapsed.
		if (rows == null)
			return;

		foreach (UltraGridRow row in rows)
		{
			if (row.Selected)
				row.Selected = false;
			
			if(row.Expanded)
				row.Expanded = false;

			if (row.Rows.Count>0)
				ClearChangedRows(row.Rows);

		}
	}

	/// <summary>
	/// Cancels the edited state of all editable
	/// rows that were clicked after last postback.
	/// </summary>
	/// <param name="rows">UltraGridRows collection</param>
	private void cancelEditRows(RowsCollection rows)
	{
		// Walks every depth and resets only rows marked Modified, clearing each of their cells'
		// changed flags.
		foreach (UltraGridRow row in rows)
		{
			if (row.DataChanged == DataChanged.Modified)
			{
				row.DataChanged = DataChanged.Unchanged;
				for (int j = 0; j < row.Cells.Count; j++) 
				{
					row.Cells[j].DataChanged = false;
				}
			}

			if (row.Rows.Count != 0)
				cancelEditRows(row.Rows);
		}
	}

	/// <summary>
	/// Loads the posted state of the grid.
	/// </summary>
	public bool LoadPostData(string postDataKey, NameValueCollection values) {
	  // The flag is set for the whole load and cleared again at the end when no state string was
	  // posted.
	  bLoadedPostData = true;
	  DisplayLayout.Name = GetGridName();
	  _value = values[DisplayLayout.Name];
	  _eventArguments = values["__EVENTARGUMENT"];

	  // A callback aimed at this grid takes its state from the SmartCallback entry registered for
	  // this grid, or otherwise from the field named by UniqueID. It is handed to
	  // RaiseCallbackEventHandler, and the method returns false.
	  if (values["__CALLBACKID"] == this.UniqueID)
	  {
	      if (values["__CALLBACKPARAM"] != null)
	      {
			  smartCallback = SmartCallback.CreateSmartCallback(values["__CALLBACKPARAM"], this.Page, this);
			  if(smartCallback != null)
				  foreach (Triplet t in smartCallback.RegisteredControls)
					  if (t.First is UltraWebGrid && t.First == this)
						{
							  _value = RenderDHTMLGrid.UrlDecode(((string)((Hashtable)t.Second)["QueryString"]).Replace("%2b", "%2b-"));
						  break;
						}
	      }
	      else
			  _value = RenderDHTMLGrid.UrlDecode(values[this.UniqueID].Replace("%2b", "%2b-"));
	      RaiseCallbackEventHandler(_value);
	      return false;
	  }

	  if ((_value != null) && (_value.Length > 0))
	  {
	    try
	    {
		// Each '+' is rewritten before decoding. The text is wrapped in an igtbl:UltraWebGrid root
		// and its StateChange tags get the same prefix so Serializer.LoadFromXml can load them
		// into this grid.
		string statesStr = _value.Replace("+", "%2b-");
		StringBuilder sb = new StringBuilder(RenderDHTMLGrid.UrlDecode(statesStr).Trim());
		sb.Insert(0, "<igtbl:UltraWebGrid>");
		sb.Append("</igtbl:UltraWebGrid>");
		sb = sb.Replace("<StateChange ", "<igtbl:StateChange ");
		sb = sb.Replace("</StateChange>", "</igtbl:StateChange>");
		Serializer.LoadFromXml(this, sb.ToString(), false);

		// keep the loaded selections as StateChanges could be based on them
		if (Rows.Count > 0)
		{
		  // The loaded selections move to the oldSel fields and empty collections replace them.
		  oldSelRows = DisplayLayout.SelectedRows;
		  oldSelCells = DisplayLayout.SelectedCells;
		  oldSelCols = DisplayLayout.SelectedColumns;

		  DisplayLayout.selectedRows = new SelectedRowsCollection(lo);
		  DisplayLayout.selectedCells = new SelectedCellsCollection(lo);
		  DisplayLayout.selectedColumns = new SelectedColsCollection(lo);
		}

		// With Xml load on demand each band's sortOrder gets its sorted columns appended,
		// comma-separated and with " DESC" for descending. Columns Name ascending and Age
		// descending add "Name,Age DESC", with a leading comma when sortOrder already has text.
		if (Bands.Count > 0 && lo.LoadOnDemand == LoadOnDemand.Xml)
		{
			for (int xind = 0; xind < Bands.Count; xind++)
				for (int xcind = 0; xcind < Bands[xind].SortedColumns.Count; xcind++)
				{
					UltraGridBand band = Bands[xind];
					band.sortOrder += (Bands[xind].sortOrder.Length != 0 ? "," : string.Empty) +
						Bands[xind].SortedColumns[xcind].BaseColumnName + (Bands[xind].SortedColumns[xcind].SortIndicator == SortIndicator.Descending ?
						" DESC" : string.Empty);
				}
		}

		if (Rows.Count == 0 && (!RowsDeleted || IsBoundUsingDataSourceID))
		{
			// Rebinding is skipped when OnInitializeDataSource returns true. It is also skipped
			// when view state is on, the first state change is "SortedColumns" or "ColumnGroup",
			// and band 0 has columns. After a rebind the saved selections and the active row and
			// cell are restored from strings, then moved aside like the loaded ones.
			if (!this.OnInitializeDataSource() && (!DisplayLayout.Grid.EnableViewState || DisplayLayout.StateChanges.Count <= 0
					|| ((DisplayLayout.StateChanges[0].Type != "SortedColumns" && DisplayLayout.StateChanges[0].Type != "ColumnGroup") || (DisplayLayout.Bands.Count <=0 || DisplayLayout.Bands[0].Columns.Count <= 0))))
			{
				this.DataBind();

				DisplayLayout.SelectedRows.RestoreFromStrings();
				DisplayLayout.SelectedCells.RestoreFromStrings();
				DisplayLayout.SelectedColumns.RestoreFromStrings();
				DisplayLayout.RestoreActiveRow();
				DisplayLayout.RestoreActiveCell();

				oldSelRows = DisplayLayout.SelectedRows;
				oldSelCells = DisplayLayout.SelectedCells;
				oldSelCols = DisplayLayout.SelectedColumns;

				DisplayLayout.selectedRows = new SelectedRowsCollection(lo);
				DisplayLayout.selectedCells = new SelectedCellsCollection(lo);
				DisplayLayout.selectedColumns = new SelectedColsCollection(lo);
			}
		}

		// Cleared so that only ProcessChanges can request a bind, which then happens at most once
		// here.
		needDataBind = false;

		ProcessChanges(DisplayLayout.StateChanges, false);

		if (this.needDataBind && !this.OnInitializeDataSource())
		  this.DataBind();
		this.needDataBind = false;

		// The page validators read the posted cell texts through _valueXml
		// (GetChangedPostBackValue): <WEBGRID><ChangedCells><c level="row_cell" value="text"/>...
		_valueXml = new XmlDocument();
		XmlNode changedCells = _valueXml.AppendChild(_valueXml.CreateElement("WEBGRID")).AppendChild(_valueXml.CreateElement("ChangedCells"));
		// Only ChangedCells entries that have a Level are written, and their values are decoded
		// with the same '+' rewrite as the state string.
		for (int i = 0; i < DisplayLayout.StateChanges.Count; i++)
			if (DisplayLayout.StateChanges[i].Type == "ChangedCells" && DisplayLayout.StateChanges[i].Level != null)
			{
				XmlElement changedCell = (XmlElement)changedCells.AppendChild(_valueXml.CreateElement("c"));
				changedCell.SetAttribute("level", DisplayLayout.StateChanges[i].Level);
				changedCell.SetAttribute("value", RenderDHTMLGrid.UrlDecode(("" + DisplayLayout.StateChanges[i].Value).Replace("+", "%2b-")));
			}
	    } catch (Exception e) {
		throw e;
	    }
	    // True reports that posted state was loaded.
	    return true;
	  }
	  bLoadedPostData = false;
	  return false;
	}

	/// <summary>
	/// Read-only view of xmlRequestType.
	/// </summary>
	internal XmlHTTPRequestType XmlRequestType
	{
		get 
		{ 
			return xmlRequestType; 
		}
	}

	#endregion

}
}
