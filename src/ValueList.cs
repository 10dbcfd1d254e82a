using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region ValueList

	/// <summary>
	/// The list of choices of a column's drop-down: items that pair a data value with the text
	/// shown for it. The items are declared, added in code or bound from a data source control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValueList : IStateManager
	{
		private StateBag viewState = new StateBag();
		private ValueListItems valueListItems;
		private GridItemStyle style;
		private UltraGridColumn column;
		private WebControl webCombo;
		private bool isTrackingViewState;

		/// <summary>
		/// Set when the items changed while tracking view state, so the whole list is saved.
		/// </summary>
		internal bool itemsDirty;

		/// <summary>
		/// Creates an empty value list that starts tracking view state when track is true.
		/// </summary>
		public ValueList(bool track)
		{
			if (track)
				((IStateManager)this).TrackViewState();
		}

		#region Properties

		/// <summary>
		/// The column the list belongs to.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridColumn Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

		/// <summary>
		/// The items of the list.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public ValueListItems ValueListItems
		{
			get
			{
				if (this.valueListItems == null)
				{
					this.valueListItems = new ValueListItems();
					this.valueListItems.ValueList = this;
				}
				return this.valueListItems;
			}
		}

		/// <summary>
		/// ID of the data source control the items are bound from.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string DataSourceID
		{
			get
			{
				string s = this.viewState["DataSourceID"] as string;
				return s == null ? String.Empty : s;
			}
			set { this.viewState["DataSourceID"] = value; }
		}

		/// <summary>
		/// Whether the cells show the data value or the display text of their item.
		/// </summary>
		[NotifyParentProperty(true)]
		public ValueListDisplayStyle DisplayStyle
		{
			get
			{
				object o = this.viewState["DisplayStyle"];
				return o == null ? default(ValueListDisplayStyle) : (ValueListDisplayStyle)o;
			}
			set { this.viewState["DisplayStyle"] = value; }
		}

		/// <summary>
		/// The style of the drop-down.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public GridItemStyle Style
		{
			get
			{
				if (this.style == null)
					this.style = new GridItemStyle(this.isTrackingViewState);
				return this.style;
			}
		}

		/// <summary>
		/// True when the Style has been created.
		/// </summary>
		[Browsable(false)]
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>
		/// The web combo control that edits the column, or null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WebControl WebCombo
		{
			get { return this.webCombo; }
			set { this.webCombo = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Copies the data source, display style, style and items of the source.
		/// </summary>
		public void CopyFrom(ValueList source)
		{
			if (source == null || source == this)
				return;
			foreach (string key in source.viewState.Keys)
				this.viewState[key] = source.viewState[key];
			if (source.HasStyle)
				this.Style.CopyFrom(source.Style);
			this.ValueListItems.Clear();
			for (int i = 0; i < source.ValueListItems.Count; i++)
				this.ValueListItems.Add(source.ValueListItems[i].DataValue, source.ValueListItems[i].DisplayText);
		}

		/// <summary>
		/// Replaces the items with the records of the data source control named by DataSourceID,
		/// searched for near the column's grid. The first field of a record gives the data value
		/// and the second field, when there is one, the display text.
		/// </summary>
		public void DataBind()
		{
			Control grid = this.column == null || this.column.Band == null ? null : this.column.Band.Layout.Grid;
			IDataSource source = grid == null ? null : RenderDHTMLGrid.FindControlNearGrid(grid, this.DataSourceID) as IDataSource;
			if (source == null)
				throw new InvalidOperationException("The DataSourceID '" + this.DataSourceID + "' of the value list does not name a data source control.");
			source.GetView(String.Empty).Select(DataSourceSelectArguments.Empty, new DataSourceViewSelectCallback(this.OnDataSelected));
		}

		private void OnDataSelected(IEnumerable data)
		{
			this.ValueListItems.Clear();
			if (data == null)
				return;
			foreach (object record in data)
			{
				if (record == null || Convert.GetTypeCode(record) != TypeCode.Object)
				{
					this.ValueListItems.Add(record, Convert.ToString(record));
					continue;
				}
				PropertyDescriptorCollection fields = TypeDescriptor.GetProperties(record);
				if (fields.Count == 0)
					continue;
				object value = fields[0].GetValue(record);
				this.ValueListItems.Add(value, Convert.ToString(fields[fields.Count > 1 ? 1 : 0].GetValue(record)));
			}
		}

		/// <summary>
		/// Marks the whole list dirty so the next SaveViewState writes all of it.
		/// </summary>
		internal void SetDirty()
		{
			this.viewState.SetDirty(true);
			if (this.style != null)
				this.style.SetDirty();
			this.itemsDirty = true;
		}

		#endregion Methods

		#region IStateManager Members

		/// <summary>
		/// True while view state is tracked.
		/// </summary>
		internal bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			((IStateManager)this.viewState).TrackViewState();
			if (this.style != null)
				((IStateManager)this.style).TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			object bag = ((IStateManager)this.viewState).SaveViewState();
			object styleState = this.style == null ? null : ((IStateManager)this.style).SaveViewState();
			object items = null;
			if (this.itemsDirty)
			{
				// The items are saved as two parallel arrays: data values and display texts.
				int count = this.ValueListItems.Count;
				object[] values = new object[count];
				string[] texts = new string[count];
				for (int i = 0; i < count; i++)
				{
					values[i] = this.ValueListItems[i].DataValue;
					texts[i] = this.ValueListItems[i].DisplayText;
				}
				items = new Pair(values, texts);
			}
			if (bag == null && styleState == null && items == null)
				return null;
			return new Triplet(bag, styleState, items);
		}

		void IStateManager.LoadViewState(object savedState)
		{
			Triplet state = savedState as Triplet;
			if (state == null)
				return;
			if (state.First != null)
				((IStateManager)this.viewState).LoadViewState(state.First);
			if (state.Second != null)
				((IStateManager)this.Style).LoadViewState(state.Second);
			Pair items = state.Third as Pair;
			if (items != null)
			{
				object[] values = (object[])items.First;
				string[] texts = (string[])items.Second;
				this.ValueListItems.Clear();
				for (int i = 0; i < values.Length; i++)
					this.ValueListItems.Add(values[i], texts[i]);
				// Restored items replace the declared ones, so they are saved again next time.
				this.itemsDirty = true;
			}
		}

		#endregion IStateManager Members
	}

	#endregion ValueList

	#region ValueListItems

	/// <summary>
	/// The items of a value list. Reading past the end returns null.
	/// </summary>
	public class ValueListItems : CollectionBase
	{
		private ValueList valueList;

		/// <summary>
		/// The value list the items belong to.
		/// </summary>
		public ValueList ValueList
		{
			get { return this.valueList; }
			set { this.valueList = value; }
		}

		/// <summary>
		/// The item at the index, or null past the end.
		/// </summary>
		public ValueListItem this[int index]
		{
			get { return index >= 0 && index < this.Count ? (ValueListItem)this.List[index] : null; }
		}

		/// <summary>
		/// Adds an item made of a data value and its display text.
		/// </summary>
		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem();
			item.DataValue = dataValue;
			item.DisplayText = displayText;
			this.List.Add(item);
			return item;
		}

		/// <summary>
		/// Records that the items changed, so they are saved with the list's view state.
		/// </summary>
		internal void OnItemChanged()
		{
			if (this.valueList != null && this.valueList.IsTrackingViewState)
				this.valueList.itemsDirty = true;
		}

		/// <summary>
		/// Only ValueListItem objects can be added.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is ValueListItem))
				throw new ArgumentException("Only ValueListItem objects can be added.", "value");
		}

		/// <summary>
		/// Makes the collection the new item's primary collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			((ValueListItem)value).PrimaryCollection = this;
			this.OnItemChanged();
		}

		/// <summary>
		/// Records the removal.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			this.OnItemChanged();
		}

		/// <summary>
		/// Records the clearing.
		/// </summary>
		protected override void OnClearComplete()
		{
			this.OnItemChanged();
		}
	}

	#endregion ValueListItems

	#region ValueListItem

	/// <summary>
	/// One choice of a value list: the data value stored in the cell and the text shown for it.
	/// </summary>
	public class ValueListItem
	{
		private object dataValue;
		private string displayText;
		private ValueListItems primaryCollection;

		/// <summary>
		/// The value stored in the cell.
		/// </summary>
		[NotifyParentProperty(true)]
		public object DataValue
		{
			get { return this.dataValue; }
			set
			{
				this.dataValue = value;
				this.Changed();
			}
		}

		/// <summary>
		/// The text shown for the value.
		/// </summary>
		[NotifyParentProperty(true)]
		public string DisplayText
		{
			get { return this.displayText; }
			set
			{
				this.displayText = value;
				this.Changed();
			}
		}

		/// <summary>
		/// The collection the item belongs to.
		/// </summary>
		[Browsable(false)]
		public ValueListItems PrimaryCollection
		{
			get { return this.primaryCollection; }
			set { this.primaryCollection = value; }
		}

		private void Changed()
		{
			if (this.primaryCollection != null)
				this.primaryCollection.OnItemChanged();
		}
	}

	#endregion ValueListItem
}
