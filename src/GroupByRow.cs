using System;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Represents a group by row object.
	/// </summary>
	public class GroupByRow : UltraGridRow, IStateManager
    {
        /// <summary>
        /// Set directly when the group column is resolved from view state, so the stored
        /// "GroupColumn" entry is not rewritten.
        /// </summary>
        internal UltraGridColumn column = null;

        Infragistics.WebUI.WebControls.Image groupByRowImage;

        /// <summary>
        /// Creates a new instance of the GroupByRow object.
        /// </summary>
        public GroupByRow()
        {
            this.groupByRowImage = new Infragistics.WebUI.WebControls.Image(this);
        }

        /// <summary>
        /// Creates a new instance of the GroupByRow object.
        /// </summary>
        public GroupByRow(bool bTrack) : base( bTrack )
        {
            this.groupByRowImage = new Infragistics.WebUI.WebControls.Image(this);
        }

        /// <summary>
        /// Gets or sets the 'group by column' displayed by this <b>GroupByRow</b>.
        /// </summary>
        public UltraGridColumn Column
        {
            get
            {
                return this.column;
            }

            set
            {
                this.column = value;
                if (this.column != null)
                {
                    // Stores the key when there is one, else the id; RestoreGroupColumn tries the
                    // value as a key first and then as an id.
                    if (this.column.Key == null || this.column.Key.Length == 0)
                        this.ViewState["GroupColumn"] = this.column.Id;
                    else
                        this.ViewState["GroupColumn"] = this.column.Key;
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'cell value' used to group the row values (i.e. all rows under
        /// this <b>GroupByRow</b> have a cell for <see cref="Column"/> containing this value).
        /// </summary>
        public object Value
        {
            get
            {
                return this.ViewState["Value"];
            }

            set
            {
                this.ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed for this GroupByRow.
        /// </summary>
        public string Text
        {
            get
            {
                // With no explicit text, the caption is built on every read from the column
                // header, the formatted value and the child row count, so it follows later changes
                // to the rows.
                if (this.ViewState["Text"] == null && this.Column != null)
                {
                    string groupByValue = string.Empty; 
                    // A null group value is shown with the band's null text instead of being
                    // passed to the column formatter.
                    if (this.Value == null) 
                        groupByValue = this.Band.NullTextResolved;
                    else
                        groupByValue = this.Column.GetFormattedText(this.Value);

                    return this.Band.GroupByFormat( this.Column.HeaderText, groupByValue, this.Rows.Count, this.Rows);
                }

                // Covers the case with no explicit text and no column: callers get an empty
                // string, never null.
                if (this.ViewState["Text"] == null)
                    return string.Empty;

                return (string)this.ViewState["Text"];
            }

            set
            {
                this.ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Gets the image associated with this object.
        /// </summary>
        public Infragistics.WebUI.WebControls.Image Image
        {
            get { return this.groupByRowImage; }
        }

		#region IStateManager Members

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// Expected shape is Pair(row state, object[1] holding the image state); any other
			// shape is ignored.
			Pair p = savedState as Pair;
			if ( p != null )
			{				
				this.LoadViewState( p.First );
				// Runs right after the row state is loaded, because the stored column key or id
				// lives in that state.
				this.RestoreGroupColumn();

				object[] vs = p.Second as object[];
				// The image slot is null when the image had nothing to save.
				if ( vs != null && vs.Length == 1 && vs[0] != null )
				{
					((IStateManager)this.Image).LoadViewState(vs[0]);
				}
			}
		}

        /// <summary>
        /// Called to resolve the group column. This is broken out since it needs 
        /// to be called in the load state of the raw data or when the layout is 
        /// enumerating the rows (in the case of the group by row preceding its children)
        /// </summary>
        internal void RestoreGroupColumn()
        {
            // Restore our column
            UltraGridBand band = this.Band;

            string columnKey = (string)this.ViewState["GroupColumn"];
            if (columnKey != null && band != null)
            {
                // Looks the stored value up as a column key first.
                this.column = band.Columns.FromKey(columnKey);

                // The stored value may be a key or, for keyless columns, an id
                // that ends with the column index.
                if (null == this.column && null != this.Band)
                {
                    string[] parts = columnKey.Split('_');

                    // Test to see if the key was an index (if possible).
                    int index = -1;
                    // Only an id with exactly four underscore-separated parts is read as an index;
                    // its last part is the column position.
                    if (parts.Length == 4)
                    {
                        // A non-numeric last part leaves index at -1, so the column stays unresolved.
                        try{ index = int.Parse(parts[parts.Length - 1]); }catch(Exception){}
                    }

                    if (-1 != index)
                        this.column = this.Band.Columns[index];
                }
            }
        }

		object IStateManager.SaveViewState()
		{
			object result = null;
			// The row state and image state are saved as a Pair so that LoadViewState can split
			// them again in the same order.
			result = base.SaveViewState();
            object[] groupByRowObject = new object[1];
            groupByRowObject[0] = this.groupByRowImage.ShouldSerialize() ? ((IStateManager)this.Image).SaveViewState() : null;
            result = new Pair(result, groupByRowObject);
			return result;
		}

		#endregion		// IStateManager Members

		#region Render

        /// <summary>
        /// Returns the xpath name (i.e. 'Group') for this object.
        /// </summary>
        protected override string GetLocalXPathName()
        {
            return "Group";
        }

        /// <summary>
        /// Implementation for generation specific to this class.
        /// </summary>
        protected override void GenerateSpecificAttributes()
        {	
			string content = this.Text;
			if (content != null && content.Length > 0)
			{
				this.xpathAttributes["content"] = content;
			}

			if ( this.Value != null )
			{
				this.xpathAttributes["cellValue"] = this.Value.ToString();
			}

            // Column is used here without a null check, so the row must have a resolved group
            // column when it is rendered.
            this.xpathAttributes["groupRow"] = this.Column.RenderGroupID;
        }

		#endregion		// Render
	}
}
