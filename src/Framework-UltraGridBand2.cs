using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A class that represents a Stylesheet definition for the UltraWebGrid. 
	/// </summary>
	public class AutoStyle : Infragistics.WebUI.UltraWebGrid.UltraGridLayout
	{
		/// <summary>
		/// Initialize a new instance of the AutoStyle class
		/// </summary>
		public AutoStyle()
		{
			this.FrameStyle.Cursor = Infragistics.WebUI.Shared.Cursors.Hand;

			// AutoStyles are supposed to have a single selection as this
			// is how the grid works when this is set and it makes more sense
			// than the none default.
			//
			this.SelectTypeRowDefault = SelectType.Single;
		}

		/// <summary>
		/// Initialize a new instance of AutoStyle with a name and a preview image
		/// </summary>
		public AutoStyle(string name, System.Drawing.Image image) : this()
		{
			// Runs after the parameterless constructor, so the hand cursor and single row
			// selection are already applied when the name and image are set.
			this.Name = name;
			this.PreviewImage = image;		
		}

		private System.Drawing.Image previewImage;
		
		/// <summary>
		/// Gets or sets a preview image for AutoStyle. This preview
		/// image is displayed if AutoStyle is loaded from an XML file.
		/// A preview image will not be serialized in XML or into a 
		/// stylesheet code.
		/// </summary>
		public System.Drawing.Image PreviewImage
		{
			get
			{
				return this.previewImage;
			}
			set
			{
				this.previewImage = value;
			}
		}

		private string name;

		/// <summary>
		/// Gets or sets a name of the AutoStyle
		/// </summary>
		public new string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Returns a string representation of this AutoStyle.
		/// </summary>
		public override string ToString()
		{
			// Returns null when no name was given.
			return this.name;
		}
	}

	/// <summary>
	/// RowEditItem class
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RowEditItem : System.Web.UI.Control, System.Web.UI.INamingContainer
	{
		private UltraGridBand band;

		/// <summary>
		/// Initializes a new instance of the RowEditItem class
		/// </summary>
		public RowEditItem(UltraGridBand band)
		{
			this.band = band;
		}
		
	}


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
