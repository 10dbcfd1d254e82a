using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Provides access to objects which represent main part of the grid's layout
	/// </summary>
	public abstract class KeyedObjectBase : IKeyedObject
	{
		private string key;
		private KeyedObjectCollectionBase primaryCollection;

		/// <summary>
		/// Initializes a new instance of the KeyedObjectBase class
		/// </summary>
		public KeyedObjectBase()
		{
		}

		/// <summary>
		/// Initializes a new instance of the KeyedObjectBase class with specified key
		/// </summary>
		/// <param name="key">Specifies a key for the new object</param>
		public KeyedObjectBase(string key)
		{
			this.key = key;
		}

		#region Key
		/// <summary>
		/// Gets or sets an object's key.
		/// </summary>
		virtual public string Key
		{
			get
			{
				return key;
			}

			set
			{
				// The setter assigns only when the value differs from the current key, so setting
				// an equal key, or null over null, leaves the field untouched; the comparison is
				// ordinal and case-sensitive through string.Equals.
				if (Key == null && value != null ||
					Key != null && !Key.Equals(value))
				{
					this.key = value;
				}
			}
		}

		/// <summary>
		/// Used by the designer to determine if property should be persisted
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		virtual public bool ShouldSerializeKey()
		{
			string key = this.Key;
			// An empty string is treated like null, so neither a missing nor an empty key is
			// persisted by the designer.
			return key != null && key.Length > 0;
		}

		/// <summary>
		/// Resets the Key property to its default value
		/// </summary>
		virtual public void ResetKey()
		{
			// Goes through the Key setter, so a subclass override of Key also sees the reset.
			this.Key = null;
		}
		#endregion //Key

		#region PrimaryCollection

		/// <summary>
		/// Retrieves the primary owning (parent) collection of this object. Generally, this is the collection from which the object was retrieved in the first place.
		/// </summary>
		protected internal KeyedObjectCollectionBase PrimaryCollection
		{
			get { return primaryCollection; }
			set { primaryCollection = value; }
		}
		#endregion //PrimaryCollection

		#region OnRemovedFromCollection

		/// <summary>
		/// Called when an object is removed from a collection using the Remove method.
		/// </summary>
		protected virtual void OnRemovedFromCollection(KeyedObjectCollectionBase primaryCollection)
		{
			// Removal from any collection other than the primary one leaves PrimaryCollection
			// unchanged, so the object keeps its first owner.
			if (this.primaryCollection == primaryCollection)
				this.primaryCollection = null;
		}
		#endregion //OnRemovedFromCollection

		#region OnAddedToCollection

		/// <remarks>If the object is added to multiple collections, the first parent is used.</remarks>
		protected virtual void OnAddedToCollection(KeyedObjectCollectionBase primaryCollection)
		{
			// The first collection wins: later adds to other collections never replace the primary
			// collection until it is cleared by a removal from that same collection.
			if (this.primaryCollection == null)
				this.primaryCollection = primaryCollection;
		}
		#endregion //OnAddedToCollection

		/// <summary>
		/// Explicit interface members forward to the protected virtual methods so collections can
		/// notify the object while subclasses can still override the behaviour.
		/// </summary>
		void IKeyedObject.OnAddedToCollection(KeyedObjectCollectionBase primaryCollection)
		{
			OnAddedToCollection(primaryCollection);
		}

		
		void IKeyedObject.OnRemovedFromCollection(KeyedObjectCollectionBase primaryCollection)
		{
			OnRemovedFromCollection(primaryCollection);
		}

		
	}
}
