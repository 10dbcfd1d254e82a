using System;
using System.Collections;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region Invisible classes

	#region DummyDataSource
	/// <summary>
	/// A collection of dataItemCount null items, so a bind loop can run a set number of times
	/// without real data. A count of zero or less yields nothing.
	/// </summary>
	internal sealed class DummyDataSource : ICollection
	{
		public DummyDataSource(int dataItemCount)
		{
			this.dataItemCount = dataItemCount;
		}

		public int Count { get { return this.dataItemCount;} }
		public bool IsReadOnly { get { return false;} }
		public bool IsSynchronized { get { return false;} }
		public object SyncRoot { get { return this;} }

		/// <summary>
		/// Writes nulls starting at index. Bounds are left to Array.SetValue.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			IEnumerator ie = this.GetEnumerator();
			while (ie.MoveNext())
				array.SetValue(ie.Current, index++);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return new DummyDataSourceEnumerator(this.dataItemCount);
		}

		private class DummyDataSourceEnumerator : IEnumerator
		{
			public DummyDataSourceEnumerator(int count)
			{
				this.count = count;
				this.index = -1;
			}
			public object Current { get { return null;} }
			public bool MoveNext()
			{
				// index starts at -1, so the first MoveNext moves to 0. Current is always null.
				return ++this.index < this.count; 
			}
			public void Reset()
			{
				this.index = -1;
			}

			private int count;
			private int index;
		}

		private int dataItemCount;
	}
	#endregion DummyDataSource

	#endregion Invisible classes
}
