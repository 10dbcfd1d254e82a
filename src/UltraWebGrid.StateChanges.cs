/*
 * Applies a list of client-posted grid state changes (paging, expanding, selection, resizing, cell
 * edits, added and deleted rows, sorting, grouping, column moves, filters and row moves) and
 * raises the matching server events. It runs in two modes chosen by fireEvents. Without events, it
 * resolves each entry's Level to a cell, column or row, applies the change, and stores Applied,
 * OldValue and sometimes Tag on the entry. With events, it reads those stored values back, raises
 * the events, and for most kinds undoes the change when a handler returns true. The event pass
 * therefore depends on the apply pass having run first on the same StateChanges. In the event
 * pass, edited and added rows are collected with snapshots of their earlier values, and after the
 * loop they are either rolled back or written through InsertDBRow or UpdateDBRow.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Resources;
using System.Drawing.Design;

namespace Infragistics.WebUI.UltraWebGrid
{
    public partial class UltraWebGrid
	{
        /// <summary>
        /// Entries are handled in list order. Before the switch runs, the Type string decides what
        /// the Level string is resolved to. An empty list returns before EnsureChildControls is
        /// called.
        /// </summary>
        internal void ProcessChanges(StateChanges stateChanges, bool fireEvents)
		{
			if (stateChanges.Count == 0)
				return;

            // changedRows and oldRows are parallel lists. changedRows[k] is an edited or added
            // row, and oldRows[k] is a detached row holding its earlier values for the batch
            // update at the end. Both stay null when events aren't fired, which turns off all
            // batch bookkeeping.
            ArrayList changedRows = null;
            ArrayList oldRows  = null;
            if ( fireEvents  )
            {
                changedRows = new ArrayList( );
                oldRows     = new ArrayList( );
            }

			EnsureChildControls();
			// In the apply pass, with internal rows management and paging, the first row of the
			// current page is captured before any change moves rows, so AddedRows can insert
			// there. For example, page index 2 with page size 10 reads Rows[20].
			UltraGridRow rowForInsert = null;
			if (!fireEvents && this.DisplayLayout.EnableInternalRowsManagement &&
				this.DisplayLayout.Pager.AllowPaging)
				rowForInsert = this.DisplayLayout.Rows[this.DisplayLayout.Pager.CurrentPageIndex*this.DisplayLayout.Pager.PageSize];

			// The SortedColumns case also advances i, so a run of consecutive SortedColumns
			// entries is consumed as one group.
			for (int i = 0; i < stateChanges.Count; i++)
			{
				StateChange stateChange = stateChanges[i];
				
				UltraGridRow row = null;
				UltraGridCell cell = null;
				UltraGridColumn column = null;

				// Types containing Cell resolve a cell and take its row and column from it. Types
				// containing Column resolve a column. Other types resolve a row from a non-empty
				// Level. Any entry whose target can't be resolved is skipped.
				if (stateChange.Type.IndexOf("Cell") >= 0 )
				{
					// In the event pass, the cell stored in Tag by the apply pass is reused. A
					// cell is resolved from Level when there is no Tag, and always in the apply
					// pass.
					if (fireEvents && stateChange.Tag != null)
						cell = stateChange.Tag as UltraGridCell;

					// Exception case. Even though events aren't being fired, cells need to fire.
					if (cell == null || (!fireEvents && cell.Column == null))
						cell = this.ResolveCellLevel(stateChange.Level);

					//DesignTime Support
					if (cell == null) continue;

					row = cell.Row;
					column = cell.Column;
				}
				else if (stateChange.Type.IndexOf("Column") >= 0)
				{
					column = this.ResolveColumnLevel(stateChange.Level);
					//DesignTime Support
					if (column == null) continue;
				}
				else if (stateChange.Type != "AddedRows" && !(stateChange.Type == "DeletedRows" && stateChange.Applied) && stateChange.Level != null && stateChange.Level.Length > 0)
				{
					row = this.ResolveRowLevel(stateChange.Level);
					//DesignTime Support
					if (row == null)
					{
                        // During an XMLHTTP request, an ExpandedRows entry whose row can't be
                        // resolved stores its underscore-separated index path for later. For
                        // example, Level 3_0_2 gives rowToExpand {3, 0, 2}.
                        if (stateChange.Type == "ExpandedRows" && stateChange.Level != null && stateChange.Level.Length > 0 && this.IsXmlHttpRequest)
                        {
                            string[] rowsExpanded = stateChange.Level.Split('_');
                            this.rowToExpand = new int[rowsExpanded.Length];

                            for (int ir = 0; ir < this.rowToExpand.Length; ir++)
                                this.rowToExpand[ir] = int.Parse(rowsExpanded[ir]);
                        }
						continue;
					}
				}

				switch (stateChange.Type)
				{
					case "PageChanged" :
						if (!this.DisplayLayout.Pager.AllowPaging)
							continue;
						if (fireEvents)
						{
							// Only page changes made by the apply pass raise OnPageIndexChanged.
							// OldValue holds the page index saved at that time.
							if ( stateChange.Applied == false )
								continue;

							int newPage = this.DisplayLayout.Pager.CurrentPageIndex;
							int oldPage = (int)stateChange.OldValue;

							// If the rows are held internally and not loaded automatically on
							// demand, a true OnPageIndexChanged only resets rows and restores the
							// old index. Otherwise, rolling back needs
							// InitializeDataSourceHandled, and it rebinds at the old page with
							// bInsidePageChange set during DataBind.
							if (this.DisplayLayout.EnableInternalRowsManagement &&
								this.DisplayLayout.LoadOnDemand != LoadOnDemand.Automatic)
							{
								if ( this.OnPageIndexChanged(  newPage, oldPage ) )
								{
									this.ResetRowsOld();
									this.DisplayLayout.Pager.CurrentPageIndex = oldPage;
								}
							}
							else
							{
								if ( this.InitializeDataSourceHandled()  == false  )
									continue;
								
								if ( this.OnPageIndexChanged(  newPage, oldPage ) )
								{
									this.bInsidePageChange = true;
									if (this.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic)
										this.DisplayLayout.Rows.Clear();
									this.DisplayLayout.Pager.CurrentPageIndex = oldPage;
									this.DataBind();
									this.bInsidePageChange = false;
								}
							}
						}
						else
						{
							// The posted page goes through Convert.ToInt16, so values beyond the
							// Int16 range throw. The previous index is kept in OldValue for the
							// event pass.
							int newPage = Convert.ToInt16( stateChange.Value );
							int oldPage = this.DisplayLayout.Pager.CurrentPageIndex;
							stateChange.OldValue = oldPage;
							
							this.DisplayLayout.Pager.CurrentPageIndex = newPage;
							
							// When rows aren't held internally, or load automatically on demand,
							// the new page must be fetched. Automatic loading clears the rows
							// first. DataBind runs when InitializeDataSourceHandled is true and
							// OnInitializeDataSource returns false. Otherwise OnPageIndexChanged
							// is raised at once, and a true result restores the old page and
							// leaves the entry unapplied.
							if (!this.DisplayLayout.EnableInternalRowsManagement || this.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic )
							{
								this.bInsidePageChange = true;
								if (this.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic)
									this.DisplayLayout.Rows.Clear();

								if (this.InitializeDataSourceHandled()  && !this.OnInitializeDataSource())
									this.DataBind();

                                else if (this.OnPageIndexChanged(newPage, oldPage))
								{
									this.bInsidePageChange = false;
									this.DisplayLayout.Pager.CurrentPageIndex = oldPage;
									continue;
								}

								this.bInsidePageChange = false;
							}

							stateChange.Applied = true;
							// The page index is read before ResetRowsOld and written back after
							// it, so the new index is what remains afterwards.
							newPage = this.DisplayLayout.Pager.CurrentPageIndex;
							this.ResetRowsOld();
							this.DisplayLayout.Pager.CurrentPageIndex = newPage;
						}
						break;
					case "ExpandedRows" :
						if (fireEvents)
						{
							if ( stateChange.Applied == false )
								continue;

							// A true OnExpandRow collapses the row again. Otherwise, under manual
							// load on demand, a row without child rows gets them through
							// OnDemandLoad.
							if (this.OnExpandRow(row))
								row.Expanded = false;

                            else if ( this.DisplayLayout.LoadOnDemand == LoadOnDemand.Manual  && row.HasChildRows == false )
								this.OnDemandLoad(row);
						}
						else 
						{
							// An already expanded row counts as unchanged and stays unapplied.
							// Expanding sets needDataBind under Automatic or Xml load on demand,
							// while collapsing below does so only under Automatic.
							if ( row.Expanded  == true )
								continue;

							row.Expanded = true;

							if ( this.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic
								|| this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml  )
								this.needDataBind = true;
							
							stateChange.Applied = true;
							
						}
						break;
					case "CollapsedRows" :
						if ( fireEvents  )
						{
							if ( stateChange.Applied == false )
								continue;

							// A true OnCollapseRow expands the row again.
							if ( stateChange.Applied == false   
								|| this.OnCollapseRow(row)  )
								row.Expanded = true;
						}
						else
						{
							if ( row.Expanded == false )
								continue;

							row.Expanded = false;

							if ( this.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic )
								this.needDataBind = true;
							
							stateChange.Applied  = true;
						}
						break;
					case "SelectedRows" :
						if (fireEvents)
						{
							// Selection events are not raised per item here. An applied entry
							// whose Value is "true" only sets selRowsChanged, and the column and
							// cell cases below set selColsChanged and selCellsChanged the same
							// way.
							if (stateChange.Applied == false || stateChange.Value != "true")
								continue;

							this.selRowsChanged = true;
						}
						else
						{
							// The apply pass only ever selects; an already selected row, column or
							// cell leaves the entry unapplied.
							if (row.Selected == true)
								continue;
							
							row.Selected = true;

							stateChange.Applied = true;
						}
						break;
					case "SelectedColumns" :
						if (fireEvents)
						{
							if (stateChange.Applied == false || stateChange.Value != "true")
								continue;

							this.selColsChanged = true;
						}
						else
						{
							if (column.Selected == true)
								continue;

							column.Selected = true;

							stateChange.Applied = true;
						}
						break;
					case "SelectedCells" :
						if (fireEvents)
						{
							if (stateChange.Applied == false || stateChange.Value != "true")
								continue;

							this.selCellsChanged = true;
						}
						else
						{
							if (cell.Selected == true)
								continue;
							
							cell.Selected = true;
							
							stateChange.Applied = true;
						}
						break;
					case "ResizedColumns" :
						if (fireEvents)
						{
							if ( stateChange.Applied == false )
								continue;

							// A true OnColumnSizeChange restores the width saved in OldValue.
							if ( stateChange.Applied == false  
								|| this .OnColumnSizeChange( column, column.Width)  )
								column.Width = (Unit)stateChange.OldValue;
						}
						else
						{
							// The posted width is parsed as an integer and converted to a pixel
							// Unit. If it equals the old width the entry stays unapplied; for
							// example, posting 120 for a 120px column changes nothing.
							stateChange.OldValue = column.Width;
							column.Width = (Unit)Int32.Parse(stateChange.Value);

							if ( column.Width == (Unit)stateChange.OldValue )
								continue;

							stateChange.Applied = true;
						}
						break;
					case "ResizedRows" :
						if (fireEvents)
						{
							if ( stateChange.Applied == false )
								continue;

							// A true OnRowSizeChange restores the height saved in OldValue, the
							// same way columns restore their width.
							if ( stateChange.Applied == false  
								|| this.OnRowSizeChange(row)  )
								row.Height = (Unit)stateChange.OldValue;
						}
						else
						{
							stateChange.OldValue = row.Height;
							row.Height = (Unit)Int32.Parse(stateChange.Value);

							if (row.Height == (Unit)stateChange.OldValue)
								continue;
							
							stateChange.Applied = true;
						}
						break;
					case "ChangedCells" :
						if (fireEvents)
						{
							if ( stateChange.Applied == false )
								continue;

							// The loop walks down through merged cells. After handling one cell,
							// if the column merges cells and the next row's cell holds the same
							// value, that cell and row become current and the loop repeats.
							bool loop = true;

							while (loop)
							{
								loop = false;

								// An event is raised only for a cell that the apply pass tagged
								// with this entry through CurrentCellChange, and whose value
								// differs from OldValue, with two nulls counting as equal.
								if (cell.CurrentCellChange != null && cell.CurrentCellChange == stateChange
									&& ((stateChange.OldValue != null && !stateChange.OldValue.Equals(cell.Value))
									|| (stateChange.OldValue == null && stateChange.OldValue != cell.Value)))
								{
									// The cell is flagged changed, and an unchanged row is marked
									// Modified, before OnUpdateCell and OnUpdateCellBatch run. If
									// cell.Value is afterwards the very object in OldValue, the
									// saved flags are put back; otherwise gridUpdated is set.
									bool oldDataChanged = cell.DataChanged;
									DataChanged dc = cell.Row.DataChanged;
									cell.DataChanged = true;
									if (cell.Row.DataChanged == DataChanged.None)
										cell.Row.DataChanged = DataChanged.Modified;

									this.OnUpdateCell(cell,	stateChange.OldValue);

									this.OnUpdateCellBatch(cell, stateChange.OldValue);

									if (stateChange.OldValue == cell.Value)
									{
										cell.DataChanged = oldDataChanged;
										cell.Row.DataChanged = dc;
									}
									else this.gridUpdated = true;

									// For a templated column, the cell's item control is rebound
									// after the handlers run, provided CellItemIndex points inside
									// CellItems.
									if (column != null && column is TemplatedColumn)
									{
										TemplatedColumn templatedColumn = (TemplatedColumn)column;
										if (templatedColumn.CellTemplate != null && cell.CellItemIndex != -1 && templatedColumn.CellItems != null && templatedColumn.CellItems.Count > cell.CellItemIndex)
										{
											((Control)templatedColumn.CellItems[cell.CellItemIndex]).DataBind();
										}
									}

									// The first edited cell of a row queues the row together with
									// a detached copy of all its cell values, with the edited slot
									// set back to OldValue. Later edits in that row only write
									// their OldValue into the existing copy. For example, a row
									// (A, 7) whose second cell went from 5 to 7 yields the copy
									// (A, 5).
									if (changedRows != null)
									{
										int ir;
										// Find out whether row already changed.
										for (ir = 0; ir < changedRows.Count; ir++)
											if ((UltraGridRow)changedRows[ir] == cell.Row)
											{
												((UltraGridRow)oldRows[ir]).Cells[cell.Row.Cells.IndexOf(cell)].Value = stateChange.OldValue;
												break;
											}

										// Create new row (for batch update).
										if (ir == changedRows.Count)
										{
											changedRows.Add(cell.Row);

											UltraGridRow oldRow = new UltraGridRow();
											oldRow.setParentCollection(cell.Row.ParentCollection);

											for (ir = 0; ir < cell.Row.Cells.Count; ir++)
											{
												oldRow.Cells.Add();
												oldRow.Cells[ir].Value = cell.Row.Cells[ir].Value;
											}
											oldRow.Cells[cell.Row.Cells.IndexOf(cell)].Value = stateChange.OldValue;

											oldRows.Add(oldRow);
										}
									}
								}

                                // Following merged cells stops at the last row and at added rows.
                                // Outside OutlookGroupBy view, it also stops at rows that have
                                // child rows in an expandable band.
                                if (column != null && column.MergeCells && row.NextRow != null
                                    && row.DataChanged != DataChanged.Added)
								{

									if (this.DisplayLayout.ViewType == ViewType.OutlookGroupBy
										|| !row.HasChildRows || row.Band.ExpandableResolved == Expandable.No)
									{

										// The next row's cell is compared with this cell's current
										// value, with two nulls counting as a match.
										if ((row.ParentCollection[(row.Index + 1)].Cells[column.Index].Value == null
											&& cell.Value == null)
											|| (cell.Value != null && cell.Value.Equals(row.NextRow.Cells[column.Index].Value)))
										{
											cell = row.NextRow.Cells[column.Index];
											row = row.NextRow;
											loop = true;
										}
									}
								}
							}
						}
						else
						{
							// The value before the edit is kept in OldValue, both for the event
							// pass and for finding the merged cells below.
							stateChange.OldValue = cell.Value;

							if (stateChange.Value == "%01")
								stateChange.Value = "";
							
							bool moreRow = true;
							bool strOnly = false;

							// To avoid problems when converting 
							// Number/String in different cultures
							System.Globalization.CultureInfo enUsCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

							string tempValue = stateChange.Value;
							if (tempValue != null && tempValue.Length > 0)
								tempValue = RenderDHTMLGrid.UrlDecode(tempValue.Replace("+", "%2b-"));

							// The value is written into the target cell and then into each
							// following merged cell that held the same old value, so a merged
							// block is edited as a whole. Each touched cell gets CurrentCellChange
							// set to this entry, and the event pass raises one event per such
							// cell. The loop ends early when SetCellValue returns false.
							do
							{
								strOnly = this.SetCellValue(cell, tempValue, enUsCulture) == false;

								moreRow = false;

								cell.CurrentCellChange = stateChange;

								// Applied is set only when SetCellValue succeeded and the new
								// value differs from OldValue by Equals, where null equals only
								// null. The first applied cell is stored in Tag as the event
								// pass's starting point.
								if (strOnly == false)
								{
									if (cell.Value == null)
									{
										if (stateChange.OldValue != null)
											stateChange.Applied = true;
									}
									else if (cell.Value.Equals(stateChange.OldValue) == false)
										stateChange.Applied = true;
								}

								if (stateChange.Applied == true && stateChange.Tag == null)
									stateChange.Tag = cell;
								
								if (column != null && column.MergeCells && row.NextRow != null
									&& row.DataChanged != DataChanged.Added)
								{

									if (this.DisplayLayout.ViewType == ViewType.OutlookGroupBy
										|| !row.HasChildRows || row.Band.ExpandableResolved == Expandable.No)
									{

										// The next row is compared with OldValue rather than the
										// current cell, because this cell already holds the new
										// value.
										if ((row.ParentCollection[(row.Index + 1)].Cells[column.Index].Value == null
											&& stateChange.OldValue == null)
											|| (stateChange.OldValue != null && stateChange.OldValue.Equals(row.NextRow.Cells[column.Index].Value)))
										{
											cell = row.NextRow.Cells[column.Index];
											row = row.NextRow;
											moreRow = true;
										}
									}
								}

							} while (moreRow && !strOnly);
						}
						break;
					case "AddedRows" :
						if (fireEvents)
						{
							// Only rows added by the apply pass with FireEvent set raise events,
							// and the added row itself is in OldValue.
							if (stateChange.Applied == false || stateChange.FireEvent == false)
								continue;

							UltraGridRow row_toAdd = (UltraGridRow)stateChange.OldValue;

							if (row_toAdd == null
								|| row_toAdd.ParentCollection == null)
								continue;

							bool retValue = false;

							// OnAddRowBatch is raised only when OnAddRow returns false, and a true
							// result from either removes the row.
							retValue = OnAddRow(row_toAdd);
							
							if ( retValue == false )
								retValue = this.OnAddRowBatch( row_toAdd );

							if ( retValue == true )
							{
								// Remove Temp Row; the posted values of its cells raise no events
								// and do not queue it for the batch update.
								row_toAdd.ParentCollection.Remove(row_toAdd);
								foreach (UltraGridCell addedCell in row_toAdd.Cells)
									addedCell.CurrentCellChange = null;
							}
							else
							{
								// An accepted row is queued with a copy of its values. Because its
								// DataChanged is Added, the batch loop below sends it to
								// InsertDBRow.
								this.gridUpdated = true;
								if (changedRows != null)
								{
									changedRows.Add(row_toAdd);

									UltraGridRow oldRow = new UltraGridRow();
									oldRow.setParentCollection(row_toAdd.ParentCollection);

									for (int ir = 0; ir < row_toAdd.Cells.Count; ir++)
									{
										oldRow.Cells.Add();
										oldRow.Cells[ir].Value = row_toAdd.Cells[ir].Value;
									}

									oldRows.Add(oldRow);
								}
							}
						}
						else
						{
							// Level is an underscore-separated index path. Every part but the last
							// walks down from the top rows to the target child collection, and on
							// a paged grid with internal rows management the first index is offset
							// by earlier pages. For example, page 3, page size 10 and Level 2_0
							// read top row 22 and add to its child rows.
							UltraGridRow tempRow = new UltraGridRow(this.DisplayLayout.IsTrackingViewState);
							string[] path = stateChange.Level.Split('_');
							RowsCollection tempRows = this.DisplayLayout.Rows;
							int tempCount = 0;

							if (this.DisplayLayout.EnableInternalRowsManagement && this.DisplayLayout.Pager.AllowPaging && this.DisplayLayout.Pager.CurrentPageIndex > 1 )
								tempCount = (this.DisplayLayout.Pager.CurrentPageIndex-1) * this.DisplayLayout.Pager.PageSize;

							for (int tempPath = 0; tempPath < path.Length - 1; tempPath++)
							{
								tempRows = tempRows[int.Parse(path[tempPath])+tempCount].Rows;
								tempCount = 0;
							}
                            
							tempRow.setParentCollection(tempRows);

							// The new row's child collection gets the next band when one exists.
							if (tempRows.Band.Index < this.DisplayLayout.Bands.Count - 1)
								tempRow.Rows.Band = this.DisplayLayout.Bands[tempRows.Band.Index + 1];

							// One cell is added per band column, each starting at that column's
							// DefaultValue and flagged changed.
							for (int tempCount1 = 0, count = tempRows.Band.Columns.Count; tempCount1 < count; tempCount1++)
							{
								UltraGridCell tempCell = new UltraGridCell();
								tempRow.Cells.Add(tempCell);
								tempCell.Value = tempCell.Column.DefaultValue;
								tempCell.DataChanged = true;
							}
							tempRow.DataChanged = DataChanged.Added;

                            // In the top band of a paged internal grid, when rows exist past the
                            // page start, the row is inserted at the page's first row captured
                            // before the loop. Otherwise it is appended.
                            if (tempRows.Band.Index == 0 && this.DisplayLayout.EnableInternalRowsManagement &&
                                this.DisplayLayout.Pager.AllowPaging && ( this.DisplayLayout.Pager.CurrentPageIndex * this.DisplayLayout.Pager.PageSize ) < tempRows.Count  
								&& rowForInsert != null)
								tempRows.Insert(rowForInsert.Index, tempRow, true);

							else
								tempRows.Add(tempRow, true, false);

							// OldValue holds the new row object so the event pass can raise
							// OnAddRow for it.
							stateChange.OldValue = tempRow;
							stateChange.Applied = true;
						}
						break;
					case "DeletedRows" :
						if (fireEvents)
						{
							if (stateChange.Applied == false || stateChange.FireEvent == false)
								continue;

							// The apply pass left the detached row in OldValue and its former
							// index in Value.
							row = (UltraGridRow)stateChange.OldValue;
							
							if (row == null)
								continue;
							
							// DataChanged is Deleted while OnDeleteRow runs, and also
							// OnDeleteRowBatch when the first returns false. A true result
							// restores the flag and reinserts the row at its former index.
							DataChanged dc = row.DataChanged;
							row.DataChanged = DataChanged.Deleted;
							bool retValue = false;

							retValue = OnDeleteRow(row, int.Parse(stateChange.Value));

							if ( retValue == false )
								retValue = this.OnDeleteRowBatch( row, int.Parse(stateChange.Value) );
							
							if ( retValue == true )
							{
								row.DataChanged = dc;
								int rowIndex = int.Parse(stateChange.Value);

								row.ParentCollection.Insert(rowIndex, row, true);
							}
							else 
							{
								// An accepted delete drops any pending batch entry for the row, so
								// it isn't also updated, before DeleteDBRow runs.
								this.gridUpdated = true;
								if (changedRows != null)
								{
									for (int ir = 0; ir < changedRows.Count; ir++)
									{
										if ((UltraGridRow)changedRows[ir] == row)
										{
											changedRows.RemoveAt(ir);
											oldRows.RemoveAt(ir);
											break;
										}
									}
								}
								this.DeleteDBRow(row);
							}
						}
						else
						{
							// The row is cleared from the active row, the active cell and the
							// selected rows before removal, so none of them points at a detached
							// row.
							if (this.DisplayLayout.ActiveRow == row)
								this.DisplayLayout.ActiveRow = null;

							if (this.DisplayLayout.ActiveCell != null && this.DisplayLayout.ActiveCell.Row == row)
								this.DisplayLayout.ActiveCell = null;

                            if (this.DisplayLayout.SelectedRows.Contains(row))
							    this.DisplayLayout.SelectedRows.Remove(row);

							stateChange.OldValue = row;
							stateChange.Value = row.Index.ToString();

							// The removed row keeps a reference to its parent collection, which
							// the event pass needs to reinsert it.
							RowsCollection parentCollection = row.ParentCollection;
							parentCollection.Remove(row, true);
							row.setParentCollection(parentCollection);

							// Emptied group rows are removed upward: while the collection that
							// just became empty is owned by a GroupByRow, that group row is
							// removed from its own parent. For example, deleting the only row in a
							// group also removes the group row.
							while (parentCollection.Count == 0 && (row = (UltraGridRow) parentCollection.Owner) != null && row is GroupByRow)
							{
								parentCollection = row.ParentCollection;
								row.ParentCollection.Remove(row);
							}

							// A set RowsDeleted keeps the sort and group cases below from calling
							// DataBind.
							RowsDeleted = true;
							stateChange.Applied = true;
						}
						break;

					case "SortedColumns" :
                    {
                        // While a calc reference exists, CalcManager is detached for the whole
                        // case and reassigned at the end, so sorting and rebinding run without it.
                        Infragistics.WebUI.CalcEngine.IUltraCalcManager detachedCalcManager = null;

                        if (this.DisplayLayout.HasCalcReference)
                        {
                            detachedCalcManager = this.CalcManager;
                            this.CalcManager = null;

                        }

							if (fireEvents)
							{
								if (stateChange.Applied == true)
								{
									// Consecutive SortedColumns entries form one group: i moves
									// past them, FirstCol ends on the last resolved column, and
									// stateChange ends on the last entry, whose Value decides the
									// third argument of OnSortColumn.
									UltraGridColumn FirstCol = column;
									while (column != null)
									{
										FirstCol = column;
										column = null;
										if (i < stateChanges.Count - 1 &&
											stateChanges[i+1].Type == "SortedColumns" )
										{
											i++;
											stateChange = stateChanges[i];
											column = this.ResolveColumnLevel(stateChange.Level);
										}
									}
									// A true OnSortColumn undoes the sort. Every band's sorted
									// columns are cleared, the saved column and SortIndicator
									// pairs from OldValue are restored, and rows are reloaded
									// under the same conditions as the apply pass.
									if (this.OnSortColumn(
										FirstCol == null ? -1 : FirstCol.Band.Index, 
										FirstCol == null ? -1 : FirstCol.Index, 
										RenderDHTMLGrid.UrlDecode(stateChange.Value).StartsWith("false")))
									{
										for (int j = 0; j < this.DisplayLayout.Bands.Count; j++)
											this.DisplayLayout.Bands[j].SortedColumns.Clear(false, true);

										ArrayList pairs = (ArrayList)stateChange.OldValue;

										for (int j = 0; j < pairs.Count; j++)
										{
											((UltraGridColumn)((Pair)pairs[j]).First).SortIndicator = (SortIndicator)((Pair)pairs[j]).Second;
											((UltraGridColumn)((Pair)pairs[j]).First).Band.SortedColumns.Add((UltraGridColumn)((Pair) pairs[j]).First);
										}

										if (this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && this.DisplayLayout.RowsRange > 0 )
											this.DisplayLayout.Rows.Clear();

										if (this.RowsDeleted == false && this.DisplayLayout.Rows.Count == 0
											&& !this.OnInitializeDataSource() )
											this.DataBind();
									}
								}
							}
							else
							{
								// Before anything changes, each band's sorted columns after its
								// leading group-by columns are saved as column and SortIndicator
								// pairs for a possible undo.
								ArrayList tempPairs = new ArrayList();
								for (int j = 0; j < this.Bands.Count; j++)
								{
									if (Bands[j].SortedColumns.Count > 0 )
									{
										int jj = 0;

										// Skip Group By Columns.
										while (jj < Bands[j].SortedColumns.Count && Bands[j].SortedColumns[jj].IsGroupByColumn)
											jj++;
										
										while(jj < Bands[j].SortedColumns.Count)
										{
											tempPairs.Add(new Pair(Bands[j].SortedColumns[jj], Bands[j].SortedColumns[jj].SortIndicator));
											jj++;
										}
									}
								}
								stateChange.OldValue = tempPairs;

								bool repGroup = false;

								do
								{
									// Decode Value to retrieve information
									string key = RenderDHTMLGrid.UrlDecode(stateChange.Value);

									// The decoded Value has colon-separated fields: field 0 is a
									// bool that clears earlier sorts, and field 1 is an int cast
									// to SortIndicator.
									string[] keys = key.Split(':');

									bool cleared = bool.Parse(keys[0]);
									int sortIndicatorClient = int.Parse(keys[1]);

									if ( cleared == true )
									{
										// Clearing removes sorted columns from the end of the
										// band's list until a group-by column is reached or the
										// list is empty, resetting each removed indicator unless
										// it is Disabled.
										while(column.Band.SortedColumns.Count > 0 && column.Band.SortedColumns[column.Band.SortedColumns.Count-1].IsGroupByColumn == false)
										{
											UltraGridColumn tempColumn = column.Band.SortedColumns[column.Band.SortedColumns.Count-1];

											if (tempColumn.SortIndicator != SortIndicator.Disabled)
												tempColumn.SortIndicator = SortIndicator.None;
											
											column.Band.SortedColumns.Remove( tempColumn );
										}
									}

									// repGroup records whether anything really changed: the column
									// being added to the sorted list, or its indicator changing.
									if ( cleared == true  
										|| column.Band.SortedColumns.Contains(column) == false  )
									{
										column.Band.SortedColumns.Add(column);
										repGroup  = true;
									}



									if (column.SortIndicator != (SortIndicator)sortIndicatorClient)
									{
										column.SortIndicator = (SortIndicator)sortIndicatorClient;
										repGroup  = true;
									}
                
									// For a bound column, the band's sortOrder drops any earlier
									// entry for it, plain or with DESC, and appends it at the end.
									// For example, "Name,Age DESC" with Name now descending
									// becomes "Age DESC,Name DESC".
									if ( column.IsBound )
									{
										if (column.Band.sortOrder != null && column.Band.sortOrder.Length > 0)
										{
											string[] sort = column.Band.sortOrder.Split(',');
											column.Band.sortOrder = "";
											for(int isort = 0; isort < sort.Length; isort++)
											{
												if (sort[isort] != column.BaseColumnName && sort[isort] != column.BaseColumnName + " DESC")
													column.Band.sortOrder += (column.Band.sortOrder.Length == 0 ? "" : ",") + sort[isort];
											}
										}

										column.Band.sortOrder += 
											(column.Band.sortOrder.Length == 0 ? "" : ",") + 
											column.BaseColumnName +
											(column.SortIndicator == SortIndicator.Descending ? " DESC" : "" );
									}

									if ( repGroup  )
										stateChange.Applied = true;

									// If the next entry is also SortedColumns and this Value
									// starts with false, that entry's column is added with the
									// same flags and i advances. The do loop then repeats for that
									// entry, so a multi-column sort is handled as a run of
									// entries.
									column = null;
									if (i < stateChanges.Count - 1 &&
										stateChanges[i+1].Type == "SortedColumns" &&
										stateChange.Value.StartsWith("false"))
									{
										column = this.ResolveColumnLevel(stateChanges[i+1].Level);
										i++;

										bool repChange = false;
										if ( cleared == true  
											|| column.Band.SortedColumns.Contains(column) == false )
										{
											column.Band.SortedColumns.Add(column);
											repChange = true;
										}

										if (column.SortIndicator != (SortIndicator)sortIndicatorClient)
										{
											column.SortIndicator = (SortIndicator)sortIndicatorClient;
											repChange = true;
										}
										if ( repChange  )
										{
											stateChange.Applied = true;
										}
										stateChange = stateChanges[i];
										repGroup |= repChange;
									}
								}
								while (column != null);

                            // Under Xml load on demand with a RowsRange, the rows are cleared
                            // before the reload check.
                            if (this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && this.DisplayLayout.RowsRange > 0)
									this.DisplayLayout.Rows.Clear();

								// Rows are rebound when nothing was deleted,
								// OnInitializeDataSource returns false, and either lo holds no
								// rows or lo pages without internal rows management, has several
								// pages and holds exactly PageSize rows. Otherwise, any real
								// change regroups the existing rows.
								if (this.RowsDeleted == false &&
									(lo.Rows.Count == 0 ||
									(lo.EnableInternalRowsManagement == false && lo.Pager.AllowPaging 
                                    && lo.Pager.PageCount > 1 
									&& lo.Rows.Count == lo.Pager.PageSize))
									&& !this.OnInitializeDataSource() )
									this.DataBind();

								else if (repGroup)
									this.PerformGroupRows();
							}

                        if ( detachedCalcManager != null )
                            this.CalcManager = detachedCalcManager;
						break;
                    }

					case "ScrollLeft" :
						// Scroll positions are only restored in the apply pass and raise no
						// events.
						if (fireEvents)
							continue;
						this.DisplayLayout.ScrollLeft = Convert.ToInt32(stateChange.Value);
						break;

					case "ScrollTop" :
						if (fireEvents)
							continue;
						this.DisplayLayout.ScrollTop = Convert.ToInt32(stateChange.Value);
						break;

					case "ActiveCell" :
						if (fireEvents)
						{
							if (stateChange.Applied == false)
								continue;

							// OldValue holds the previously active cell, or the active row when no
							// cell was active.
							UltraGridCell cellActive = stateChange.OldValue as UltraGridCell;
							if (cellActive != null) 
								row = cellActive.Row;
							else
								row = stateChange.OldValue as UltraGridRow;

							// If OnActiveCellChange returns false, the change stands when the
							// active row didn't change. Otherwise OnActiveRowChange is raised, and
							// a false result also keeps it. Any true result makes the previous
							// cell or row active again.
							if (!this.OnActiveCellChange(cell, cellActive))
							{
								if ((cellActive == null || cellActive.Row == this.DisplayLayout.ActiveRow) 
									&& row == this.DisplayLayout.ActiveRow)
									continue;

								if (!this.OnActiveRowChange(cell.Row, cellActive == null ? row : cellActive.Row))
									continue;
							}

							if (cellActive != null)                                    
								this.DisplayLayout.ActiveCell = cellActive;

							else
								this.DisplayLayout.ActiveRow = row;
						}
						else
						{
							// A null or already active cell is skipped. Otherwise the current
							// active cell, or the active row if no cell is active, is saved before
							// the new cell becomes active.
							if (cell == null || cell == this.DisplayLayout.ActiveCell)
								continue;

							if (this.DisplayLayout.ActiveCell != null)
								stateChange.OldValue = this.DisplayLayout.ActiveCell;

							else
								stateChange.OldValue = this.DisplayLayout.ActiveRow;

							this.DisplayLayout.ActiveCell = cell;
							stateChange.Applied = true;
						}
						break;

					case "ActiveRow" :
						if (fireEvents)
						{
							if (stateChange.Applied == false)
								continue;

							UltraGridCell cellActive = stateChange.OldValue as UltraGridCell;
							UltraGridRow rowActive;
							if (cellActive != null) 
								rowActive = cellActive.Row;
							else
								rowActive = stateChange.OldValue as UltraGridRow;

							// The previous active cell or row is restored when a handler cancels
							// the change of the active cell or, when the row actually changed, the
							// change of the active row.
							if ((this.DisplayLayout.ActiveCell == cellActive 
								|| !this.OnActiveCellChange(this.DisplayLayout.ActiveCell, cellActive))
								&& ((cellActive != null && cellActive.Row == row)
								|| !this.OnActiveRowChange(row, rowActive)) )
								continue;

							if (cellActive != null)                                    
								this.DisplayLayout.ActiveCell = cellActive;

							else
								this.DisplayLayout.ActiveRow = rowActive;
						}
						else
						{
							
							// The entry is skipped only when the row is already active with no
							// active cell, so choosing a row while a cell is active still counts
							// as a change.
							if (row == this.DisplayLayout.ActiveRow && this.DisplayLayout.ActiveCell == null)
								continue;

							stateChange.Applied = true;

							if (this.DisplayLayout.ActiveCell != null)
								stateChange.OldValue = this.DisplayLayout.ActiveCell;

							else
								stateChange.OldValue = this.DisplayLayout.ActiveRow;

							this.DisplayLayout.ActiveRow = row;
						}
						break;

					case "ColumnGroup" :
					{
						// The decoded Value has colon-separated fields. Field 0 equal to group
						// means grouping, and anything else means ungrouping. When grouping, the
						// field count and the later fields choose the column's place among the
						// sorted columns.
						string[] values = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split(':');
						UltraGridBand band = column.Band;

						if (fireEvents)
						{
							if (stateChange.Applied == false)
								continue;

							if (values[0].Equals("group"))
							{
								// A true OnGroupColumn undoes the grouping using the list in
								// OldValue, read by position: page index, former sorted position,
								// HeaderClickAction, SortIndicator and the band's removed filters.
								if (this.OnGroupColumn(column) == false)
									continue;

								ArrayList tempGroupColumn = (ArrayList)stateChange.OldValue;
								int pageIndexChange = (int)tempGroupColumn[0];
								int selSortColPos   = (int)tempGroupColumn[1];
								HeaderClickAction selTempHeaderClick = (HeaderClickAction)tempGroupColumn[2];
								SortIndicator selTempSortIndicator = (SortIndicator)tempGroupColumn[3];

								column.IsGroupByColumn = false;

								if ( this.DisplayLayout.Pager.AllowPaging )
									this.DisplayLayout.Pager.CurrentPageIndex = pageIndexChange;

								if (selSortColPos != -1)
									band.SortedColumns.Insert(selSortColPos, column);

								column.HeaderClickAction = selTempHeaderClick;
								column.SortIndicator     = selTempSortIndicator;

								ColumnFiltersCollection filters = (ColumnFiltersCollection)tempGroupColumn[4];

								if (filters != null)
								{
									// Filters go back to the band from the end of the saved
									// collection, which reverses the apply pass's reversal. For
									// example, band filters [F1, F2] were saved as [F2, F1] and
									// return as [F1, F2].
									for (int j = filters.Count - 1; j >= 0; j--)
									{
										ColumnFilter filter = filters[j];
										filters.RemoveAt(j);
										band.ColumnFilters.Add(filter);
									}
								}

							    if ( this.DisplayLayout.EnableInternalRowsManagement == false )
									this.NeedPerformGroupRows = false;
							}
							else
							{
								// A true OnUnGroupColumn groups the column again and restores the
								// page index saved in OldValue.
								if (this.OnUnGroupColumn(column) == false)
									continue;

								int pageIndexChange = (int)stateChange.OldValue;

								if ( this.DisplayLayout.Pager.AllowPaging )
									this.DisplayLayout.Pager.CurrentPageIndex = pageIndexChange;
									
								column.IsGroupByColumn = true;

								if ( this.DisplayLayout.EnableInternalRowsManagement == false )
									this.NeedPerformGroupRows = false;
							}

						}
						else
						{
							bool repGroup = false;

							if (values[0].Equals("group"))
							{
								// Save PageIndex
								int pageIndexOld = this.DisplayLayout.Pager.CurrentPageIndex;

								// Grouping moves the pager to page 1 when paging is on, while the
								// old index is kept for undo.
								if (this.DisplayLayout.Pager.AllowPaging)
									this.DisplayLayout.Pager.CurrentPageIndex = 1;
			
								// Save OldPosition of Sorted Column (Some Splits can change the position)
								int selSortColPos = band.SortedColumns.IndexOf(column);

								if (selSortColPos != -1)
									band.SortedColumns.Remove(column);

								// Restore position of sorted columns
								int originalInsert = 0;

								// Zero-based fields are used here. With seven fields, field 4
								// equal to col and fields 1 and 5 equal, the column goes before
								// the sorted column whose band position equals field 6. With fewer
								// than six fields, or six with fields 1 and 5 equal, it goes after
								// the leading group-by columns.
								if (values.Length == 7 && values[4].Equals("col") && values[1].Equals(values[5]))
								{
									for (int j = 0; j < band.SortedColumns.Count; j++)
									{
										if (band.Columns.IndexOf(band.SortedColumns[j]) == int.Parse(values[6]))
											break;
										originalInsert++;
									}
								}
								else if (values.Length < 6 || (values.Length == 6  && values[1] == values[5]) )
								{
									for (int j = 0; j < band.SortedColumns.Count; j++)
									{
										if (!band.SortedColumns[j].IsGroupByColumn)
											break;
										originalInsert++;
									}
								}

								// Only a column not yet grouped sets IsGroupByColumnInternal and
								// requests regrouping. Otherwise repGroup stays false and the
								// entry is left unapplied below.
								if (column.IsGroupByColumn == false)
								{
										column.IsGroupByColumnInternal = true;
										NeedPerformGroupRows = true;
									repGroup = true;
								}

								// Change Header ClickAction and SortIndicator
                                HeaderClickAction tempHeaderClick = column.HeaderClickAction;
								SortIndicator     tempSortIndicator = column.SortIndicator;

                                // The earlier click action and indicator are saved for undo. The
                                // grouped column then sorts with SortMulti, and switches to
                                // Ascending when it had None or Disabled.
                                column.HeaderClickAction = HeaderClickAction.SortMulti;

                                if (column.SortIndicator == SortIndicator.None || column.SortIndicator == SortIndicator.Disabled)
                                    column.SortIndicator = SortIndicator.Ascending;

                                // With seven fields, field 3 equal to false, field 4 not equal to
                                // band and fields 1 and 5 equal, the insert position moves one
                                // past the target, as long as it stays inside the list.
                                if (values.Length == 7 && values[3].Equals("false") && originalInsert < band.SortedColumns.Count && !values[4].Equals("band") && values[1].Equals(values[5]))
                                    originalInsert++;

                                band.SortedColumns.Insert(originalInsert, column);

                                // Move to bands and column collection
                                column.setPrimaryCollection(band.Columns);

								ColumnFiltersCollection filters = null;

								// The band's column filters are moved, last first, into a new
								// collection saved for undo, leaving the band with none while
								// grouped.
								if (band.HasColumnFilters)
								{
									filters = new ColumnFiltersCollection();

									for (int j = band.ColumnFilters.Count - 1; j >= 0; j--)
									{
										ColumnFilter filter = band.ColumnFilters[j];
										band.ColumnFilters.RemoveAt(j);
										filters.Add(filter);
									}
								}

                                // The event pass reads this list by position, so the order page,
                                // sorted position, click action, indicator, filters must be kept.
                                ArrayList tempGroupColumn = new ArrayList();
								tempGroupColumn.Add( pageIndexOld );
                                tempGroupColumn.Add( selSortColPos);
								
								tempGroupColumn.Add( tempHeaderClick );			
								tempGroupColumn.Add( tempSortIndicator );
								tempGroupColumn.Add( filters );
								
								stateChange.OldValue = tempGroupColumn ;

							}	
							else
							{
								// Ungrouping always counts as a change. It moves to page 1 under
								// paging and saves the old page in OldValue.
								int pageIndexOld = this.DisplayLayout.Pager.CurrentPageIndex;

								if ( this.DisplayLayout.Pager.AllowPaging )
									this.DisplayLayout.Pager.CurrentPageIndex = 1;

								column.IsGroupByColumn = false;
								
								stateChange.OldValue = pageIndexOld;
								repGroup = true;
							}

							// Rows are cleared under Xml load on demand with a RowsRange, or when
							// paging without internal rows management and OnInitializeDataSource
							// returns false.
							if ((this.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && this.DisplayLayout.RowsRange > 0 ) 
								|| (this.DisplayLayout.Pager.AllowPaging && !this.DisplayLayout.EnableInternalRowsManagement && !OnInitializeDataSource()))
								this.DisplayLayout.Rows.Clear();

							// With no rows left and nothing deleted, the grid rebinds. Otherwise,
							// internal rows management regroups the existing rows in place.
							if (this.RowsDeleted == false 
								&& this.DisplayLayout.Rows.Count == 0 && !this.OnInitializeDataSource() )
								this.DataBind();
							else if (this.DisplayLayout.EnableInternalRowsManagement)
								this.PerformGroupRows();

							if ( repGroup == false )
								continue;
							
							stateChange.Applied  = true;
						}
					
					}
						break;

					case "ColumnMove" :
					{
						string[] values = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split(':');
						int newIndex;
						// A single field is the target index. Otherwise field 5 picks a reference
						// column and field 3 shifts the result. For example, moving column 1 to
						// reference 4 gives 3 when field 3 is true and 4 when it is false; moving
						// column 5 to reference 2 gives 2 or 3.
						if (values.Length == 1)
							newIndex = int.Parse(values[0]);
						else
						{
							UltraGridColumn tempCol = null;
							bool allowMove = false;
							allowMove = (values[3].Equals("true")?true:false);

							tempCol = column.Band.Columns[int.Parse(values[5])];
							if ( tempCol == null )
								return;

							newIndex = tempCol.Index + 
								(
								column.Index < tempCol.Index ? 
								allowMove ? -1 : 0
								:
								allowMove ? 0 : 1
								);
						}

						if (fireEvents)
						{
							if (stateChange.Applied == false)
								continue;

							// After the apply pass, the column at newIndex is the one moved, and
							// OldValue holds its index before the move.
							UltraGridColumn origCol =  column.Band.Columns[newIndex];
							
							// Events Should be Fired
							if (!this.OnColumnMove(origCol, newIndex))
							{
								column.Move((int)stateChange.OldValue);
								continue;
							}
							origCol.Move( (int) stateChange.OldValue );
							continue;
						}

						// The former index goes into OldValue before Move, for the event pass.
						stateChange.OldValue = column.Index;
						column.Move(newIndex);
						stateChange.Applied = true;
					}
						break;

					case "FilterColumn" :
					{
						// Fields are separated by char 1: operator, compare value, row level for
						// per-collection filters, an unused field, and the marker saved in OldValue.
						string[] values = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split((char)1);
							
						ColumnFilter filter = null;
						FilterCondition filterCondition = null;
						RowsCollection forCollection = null;

						if (fireEvents)
						{
							// The event pass acts only when field 4, stored in OldValue, is
							// client. Tag carries the filter, condition and collection from the
							// apply pass.
							if ((string) stateChange.OldValue != "client")
								continue;
							
							object[] info = (object[]) stateChange.Tag;
							filter = (ColumnFilter) info[0];
							filterCondition = (FilterCondition) info[1];
							forCollection = (RowsCollection) info[2];
							
							// Events should be fired
							if (this.OnRowFilterApplying(filter, filterCondition))
								filter.FilterConditions.InternalRemove(filterCondition);
							else
							{							
								// When OnRowFilterApplying returns false, the filter keeps only
								// this condition, or none for the None operator, and then
								// OnRowFilterApplied is raised.
								filter.FilterConditions.Clear();
								if (filterCondition.ComparisonOperator != FilterComparisionOperator.None)
									filter.FilterConditions.Add(filterCondition);
								this.OnRowFilterApplied(filter);
							}
							continue;
						}
						
						FilterComparisionOperator comparisonOperator = (FilterComparisionOperator) int.Parse(values[0]);
						
						// None, Empty and NotEmpty carry no compare value. Other operators use
						// field 1, converted to the type named by the column's DataType when that
						// type loads and its converter accepts a string; conversion errors
						// propagate.
						if (comparisonOperator == FilterComparisionOperator.None || comparisonOperator == FilterComparisionOperator.Empty || comparisonOperator == FilterComparisionOperator.NotEmpty)
							filterCondition = new FilterCondition(comparisonOperator, "");
						else
						{
							filterCondition = new FilterCondition(comparisonOperator, values[1]);

							if (column.DataType != null && column.DataType.Length > 0)
							{
								Type t = Type.GetType(column.DataType);
								if (t != null)
								{
									if (values[1] != null && t !=  values[1].GetType() 
										&& TypeDescriptor.GetConverter(t).CanConvertFrom(values[1].GetType()) )
									{
										try
										{
											filterCondition.CompareValue = TypeDescriptor.GetConverter(t).ConvertFrom(values[1]); 
										}
										catch(Exception ex)
										{
											throw ex;
										}
									}
									
								}
							}
							
						}

						// Band-wide filter mode puts the filter on the band. Otherwise it goes on
						// a rows collection: the top rows for band 0 when the band is ungrouped,
						// or when lo's StationaryMargins is Header or HeaderAndFooter without
						// StationaryMarginsOutlookGroupBy. In all other cases it goes on the child
						// rows of the row resolved from field 2.
						if (column.Band.RowFilterModeResolved == RowFilterMode.AllRowsInBand)
						{
							filter = column.Band.ColumnFilters.GetFilterByColumn(column);
							if (filter == null)
							{
								filter = column.Band.ColumnFilters.Add(column);
							}
							filterCondition = filter.FilterConditions.Add(filterCondition);
						}
						else
						{
							UltraGridBand band = column.Band;
							if (band.Index == 0
								&& (!band.IsGrouped() || ((this.lo.StationaryMargins == StationaryMargins.Header || this.lo.StationaryMargins == StationaryMargins.HeaderAndFooter) && this.lo.StationaryMarginsOutlookGroupBy == false)))
							{
								forCollection = Rows;
                                    
								filter = forCollection.ColumnFilters.GetFilterByColumn(column);
								if (filter == null)
								{
									filter = forCollection.ColumnFilters.Add(column);
								}
								filterCondition = filter.FilterConditions.Add(filterCondition);
							}
							else
							{
								UltraGridRow filterRow = this.ResolveRowLevel(values[2]);
								
								if (filterRow != null)
								{
									forCollection = filterRow.Rows;
									filter = forCollection.ColumnFilters.GetFilterByColumn(column);
									if (filter == null)
									{
										filter = forCollection.ColumnFilters.Add(column);
									}
									filterCondition = filter.FilterConditions.Add(filterCondition);
								}
							}
						}
						// The event pass reads this triple back by position. If no row resolved
						// from field 2, the triple holds a null filter and collection.
						stateChange.Tag = new object[] {filter, filterCondition, forCollection};
						stateChange.OldValue = values[4];
						stateChange.Applied = true;

						continue;
					}

					case "MoveRow" :
					{
						if (fireEvents)
						{
							if (stateChange.Applied == false)
								continue;

							row = (UltraGridRow)stateChange.Tag;
							int newIdx2 = (int)stateChange.OldValue;
							
							// A true OnMoveRow moves the row back to its former index saved in
							// OldValue.
							if (!this.OnMoveRow(row, newIdx2))
								continue;

							RowsCollection rows = row.ParentCollection;
							// While the collection tracks view state, the move is recorded as
							// three changes: one built from 2, 0, 0, a Remove at the row's current
							// index and an Add at the target. The row is also marked dirty.
							if (((IStateManager) rows).IsTrackingViewState)
							{
								rows.RecordChange(CreateCollectionChangeTriplet(2, 0, 0));
								rows.RecordChange(CreateCollectionChangeTriplet((ushort)TrackingCollectionChangeOperation.Remove, (uint)row.Index, 0));
							}
							rows.InternalRemove(row);
							if (((IStateManager) rows).IsTrackingViewState)
							{
								rows.RecordChange(CreateCollectionChangeTriplet((ushort)TrackingCollectionChangeOperation.Add, (uint)newIdx2, 0));
								row.SetDirty();
							}
							rows.InternalInsert(newIdx2, row);

							continue;
						}

						if (row == null)
							continue;

						string[] values2 = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split(':');

						RowsCollection newRows = this.ResolveRowsCollection(values2[1]);

						// Only moves within the row's own collection are applied. Field 1 is the
						// target level, and its last underscore part is the new index; for
						// example, 0_3 moves the row to index 3.
						if (newRows == null || newRows.Band != row.Band || newRows != row.ParentCollection)
							continue;
							
						// The old index in OldValue and the row in Tag let the event pass move the
						// row back.
						stateChange.OldValue = row.Index;
						stateChange.Tag = row;
						stateChange.Applied = true;
						
						string[] parentLevel = values2[1].Split('_');
						int newIdx = int.Parse(parentLevel[parentLevel.Length - 1]);

						if (((IStateManager) newRows).IsTrackingViewState)
						{
							newRows.RecordChange(CreateCollectionChangeTriplet(2, 0, 0));
							newRows.RecordChange(CreateCollectionChangeTriplet((ushort)TrackingCollectionChangeOperation.Remove, (uint)row.Index, 0));
						}
						newRows.InternalRemove(row);
						if (((IStateManager) newRows).IsTrackingViewState)
						{
							newRows.RecordChange(CreateCollectionChangeTriplet((ushort)TrackingCollectionChangeOperation.Add, (uint)newIdx, 0));
							row.SetDirty();
						}
						newRows.InternalInsert(newIdx, row);
					}
						continue;
					// Must Be Executed Server Side Only.
					case "Sort" :
						// Sort only regroups rows, and only in the apply pass.
						if (fireEvents)
							continue;
						PerformGroupRows();
						break;
				}
			}

            // BATCH UPDATE PROCESS
            if ( changedRows != null  && changedRows.Count > 0)
            {
                int ir;

                for (ir = 0; ir < changedRows.Count; ir++)
                {
                    UltraGridRow changedRow = (UltraGridRow) changedRows[ir];
                    UltraGridRow oldRow = (UltraGridRow) oldRows[ir];

					// If either update handler cancels, edited cells take back their snapshot
					// values; otherwise an added row is inserted into the data source, and any
					// other row is updated from the old and new rows.
					if ( this.OnUpdateRow( changedRow, oldRow ) == true || this.OnUpdateRowBatch(changedRow, oldRow) == true )
					{
						// Only cells flagged DataChanged whose value differs from the snapshot, by
						// Equals or in nullness, are reset. For example, an edited cell now 7 with
						// snapshot 5 returns to 5.
						for (int ic = 0; ic < changedRow.Cells.Count; ic++)
						{
							if (changedRow.Cells[ic].DataChanged == true)
							{
								if 
								(
									( changedRow.Cells[ic].Value == null  && oldRow.Cells[ic].Value != null)
									|| (
										(changedRow.Cells[ic].Value != null && oldRow.Cells[ic].Value == null)
										||(
											changedRow.Cells[ic].Value != null   
											&& oldRow.Cells[ic].Value != null   
											&& changedRow.Cells[ic].Value.Equals(oldRow.Cells[ic].Value) == false  
										    )
										)
								)
									
									changedRow.Cells[ic].Value = oldRow.Cells[ic].Value;
							}
						}
					}
                    else if (changedRow.DataChanged == DataChanged.Added)
						this.InsertDBRow(changedRow);
                    else
                        this.UpdateDBRow(changedRow, oldRow);

                }
            }
		}
	}
}
