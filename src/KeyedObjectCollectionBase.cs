namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;

	#region IKeyedObject

	/// <summary>
	/// An object that a <see cref="KeyedObjectCollectionBase"/> tells when it is added to or
	/// removed from the collection.
	/// </summary>
	public interface IKeyedObject
	{
		/// <summary>
		/// Called after the object was added to the collection.
		/// </summary>
		void OnAddedToCollection(KeyedObjectCollectionBase primaryCollection);

		/// <summary>
		/// Called after the object was removed from the collection.
		/// </summary>
		void OnRemovedFromCollection(KeyedObjectCollectionBase primaryCollection);
	}

	#endregion //IKeyedObject

	#region KeyedObjectCollectionBase

	/// <summary>
	/// Base of the grid's keyed collections (bands, columns, cells). It keeps the items in order
	/// and notifies each <see cref="IKeyedObject"/> item when it joins or leaves the collection.
	/// It is an IList so that the page parser can fill it from markup.
	/// </summary>
	public abstract class KeyedObjectCollectionBase : IList
	{
		private ArrayList list = new ArrayList();

		/// <summary>
		/// The number of items in the collection.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The item at the index, or null when the index is outside the collection.
		/// </summary>
		public object GetItem(int index)
		{
			if (index < 0 || index >= this.list.Count)
				return null;
			return this.list[index];
		}

		/// <summary>
		/// The position of the item, or -1 when it is not in the collection.
		/// </summary>
		public int IndexOf(object item)
		{
			return this.list.IndexOf(item);
		}

		/// <summary>
		/// Returns an enumerator over the items in order.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		/// <summary>
		/// Inserts the item (an index past the end appends it) and, when notify is set, tells the
		/// item that it was added. Returns the position of the item.
		/// </summary>
		protected int InternalInsert(int index, object item, bool notify)
		{
			if (index < 0 || index > this.list.Count)
				index = this.list.Count;
			this.list.Insert(index, item);

			IKeyedObject keyed = item as IKeyedObject;
			if (notify && keyed != null)
				keyed.OnAddedToCollection(this);
			return index;
		}

		/// <summary>
		/// Removes the item at the index and, when notify is set, tells the item that it was
		/// removed. An index outside the collection is ignored.
		/// </summary>
		protected void InternalRemoveAt(int index, bool notify)
		{
			if (index < 0 || index >= this.list.Count)
				return;
			object item = this.list[index];
			this.list.RemoveAt(index);

			IKeyedObject keyed = item as IKeyedObject;
			if (notify && keyed != null)
				keyed.OnRemovedFromCollection(this);
		}

		#region IList

		/// <summary>
		/// Inserts an item given through IList (the page parser). Collections override it to add
		/// through their typed Add.
		/// </summary>
		protected virtual int ListInsert(int index, object item)
		{
			return this.InternalInsert(index, item, true);
		}

		/// <summary>
		/// Removes an item through IList. Collections override it to remove through their typed
		/// RemoveAt.
		/// </summary>
		protected virtual void ListRemoveAt(int index)
		{
			this.InternalRemoveAt(index, true);
		}

		int IList.Add(object value)
		{
			return this.ListInsert(this.list.Count, value);
		}

		void IList.Insert(int index, object value)
		{
			this.ListInsert(index, value);
		}

		void IList.Remove(object value)
		{
			this.ListRemoveAt(this.IndexOf(value));
		}

		void IList.RemoveAt(int index)
		{
			this.ListRemoveAt(index);
		}

		void IList.Clear()
		{
			for (int i = this.list.Count - 1; i >= 0; i--)
				this.ListRemoveAt(i);
		}

		bool IList.Contains(object value)
		{
			return this.list.Contains(value);
		}

		object IList.this[int index]
		{
			get { return this.GetItem(index); }
			set { throw new NotSupportedException(); }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this.list.CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion //IList
	}

	#endregion //KeyedObjectCollectionBase
}
