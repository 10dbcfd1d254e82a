using System;
using System.Collections;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The validators of a column: each item holds the ID of a page validator that checks the
	/// column's changed cells. Reading past the end returns null.
	/// </summary>
	public class ValidatorItemsCollection : CollectionBase, IStateManager
	{
		/// <summary>
		/// The column the validators belong to.
		/// </summary>
		internal UltraGridColumn column;

		private bool isTrackingViewState;

		// Set when items are added or removed while tracking, so the whole list is saved.
		private bool dirty;

		/// <summary>
		/// Creates an empty collection that starts tracking view state when track is true.
		/// </summary>
		public ValidatorItemsCollection(bool track)
		{
			if (track)
				((IStateManager)this).TrackViewState();
		}

		/// <summary>
		/// The item at the index, or null past the end.
		/// </summary>
		public ValidatorItem this[int index]
		{
			get { return index >= 0 && index < this.Count ? (ValidatorItem)this.List[index] : null; }
		}

		/// <summary>
		/// Adds a validator item and returns its index.
		/// </summary>
		public int Add(ValidatorItem item)
		{
			return this.List.Add(item);
		}

		/// <summary>
		/// Marks the whole list dirty so the next SaveViewState writes all of it.
		/// </summary>
		internal void SetDirty()
		{
			this.dirty = true;
		}

		#region Collection hooks

		/// <summary>
		/// Only ValidatorItem objects can be added.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is ValidatorItem))
				throw new ArgumentException("Only ValidatorItem objects can be added.", "value");
		}

		/// <summary>
		/// A new item tracks view state along with the collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			if (this.isTrackingViewState)
			{
				((IStateManager)value).TrackViewState();
				this.dirty = true;
			}
		}

		/// <summary>
		/// Records the removal.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			this.dirty = this.dirty || this.isTrackingViewState;
		}

		/// <summary>
		/// Records the clearing.
		/// </summary>
		protected override void OnClearComplete()
		{
			this.dirty = this.dirty || this.isTrackingViewState;
		}

		#endregion Collection hooks

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (IStateManager item in this.List)
				item.TrackViewState();
		}

		/// <summary>
		/// A changed list is saved as the values of all items (a string array); otherwise only
		/// the changes of the single items are saved (an object array, by index).
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if (this.dirty)
			{
				string[] values = new string[this.Count];
				for (int i = 0; i < this.Count; i++)
					values[i] = this[i].Value;
				return values;
			}
			object[] states = null;
			for (int i = 0; i < this.Count; i++)
			{
				object state = ((IStateManager)this[i]).SaveViewState();
				if (state == null)
					continue;
				if (states == null)
					states = new object[this.Count];
				states[i] = state;
			}
			return states;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			string[] values = savedState as string[];
			if (values != null)
			{
				this.Clear();
				foreach (string value in values)
					this.Add(new ValidatorItem(value));
				// Restored items replace the declared ones, so they are saved again next time.
				this.dirty = true;
				return;
			}
			object[] states = savedState as object[];
			if (states == null)
				return;
			for (int i = 0; i < states.Length && i < this.Count; i++)
				if (states[i] != null)
					((IStateManager)this[i]).LoadViewState(states[i]);
		}

		#endregion IStateManager Members
	}
}
