namespace Infragistics.WebUI.UltraWebGrid
{
	using System;

	/// <summary>
	/// The bands of a grid layout, from the root band (index 0) down the hierarchy.
	/// </summary>
	public class BandsCollection : KeyedObjectCollectionBase
	{
		private UltraGridLayout lo;

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public BandsCollection()
		{
		}

		/// <summary>
		/// The layout the bands belong to. Setting it also gives every band without a layout
		/// this one.
		/// </summary>
		internal UltraGridLayout Lo
		{
			get { return this.lo; }
			set
			{
				this.lo = value;
				foreach (UltraGridBand band in this)
				{
					if (band.Layout == null)
						band.Layout = value;
				}
			}
		}

		/// <summary>
		/// The band at the index, or null past the end.
		/// </summary>
		public UltraGridBand this[int index]
		{
			get { return (UltraGridBand)this.GetItem(index); }
		}

		/// <summary>
		/// Appends a band; a band without a layout gets the collection's layout.
		/// </summary>
		public int Add(UltraGridBand band)
		{
			if (band == null)
				throw new ArgumentNullException("band");
			return this.ListInsert(this.Count, band);
		}

		/// <summary>
		/// Removes the band; a band that is not in the collection is ignored.
		/// </summary>
		public void Remove(UltraGridBand band)
		{
			this.RemoveAt(this.IndexOf(band));
		}

		/// <summary>
		/// Removes the band at the index; an index outside the collection is ignored.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.InternalRemoveAt(index, true);
		}

		/// <summary>
		/// Bands declared on the page are added like Add does.
		/// </summary>
		protected override int ListInsert(int index, object item)
		{
			UltraGridBand band = (UltraGridBand)item;
			if (band.Layout == null && this.lo != null)
				band.Layout = this.lo;
			return this.InternalInsert(index, band, true);
		}
	}
}
