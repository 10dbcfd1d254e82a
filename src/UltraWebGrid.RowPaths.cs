/*
 * Turns client-side row identifiers into row paths, resolves those paths to grid rows, and applies
 * pending deletions and insertions while keeping the active and selected items in step. A path is
 * an array of index strings, one per band level. ResolveRowPath stores the last path it resolved
 * in the shared rowPath field, and ApplyPendingInsertion reads that field later. Both methods also
 * consult the addedRowsLevels and deletedRowsLevels lists. The rest of the partial class raises
 * post-back selection events, exports rows, resolves styles, and registers the grid with a calc
 * manager found on the page or, at design time, in the site's container.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;

using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
    public partial class UltraWebGrid
    {
        /// <summary>
        /// Converts raw data-key values, usually strings from the client, into the data types of
        /// the columns named in band.DataKeyField. For example, a key field "OrderID, LineNo" over
        /// two Int32 columns turns {"7","2"} into {7,2}. The input array is returned unchanged when
        /// it is null, when there is no band or key field, or when the key field names a different
        /// number of columns than there are values.
        /// </summary>
        private object[] CreateDataKeyArray( UltraGridBand band, object[] o )
        {
            if ( o != null )
			{
                if ( band != null && band.DataKeyField != null && band.DataKeyField.Length > 0 )                
                {
                    // Splits the key field on commas and trims each name, so "A, B" and "A,B" name
                    // the same columns.
                    String[] ar = band.DataKeyField.Split(',');
                    for ( int i = 0; i < ar.Length; i++ )
                    {
                        ar[ i ] = ar[ i ].Trim( );
                    }
                    // Positional matching: the i-th value is converted with the type of the i-th
                    // named column, so a count mismatch skips conversion entirely instead of
                    // pairing values with the wrong columns.
                    if ( ar.Length == o.Length )
                    {
                        object[] newO = new object[ o.Length ];
                        for ( int i = 0; i < ar.Length; i++ )
                        {
                            UltraGridColumn tempColumn = band.Columns.FromKey( ar[ i ] );
                            // A named key column that is missing from the band is a configuration
                            // error and raises an exception, instead of returning a partially
                            // converted array.
                            if ( tempColumn == null )
                            {
						    	throw new System.NullReferenceException( "The field " + ar[ i ] + " was not found in the ColumnsCollection for Band " + band.Index + ".  Please ensure this all columns of the DataKeyField are in the WebGrid and in the relevant band." );
                            }
                            // We need to convert data types
                            string type = tempColumn.DataType;
                            // Every conversion is attempted separately, and any failure stores the
                            // original value. For example, "abc" for an Int32 column stays the
                            // string "abc" instead of aborting the whole key.
                            switch ( type )
                            {
                                case "System.DateTime":
                                    try 
                                    {
                                        // Casts to string first, so a value that is already a
                                        // DateTime throws InvalidCastException and is kept as it
                                        // is by the catch.
                                        newO[ i ] = DateTime.Parse( ( string )o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }										
                                    break;
                                case "System.Int16":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToInt16( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.UInt16":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToUInt16( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Int32":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToInt32( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.UInt32":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToUInt32( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Int64":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToInt64( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.UInt64":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToUInt64( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Single":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToSingle( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Decimal":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToDecimal( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Double":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToDouble( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.SByte":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToSByte( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Byte":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToByte( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Guid":
                                    try 
                                    {
                                        // As with DateTime, only a string can be parsed into a
                                        // Guid here; any other value type, or a malformed string,
                                        // falls through to the original value.
                                        newO[ i ] = new Guid( ( string )o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Boolean":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToBoolean( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                case "System.Char":
                                    try 
                                    {
                                        newO[ i ] = Convert.ToChar( o[ i ] );
                                    }
                                    catch ( Exception ) 
                                    {
                                        newO[ i ] = o[ i ];
                                    }
                                    break;
                                // Column types not listed above, such as String, pass through
                                // unconverted.
                                default:
                                    newO[ i ] = o[ i ];
                                    break;
                            }
                        }
                        return newO;
                    }
                }
            }
            return o;
        }

        /// <summary>
        /// Turns a row identifier into an array of index tokens, one per band level. An identifier
        /// carrying a level suffix after the char 5 separator is parsed from that suffix. Otherwise
        /// the name is split, and its first two tokens are dropped. Returns null when the plain
        /// name yields fewer than three tokens.
        /// </summary>
        private string[] ExtractRowPath( string rowValue )
        {			
			// For current page rows a level attribute is added
			// in the renderer so that we can account for paging etc.			
			//
			string[]	rowToks = rowValue.Split((char)(5));
			// More than one token means a level suffix was appended, either by the renderer or by
			// the ResolveRowPath overload and SortPendingDeletions, which build "name" + (char)5 +
			// "level".
			int			rowToksLength = rowToks.Length;
			string[]	rowTokens;
			
			// see if we have a level
			//
			if (rowToksLength > 1)
			{
				//split on underscore
				rowTokens = rowToks[1].Split('_');
       
				// The rendered level counts rows within the current page. When the grid pages its
				// own rows without custom paging, the top-level index must be shifted to an index
				// into the full row set.
				if (this.DisplayLayout.Pager.AllowPaging &&
                    this.DisplayLayout.EnableInternalRowsManagement &&
                    !this.DisplayLayout.Pager.AllowCustomPaging &&
                    this.DisplayLayout.Pager.CurrentPageIndex > 1 )
				{
					// Example: CurrentPageIndex 3 and PageSize 20 turn a level of "4_1" into
					// tokens "44","1", because 4 + (3-1)*20 = 44. Page 1 needs no shift, which is
					// why the condition requires an index above 1.
					rowTokens[0] = ((int.Parse(rowTokens[0]) + (this.DisplayLayout.Pager.CurrentPageIndex-1) * this.DisplayLayout.Pager.PageSize)).ToString();
				}
			}
			else
			{
				// Without a level suffix, the identifier is split around the layout name on
				// underscores; the tokens kept are those after the first two.
				rowTokens = SplitName(rowToks[0], this.DisplayLayout.Name, new char[] { '_' });

			// We need to make sure that the name of the grid is in the rowTokens
			// if it is not then the row was either a summary row or another;
			// for this case we will skip this round of pending updates.
			if ( rowTokens.Length < 3 )
                return null;
			
				// re sync rowTokens
				string[] indexTokens = new string[ rowTokens.Length - 2 ];
				// Copies tokens from position 2 onward. For example, five tokens leave a
				// three-level path.
				for ( int i = 0, count = indexTokens.Length; i < count; i++ )
					indexTokens[ i ] = rowTokens[ i + 2 ];
				rowTokens = indexTokens;
			}

			return rowTokens;
        }

        /// <summary>
        /// Returns true when both paths have the same length and agree on every element except the
        /// last, meaning they point at siblings in the same collection. Paths of length 0 or 1
        /// always match when their lengths are equal, since there is nothing to compare.
        /// </summary>
        private bool ValidateResolveParentRowPosition( string[] rp1, string[] rp2 )
        {
            if ( rp2.Length != rp1.Length )
                return false;
            for ( int i = 0; i < rp2.Length - 1; i++ )
            {
                if ( rp2[ i ] != rp1[ i ] )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves a row path to a row, or to its parent when fParent is true. The array passed in
        /// is stored in the rowPath field and may be changed in place by the deleted-row adjustment
        /// below, so callers see the adjusted indexes.
        /// </summary>
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
		internal UltraGridRow ResolveRowPath( string[] rp, bool fParent)
		{
			//Return the row regardless of cached or not
			rowPath = rp;

			// The addedRowsLevels/deletedRowsLevels lists contain the
			// row path of the added/deleted rows in virtual mode.
			// 
			for ( int i = 0; i < this.addedRowsLevels.Count; i += 2 )
			{
				// addedRowsLevels is a flat list of pairs: an even slot holds a path joined with
				// underscores, such as "0_3", and the next slot holds the added row. A match
				// returns that row directly, before any index walking.
				if (((string)this.addedRowsLevels[i]) == string.Join( "_", rowPath ))
					return (UltraGridRow)this.addedRowsLevels[i + 1];
			}

			// Each deleted sibling path at an index no greater than the last index of the path
			// being resolved shifts that index down by one. For example, with the path ["2","5"]
			// and the deleted path ["2","3"], the path becomes ["2","4"]. Index 0 is never
			// decremented below zero.
			for ( int i = 0; i < this.deletedRowsLevels.Count; i++ )
			{
				string[] delRP = (string[])this.deletedRowsLevels[i];
				// Check if the row path that we are resovling is a child of the 
				// deleted row path in which case add 1 to the rowPath at that 
				// level so we can account for the deleted row when resolving
				if ( this.ValidateResolveParentRowPosition( rowPath, delRP ) )
				{
					int parentLevel = int.Parse( rowPath[ rowPath.Length - 1 ] );
					int delLevel = int.Parse( delRP[ delRP.Length - 1 ] );

					if ( parentLevel >= delLevel && parentLevel > 0  )
						rowPath[ rowPath.Length - 1 ] = ( parentLevel - 1 ).ToString( );
				}
			}

            int pathLength = rowPath.Length;
			// With no top-level rows, only a single-level path can be resolved, and only as a
			// parent request, which yields null.
			if ( this.DisplayLayout.Rows.Count == 0 && pathLength > 1 )
				return null;
			
			int nRow = int.Parse ( rowPath[ 0 ] );
			UltraGridRow oGridRow = null;

			// A single-level path with fParent set leaves oGridRow null. That null stands for a
			// top-level row whose parent is the grid itself.
			if ( pathLength > 1 || !fParent)
				oGridRow = DisplayLayout.Rows[ nRow ];


			int pathIndex=1;
			// When resolving the parent, the walk stops one level short. For example,
			// ["0","2","1"] with fParent returns Rows[0].Rows[2], and without it returns
			// Rows[0].Rows[2].Rows[1].
			int len = pathLength - ( fParent ? 1 : 0 );
			for ( ; pathIndex < len ; pathIndex++ )
			{
				// Stops descending once an indexer yields null and returns null instead of
				// dereferencing it.
				if ( oGridRow == null )
					break;
				oGridRow		= oGridRow.Rows[ int.Parse ( rowPath[ pathIndex ] ) ];
			}
			return oGridRow;

        }

		// Overload of ResolveRowPath that takes in the row id and
		// the row level attribute
		//
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		internal UltraGridRow ResolveRowPath( string rowID, string levelAttribute, bool fParent )
		{
			// Rebuilds the "id<char 5>level" form that ExtractRowPath parses, so the level
			// attribute takes precedence over parsing the id.
			if ( null != levelAttribute )
				rowID = rowID + (char)5 + levelAttribute;

			// The result of ExtractRowPath is passed on without a null check.
			return this.ResolveRowPath( this.ExtractRowPath( rowID ), fParent );
		}

        [
        EditorBrowsable(EditorBrowsableState.Never),
        Obsolete("This method is obsolete and should not be used for future development", false)
        ]
        public System.Xml.XmlNode SortPendingDeletions( System.Xml.XmlNode varAr )
        {

            // Accepts only a node named "DeletedRows"; any other node, or null, makes the method
            // return null.
            if ( varAr != null && varAr.Name.Equals( "DeletedRows") )
            {
                System.Xml.XmlNodeList list = varAr.ChildNodes;
                // Bubble sort over the live child list: passes repeat until one pass makes no
                // swap. Nodes with longer row paths move ahead of shorter ones, and nodes with
                // paths of equal length are ordered by descending index, compared level by level.
                bool didSwap = true;
                while ( didSwap && list.Count > 1 )
                {
                    didSwap = false;
                    for ( int i = 0, count = list.Count - 1; i < count; i++ )
                    {
                        // Each node's path is rebuilt from its name plus an optional "level"
                        // attribute, in the same format the ResolveRowPath overload uses.
                        string[] path = ExtractRowPath( list[ i ].Name + ( list[ i ].Attributes[ "level" ] != null ? (( char )5).ToString () + list[ i ].Attributes[ "level" ].Value : string.Empty ) );
                        string[] nextPath = ExtractRowPath( list[ i + 1 ].Name + ( list[ i + 1 ].Attributes[ "level" ] != null ? (( char )5).ToString () + list[ i + 1 ].Attributes[ "level" ].Value : string.Empty ) );
                        if ( path.Length < nextPath.Length )
                        {
                            didSwap = true;
                            // After node i is removed, the live list's entry i is the former node
                            // i+1, so inserting after it swaps the two adjacent nodes.
                            XmlNode temp = varAr.RemoveChild( list[ i ] );
                            varAr.InsertAfter( temp, list[ i ] );
                        }
                        else if ( path.Length == nextPath.Length )
                        {
                            for ( int j = 0; j <path.Length;j++)
                            {
                                // Equal-length paths are compared level by level. The first
                                // differing level decides: a smaller index on the left triggers a
                                // swap, and a larger one leaves the pair in place. For example,
                                // 0_2 moves behind 0_5.
                                if ( int.Parse( path[ j ]) < int.Parse( nextPath[ j ] ) )
                                {
                                    didSwap = true;
                                    XmlNode temp = varAr.RemoveChild( list[ i ] );
                                    varAr.InsertAfter( temp, list[ i ] );
                                    break;
                                }
                                else if ( int.Parse( path[ j ]) > int.Parse( nextPath[ j ] ) )
                                    break;
                            }
                        }
                    }
                }
            }
            else
                varAr = null;

            return varAr;
        }

        [
        EditorBrowsable(EditorBrowsableState.Never),
        Obsolete("This method is obsolete and should not be used for future development", false)
        ]
		public bool ApplyPendingDeletion ( UltraGridRow row )
		{
			// The previous DataChanged state is kept so it can be restored if a handler cancels
			// the delete.
			DataChanged dataChg = row.DataChanged;
			// The row is marked Deleted before the events fire, so handlers see it in that state.
			row.DataChanged = DataChanged.Deleted;

			bool cancel = false;
			// The batch delete event is raised only when the single-row delete event did not
			// cancel.
			cancel = this.OnDeleteRow( row, -1 );

			if ( !cancel )
				cancel = this.OnDeleteRowBatch( row, -1 );

			if ( !cancel )
			{
				// Before the row leaves its collection, the active row, the active cell and the
				// selection are cleared wherever they refer to it.
				if ( this.DisplayLayout.ActiveRow == row )
					this.DisplayLayout.ActiveRow = null;

				if ( this.DisplayLayout.ActiveCell != null &&
				this.DisplayLayout.ActiveCell.Row == row )
					this.DisplayLayout.ActiveCell = null;

				if ( this.DisplayLayout.SelectedRows.Contains ( row ) )
					this.DisplayLayout.SelectedRows.Remove ( row );

				row.ParentCollection.Remove ( row );
			}
			else
			{
				row.DataChanged = dataChg;
			}


			// Returns true when the row was removed, and false when an event cancelled the delete.
			return !cancel;
 		}

        [
        EditorBrowsable(EditorBrowsableState.Never),
        Obsolete("This method is obsolete and should not be used for future development", false)
        ]
		public UltraGridRow ApplyPendingInsertion ( UltraGridRow row, bool insOverride, int insIndex )
		{
            RowsCollection rows;
            bool isRowPage = false;

			// A null row means the new row is added at the top level; otherwise it normally
			// becomes a child of the given row.
			if ( row == null )
				rows = this.DisplayLayout.Rows;
			else 
			{
                if ( DisplayLayout.Pager.AllowPaging )
                {
					// Determine whether the row being added is at the top (page) level or not.
					// This has to work whether or not the internal rows management is turned on.
					//
					isRowPage = row.Band.Index == 0 && null != this.rowPath && 1 == this.rowPath.Length
						&& ( this.DisplayLayout.EnableInternalRowsManagement && row.Index > this.DisplayLayout.Pager.CurrentPageIndex * this.DisplayLayout.Pager.PageSize - 1 
						     || ! this.DisplayLayout.EnableInternalRowsManagement && row.Index > this.DisplayLayout.Pager.PageSize - 1 );

                    if (isRowPage)
                        rows = this.DisplayLayout.Rows;
                    else
                    {
                        // The parent is expanded so the inserted child row is visible.
                        row.Expanded = true;
                        rows = row.Rows;
                    }
                }
                else
                {
                    row.Expanded = true;
                    rows = row.Rows;
                }
			}

			UltraGridRow newRow = new UltraGridRow( this.DisplayLayout.IsTrackingViewState );
			newRow.setParentCollection ( rows );
            try
            {
                // Child rows of the new row get the next band when one exists. A
                // NullReferenceException here is reported as an InvalidOperationException naming
                // the band count.
                if ( rows.Band.Index < this.DisplayLayout.Bands.Count - 1 )
                    newRow.Rows.Band = this.DisplayLayout.Bands[ rows.Band.Index + 1 ];
            }
            catch ( System.NullReferenceException ) 
            {
                throw new System.InvalidOperationException( String.Format( SR.GetString( "LE_InsertIntoNullBand" ), SR.GetString( "Band" ), DisplayLayout.Bands.Count ) );
            }

			int count = rows.Band.Columns.Count;
			// Creates one cell per column of the target band, each starting at its column's
			// default value and flagged as changed. Each cell is added to the row before its
			// Column is read.
			for ( int j = 0; j < count; j ++ )
			{
				UltraGridCell cell = new UltraGridCell();
				newRow.Cells.Add ( cell );
				cell.Value = cell.Column.DefaultValue;
				cell.DataChanged = true;
			}

			newRow.DataChanged = DataChanged.Added;

			// A top-level sibling past the page, or an explicit override, inserts at a position:
			// insIndex, or the row's own index when insIndex is -1. Every other case appends.
			if ( ( isRowPage && row != null ) || insOverride )
				rows.Insert (  insIndex == -1 ? row.Index : insIndex, newRow );
			else
				rows.Add ( newRow, true, false );

			bool cancel = false;
			// The index is captured before the add events fire, so a move caused by a handler can
			// be detected afterwards.
			int idx = newRow.Index;
			cancel = this.OnAddRow ( newRow );

			if ( !cancel )
				cancel = this.OnAddRowBatch( newRow );


			// When either add event cancels, the row is taken back out and null is returned.
			if ( cancel )
			{
				rows.Remove ( newRow );
				newRow = null;
			}
			else
			{
				// Upon assigning an id to the new row, the row might
				// change its position. Let the list know so it doesn't mess up
				// the current row paths of the added rows.
				//
				if ( rows[ idx ] != newRow )
				{
					// The stored added-row paths are only valid while rows keep their positions,
					// so the whole list is dropped when the new row has moved.
					this.addedRowsLevels.Clear( );
				}
			}
			return newRow;
		}

		[Obsolete( "Obsolete method"  )]		
		private UltraGridRow ApplyPendingInsertion( UltraGridRow row )
		{
			try
			{
				// Wraps the full overload with an append at the end; the InvalidOperationException
				// for a missing band becomes a null result.
				return ApplyPendingInsertion( row, false, -1 );   
			}
			catch ( System.InvalidOperationException )
			{
				return null;
			}
		}

		/// <summary>
		/// Raises the PostBackData_Changed event.
		/// </summary>
		public virtual void RaisePostDataChangedEvent()
		{
			// Pending client changes are applied first, so the selection counts compared below
			// reflect them.
			this.ProcessChanges( this.DisplayLayout.StateChanges, true );

			// The selection change flags are set here since the data changed events
			// of other controls may be raised first.
			//
			if ( ( this.oldSelRows == null && this.DisplayLayout.SelectedRows.Count > 0 ) || 
				( this.oldSelRows != null && oldSelRows.Count != this.DisplayLayout.SelectedRows.Count ) )
				this.selRowsChanged = true;

			if ( ( this.oldSelCells == null && this.DisplayLayout.SelectedCells.Count > 0 ) ||
				( this.oldSelCells != null && this.oldSelCells.Count != this.DisplayLayout.SelectedCells.Count ) )
				this.selCellsChanged = true;

			if ( ( this.oldSelCols == null && this.DisplayLayout.SelectedColumns.Count > 0 ) ||
				( this.oldSelCols != null && this.oldSelCols.Count != this.DisplayLayout.SelectedColumns.Count ) )
				this.selColsChanged = true;

		// Cancel the selection changes when the selection change event is cancelled
		// in the server.
		// 
		// Without an earlier selection, a cancel just clears the new one.
		if ( this.selColsChanged && OnSelectedColumnsChange( this.DisplayLayout.SelectedColumns ) )
		{
			// A cancelled selection event clears the new selection and reselects each item that
			// was selected before.
			this.DisplayLayout.SelectedColumns.Clear( );
			if ( this.oldSelCols != null )
				foreach ( UltraGridColumn col in this.oldSelCols )
					col.Selected = true;
		}

		if ( this.selCellsChanged && OnSelectedCellsChange( this.DisplayLayout.SelectedCells ) )
		{
			this.DisplayLayout.SelectedCells.Clear( );
			if ( this.oldSelCells != null )
				foreach ( UltraGridCell cell in this.oldSelCells )
					cell.Selected = true;
		}

		if ( this.selRowsChanged && OnSelectedRowsChange( this.DisplayLayout.SelectedRows ) )
		{
			this.DisplayLayout.SelectedRows.Clear( );
			if ( this.oldSelRows != null )
				foreach ( UltraGridRow row in this.oldSelRows )
					row.Selected = true;
		}
			


		// The update event fires only when earlier processing has set gridUpdated.
		if ( this.gridUpdated)
			this.OnUpdateGrid(this);
	}

		#region Utility Properties
	

		internal bool IsDesign 
		{
			get
			{	
				// Design mode is detected through the control itself, its site, or the hosting
				// page's site, whichever reports it first.
				if ( this.DesignMode )
					return true;

				if ( ( this.Site != null && this.Site.DesignMode ) ||
					( this.Page != null && this.Page.Site != null && this.Page.Site.DesignMode ) )
					return true;


				return false;
			}
		}

		internal bool IsRendertime
		{
			get
			{
				return this.isRendertime;
			}
		}
		#endregion Utility Properties
		#region IUltraGridExporter Members
		[EditorBrowsable( EditorBrowsableState.Never )]
        public void Export(IUltraGridExporter exporter)
        {
            if (exporter == null)
            {
                throw new ArgumentNullException("exporter");
            }

			// The column summary formulas are readied before exporting.
			// 
			this.ReadyFooterFormulas( );

            // The footer formulas are prepared before BeginExport, so the exporter sees footer
            // values from the start.
            exporter.BeginExport(this.DisplayLayout, this.Rows);

            // The traversal result is inverted: a false return means the exporter stopped early,
            // and that is passed to EndExport as a cancel.
            bool cancel = !this.Rows.InternalTraverseRowsHelper(exporter);

            exporter.EndExport(cancel);
        }
		#endregion
		#region UltraCalcManager Helpers


		#region IResolveStyles Members

		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		GridItemStyle IResolveStyles.Resolve ( UltraGridCell cell )
		{
			// Both Resolve overloads go through the Resolver property, while the Context property
			// below reads the resolver field directly.
			return this.Resolver.Resolve( cell );
		}

		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		GridItemStyle IResolveStyles.Resolve ( UltraGridColumn column )
		{
			return this.Resolver.Resolve( column );
		}

		/// <summary>
        /// Returns the resolved style context.
        /// </summary>
        StyleContext IResolveStyles.Context
        {
            get
            {
                // Falls back to StyleContext.Default while no resolver exists; a value set at that
                // time is discarded.
                return null != this.resolver ? this.resolver.Context : StyleContext.Default;
            }
            set
            {
                if ( null != this.resolver )
                    this.resolver.Context = value;
            }
        }
        #endregion // IResolveStyles Members

        /// <summary>
        /// Invoked when a calc reference becomes dirty.
        /// </summary>
        internal void OnCalcReferenceDirtied( object sender, Infragistics.WebUI.CalcEngine.UltraCalcReferenceEventArgs e )
        {
            // An unanchored reference is unwrapped first, so the type checks below test the
            // reference it wraps.
            Infragistics.WebUI.CalcEngine.IUltraCalcReference calcRef = e.Reference;
            if ( calcRef is Infragistics.WebUI.CalcEngine.RefUnAnchored )
                calcRef = ((Infragistics.WebUI.CalcEngine.RefUnAnchored)calcRef).WrappedReference;
            // Only references belonging to this grid are handled; dirty notifications for other
            // participants are ignored.
            if ( calcRef is Infragistics.WebUI.UltraWebGrid.UltraCalc.UltraWebGridRefBase
                && this == ((Infragistics.WebUI.UltraWebGrid.UltraCalc.UltraWebGridRefBase)calcRef).Grid )
            {
                // Set the valueDirtyCounter on FormulaRefBase and FormulaTargetRefBase so that
                // it lets them know to re-evaluate themselves based on the formula for the
                // column footers.
                // 
                if ( calcRef is Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaRefBase )
                {
                    Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaRefBase formulaRef = (Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaRefBase)calcRef;
                    // Incrementing the counter tells the formula reference to re-evaluate its
                    // footer value.
                    formulaRef.valueDirtyCounter++;
                }
                else if ( calcRef is Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaTargetRefBase )
                {
                    Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaTargetRefBase formulaTargetRef = (Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaTargetRefBase)calcRef;
                    Infragistics.WebUI.UltraWebGrid.UltraCalc.FormulaRefBase containingFormulaRef = formulaTargetRef.ContainingFormulaRef;
                    if ( null != containingFormulaRef )
                        formulaTargetRef.verifiedValueDirtyCounter = containingFormulaRef.valueDirtyCounter - 1;
                }
            }
        }

        /// <summary>
        /// Preps references for evaluation.
        /// </summary>
        private void ReadyFooterFormulas()
        {
            // Walks every column with a footer in every band and reads HasActiveFormula. The value
            // is not stored, so only the evaluation of that getter matters here.
            for (int i = 0, count = this.Bands.Count; i < count; i++)
            {
                ColumnsCollection columns = this.Bands[i].Columns;

                for (int j = 0, colCount = columns.Count; j < colCount; j++)
                {
                    UltraGridColumn column = columns[j];

                    if (column.HasFooter)
                    {
                        ColumnFooter footer = column.Footer;

                        bool hasActiveFormula = footer.HasActiveFormula;
                    }
                }
            }
        }

        /// <summary>
        /// Registers with the CalcManager.
        /// </summary>
        internal void RegisterWithCalcManager()
        {
            // Does nothing when already registered with the current manager. Otherwise it leaves
            // the previous manager, then hooks the dirty-value event, adds the grid as a
            // participant, and adds its root reference when there is one.
            if (this.lastCalcManagerGridRegisteredTo != this.calcManager)
            {
                this.UnRegisterFromCalcManager();

                try
                {
                    if (null != this.calcManager)
                    {
                        this.calcManager.CalcEngineDirtyValue += new Infragistics.WebUI.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcReferenceDirtied);
                        this.calcManager.AddParticipant(this);

                        Infragistics.WebUI.CalcEngine.IUltraCalcReference rootRef = ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this).RootReference;

                        if (null != rootRef)
                            this.calcManager.AddReference(rootRef);
                    }

                    if (null != DisplayLayout)
                        DisplayLayout.RehookWithCalcManager(this.lastCalcManagerGridRegisteredTo);
                }
                finally
                {
                    // The current manager is recorded even when registration throws, so the same
                    // manager is not tried again on the next call.
                    this.lastCalcManagerGridRegisteredTo = this.calcManager;
                }
            }
        }

        /// <summary>
        /// Unregisters from the CalcManager.
        /// </summary>
        internal void UnRegisterFromCalcManager()
        {
            // Only acts when a registration is recorded. The event is unhooked from calcManager,
            // while the reference and the participant are removed from the recorded manager.
            if (null != this.lastCalcManagerGridRegisteredTo)
            {
                Infragistics.WebUI.CalcEngine.IUltraCalcReference gridRef = ((Infragistics.WebUI.CalcEngine.IUltraCalcParticipant)this).RootReference;

                try
                {
                    this.calcManager.CalcEngineDirtyValue -= new Infragistics.WebUI.CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcReferenceDirtied);

                    if (null != gridRef)
                        this.lastCalcManagerGridRegisteredTo.RemoveReference(gridRef);

                    this.lastCalcManagerGridRegisteredTo.RemoveParticipant(this);
                }
                finally
                {
                    // The record is cleared even when removal throws, leaving the grid treated as
                    // unregistered.
                    this.lastCalcManagerGridRegisteredTo = null;
                }
            }

        }


		/// <summary>
		/// Searches the direct children of the container for a control whose type name ends with
		/// the calc-manager suffix. If none is found, it repeats the search one level up through
		/// Parent until a match is found or the top is reached. Assigning CalcManager triggers
		/// registration through that property's setter.
		/// </summary>
		private void FindCalcManagerAndRegisterWithIt( System.Web.UI.Control container )
		{
			if ( container != null )
			{
				System.Web.UI.ControlCollection collection = container.Controls;
			    
				int i = 0;
				int length = collection.Count;
				bool bFound = false;
				
				while ( i < length && !bFound)
				{
					System.Web.UI.Control control = collection[i];
					System.Type t = control.GetType( );
					if ( t.Name.EndsWith( "UltraWebCalcManager" ) )
					{
						this.CalcManager = control as Infragistics.WebUI.CalcEngine.IUltraCalcManager;
						bFound = true;
					}
					i++;
				}

				if ( !bFound )
				{
					container = container.Parent;
					FindCalcManagerAndRegisterWithIt( container );
				}
			}
        }

        private void FindCalcManagerAndRegisterWithIt()
        {
            // In design mode the calc manager is looked up among the components of the site's container.
            //
            if (this.IsDesign)
            {
                // At design time, every component in the site's container is checked and no loop
                // exits early, so when several match, the last one wins.
                foreach (System.ComponentModel.IComponent c in this.Site.Container.Components)
                {
                    if (c.GetType().FullName.EndsWith("UltraWebCalcManager"))
                    {
                        this.CalcManager = c as Infragistics.WebUI.CalcEngine.IUltraCalcManager;
                    }
                }
            }
            else
            {
                this.FindCalcManagerAndRegisterWithIt(this.Parent);
            }
        }

        /// <summary>
        /// Gets or sets the calculation manager the grid is registered with.
        /// </summary>
        [Browsable(false)]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Infragistics.WebUI.CalcEngine.IUltraCalcManager CalcManager
        {
            get
            {
                return this.calcManager;
            }
            set
            {
                // Reassigning the same manager is a no-op. Otherwise the grid leaves the old
                // manager before the field changes, and joins the new one only after
                // initialization has finished.
                if (this.calcManager != value)
                {
                    this.UnRegisterFromCalcManager();
                    this.calcManager = value;
                    if (!this.Initializing)
                        this.RegisterWithCalcManager();
                }
            }
        }

        /// <summary>
        /// Determines if initialization is being performed.
        /// </summary>
        private bool Initializing { get { return !this.bInitialized; } }

        #region IUltraCalcParticipant implementation

        /// <summary>
        /// Recreates the calc reference of the layout.
        /// </summary>
        void Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.RecreateReference()
        {
            // Skipped when lo is null or the grid is being disposed.
            if ( lo != null && true !=this.isDisposing )
                this.DisplayLayout.RecreateCalcReference();
        }


        /// <summary>
        /// Grid's root reference.
        /// </summary>
        Infragistics.WebUI.CalcEngine.IUltraCalcReference Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.RootReference
        {
            get
            {
                // The root reference is the layout's calc reference, or null when there is no
                // layout.
                return null != this.DisplayLayout ? this.DisplayLayout.CalcReference : null;
            }
        }

		/// <summary>
		/// Whether to suppress calculation settings from modifying Settings.CalculateOnDemand and
		/// Settings.ManualRecalculation properties. For internal use only.
		/// </summary>
		bool Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.SuppressCalcSettings
		{
			get
			{
				string typeName = this.GetType( ).FullName;
				
				// Returns false only for types in the WebUI namespace whose full name ends in
				// "WebCombo"; every other type, including this grid class, returns true.
				if ( typeName.StartsWith( "Infragistics.WebUI" ) && typeName.EndsWith( "WebCombo" ) )
					return false;

				return true;
			}
		}

		#endregion // IUltraCalcParticipant implementation

		/// <summary>
		/// Builds the designer reference list for a band: one leaf node per column, followed by a
		/// node for the next band, which holds that band's own list. The recursion follows band
		/// indexes, so band n+1 is treated as the child of band n until the last band is reached.
		/// </summary>
		private Infragistics.WebUI.CalcEngine.ReferenceNode[] GetChildBandDesignerReferences( UltraGridBand childBand )
		{
			System.Collections.ArrayList allReferences = new System.Collections.ArrayList( );

			// First add all columns from the child band
			ColumnsCollection childColumns = childBand.Columns;
			for ( int i = 0, count = childColumns.Count; i < count; i++ )
			{
				UltraGridColumn column = childColumns[i];
				allReferences.Add( new Infragistics.WebUI.CalcEngine.ReferenceNode( column.CalcReference, null, true ) );
			}

			// Now add the child band of the child band to the list of column references
			// in the child band
			BandsCollection bands = this.DisplayLayout.Bands;
			if ( childBand.Index < bands.Count - 1 )
			{
				UltraGridBand grandChildBand = this.DisplayLayout.Bands[ childBand.Index + 1 ];
				allReferences.Add( new Infragistics.WebUI.CalcEngine.ReferenceNode( grandChildBand.CalcReference,
					GetChildBandDesignerReferences( grandChildBand ), false ) );
			}

			// Return all the references
			// 
			return (Infragistics.WebUI.CalcEngine.ReferenceNode[])allReferences.ToArray( typeof( Infragistics.WebUI.CalcEngine.ReferenceNode ) );
		}

		/// <summary>
		/// Optional property called by UltraCalcManager whenever a reference is created on the UltraCalc designer.
		/// The calc manager queries the participant (component) to let the it tell the UltraCalcManager what all
		/// the references are that this participant associates with each of its formula providers.
		/// </summary>
		/// <param name="formulaProvider">Can be null.</param>
		Infragistics.WebUI.CalcEngine.ReferenceNode Infragistics.WebUI.CalcEngine.IUltraCalcParticipant.GetDesignerReferences( Infragistics.WebUI.CalcEngine.IFormulaProvider formulaProvider )
		{
			Infragistics.WebUI.CalcEngine.ReferenceNode node = null;

			// A column or a footer builds its own reference node. Any other provider, including
			// null, gets a tree that covers the whole grid.
			if ( formulaProvider is UltraGridColumn )
			{
				node = ((UltraGridColumn)formulaProvider).GetDesignerReferences( );				
			}			
			else if ( formulaProvider is ColumnFooter )
			{
				node = ((ColumnFooter)formulaProvider).GetDesignerReferences( );
			}
			else
			{
				// Create references for all the grid columns
				// 
				if ( null != DisplayLayout )
				{
					BandsCollection bands = DisplayLayout.Bands;					
					// A single band yields that band's column node; several bands yield band 0
					// with the nested child-band lists; no bands leave the node null.
					if ( 1 == bands.Count )
					{
						node = UltraGridColumn.GetReferenceNode( bands[0] );
					}
					else if ( bands.Count > 1 )
					{
						node = new Infragistics.WebUI.CalcEngine.ReferenceNode( bands[0].CalcReference, GetChildBandDesignerReferences( bands[0] ), false );
					}
				}
			}			

			// When the layout has a calc reference, the result is wrapped in a layout node with
			// the built node as its only child.
			if ( null != node && null != DisplayLayout && null != DisplayLayout.CalcReference )
			{
				Infragistics.WebUI.CalcEngine.ReferenceNode layoutNode = new Infragistics.WebUI.CalcEngine.ReferenceNode( );
				layoutNode.Reference = this.DisplayLayout.CalcReference;
				layoutNode.ChildReferences = new Infragistics.WebUI.CalcEngine.ReferenceNode[] { node };
				node = layoutNode;
			}

			return node;
		}
	    #endregion

		#region Helpers

		internal UltraGridRow GetRowFromListIndex(string index)
		{
			// Delegates to the row collection's path lookup, passing the index string through
			// unchanged.
			return this.Rows.GetRowFromPath(index);
		}

		internal void RaiseComponentChanged( )	
		{	
			// Reports a change to the DisplayLayout property as a whole, with no old or new value.
			PropertyDescriptor prop =
				TypeDescriptor.GetProperties( this )[ "DisplayLayout" ];
			
			RaiseComponentChanged( prop, null, null );	
		
		}
		
		internal void RaiseComponentChanged( PropertyDescriptor prop ,
			object oldValue, object newValue )
		{	
			// Outside design mode, or without a site, nothing is reported.
			if ( !this.IsDesign || this.Site == null )
				return;
		
			IComponentChangeService cs = this.Site.GetService (typeof(IComponentChangeService)) as IComponentChangeService;
            // The change service obtained from the site is used without a null check.
            cs.OnComponentChanged (this, prop, oldValue, newValue);
		}

		#endregion Helpers
    }
}
