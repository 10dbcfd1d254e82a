/*
 * Binds an UltraWebGrid to a data source and builds its bands, columns and rows. DataBind checks
 * the kind of source and sends tables, views and plain enumerables to BindList, and
 * IHierarchicalEnumerable or XPath-navigable sources to BindHierarchicalEnumerable. BindList calls
 * FillColumns to build each band's bound columns, adding child bands from DataSet relations or
 * list-typed properties as it goes. It then calls FillRows to create rows, recursing into child
 * rows, and trims the result to the current page. The shared field currentBand always names the
 * band being filled: every recursive step sets it to the child band and puts it back afterwards.
 * The hierarchical path counts the bands it reaches in bandsDepth and removes any deeper bands
 * once it has finished.
 */
using System;
using System.Data;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Web.UI;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Keeps per-bind traversal state in fields (currentBand, rowsRange, bandsDepth), so one bind
	/// on an instance must finish before another starts.
	/// </summary>
	internal class DBBinding
	{
		/// <summary>
		/// When a band's ChildBandColumn holds this value, no child band is derived for it, either
		/// from a DataSet relation or from a list-typed property.
		/// </summary>
		private const string noChildBand = "NoChildBand";

		/// <summary>
		/// The band whose columns or rows are being filled. Recursive calls switch it to the child
		/// band and restore the saved parent when they return.
		/// </summary>
		private UltraGridBand   currentBand;
		private UltraWebGrid    grid;
		/// <summary>
		/// Stays -1 until BindList copies DisplayLayout.RowsRange into it. Under Xml load on
		/// demand, FillRows stops adding root rows once the root row count reaches this value.
		/// </summary>
		private int rowsRange = -1;
		/// <summary>
		/// Counts the bands whose columns the hierarchical binders built during one bind.
		/// ResetBandsDB zeroes it, and BindHierarchicalEnumerable later removes every band at or
		/// past this index.
		/// </summary>
		private int bandsDepth;
		/// <summary>
		/// In design mode, filling a rows collection stops once it holds this many rows.
		/// </summary>
		private readonly int sampleRowsCount = 5;
		/// <summary>
		/// GenerateBaseTableName returns this name for an unnamed table when the grid binds through
		/// a data source ID. FillColumns treats it as an empty name when it compares table names.
		/// </summary>
		private readonly string defaultView = "DefaultView";

		/// <summary>
		/// These four hold row and cell level strings. RememberRowsState fills them, and
		/// RestoreRowsState applies them and then clears them.
		/// </summary>
		private ArrayList      selectedRows;
		private ArrayList      selectedCells;
		private string         activeCell;
		private string         activeRow;

		internal DBBinding(UltraWebGrid control)
		{
			this.grid = control;
		}

		/// <summary>
		/// Each branch returns after it handles its source kind, so the order of the type tests
		/// sets which path wins. Any source that is not enumerable, null included, clears the grid
		/// instead.
		/// </summary>
		public void DataBind(object dataSource, string dataMember)
		{
			// Makes sure band 0 exists, because every branch below reads Bands[0] as the root
			// band.
			if (grid.DisplayLayout.Bands.Count <= 0)
			{
				grid.DisplayLayout.Bands.Add(new UltraGridBand(grid.DisplayLayout.IsTrackingViewState));
			}

			// Links each band to the grid's band collection if it is not linked yet.
			for (int i = 0; i < grid.DisplayLayout.Bands.Count; ++i)
			{
				if (grid.DisplayLayout.Bands[i].PrimaryCollection == null)
				{
					grid.DisplayLayout.Bands[i].setPrimaryCollection(grid.DisplayLayout.Bands);
				}
			}

			// A string source is a component name. It binds only when the grid has a site whose
			// container holds a DataSet under that name; in every other case the method returns
			// and the grid is left as it is.
			if (dataSource is string)
			{
				System.Data.DataSet realDs = null;
				string dsName = (string)dataSource;

				System.ComponentModel.ISite site = grid.Site;

				if (site != null)
				{
					System.ComponentModel.IContainer container = (System.ComponentModel.IContainer)site.GetService(typeof(System.ComponentModel.IContainer));
				
					if (container != null)
					{
						System.ComponentModel.IComponent ds = container.Components[dsName];
						if (ds is DataSet)
						{

							realDs = (DataSet)ds;

							if (realDs.Tables.Count == 0)
							{
								return;
							}

							// When dataMember names no table in the set, the first table is used.
							// For example, with dataMember "Orders" and only a "Customers" table,
							// Customers is bound.
							if (realDs.Tables[dataMember] == default(DataTable))
							{
								dataMember = realDs.Tables[0].TableName;
							}

							currentBand = grid.DisplayLayout.Bands[0];
							BindList(realDs.Tables[dataMember].DefaultView);
							
							return;
						}
					}

				}
				return;
			}

			if (dataSource is DataSet)
			{
				DataSet ds = (DataSet)dataSource;

				if (ds.Tables.Count == 0)
				{
					return;
				}

				if (ds.Tables[dataMember] == default(DataTable))
				{
					dataMember = ds.Tables[0].TableName;
				}

				currentBand = grid.DisplayLayout.Bands[0];
				BindList(ds.Tables[dataMember].DefaultView);
				return;
			}

			if (dataSource is System.Data.DataView)
			{
				currentBand = grid.DisplayLayout.Bands[0];
				BindList((DataView)dataSource);
				return;
			}

			if (dataSource is System.Data.DataTable)
			{
				DataTable dt = (DataTable)dataSource;
				currentBand = grid.DisplayLayout.Bands[0];
				BindList(dt.DefaultView);
				return;
			}

			// Checked before IEnumerable since we need to differentiate between ienumerable and ihierarchicalenumerable
			//
			if (dataSource is System.Web.UI.IHierarchicalEnumerable)
			{
				this.BindHierarchicalEnumerable((IEnumerable)dataSource);
				return;
			}
			if (dataSource is IEnumerable)
			{
				IEnumerable enmr = (IEnumerable)dataSource;

				// A data reader is not probed here, because advancing it would use up a record
				// before binding starts.
				if ((!(enmr is System.Data.IDataReader)))
				{
					// Some enumerators implement IHierarchicalEnumerable and the calls to its GetHierarchyData method
					// returns NotImplementedException for all Current objects. We have to find that out.
					IEnumerator e = enmr.GetEnumerator();
					// Looks at the first item. An IXPathNavigable item sends the whole source down
					// the hierarchical path. Any other item leads to a Reset attempt, and a failed
					// Reset is ignored.
					if (e.MoveNext())
					{
						if (!(e.Current is System.Xml.XPath.IXPathNavigable))
						{
							try
							{
								e.Reset();
							}
							catch (Exception ex)
							{
							}
						}
						else
						{
							this.BindHierarchicalEnumerable(enmr);
							// Setting enmr to null marks the source as already bound, so the list
							// path below is skipped.
							enmr = null;
						}
					}

				}
				if (enmr != null)
				{
					currentBand = grid.DisplayLayout.Bands[0];
					BindList(enmr);
				}
			}
			else
			{
				// Calculation-manager notifications are suspended while the grid is cleared and
				// resumed right after.
				this.grid.DisplayLayout.SuspendCalcManagerNotifications();
				grid.Clear();
				this.grid.DisplayLayout.ResumeCalcManagerNotifications();
				return;
			}
		}
		/// <summary>
		/// Runs in this order: columns (unless BindingOption is RowsOnly), the per-band filter and
		/// sort strings, template instantiation and InitializeLayout, then rows (unless
		/// ColumnsOnly), page trimming, and finally recording the bound data source ID.
		/// </summary>
		private void BindList(System.Collections.IEnumerable datasource)
		{
			UltraWebGrid grid = this.grid;
			UltraGridLayout layout = grid.DisplayLayout;
			layout.SuspendCalcManagerNotifications();
			if (grid.BindingOption != BindingOption.RowsOnly)
			{
				FillColumns(grid, currentBand, datasource);
				if (datasource is DataView)
				{
					DataView dataView = (DataView)datasource;
					if (grid.sqlWhere != null && grid.sqlWhere.Length > 0)
					{
						// grid.sqlWhere holds one entry per band, by index, separated by
						// semicolons. With three bands, "A=1;;B=2" sets bands 0 and 2 and leaves
						// band 1 unchanged. If there are more entries than bands, the whole value
						// is discarded.
						string []sqlWheres = grid.sqlWhere.Split(';');
						if (sqlWheres.Length <= grid.Bands.Count)
						{
							for (int i = 0; i < sqlWheres.Length; ++i)
							{
								if (sqlWheres[i].Length > 0)
								{
									grid.Bands[i].sqlWhere = sqlWheres[i];
								}
							}
						}
						else
						{
							grid.sqlWhere = null;
						}
					}
					if (grid.sortOrder != null && grid.sortOrder.Length > 0)
					{
						// Same per-band split for sort orders, but here a value with too many
						// entries is ignored rather than cleared.
						string []sortOrders = grid.sortOrder.Split(';');
						if (sortOrders.Length <= grid.Bands.Count)
						{
							for (int i = 0; i < sortOrders.Length; ++i)
							{
								if (sortOrders[i].Length > 0)
								{
									grid.Bands[i].sortOrder = sortOrders[i];
								}
							}
						}
					}
				}
				// Copies the expand positions to the bands by index. A band that already has its
				// own sqlWhere keeps its RowToExpand. This only happens when the array is shorter
				// than the band count.
				if (grid.rowToExpand != null && grid.rowToExpand.Length < grid.Bands.Count)
				{	
					for (int i = 0; i < grid.rowToExpand.Length; ++i)
					{
						if (grid.Bands[i].sqlWhere == null || grid.Bands[i].sqlWhere.Length == 0)
						{
							grid.Bands[i].RowToExpand = grid.rowToExpand[i];
						}
					}
				}

				// The root rows collection belongs to currentBand, which is band 0 on every path
				// into BindList.
				layout.Rows.Band = currentBand;

				// Outside design mode, each band's row edit template and each templated column's
				// header and footer templates are instantiated, added to the grid's controls and
				// data-bound. Cell items are cleared first unless load on demand is Automatic.
				if (!grid.IsDesign)
				{
					for (int i = 0; i < grid.Bands.Count; ++i)
					{
						UltraGridBand band = grid.Bands[i];
						if (band.RowEditTemplate != null)
						{
							band.RowEditItem = new RowEditItem(band);
							band.RowEditTemplate.InstantiateIn(band.RowEditItem);
							grid.Controls.Add(band.RowEditItem);
							band.RowEditItem.DataBind();
						}
						foreach (UltraGridColumn col in band.Columns)
						{								
							if (col is TemplatedColumn)
							{
								TemplatedColumn tmplCol = (TemplatedColumn)col;
								if (grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Automatic)
								{
									tmplCol.CellItems.Clear();
								}
								if (tmplCol.HeaderTemplate != null)
								{
									tmplCol.HeaderItem = new HeaderItem(tmplCol);									
									tmplCol.HeaderTemplate.InstantiateIn(tmplCol.HeaderItem);
									grid.Controls.Add(tmplCol.HeaderItem);
									tmplCol.HeaderItem.DataBind();
								}
								if (tmplCol.FooterTemplate != null)
								{
									tmplCol.FooterItem = new FooterItem(tmplCol);
									tmplCol.FooterTemplate.InstantiateIn(tmplCol.FooterItem);
									grid.Controls.Add(tmplCol.FooterItem);
									tmplCol.FooterItem.DataBind();
								}
							}
						}
					}
				}
			
				// InitializeLayout is skipped only on a postback of a grid bound through
				// DataSourceID while view state is enabled on both the grid and the page.
				if (grid.Page != null && !string.IsNullOrEmpty(grid.DataSourceID) && grid.Page.IsPostBack && grid.EnableViewState && grid.Page.EnableViewState)
				{
				}
				else
				{
					grid.OnInitializeLayout(layout);
				}

				if (grid.BindingOption == BindingOption.ColumnsOnly)
				{
					return;
				}
			}

			// For Xml load on demand with paging, FillRows skips root items before rowToStart. For
			// example, page 3 with page size 20 gives 40.
			if (layout.Pager.AllowPaging && layout.LoadOnDemand ==
				LoadOnDemand.Xml && !grid.CustomBind && 
				grid._filterColumnForDataAck == null)
			{
				grid.rowToStart = (layout.Pager.CurrentPageIndex - 1) * layout.Pager.PageSize;
			}

			// While a filter drop-down request is pending (_filterColumnForDataAck set), rowsRange
			// keeps its earlier value.
			if (grid._filterColumnForDataAck == null)
			{
				rowsRange = grid.DisplayLayout.RowsRange;
			}

			// FillRows may extend the view's RowFilter and Sort, so the caller's values are saved
			// here.
			string rowFilter = "";
			DataView dv = datasource as System.Data.DataView;
			string sort = dv != null ? dv.Sort : "";
			if (dv!=null)
				rowFilter = dv.RowFilter;
			// FillRows adds the band's SelectWhere, sqlWhere and column filters to RowFilter, and
			// the band's sorts to Sort, so the caller's filter and sort are saved first and put
			// back afterwards to keep those additions from piling up on the next bind.
			FillRows(grid, grid.Rows, datasource);
			if (dv!=null)
				dv.RowFilter = rowFilter;
			if (dv!=null)
				dv.Sort = sort;

			if (layout.LoadOnDemand != LoadOnDemand.Automatic)
			{
				grid.PerformGroupRows();
			}
			else
			{
				grid.CalculatePageCount();
			}

			// Trims the root rows to the current page when the grid does not manage rows
			// internally, pages without custom paging, is not in Automatic load-on-demand mode, is
			// not a custom bind, and is not an XmlHttp request bound to a DataView.
			if ( !layout.EnableInternalRowsManagement && layout.Pager.AllowPaging && 
				!layout.Pager.AllowCustomPaging && 
				layout.LoadOnDemand != LoadOnDemand.Automatic && 
				(!grid.IsXmlHttpRequest || (grid.IsXmlHttpRequest && !(datasource is System.Data.DataView))) && !grid.CustomBind)
			{
				// Example with page 2, size 10 and 35 rows: the start is 10 and the end is 20. The
				// 15 rows past the end are removed from the back, then the 10 rows before the
				// start from the front, leaving 10 rows. Under Xml load on demand past page 1,
				// FillRows already began at rowToStart, so the start is 0.
				int startRange = (layout.Pager.CurrentPageIndex - 1) * layout.Pager.PageSize;

				if(layout.Pager.AllowCustomPaging ||
					((grid.IsXmlHttpRequest && !(datasource is System.Data.DataView)) ||
					(!grid.IsXmlHttpRequest && layout.LoadOnDemand == LoadOnDemand.Xml &&
					layout.Pager.CurrentPageIndex > 1)))
				{
					startRange = 0;
				}
				int endRange = startRange + layout.Pager.PageSize;

				// Clamping the end to the row count keeps numRowsToDelete from going negative when
				// the last page is short.
				if(endRange > layout.Rows.Count || layout.Pager.AllowCustomPaging)
					endRange = layout.Rows.Count;

				int numRowsToDelete = layout.Rows.Count - endRange;

				for (int i = 0; i < numRowsToDelete; i++)
				{
					grid.DisplayLayout.Rows.RemoveAt(layout.Rows.Count - 1);
				}

				for (int i = 0; i < startRange; i++)
				{
					grid.DisplayLayout.Rows.RemoveAt(0);
				}

				// Removing rows leaves gaps in the template cell item indexes, so the indexes are
				// renumbered from the first remaining row.
				if (layout.Rows != null && layout.Rows.Count > 0)
				{
					StraightenRowsColumnTemplates(layout.Rows);
				}
			}

			layout.ResumeCalcManagerNotifications();

			// FillColumns compares this recorded ID on the next bind to decide whether the bound
			// columns must be rebuilt.
			if (grid.DesignDataSourceID.Length > 0)
			{
				grid.BoundDataSourceID = grid.DesignDataSourceID;
			}
			else
			{
				grid.BoundDataSourceID = grid.DataSourceID;
			}
		}

		/// <summary>
		/// Removes the template cell items of rows start through end-1, working from the last row,
		/// and recurses into each row's child rows with their own band's columns.
		/// </summary>
		internal void RemoveRowsColumnTemplates(RowsCollection rows, 
			int start, int end)
		{
			// Every removal uses the same index, the first row's CollectionIndex. RemoveAt shifts
			// the later items down, so repeated removals at one index take out a consecutive block
			// of items.
			int currCellItemIndex = 0;

			if (start < rows.Count)
			{
				currCellItemIndex = rows[start].CollectionIndex;
			}

			for (int i = end - 1; i >= start; i--)
			{
				for (int j = 0; j < rows.Band.Columns.Count; j++)
				{
					if (rows.Band.Columns[j] is TemplatedColumn &&
						((TemplatedColumn)rows.Band.Columns[j]).CellTemplate != null)
					{
						TemplatedColumn col = (TemplatedColumn)rows.Band.Columns[j];

						if (currCellItemIndex < col.CellItems.Count)
						{
							grid.Controls.Remove((CellItem)col.CellItems[currCellItemIndex]);
							col.CellItems.RemoveAt(currCellItemIndex);
						}
					}
				}

				if (rows[i].HasChildRows)
				{
					RemoveRowsColumnTemplates(rows[i].Rows, 0, rows[i].Rows.Count);
				}
			}
		}

		/// <summary>
		/// Gives the templated cells of each row consecutive cell item indexes, starting from the
		/// first row's CollectionIndex. For example, 10 for three rows gives 10, 11 and 12. Child
		/// rows are numbered the same way from their own first row. The collection must not be
		/// empty.
		/// </summary>
		internal void StraightenRowsColumnTemplates(RowsCollection rows)
		{
			int startingCI = rows[0].CollectionIndex;

			for (int i = 0; i < rows.Count; i++)
			{
				for (int j = 0; j < rows.Band.Columns.Count; j++)
				{
					if (rows.Band.Columns[j] is TemplatedColumn &&
						((TemplatedColumn)rows.Band.Columns[j]).CellTemplate != null)
					{
						rows[i].Cells[j].CellItemIndex = startingCI;
					}
				}

				if (rows[i].HasChildRows)
				{
					StraightenRowsColumnTemplates(rows[i].Rows);
				}

				startingCI++;
			}
		}
	/// <summary>
	/// Returns the table's own name when it has one. Otherwise it returns DefaultView when the grid
	/// binds through a data source ID, and failing that the column names joined together, so
	/// columns Id and Name give "IdName".
	/// </summary>
	private string GenerateBaseTableName(System.Data.DataTable dt)
	{
		if ( dt.TableName!=null && dt.TableName.Length>0 )
			return dt.TableName;
		else
		{
			if ( !string.IsNullOrEmpty(grid.DataSourceID) || !string.IsNullOrEmpty(grid.DesignDataSourceID) )
				if ( dt.TableName == defaultView || dt.TableName==string.Empty )
					return defaultView;
		}
		StringBuilder result = new StringBuilder();
		foreach( DataColumn dc in dt.Columns)
			result.Append( dc.ColumnName );
		return result.ToString();
	}

		/// <summary>
		/// Detects the three placeholder columns by their exact captions. A missing grid also
		/// counts as dummy data, which makes FillColumns rebuild the columns.
		/// </summary>
		private bool  IsBoundToDummyData()
		{
			if ( grid == null )
				return true;
			else
			{
				if ( grid.Columns.Count == 3 && grid.Columns[0].Header.Caption == "Databound Col0" && grid.Columns[1].Header.Caption == "Databound Col1" && grid.Columns[2].Header.Caption == "Databound Col2" )
					return true;
				else
					return false;
			}		
		}
		/// <summary>
		/// Builds the bound columns of currentBand from the source's schema and, where the shape of
		/// the data allows, adds child bands and recurses into them. It returns false when the
		/// source offers no usable columns: an empty enumeration that is neither a DataView nor a
		/// DataTable, or a first item with no properties that is not a simple array. The caller
		/// then drops the child band.
		/// </summary>
		internal bool FillColumns(UltraWebGrid grid, UltraGridBand currentBand, 
			System.Collections.IEnumerable datasource)
		{
			currentBand.Layout = grid.DisplayLayout;

			if (datasource is DataView)
			{
				DataView dataView = (DataView)datasource;
				// The columns are rebuilt when the base table name changes (compared without case,
				// with DefaultView counted as empty), when the bound data source ID differs from
				// the current one, or when the grid still holds placeholder columns. "Customers"
				// followed by "customers" causes no rebuild.
				string oldBaseTableName = currentBand.BaseTableName;
				string newBaseTableName = GenerateBaseTableName(dataView.Table);
				if ( oldBaseTableName == defaultView )
					oldBaseTableName = string.Empty;
				if ( newBaseTableName==defaultView )
					newBaseTableName = string.Empty;
				if (string.Compare(oldBaseTableName, newBaseTableName,true, CultureInfo.InvariantCulture) != 0 || 
					this.grid.DesignDataSourceID.Length > 0 && this.grid.BoundDataSourceID != this.grid.DesignDataSourceID ||
					this.grid.DesignDataSourceID.Length == 0 && (this.grid.BoundDataSourceID != this.grid.DataSourceID || IsBoundToDummyData()))
				{
					currentBand.Key = newBaseTableName;
					currentBand.BaseTableName = newBaseTableName;
					currentBand.AddButtonCaption = newBaseTableName;
					currentBand.NextLevelPropDescriptor = null;

					// Only bound columns are removed, and columns added by hand stay. The i--
					// keeps the loop on the column that moved into the freed index.
					for (int i = 0; i < currentBand.Columns.Count; i++)
					{
						if (currentBand.Columns[i].IsBound)
						{
							currentBand.Columns.Remove(currentBand.Columns[i--]);
						}
					}

					// The data key is the primary key's column names joined by
					// GridRendererBase.COMMA. A key of OrderID and LineNo gives both names with
					// the separator between them.
					if (dataView.Table.PrimaryKey != null && 
						dataView.Table.PrimaryKey.Length > 0)
					{
						currentBand.DataKeyField = string.Empty;

						foreach (DataColumn dataKeyColumn in dataView.Table.PrimaryKey)
						{							
							if (currentBand.DataKeyField.Length > 0)
								currentBand.DataKeyField += GridRendererBase.COMMA;
							currentBand.DataKeyField += dataKeyColumn.ColumnName;
						}
					}
					else if (currentBand.Index == 0 && grid.DataSourceSchema != null && grid.DataSourceSchema.Length > 0)
					{
						// With no primary key, the root band takes its key columns from the
						// DataSourceSchema entries marked as primary key.
						currentBand.DataKeyField = string.Empty;
						for (int i = 0; i < grid.DataSourceSchema.Length; ++i)
						{
							if (grid.DataSourceSchema[i] != null && grid.DataSourceSchema[i].PrimaryKey)
							{
								if (currentBand.DataKeyField.Length > 0)
									currentBand.DataKeyField += GridRendererBase.COMMA;
								currentBand.DataKeyField += grid.DataSourceSchema[i].Name;
							}
						}
					}
				}			
			}
			else if (datasource is System.Data.IDataReader ||
				(this.grid.DesignDataSourceID.Length > 0 && this.grid.BoundDataSourceID != this.grid.DesignDataSourceID || 
				this.grid.DesignDataSourceID.Length == 0 && this.grid.BoundDataSourceID != this.grid.DataSourceID))
			{
				// A reader source, or a changed data source ID, always discards the bound columns
				// so they can be rebuilt from the new schema.
				for (int i = 0; i < currentBand.Columns.Count; i++)
				{
					if (currentBand.Columns[i].IsBound)
					{
						currentBand.Columns.Remove(currentBand.Columns[i--]);
					}
				}
			}			
			else if (currentBand.Key == null || currentBand.Key.Length == 0)
			{
				// Otherwise a band with no key gets "Band " plus its index, such as "Band 1".
				currentBand.Key = new StringBuilder().Append("Band ").Append(currentBand.Index).ToString();
			}
			
			// New columns are generated only when the band has no bound column left. Existing
			// bound columns still get their type refreshed below, so a repeated bind does not
			// create duplicates.
			bool doCols = true;

			for (int i = 0; i < currentBand.Columns.Count && doCols != false; i++)
			{
				if (currentBand.Columns[i].IsBound)
				{
					doCols = false;
				}
			}

			// A reader's schema table has one row per field. ColumnName is matched by exact key to
			// refresh column types and is used to name any generated columns. Boolean fields
			// become check-box columns. Reader sources never produce child bands.
			if (datasource is System.Data.IDataReader)
			{
				if (!grid.Page.IsPostBack || string.IsNullOrEmpty(grid.DataSourceID) || !grid.EnableViewState || !grid.Page.EnableViewState)
				{
					grid.OnInitializeBand(currentBand);
				}

				System.Data.IDataReader id = (System.Data.IDataReader)datasource;

				// GetSchemaTable gives the field descriptions without reading any record, so
				// FillRows can still read every row afterwards.
				System.Data.DataTable dt = id.GetSchemaTable();

				foreach (System.Data.DataRow row in dt.Rows)
				{
					for (int j = 0; j < currentBand.Columns.Count; j++)
					{
						if (currentBand.Columns[j].Key == (string)row["ColumnName"])
						{
							currentBand.Columns[j].internalDataType = (Type)row["DataType"];
						}
					}
					if (grid.DisplayLayout.AutoGenerateColumns)
					{					
						if (doCols)
						{
							UltraGridColumn col = new UltraGridColumn(
								((System.Web.UI.IStateManager)currentBand.Columns).IsTrackingViewState);
							col.internalDataType = (Type)row["DataType"];
							if (col.DataType.ToString().Equals( "System.Boolean"))
							{
								col.Type = ColumnType.CheckBox;
							}
							col.BaseColumnName = (string)row["ColumnName"];
							col.HeaderText = (string)row["ColumnName"];
							col.Key = col.BaseColumnName;
							col.IsBound = true;
							currentBand.Columns.Add(col);
						}
					}				
				}
			}
			else
			{
				// Reset is attempted, and its failure ignored, before looking at the first item.
				// An empty DataView or DataTable can still be described from its table schema even
				// though it has no row to inspect.
				System.Collections.IEnumerator e = datasource.GetEnumerator();
				try
				{
					e.Reset();
				}
				catch(Exception ex)
				{
				}
				if (!e.MoveNext())
				{
					DataTable renderedDataTable = null;

					if (datasource is DataView)
					{
						renderedDataTable = ((DataView)datasource).Table;
					}
					else if (datasource is DataTable)
					{
						renderedDataTable = (DataTable)datasource;
					}
					else
					{
						return false;
					}
				
					if (!grid.Page.IsPostBack || string.IsNullOrEmpty(grid.DataSourceID) || !grid.EnableViewState || !grid.Page.EnableViewState)
					{
						grid.OnInitializeBand(currentBand);
					}
			
					DataColumnCollection renderedDataColumnCollection = renderedDataTable.Columns;

					for (int i = 0; i < renderedDataColumnCollection.Count; i++)
					{
						// Columns whose type is a list cannot hold cell values, so they produce
						// neither a type update nor a generated column.
						if (!typeof(IList).IsAssignableFrom(renderedDataColumnCollection[i].DataType))
						{
							for (int j = 0; j < currentBand.Columns.Count; j++)
							{
								if (currentBand.Columns[j].Key == renderedDataColumnCollection[i].ColumnName)
								{
									currentBand.Columns[j].internalDataType = renderedDataColumnCollection[i].DataType;
									currentBand.Columns[j].propertyDescriptor = null;
								}
							}

							if (grid.DisplayLayout.AutoGenerateColumns)
							{						
								if (doCols)
								{								
									UltraGridColumn col = new UltraGridColumn(((System.Web.UI.IStateManager)currentBand.Columns).IsTrackingViewState);
									col.internalDataType = renderedDataColumnCollection[i].DataType;
									if (renderedDataColumnCollection[i].DataType.FullName.Equals("System.Boolean"))
									{
										col.Type = ColumnType.CheckBox;
									}
									col.BaseColumnName = renderedDataColumnCollection[i].ColumnName;
									col.HeaderText = renderedDataColumnCollection[i].Caption;
									col.Key = col.BaseColumnName;
									col.IsBound = true;
									currentBand.Columns.Add(col);
								}
							}
						}
					}

					// If we have support for nested bands via related tables
					// we have support for multi-file hierarchies.
					//
					if (renderedDataTable.DataSet != null)
					{
						// Picks the first relation whose parent is this table and which does not
						// point back to the same table. If the band names a child relation, only
						// that one counts, and noChildBand rules them all out.
						int i = 0;
						for (; i < renderedDataTable.DataSet.Relations.Count; i++)
						{
							DataRelation dr = renderedDataTable.DataSet.Relations[i];
							if (dr.ParentTable != renderedDataTable || dr.ParentTable == dr.ChildTable)
								continue;

							if (currentBand.ChildBandColumn.Length > 0 && currentBand.ChildBandColumn != dr.RelationName)
								continue;

							if (currentBand.ChildBandColumn == noChildBand)
								continue;

							renderedDataTable = dr.ChildTable;
							break;
						}

						// When no relation qualifies, the bands after this one are removed and the
						// method succeeds. The loop depends on the band indexer returning null
						// past the end.
						if (i >= renderedDataTable.DataSet.Relations.Count)
						{
							while (grid.Bands[currentBand.Index + 1] != null)
							{
								grid.Bands.Remove(grid.Bands[currentBand.Index + 1]);
							}
							return true;
						}

						// Creates the next band when it does not exist yet, then builds its
						// columns from the child table's default view.
						if (grid.Bands[currentBand.Index + 1] == null)
						{
							UltraGridBand newBand = new UltraGridBand(grid.DisplayLayout.IsTrackingViewState);
							newBand.Layout = grid.DisplayLayout;
							grid.DisplayLayout.Bands.Add(newBand);
						}
						FillColumns(grid, grid.Bands[currentBand.Index + 1],
							renderedDataTable.DefaultView);
					}
				}
				else
				{
					// Column layout comes from the first item's properties. A root-band Array
					// whose items are strings or have no properties becomes a simple array with
					// exactly one column and no property descriptor.
					object o = e.Current;
					bool isSimpleArray = false;
					PropertyDescriptorCollection propertyCollection =
						TypeDescriptor.GetProperties(o);

					if ((propertyCollection.Count == 0 || o is string) && datasource is Array &&
						currentBand.Index == 0)
					{
						isSimpleArray = true;
					}
					else if (propertyCollection.Count == 0)
					{
						return false;
					}

					// InitializeBand is raised unless this is a view-state postback of a grid
					// bound through DataSourceID.
					if (grid.Page == null || !grid.Page.IsPostBack || string.IsNullOrEmpty(grid.DataSourceID) || !grid.EnableViewState || !grid.Page.EnableViewState)
					{
						grid.OnInitializeBand(currentBand);
					}
					
					int count = propertyCollection.Count;

					if (isSimpleArray)
					{
						count = 1;
					}

					// horHierarchy stays true once a list property has become the child band, so
					// any later list properties of the same item are skipped.
					bool horHierarchy = false;
					DataTable renderedDataTable = null;

					if (datasource is System.Data.DataView)
					{
						renderedDataTable = ((System.Data.DataView)datasource).Table;
					}
					else if (datasource is System.Data.DataTable)
					{
						renderedDataTable = (System.Data.DataTable)datasource;
					}

					for (int i = 0; i < count; i++)
					{
						// In a hierarchical view, a list-typed property is a candidate child band
						// when ChildBandColumn is empty or names that property, and is not
						// noChildBand.
						if (!isSimpleArray && typeof(IList).IsAssignableFrom(propertyCollection[i].PropertyType) && grid.DisplayLayout.ViewType != ViewType.Flat)
						{
							if ((currentBand.ChildBandColumn.Length == 0 ||
								currentBand.ChildBandColumn == propertyCollection[i].Name) &&
								currentBand.ChildBandColumn != noChildBand)
							{
								if (horHierarchy)
									continue;

								horHierarchy = true;
								bool endLoop = false;

								// Searches forward for the first item where the property is not
								// null and recurses into it. The search stops on an empty array,
								// on an array whose first item is a string or has no properties,
								// or on DBNull. When the recursion returns false it moves on to
								// the next item. A descriptor kept from an earlier bind skips the
								// search entirely.
								while (currentBand.NextLevelPropDescriptor == null && !endLoop)
								{
									while (!endLoop && propertyCollection[i].GetValue(e.Current) == null)
									{
										endLoop = ! e.MoveNext();
									}

									if (endLoop)
										break;

									object childGridValue = propertyCollection[i].GetValue(e.Current);
									Array childGridArray = childGridValue as Array;
									bool noChildGridData = childGridArray!= null && (childGridArray.Length == 0 || TypeDescriptor.GetProperties(childGridArray.GetValue(0)).Count == 0 || childGridArray.GetValue(0) is string) ||
										childGridValue is System.DBNull;

									if (noChildGridData)
										break;

									if (grid.Bands[currentBand.Index + 1] == null)
									{
										UltraGridBand newBand = new UltraGridBand(grid.DisplayLayout.IsTrackingViewState);
										newBand.Layout = grid.DisplayLayout;
										grid.DisplayLayout.Bands.Add(newBand);
									}
									currentBand.NextLevelPropDescriptor = propertyCollection[i];
									// A false result from the child means that item's list gave no
									// columns, so the descriptor is cleared and the next item is
									// tried.
									if (!FillColumns(grid, grid.Bands[currentBand.Index + 1],
										(IEnumerable)childGridValue))
									{
										currentBand.NextLevelPropDescriptor = null;
										endLoop = ! e.MoveNext();
									}
								}

								if (currentBand.NextLevelPropDescriptor != null)
									continue;

								// No child band came from this property, so horHierarchy is
								// cleared to let a later list property try.
								horHierarchy = false;

								// If the search ran past the last item, the enumerator goes back
								// to the first item so that e.Current is valid for the next
								// property's GetValue call.
								if (endLoop)
									//	Reset the enumerator
								{
									try
									{
										e.Reset();
									}
									catch(Exception ex)
									{ }
									e.MoveNext();
								}
								continue;
							}
						}
			
						// For a scalar property, existing columns whose BaseColumnName matches it
						// (ignoring case) take its descriptor and type. A generated column takes
						// its header from the matching DataTable column's caption, and falls back
						// to the property's DisplayName.
						if (isSimpleArray || !typeof(IList).IsAssignableFrom(propertyCollection[i].PropertyType))
						{
							if (!isSimpleArray)
							{
								for (int j = 0; j < currentBand.Columns.Count; j++)
								{
									if (String.Compare(currentBand.Columns[j].BaseColumnName,
										propertyCollection[i].Name, true, CultureInfo.InvariantCulture) == 0)
									{
										currentBand.Columns[j].propertyDescriptor = propertyCollection[i];
										currentBand.Columns[j].internalDataType = propertyCollection[i].PropertyType;
									}
								}
							}

							if (grid.DisplayLayout.AutoGenerateColumns)
							{						
								if (doCols)
								{								
									UltraGridColumn col = new UltraGridColumn(
										((System.Web.UI.IStateManager)currentBand.Columns).IsTrackingViewState);
									if (!isSimpleArray)
									{
										col.propertyDescriptor = propertyCollection[i];
										col.internalDataType =
											col.propertyDescriptor.PropertyType;
									}

									if (col.DataType.ToString().Equals("System.Boolean"))
									{
										col.Type = ColumnType.CheckBox;
									}

									if (!isSimpleArray)
									{
										col.BaseColumnName =
											col.propertyDescriptor.Name;
									}

									if (renderedDataTable != null)
									{

										int j = 0;

										for (; j < renderedDataTable.Columns.Count; j++)
										{
											if (String.Compare(col.BaseColumnName,
												renderedDataTable.Columns[j].ColumnName, true, CultureInfo.InvariantCulture) == 0)
											{
												col.HeaderText = renderedDataTable.Columns[j].Caption;
												break;
											}
										}

										if (j == renderedDataTable.Columns.Count)
										{
											col.HeaderText = col.propertyDescriptor.DisplayName;
										}
									}
									else if (!isSimpleArray)
									{
										col.HeaderText =
											col.propertyDescriptor.DisplayName;
									}

									col.Key = col.BaseColumnName;
									col.IsBound = true;
									currentBand.Columns.Add(col);
								}
							}
						}
					}
					
					// When no child band was found and the columns were generated fresh, every
					// band below this one is removed.
					if (!horHierarchy)
					{
						if (doCols)
						{
							while (grid.Bands[currentBand.Index + 1] != null)
							{
								grid.Bands.Remove(grid.Bands[currentBand.Index + 1]);
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted RowFilter literal: O'Brien
		/// becomes O''Brien.
		/// </summary>
		private static string EscapeFilterValue(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		/// <summary>
		/// Primitive values other than char, and decimals, are written without quotes, so 42 stays
		/// 42. Everything else is quoted and escaped.
		/// </summary>
		private static string FormatFilterValue(object value)
		{
			if (value != null && !(value is char) && (value.GetType().IsPrimitive || value is decimal))
			{
				return Convert.ToString(value);
			}
			return "'" + EscapeFilterValue(value) + "'";
		}

		/// <summary>
		/// Wraps the text in # as a date literal, so text T becomes #T#. Text that already contains
		/// # is quoted as a string instead, so the literal is not broken.
		/// </summary>
		private static string FormatDateFilterValue(object value)
		{
			string text = Convert.ToString(value);
			if (text.IndexOf('#') >= 0)
			{
				return "'" + EscapeFilterValue(text) + "'";
			}
			return "#" + text + "#";
		}

		/// <summary>
		/// Fills rows from the source for currentBand. For a DataView it first folds the band's
		/// filters and sort into the view. It then reads either a data reader or an enumerable,
		/// applies paging and load-on-demand limits, matches rows to data keys, and recurses into
		/// child rows through NextLevelPropDescriptor.
		/// </summary>
		internal void FillRows(UltraWebGrid grid, RowsCollection rows, System.Collections.IEnumerable datasource)
		{
			if (datasource is DataView)
			{
				DataView dataView = (DataView)datasource;

				// SelectWhere is ANDed with the existing filter, each side in parentheses, for
				// example "(A) AND (B)". SelectSort is appended after any existing sort, separated
				// by a comma.
				if (currentBand.SelectWhere.Length > 0)
				{
					if(dataView.RowFilter.Length>0)
						dataView.RowFilter = "(" + dataView.RowFilter + ") AND (" + currentBand.SelectWhere + ")";
					else
						dataView.RowFilter = currentBand.SelectWhere;
				}

				if (currentBand.SelectSort.Length > 0)
				{
					if(dataView.Sort.Length> 0)
						dataView.Sort = dataView.Sort + "," + currentBand.SelectSort;
					else
						dataView.Sort = currentBand.SelectSort;
				}

				// Server-side filters apply when no filter drop-down request is pending, and
				// either the band is not grouped and filters on the server, or it filters on the
				// client under Xml load on demand.
				bool doRowFilter =  (grid._filterColumnForDataAck == null && ((!currentBand.IsGrouped() && 
					currentBand.AllowRowFilteringResolved == RowFiltering.OnServer) || 
					(this.grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && 
					currentBand.AllowRowFilteringResolved == RowFiltering.OnClient)));

				bool doWhere = !UltraWebGrid.IsNullOrEmpty(currentBand.sqlWhere);
				bool doColumnFilters = doRowFilter && currentBand.RowFilterModeResolved == RowFilterMode.AllRowsInBand && currentBand.HasColumnFilters;
				bool doCellFilters = doRowFilter && currentBand.RowFilterModeResolved == RowFilterMode.SiblingRowsOnly && rows.HasColumnFilters;
				
				// For example, an existing filter "Qty>0", sqlWhere "Region='W'" and a string
				// column filter Name = O'Neil give "(Qty>0) AND (Region='W') AND
				// (Name='O''Neil')". Only each filter's first condition is used, as an equality.
				// Unbound columns, Empty and NotEmpty operators, and conditions that contain the
				// all condition are skipped.
				if (doWhere || doColumnFilters || doCellFilters)
				{
					string rowFilter = dataView.RowFilter;
					bool hasRowFilter = ! UltraWebGrid.IsNullOrEmpty(rowFilter);
					if (hasRowFilter)
						rowFilter = "(" + rowFilter + ")";

					if (doWhere)
					{
						if (hasRowFilter)
							rowFilter += " AND (";

						rowFilter += currentBand.sqlWhere; 
						
						if (hasRowFilter)
							rowFilter += ")";
					}
				
					if (doColumnFilters)
					{
						int total = currentBand.ColumnFilters.Count;

						for (int j = 0; j < total; j++)
						{
							ColumnFilter cf = (ColumnFilter)currentBand.ColumnFilters.GetItem(j);

							if ( cf!=null && 
								cf.HasFilterConditions && 
								cf.FilterConditions.Count > 0 )
							{
								FilterCondition fc = (FilterCondition)cf.FilterConditions.GetItem(0);
								
								UltraGridColumn col = cf.Column;

								if (col.IsBound && 
									fc.ComparisonOperator != FilterComparisionOperator.Empty &&
									fc.ComparisonOperator != FilterComparisionOperator.NotEmpty && !cf.FilterConditions.ContainsAllCondition)
								{
									hasRowFilter = ! UltraWebGrid.IsNullOrEmpty(rowFilter);
									if (hasRowFilter)
										rowFilter += " AND (";

									// The column's DataType string picks the literal form: quoted
									// string, date literal, or FormatFilterValue for everything
									// else.
									switch ( col.DataType )
									{
										case "System.String":
												rowFilter = rowFilter + col.Key + "='" + EscapeFilterValue(fc.CompareValue) + "'";
											break;
										case "System.DateTime":											
											rowFilter = rowFilter + col.Key + "=" + FormatDateFilterValue(fc.CompareValue);
											break;
										default:
											rowFilter = rowFilter + col.Key + "=" + FormatFilterValue(fc.CompareValue);
											break;
									}									
									
									if (hasRowFilter)
										rowFilter += ")";
								}
							}
						}
					}

					// Sibling-only filters come from this rows collection, not from the band. They
					// have no date case, so non-string values go through FormatFilterValue.
					if (doCellFilters)
					{
						int total = rows.ColumnFilters.Count;
						for (int i = 0; i < total; i++)
						{
							ColumnFilter cf = rows.ColumnFilters[i];

							if (cf != null && cf.HasFilterConditions &&
								cf.FilterConditions.Count > 0 && !cf.FilterConditions.ContainsAllCondition)
							{
								FilterCondition fc = cf.FilterConditions[0];

								UltraGridColumn col = cf.Column;

								if (col.IsBound && 
									fc.ComparisonOperator != FilterComparisionOperator.Empty && fc.ComparisonOperator != FilterComparisionOperator.NotEmpty)
								{
									hasRowFilter = ! UltraWebGrid.IsNullOrEmpty(rowFilter);

									if (hasRowFilter)
										rowFilter += " AND (";
									if (col.DataType == "System.String")
									{
										rowFilter = rowFilter + cf.Column.Key + "='" + EscapeFilterValue(fc.CompareValue) + "'";
									}
									else
									{
										rowFilter = rowFilter + cf.Column.Key + "=" + FormatFilterValue(fc.CompareValue);
									}
									
									if ( hasRowFilter)
										rowFilter += ")";
								}
							}
						}
					}
					dataView.RowFilter = rowFilter;
					// With no SelectWhere, a child-rows request takes the first row of the
					// filtered view as the one to expand.
					if (currentBand.SelectWhere.Length == 0 && this.grid.XmlRequestType == XmlHTTPRequestType.LoadChildRows)
					{
						currentBand.RowToExpand = 0;
					}
				}
				else if (currentBand.SortedColumns.Count > 0 )
				{
					// Used only when no filter was applied above. Sorted bound columns become a
					// sort list: Name ascending and Date descending give "Name,Date DESC", which
					// is appended after any existing sort.
					StringBuilder sort = new StringBuilder();
					for (int i = 0; i < currentBand.SortedColumns.Count; i++)
					{
						if (currentBand.SortedColumns[i].IsBound)
						{
							if (sort.Length > 0)
								sort.Append(",");
							sort.Append(currentBand.SortedColumns[i].BaseColumnName);
							if (currentBand.SortedColumns[i].SortIndicator == SortIndicator.Descending)
								sort.Append(" DESC");
						}
					}
					if (dataView.Sort.Length > 0)
						dataView.Sort = dataView.Sort + (sort.Length > 0 ? "," : "") + sort.ToString();
					else
						dataView.Sort = sort.ToString();
				}

				// The root band's total is the view's count after filtering. A custom bind keeps a
				// total that was already set.
				if (currentBand.Index == 0)
				{
					if (grid.serverRowsLength == -1 || !grid.CustomBind)
					{
						grid.serverRowsLength = dataView.Count;
					}
				}

				// sortOrder is applied only if every comma-separated part names a table column,
				// optionally followed by " DESC". "Name,Age DESC" passes. "Name ASC" and "Name,
				// Age" fail, because " ASC" is not stripped and the space makes " Age" a name that
				// does not exist.
				if (currentBand.sortOrder != null && currentBand.sortOrder.Length > 0)
				{
					string []sortOrders = currentBand.sortOrder.Split(',');
					bool applySort = true;
					foreach (string sortElem in sortOrders)
					{
						if (! dataView.Table.Columns.Contains(sortElem))
						{
							if (sortElem.EndsWith(" DESC"))
							{
								string tmpSortElem = sortElem.Substring(0, sortElem.Length - 5);

								if (!dataView.Table.Columns.Contains(tmpSortElem))
								{
									applySort = false;
								}
							}
							else
							{
								applySort = false;
							}
						}
					}
					if (applySort)
					{
						if (dataView.Sort.Length > 0)
							dataView.Sort = dataView.Sort + "," + currentBand.sortOrder;
						else
							dataView.Sort = currentBand.sortOrder;
					}
				}
			}							

			UltraGridRow row = null;

			// Existing rows are dropped in modes other than Automatic, except a non-XmlHttp Xml
			// request without paging. In Automatic mode the rows are kept and reused by position
			// below.
			if (((grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Automatic && 
				(grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Xml ||
				grid.IsXmlHttpRequest)) || 
				(grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml &&
				grid.DisplayLayout.Pager.AllowPaging)))
			rows.Clear(true);
	
			// Key names are trimmed, so "Id, Line" matches the columns Id and Line. One key gives
			// a scalar DataKey; several give an object array indexed by key position.
			string []dataKeys = null;
			if (currentBand.DataKeyField != null)
			{
				dataKeys = currentBand.DataKeyField.Split(',');
				// Any spaces will cause quite a bit of pain for us.
				//
				for (int i = 0; i < dataKeys.Length; i++)
				{
					dataKeys[i] = dataKeys[i].Trim();
				}
			}
		
			// Under Automatic load on demand, rows that are already filled are not read again from
			// a reader.
			if (datasource is System.Data.IDataReader)
			{
				if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic && rows.Count > 0)
				{
					return;
				}

				// The total is counted one record at a time unless a custom bind already set it.
				bool resCount = false;
				if (grid.serverRowsLength == -1 || !grid.CustomBind)
				{
					resCount = true;
					grid.serverRowsLength = 0;
				}

				System.Data.IDataReader id = (System.Data.IDataReader)datasource;

				System.Data.DataTable dt = id.GetSchemaTable();

				while (id.Read())
				{
					if (resCount)
					{
						grid.serverRowsLength++;
					}
					
					row = new UltraGridRow(grid.DisplayLayout.IsTrackingViewState);
					if (dataKeys != null && dataKeys.Length > 1)
					{
						row.DataKey = new object[dataKeys.Length];
					}

					for (int i = 0; i < currentBand.Columns.Count; i++)
					{
						UltraGridCell cell = new UltraGridCell();
						row.Cells.Add(cell);

						// Each column is matched to a reader field by comparing its
						// BaseColumnName, without case, to the schema's ColumnName. A column with
						// no matching field keeps an empty cell, and DBNull becomes null.
						for (int j = 0; j < dt.Rows.Count; j++)
						{
							if (String.Compare((string) dt.Rows[j]["ColumnName"],
								currentBand.Columns[i].BaseColumnName, true, CultureInfo.InvariantCulture) == 0)
							{
								cell.Value = id.GetValue(j);
								break;
							}
						}

						{
							if (cell.Value is System.DBNull)
							{
								cell.Value = null;
							}
						}
						if (dataKeys != null)
						{
							for (int k = 0; k < dataKeys.Length; k++)
							{
								if (String.Compare(dataKeys[k], 
									currentBand.Columns[i].BaseColumnName, true, CultureInfo.InvariantCulture) == 0)
								{
									if (row.DataKey == null)
									{
										row.DataKey = cell.Value;
									}
									else
									{
										((object[])row.DataKey)[k] = cell.Value;
									}
									break;
								}
							}
						}
					}
					row.setParentCollection(rows);
					rows.Add(row, true, false);
					grid.OnInitializeRow(row, id);

					DetectFilterDropDownValue(row);

					if (grid.DesignMode)
					{
						if (rows.Count >= sampleRowsCount)
						{
							break;
						}
					}

				}

				return;
			}

			// An empty enumeration adds nothing and leaves the existing rows in place.
			System.Collections.IEnumerator e = datasource.GetEnumerator();
			try
			{
				e.Reset();
			}
			catch(Exception ex)
			{ }
			if (!e.MoveNext())
			{
				return;
			}

			// Filling child rows. Under Automatic load on demand, a collapsed parent only shows
			// its expand indicator and drops its children, so they are filled when it is expanded.
			if (rows.Owner != null)
			{
				UltraGridRow expandingRow = (UltraGridRow)rows.Owner;
				if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic)
				{
					// Checking if row is expanded
					if (!expandingRow.Expanded)
					{
						expandingRow.ShowExpand = true;
						if (rows.Count > 0)
						{
							rows.Clear();
						}
						return;
					}
				}
				else if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml)
				{
					// Under Xml load on demand, child rows are filled only for the row the XmlHttp
					// request targets (RowToExpand is not -1), or for a parent that is already
					// expanded on a regular request. A pending filter drop-down request fills them
					// regardless.
					if (!expandingRow.Expanded)
						expandingRow.ShowExpand = true;

					if (grid._filterColumnForDataAck == null)
					{
						// if row should be expanded automatically
						if ( expandingRow.Band.RowToExpand == -1 && grid.IsXmlHttpRequest || 
							// or if the row is not expanded on a regular request
							(!expandingRow.Expanded) && !grid.IsXmlHttpRequest)
							return;
					}
				}
			}
		
			bool resetCount = false;
			// For sources other than a DataView, the root total is zeroed here and counted per
			// item in the loop. A DataView's total was already taken from its count.
			if (grid.serverRowsLength == -1 || !grid.CustomBind)
			{
				resetCount = true;
				if (!(datasource is DataView) && currentBand.Index == 0)
				{
					grid.serverRowsLength = 0;
				}
			}

			// The simple-array shape applies only to a root-band Array or ArrayList whose first
			// item is a string or has no properties. Any other item with no properties leaves
			// nothing to bind.
			bool simpleArray = false;
			object firstItem = e.Current;

			PropertyDescriptorCollection propertyCollection =
				TypeDescriptor.GetProperties(firstItem);

			if ((propertyCollection.Count == 0 || firstItem is string))
			{
				if (datasource is System.Array ||
					datasource is System.Collections.ArrayList)
				{
					// Only use the simple array logic for the root band.
					//
					if (currentBand.Index == 0)
					{
						simpleArray = true;
					}
				}
			}
			if (!simpleArray && propertyCollection.Count == 0)
				return;

			int count = propertyCollection.Count;

			if (simpleArray)
				count = 1;

			// The zero-based position of the current item in the source, counting items that are
			// skipped.
			int rowPlane = -1;

			int startRange = 0;
			int endRange = 0;
			// Automatic load-on-demand paging selects an inclusive range of items: page 3 with
			// size 10 selects items 20 to 29. Rows are then addressed by rowPlane minus
			// startRange.
			if (currentBand.Index == 0 && 
				grid.DisplayLayout.Pager.AllowPaging && 
				!grid.DisplayLayout.EnableInternalRowsManagement &&
				grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic)
			{
				startRange = (grid.DisplayLayout.Pager.CurrentPageIndex - 1) * 
					grid.DisplayLayout.Pager.PageSize;

				endRange = startRange + 
					grid.DisplayLayout.Pager.PageSize - 1;
			}

			foreach (object item in datasource)
			{
				rowPlane++;
				if (!(datasource is System.Data.DataView) && currentBand.Index == 0)
				{
					if(resetCount)
						grid.serverRowsLength++;
					// Once the root rows reach rowsRange under Xml load on demand, the remaining
					// items are only counted, so serverRowsLength still ends up as the full total.
					if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml &&
						rows.Count == rowsRange)
					{
						continue;
					}
				}

				if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml &&
					!grid.DisplayLayout.Pager.AllowCustomPaging)
				{
					// When a row to expand is set, only that item is processed. Items before it
					// are skipped and the loop ends after it.
					if (currentBand.RowToExpand != -1 && rowPlane != currentBand.RowToExpand
						&& grid._filterColumnForDataAck == null)
					{
						if (rowPlane >= currentBand.RowToExpand)
							break;
						continue;
					}

					// Root items before rowToStart belong to earlier pages.
					if (currentBand.Index == 0 && rowPlane < grid.rowToStart && !grid.CustomBind)
						continue;
				}
				if (startRange > 0 && rowPlane < startRange)
					continue;
				if (endRange > 0 && rowPlane > endRange)
					continue;
				// Finds the child band's property when none is set yet and a next band exists:
				// either the property named by ChildBandColumn, or, when that is empty, the first
				// list property whose first element has properties. An empty list ends the search
				// for this item, and the next item tries again.
				if (!simpleArray && grid.DisplayLayout.ViewType != ViewType.Flat && 
					currentBand.NextLevelPropDescriptor == null && 
					currentBand.Index < grid.Bands.Count - 1)
				{
					for (int i = 0; i < count; i++)
					{
						if (typeof(IList).IsAssignableFrom(propertyCollection[i].PropertyType))
						{
							if (currentBand.ChildBandColumn == propertyCollection[i].Name &&
								currentBand.ChildBandColumn != noChildBand)
							{
								currentBand.NextLevelPropDescriptor = propertyCollection[i];
								break;
							}
							else if (currentBand.ChildBandColumn.Length == 0 &&
								currentBand.ChildBandColumn != noChildBand)
							{
								IEnumerable dataForColumn = (IEnumerable)propertyCollection[i].GetValue(item);
								IEnumerator enmr = dataForColumn.GetEnumerator();
								enmr.Reset();

								if (!enmr.MoveNext())
								{
									break;
								}

								PropertyDescriptorCollection attribs = TypeDescriptor.GetProperties(enmr.Current);

								if (attribs.Count > 0 )
								{
									currentBand.NextLevelPropDescriptor = propertyCollection[i];
									break;
								}
							}
						}
					}
				}

				// Positions past the existing rows get new rows. A position that already has a
				// row, kept from an earlier bind, reuses that row.
				if (rowPlane - startRange >= rows.CountPlanes)
				{					
					row =
						new UltraGridRow(grid.DisplayLayout.IsTrackingViewState);
					if (dataKeys != null && dataKeys.Length > 1)
					{
						row.DataKey = new object[dataKeys.Length];
					}

					int columnsCount = currentBand.Columns.Count;

					ColumnsCollection columnsCollection = currentBand.Columns;

					for (int i = 0; i < columnsCount; i++)
					{
						if (!typeof(IList).IsAssignableFrom(columnsCollection[i].internalDataType))
						{						
							UltraGridCell cell = new UltraGridCell();
							row.Cells.Add(cell);
							
							// A column without a descriptor is bound lazily to the property whose
							// DisplayName matches its BaseColumnName, ignoring case.
							if (!simpleArray && columnsCollection[i].propertyDescriptor == null)
							{
								for (int j = 0; j < propertyCollection.Count; j++)
								{
									if (string.Compare(columnsCollection[i].BaseColumnName,
										propertyCollection[j].DisplayName, true, CultureInfo.InvariantCulture) == 0)
									{
										columnsCollection[i].propertyDescriptor = propertyCollection[j];
										columnsCollection[i].internalDataType = propertyCollection[j].PropertyType;
										break;
									}
								}
							}							

							if (simpleArray)
							{
								cell.Value = item;
								if (cell.Value is System.DBNull)
								{
									cell.Value = null;
								}
							}
							else if (columnsCollection[i].propertyDescriptor != null)
							{
								try
								{
									cell.Value = columnsCollection[i].propertyDescriptor.GetValue(item);
								}
								catch (Exception ex)
								{
									// In design mode a failed read puts placeholder text in the
									// cell.
									if (grid.DesignMode)
									{
										cell.Value = "abc";
									}
									else
									{
										// Outside design mode, the descriptors are re-read from
										// this item, since its type can differ from the first
										// item's, and the read is tried once more. If it still
										// fails, the cell stays empty.
										try 
										{
											propertyCollection =
												TypeDescriptor.GetProperties(item);

											for (int j = 0; j < propertyCollection.Count; j++)
											{
												if (string.Compare(currentBand.Columns[i].BaseColumnName,
													propertyCollection[j].DisplayName, true, CultureInfo.InvariantCulture) == 0)
												{
													currentBand.Columns[i].propertyDescriptor = propertyCollection[j];
													currentBand.Columns[i].internalDataType = propertyCollection[j].PropertyType;
													break;
												}
											}

											cell.Value = currentBand.Columns[i].propertyDescriptor.GetValue(item);
										}
										catch (Exception ex2)
										{}
									}
								}

								if (cell.Value is System.DBNull)
								{
									cell.Value = null;
								}

								// A key column's value goes into DataKey. With two keys Id and
								// Line, Line's value goes into slot 1 of the array.
								if (dataKeys != null)
								{
									for (int j = 0; j < dataKeys.Length; j++)
									{
										if (String.Compare(dataKeys[j],
											columnsCollection[i].BaseColumnName, true, CultureInfo.InvariantCulture) == 0)
										{
											if (row.DataKey == null)
											{
												if (dataKeys.Length > 1)
												{
													row.DataKey = new object[dataKeys.Length];
													((object[])row.DataKey)[0] = cell.Value;
												}
												else
												{
													row.DataKey = cell.Value;
												}
											}
											else
											{
												if (dataKeys.Length > 1)
												{
													((object[])row.DataKey)[j] = cell.Value;
												}
												else
												{
													row.DataKey = cell.Value;
												}
											}
											break;
										}
									}
								}
							}
						}
					}
					row.setParentCollection(rows);
					rows.Add(row, true, false);
				}
				else
				{
					// A reused row still needs column descriptors when the first column has none,
					// for example after state was restored without them.
					if (currentBand.Columns.Count > 0 && 
						currentBand.Columns[0].propertyDescriptor == null)
					{
						for (int i = 0; i < currentBand.Columns.Count; i++)
						{
							if (!typeof(IList).IsAssignableFrom(currentBand.Columns[i].internalDataType) &&
								!simpleArray && currentBand.Columns[i].propertyDescriptor == null)
							{
								for (int j = 0; j < propertyCollection.Count; j++)
								{
									if (string.Compare(currentBand.Columns[i].BaseColumnName,
										propertyCollection[j].DisplayName, true, CultureInfo.InvariantCulture) == 0)
									{
										currentBand.Columns[i].propertyDescriptor = propertyCollection[j];
										currentBand.Columns[i].internalDataType = propertyCollection[j].PropertyType;
										break;
									}
								}
							}
						}
					}

					row = rows.GetRowPlane(rowPlane - startRange);					

					// If the row at this position has a different data key, its sibling rows are
					// searched for the row whose key matches the item, and that row is used.
					if (dataKeys != null && !row.IsDataKeyEqual(item, dataKeys))
					{
						RowsCollection visibleRows = row.ParentCollection;

						for (int i = 0; i < visibleRows.Count; i++)
						{
							if (visibleRows[i].IsDataKeyEqual(item, dataKeys))
							{
								row = visibleRows[i];
								break;
							}
						}
					}
				}

				// Under Automatic load on demand, the row at the band's RowToExpand position
				// within the page is expanded.
				if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic &&
					rowPlane - startRange == currentBand.RowToExpand)
				{
					row.Expanded = true;
				}

				grid.OnInitializeRow(row, item);

				DetectFilterDropDownValue(row);

				// Child rows use the next band. currentBand is switched to it for the recursive
				// FillRows and switched back afterwards.
				if (grid.DisplayLayout.ViewType != ViewType.Flat && 
					currentBand.NextLevelPropDescriptor != null &&
					(currentBand.NextLevelPropDescriptor.GetValue(item)) != null)
				{
						PropertyDescriptor prop = currentBand.NextLevelPropDescriptor;
						row.Rows.Band = grid.Bands[rows.Band.Index + 1];
						currentBand = grid.Bands[currentBand.Index + 1];
						FillRows(grid, row.Rows,
							(IEnumerable)prop.GetValue(item));
						currentBand = grid.Bands[currentBand.Index - 1];
						// Once the root row limit is reached, a DataView raises InitializeRow for
						// the row again and stops, while other sources keep looping so their items
						// are still counted.
						if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && currentBand.Index == 0 && rows.Count == rowsRange)
						{
							if (datasource is DataView)
							{
								grid.OnInitializeRow(row, item);
								DetectFilterDropDownValue(row);
								break;
							}
							continue;
						}
				}
				// Under Xml load on demand, a full root page or the rowsRange limit stops a
				// DataView, whose total is already known. Other sources continue so that counting
				// goes on.
				if (grid.DisplayLayout.LoadOnDemand == LoadOnDemand.Xml && currentBand.Index == 0)
				{
					if (rows.Count == rowsRange ||
						(grid.DisplayLayout.Pager.AllowPaging && 
						!grid.DisplayLayout.Pager.AllowCustomPaging && 
						grid.DisplayLayout.Pager.PageSize <= rows.Count))
					{
						if (datasource is DataView) break; else continue;
					}
				}
				if (grid.DesignMode)
				{
					if (rows.Count >= sampleRowsCount)
					{
						break;
					}
				}
			}

			// rowPlane + 1 is the number of items enumerated, so a source of 57 items sets
			// AutoRowCount to 57.
			if (endRange > 0)
				grid.AutoRowCount = rowPlane + 1;
		}

		/// <summary>
		/// While a filter drop-down request is pending, collects the distinct, non-blank texts of
		/// the requested column from each non-group row of that column's band.
		/// </summary>
		private void DetectFilterDropDownValue(UltraGridRow r)
		{
			if ( this.grid._filterColumnForDataAck != null )
			{
				if ( !( r is GroupByRow ) )
				{
					if ( r.Band.Index == this.grid._filterColumnForDataAck.Band.Index )
					{
						if ( this.grid._filterColumnForDataAck.Band.RowFilterModeResolved == RowFilterMode.AllRowsInBand || this.grid._filterColumnForDataAck.Band.Index == 0 )
						{
							string cellText = r.Cells[this.grid._filterColumnForDataAck.Index].GetText() ;
							if ( cellText!=null && cellText.Length>0 && cellText.Trim().Length>0)
								if ( ! this.grid._filterValuesGatheredAtBind.Contains( cellText ) )
									this.grid._filterValuesGatheredAtBind.Add( cellText );

						}
						else
						{
							string cellText = r.Cells[this.grid._filterColumnForDataAck.Index].GetText() ;
							if ( cellText!=null && cellText.Length>0 && cellText.Trim().Length>0)
								if ( ! this.grid._filterValuesGatheredAtBind.Contains( cellText ) )
									this.grid._filterValuesGatheredAtBind.Add( cellText );							
						}
					}
				}
			}
		}
		/// <summary>
		/// Handles three kinds of items: INavigateUIData items such as site map nodes,
		/// IHierarchyData that wraps an XmlElement, and IXPathNavigable items. A null or empty
		/// source, or any other item type, binds nothing.
		/// </summary>
		private void BindHierarchy(System.Collections.IEnumerable datasource, RowsCollection rows)
		{
			if (datasource == null)
				return;

			System.Web.UI.IHierarchicalEnumerable he = datasource as System.Web.UI.IHierarchicalEnumerable;

			System.Collections.IEnumerator e = datasource.GetEnumerator();
			try
			{
				e.Reset();
			}
			catch(Exception ex)
			{}

			if (!e.MoveNext())
				return;
			
			System.Web.UI.IHierarchyData hData = null;

			if (e.Current is System.Web.UI.INavigateUIData)
			{
				FillNavigateUIDataColumns();

				// Rows are cleared in modes other than Automatic, except a non-XmlHttp Xml
				// request.
				if (grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Automatic)
				{
					if (grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Xml ||
						grid.IsXmlHttpRequest)
					{
						rows.Clear(true);
					}
				}

				foreach (object o in datasource)
				{
					if (grid.DesignMode)
					{
						if (rows.Count >= sampleRowsCount)
						{
							break;
						}
					}

					// Stops at the first item whose hierarchy data is not INavigateUIData. Rows
					// added before it are kept.
					hData = he.GetHierarchyData(o);

					if (hData.Item is System.Web.UI.INavigateUIData)
					{
						FillNavigateUIDataRow(hData, rows);
					}
					else
					{
						return;
					}
				}
			}
			else if (e.Current is System.Web.UI.IHierarchyData)
			{
				hData = (System.Web.UI.IHierarchyData)e.Current;
				System.Xml.XmlElement element = hData.Item as XmlElement;
				if (element == null)
					return;

				// An element with no parent, or directly under the document, is not made a row;
				// its children are bound into the same rows instead.
				if (element.ParentNode == null || element.ParentNode.Name == "#document")
				{
					BindHierarchy(hData.GetChildren(), rows);
					return ;
				}

				System.Xml.XPath.XPathNavigator navigator = element.CreateNavigator();

				NavigateAndFillXPathData(navigator, rows);
			}
			else if (e.Current is System.Xml.XPath.IXPathNavigable)
			{
				System.Xml.XPath.XPathNavigator navigator = (e.Current as System.Xml.XPath.IXPathNavigable).CreateNavigator();

				NavigateAndFillXPathData(navigator, rows);
			}
			else
				return;
		}

		/// <summary>
		/// Builds the navigation-data columns once per band per bind, using IsBound and MarkBound,
		/// which ResetBandsDB clears. When a deeper level has no band yet, a new band is created
		/// and appended. Every band that is reached raises bandsDepth.
		/// </summary>
		private void FillNavigateUIDataColumns()
		{
			if (currentBand != null && currentBand.IsBound())
				return;

			if (currentBand != null)
			{
				// A changed data source ID discards the bound columns so they can be rebuilt.
				if (grid.DesignDataSourceID.Length > 0 && grid.BoundDataSourceID != grid.DesignDataSourceID||
					grid.DesignDataSourceID.Length == 0 && grid.BoundDataSourceID != grid.DataSourceID)
				{
					for (int i = 0; i < currentBand.Columns.Count; i++)
					{
						if (currentBand.Columns[i].IsBound)
						{
							currentBand.Columns.Remove(currentBand.Columns[i--]);
						}
					}
				}
			}

			if (currentBand == null)
			{
				currentBand = new UltraGridBand(grid.DisplayLayout.IsTrackingViewState);
				currentBand.Layout = grid.DisplayLayout;
				grid.DisplayLayout.Bands.Add(currentBand);
			}

			bool doCols = true;

			for (int i = 0; i < currentBand.Columns.Count && doCols != false; i++)
			{
				if (currentBand.Columns[i].IsBound)
				{
					doCols = false;
				}
			}

			currentBand.MarkBound();

			bandsDepth++;

			if (!grid.DisplayLayout.AutoGenerateColumns)
			{
				return;
			}

			if (!doCols)
			{
				return;
			}

			// The three columns are created in the same order FillNavigateUIDataRow writes its
			// cells: description, title, then URL as a hyperlink. Both auto-generation checks
			// above return before InitializeBand is raised.
			CreateStringColumn(currentBand, SR.GetString("SiteMapDescription"));
			CreateStringColumn (currentBand, SR.GetString("SiteMapTitle"));

			UltraGridColumn hlcol = CreateStringColumn(currentBand, SR.GetString("SiteMapUrl"));
			hlcol.Type = ColumnType.HyperLink;

			if (!grid.Page.IsPostBack || string.IsNullOrEmpty(grid.DataSourceID) || !grid.EnableViewState || !grid.Page.EnableViewState)
			{
				grid.OnInitializeBand(currentBand);
			}

			if (currentBand.Index == 0)
			{
				if (!grid.Page.IsPostBack || !grid.EnableViewState || !grid.Page.EnableViewState)
				{
					grid.OnInitializeLayout(grid.DisplayLayout);
				}
			}
		}

		/// <summary>
		/// Adds one row for a navigation node, with cells Description, Name and NavigateUrl and Tag
		/// set to the node's Value. Children go into the next band. InitializeRow is raised only
		/// after the children are filled.
		/// </summary>
		private void FillNavigateUIDataRow(System.Web.UI.IHierarchyData hData, RowsCollection rows)
		{
			if (grid.DesignMode)
			{
				if (rows.Count >= sampleRowsCount)
				{
					return;
				}
			}

			System.Web.UI.INavigateUIData data = hData as System.Web.UI.INavigateUIData;

			UltraGridRow row = new UltraGridRow(grid.DisplayLayout.IsTrackingViewState);

			UltraGridCell cell = new UltraGridCell();
			row.Cells.Add(cell);
			cell.Value = data.Description;

			cell = new UltraGridCell();
			row.Cells.Add(cell);
			cell.Value = data.Name;

			cell = new UltraGridCell();
			row.Cells.Add(cell);
			cell.Value = data.NavigateUrl;

			row.Tag = data.Value;

			row.setParentCollection(rows);
			rows.Add(row, true, false);

			if (grid.DisplayLayout.ViewType != ViewType.Flat)
			{
				if (hData.HasChildren)
				{
					// If the next band does not exist, the indexer yields null and
					// FillNavigateUIDataColumns creates and appends one. The parent band is
					// restored by its saved index afterwards.
					int savedBandIndex = currentBand.Index;
					currentBand = grid.DisplayLayout.Bands[savedBandIndex + 1];
					BindHierarchy(hData.GetChildren(), row.Rows);
					currentBand = grid.DisplayLayout.Bands[savedBandIndex];
				}
			}

			grid.OnInitializeRow(row, data);

			DetectFilterDropDownValue(row);
		}

		/// <summary>
		/// Builds an XML band's columns once per bind. The band is renamed to the element's name
		/// when that name differs, when the parent's ChildBandColumn names another element, or when
		/// the data source ID changed. Its bound columns are then dropped.
		/// </summary>
		private void FillXPathDataColumns(System.Xml.XPath.XPathNavigator navigator)
		{
			if (currentBand != null && currentBand.IsBound())
				return;

			if (currentBand != null)
			{
				if (currentBand.BaseTableName != navigator.Name ||
					(currentBand.Index > 0 && grid.Bands[currentBand.Index - 1].ChildBandColumn.Length > 0 && grid.Bands[currentBand.Index - 1].ChildBandColumn != navigator.Name)||
					(grid.DesignDataSourceID.Length > 0 && grid.BoundDataSourceID != grid.DesignDataSourceID ||
					grid.DesignDataSourceID.Length == 0 && grid.BoundDataSourceID != grid.DataSourceID))
				{
					// First moves the navigator to the element that belongs to this band. If there
					// is no such sibling, the band is left as it is.
					if (!MoveToNextBandNode(navigator))
						return;

					currentBand.Key = navigator.Name;
					currentBand.BaseTableName = currentBand.Key;
					currentBand.AddButtonCaption  = currentBand.Key;

					for (int i = 0; i < currentBand.Columns.Count; i++)
					{
						if (currentBand.Columns[i].IsBound)
						{
							currentBand.Columns.Remove(currentBand.Columns[i--]);
						}
					}
				}				
			}

			if (currentBand == null)
			{
				if (!MoveToNextBandNode(navigator))
					return;

				currentBand = new UltraGridBand(grid.DisplayLayout.IsTrackingViewState);
				currentBand.Layout = grid.DisplayLayout;

				currentBand.BaseTableName = navigator.Name;
				currentBand.Key = navigator.Name;
				currentBand.AddButtonCaption  = navigator.Name;
				grid.DisplayLayout.Bands.Add(currentBand);
			}

			bool doCols = true;

			for (int i = 0; i < currentBand.Columns.Count && doCols != false; i++)
			{
				if (currentBand.Columns[i].IsBound)
				{
					doCols = false;
				}
			}

			currentBand.MarkBound();

			bandsDepth++;

			if (!grid.DisplayLayout.AutoGenerateColumns)
			{
				return;
			}

			if (!doCols)
			{
				return;
			}

			// attributes
			if (navigator.HasAttributes)
			{
				// One string column is created for each attribute of the first matching element,
				// and the navigator returns to the element afterwards. Attributes that appear only
				// on later elements are added while the rows are filled.
				navigator.MoveToFirstAttribute();
				do
				{
					CreateStringColumn(currentBand, navigator.Name);				
				}
				while (navigator.MoveToNextAttribute());
				navigator.MoveToParent();
			}

			if (!grid.Page.IsPostBack || string.IsNullOrEmpty(grid.DataSourceID) || !grid.EnableViewState || !grid.Page.EnableViewState)
			{
				grid.OnInitializeBand(currentBand);
			}

			if (currentBand.Index == 0)
			{
				if (!grid.Page.IsPostBack || !grid.EnableViewState || !grid.Page.EnableViewState)
				{
					grid.OnInitializeLayout(grid.DisplayLayout);
				}
			}
		}

		/// <summary>
		/// Turns each sibling element that belongs to currentBand into a row, and puts child
		/// elements into the next band. Returns as soon as no further matching sibling is found.
		/// </summary>
		private void NavigateAndFillXPathData(System.Xml.XPath.XPathNavigator navigator, RowsCollection rows)
		{
			FillXPathDataColumns(navigator);

			if (grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Automatic)
			{
				if (grid.DisplayLayout.LoadOnDemand != LoadOnDemand.Xml ||
					grid.IsXmlHttpRequest)
				{
					rows.Clear(true);
				}
			}

			do
			{
				if (!MoveToNextBandNode(navigator))
					return;

				UltraGridRow row = new UltraGridRow(grid.DisplayLayout.IsTrackingViewState);

				if (navigator.HasAttributes)
				{
					navigator.MoveToFirstAttribute();
					do
					{
						// An attribute that has no column yet gets a new string column, so later
						// elements can add columns.
						UltraGridColumn col = currentBand.Columns.FromKey(navigator.Name);

						if (col == null)
						{
							col = CreateStringColumn(currentBand, navigator.Name);
						}
						
						// Cells are padded up to the column's index. A row with 1 cell and an
						// attribute in column 3 gets three empty cells added, and the value goes
						// into the last one.
						while (row.Cells.Count <= col.Index)
						{
							UltraGridCell cell = new UltraGridCell();
							row.Cells.Add(cell);
						}
						row.Cells[col.Index].Value = navigator.Value;						
					}
					while (navigator.MoveToNextAttribute());
					navigator.MoveToParent();
				}

				row.setParentCollection(rows);
				rows.Add(row, true, false);

				// The navigator moves to the first child for the recursive call and back to the
				// parent afterwards, so MoveToNext continues along the original siblings.
				if (grid.DisplayLayout.ViewType != ViewType.Flat)
				{
					if (navigator.HasChildren)
					{
						int saveBandIndex = currentBand.Index;
						currentBand = grid.DisplayLayout.Bands[saveBandIndex + 1];
						navigator.MoveToFirstChild();
						NavigateAndFillXPathData(navigator, row.Rows);
						navigator.MoveToParent();
						currentBand = grid.DisplayLayout.Bands[saveBandIndex];
					}
				}

				grid.OnInitializeRow(row, navigator);

				DetectFilterDropDownValue(row);

				if (grid.DesignMode)
				{
					if (rows.Count >= sampleRowsCount)
					{						
						return;
					}
				}
			}
			while (navigator.MoveToNext());
		}

		/// <summary>
		/// When there is no band, or the element's name does not match the band, moves the caller's
		/// navigator forward along its siblings to the element that belongs to the band. Returns
		/// false when the siblings run out.
		/// </summary>
		private bool MoveToNextBandNode(System.Xml.XPath.XPathNavigator navigator)
		{
			if (currentBand != null && 
				(currentBand.BaseTableName.Length > 0 && currentBand.BaseTableName != navigator.Name ||
				currentBand.Index > 0 && currentBand.Grid.Bands[currentBand.Index - 1].ChildBandColumn.Length > 0 && currentBand.Grid.Bands[currentBand.Index - 1].ChildBandColumn != currentBand.BaseTableName) ||
				currentBand == null)
			{
				// The target name is the last band's ChildBandColumn when there is no band,
				// otherwise the band's BaseTableName, replaced by the parent's ChildBandColumn
				// when that is set. With no name, the first element that has attributes is
				// accepted.
				string childBandColumn = string.Empty;
				if ( currentBand == null )
				{	
					if ( grid.Bands.Count > 0 )
						childBandColumn = grid.Bands[  grid.Bands.Count - 1 ].ChildBandColumn; 					
				}
				if ( childBandColumn.Length == 0 && currentBand!=null )
				{
					childBandColumn = currentBand.BaseTableName;
					if ( currentBand.Index > 0 && currentBand.Grid.Bands[currentBand.Index - 1].ChildBandColumn.Length > 0 )
						childBandColumn = currentBand.Grid.Bands[currentBand.Index - 1].ChildBandColumn;
				}
				while (navigator != null &&
					((childBandColumn.Length > 0 && 
					navigator.Name != childBandColumn) ||
					(childBandColumn.Length == 0 && 
					!navigator.HasAttributes)))
				{
					if (!navigator.MoveToNext())
					{
						navigator = null;
					}
				}

				if(navigator == null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Creates a bound string column whose key and caption are the given name, and appends it
		/// to currentBand.
		/// </summary>
		private UltraGridColumn CreateStringColumn(UltraGridBand band, string key)
		{
			UltraGridColumn col = new UltraGridColumn();
			currentBand.Columns.Add(col);
			col.Header.Caption = key;
			col.internalDataType = typeof(string);
			col.Key = key;
			col.IsBound = true;
			return col;
		}

		/// <summary>
		/// Clears every band's bind flag so each band's columns can be built again during a new
		/// hierarchical bind.
		/// </summary>
		private void ResetBandsDB()
		{
			for (int j = 0; j < grid.DisplayLayout.Bands.Count; j++)
			{
				grid.DisplayLayout.Bands[j].ResetBindFlag();
			}
			bandsDepth = 0;
		}

		private void BindHierarchicalEnumerable(IEnumerable dataSource)
		{
			// Binding starts at band 0 into the grid's root rows. bandsDepth counts how many bands
			// this bind reached.
			ResetBandsDB();

			currentBand = grid.DisplayLayout.Bands[0];
			BindHierarchy(dataSource, grid.Rows);

			// Bands at or past bandsDepth were not reached by this bind, so they are dropped, except
			// band 0, which an empty source leaves as it is; the loop relies on the band indexer
			// returning null past the end.
			while (grid.DisplayLayout.Bands[Math.Max(bandsDepth, 1)] != null)
			{
				grid.DisplayLayout.Bands.RemoveAt(Math.Max(bandsDepth, 1));
			}

			// Recording the ID lets the next bind notice a change of source.
			if (grid.DesignDataSourceID.Length > 0)
			{
				grid.BoundDataSourceID = grid.DesignDataSourceID;
			}
			else
			{
				grid.BoundDataSourceID = grid.DataSourceID;
			}
		}

		/// <summary>
		/// Captures the selection as row level strings without their first character. Cells are
		/// stored as that string plus "_" and the column index. An active cell takes precedence
		/// over an active row.
		/// </summary>
		private void RememberRowsState()
		{
			if (grid.DisplayLayout.SelectedRows != null &&
				grid.DisplayLayout.SelectedRows.Count > 0)
			{
				selectedRows = new ArrayList(grid.DisplayLayout.SelectedRows.Count);
				for (int i = 0; i < grid.DisplayLayout.SelectedRows.Count; i++)
				{
					UltraGridRow row = grid.DisplayLayout.SelectedRows[i];
					selectedRows.Add(row.GetRowLevel(true).Substring(1));
				}
			}
			if (grid.DisplayLayout.SelectedCells != null &&
				grid.DisplayLayout.SelectedCells.Count > 0)
			{
				selectedCells = new ArrayList(grid.DisplayLayout.SelectedCells.Count);
				for (int i = 0; i < grid.DisplayLayout.SelectedCells.Count; i++)
				{
					UltraGridCell cell = grid.DisplayLayout.SelectedCells[i];
					selectedCells.Add(cell.Row.GetRowLevel(true).Substring(1) + "_" + cell.Column.Index);
				}
			}
			if (grid.DisplayLayout.ActiveCell != null)
			{
				UltraGridCell cell = grid.DisplayLayout.ActiveCell;
				activeCell = cell.Row.GetRowLevel(true).Substring(1) + "_" + cell.Column.Index.ToString();
			}
			else if (grid.DisplayLayout.ActiveRow != null)
			{
				UltraGridRow row = grid.DisplayLayout.ActiveRow;
				activeRow = row.GetRowLevel(true).Substring(1);
			}
		}

		/// <summary>
		/// Resolves the saved strings back to rows and cells; entries that no longer resolve are
		/// skipped. Each saved field is cleared after use, so the state is applied only once.
		/// </summary>
		private void RestoreRowsState()
		{
			if (selectedRows != null)
			{
				for (int i = 0; i < selectedRows.Count; i++)
				{
					UltraGridRow row = grid.ResolveRowLevel((string)selectedRows[i]);

					if (row != null)
					{
						row.Selected = true;
					}

				}
				selectedRows = null;
			}

			if (selectedCells != null)
			{
				for (int i = 0; i < selectedCells.Count; i++)
				{
					UltraGridCell cell = grid.ResolveCellLevel((string)selectedCells[i]);

					if (cell != null)
					{
						cell.Selected = true;
					}

				}
				selectedCells = null;
			}
			if (activeCell != null)
			{
				grid.DisplayLayout.ActiveCell = grid.ResolveCellLevel(activeCell);
				activeCell = null;
			}
			else if (activeRow != null)
			{
				grid.DisplayLayout.ActiveRow = grid.ResolveRowLevel(activeRow);
				activeRow = null;
			}
		}

		/// <summary>
		/// Drops any saved selection without applying it.
		/// </summary>
		private void ResetRowsState()
		{
			selectedRows = null;
			selectedCells = null;
			activeCell = null;
			activeRow = null;
		}
	}
}
