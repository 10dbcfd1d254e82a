using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region ColumnFilter

	/// <summary>
	/// The filter of one column: the conditions a row's value in that column must meet.
	/// </summary>
	public class ColumnFilter
	{
		private UltraGridColumn column;
		private FilterConditionsCollection filterConditions;

		/// <summary>
		/// Creates a filter for the column.
		/// </summary>
		public ColumnFilter(UltraGridColumn column)
		{
			this.column = column;
		}

		/// <summary>
		/// The filtered column.
		/// </summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		/// <summary>
		/// True once the conditions collection exists.
		/// </summary>
		public bool HasFilterConditions
		{
			get { return this.filterConditions != null; }
		}

		/// <summary>
		/// The conditions; a row passes the filter when its value meets all of them.
		/// </summary>
		public FilterConditionsCollection FilterConditions
		{
			get
			{
				if (this.filterConditions == null)
					this.filterConditions = new FilterConditionsCollection();
				return this.filterConditions;
			}
		}
	}

	#endregion

	#region ColumnFiltersCollection

	/// <summary>
	/// The column filters of a band or of a rows collection, at most one per column.
	/// </summary>
	public class ColumnFiltersCollection
	{
		private ArrayList list = new ArrayList();

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public ColumnFiltersCollection()
		{
		}

		/// <summary>
		/// The filters for view state, as triplets of column index, operators and compare values.
		/// </summary>
		internal object[] SaveState()
		{
			ArrayList saved = new ArrayList();
			foreach (ColumnFilter filter in this.list)
			{
				if (filter.Column == null)
					continue;
				int count = filter.HasFilterConditions ? filter.FilterConditions.Count : 0;
				int[] operators = new int[count];
				object[] values = new object[count];
				for (int j = 0; j < count; j++)
				{
					operators[j] = (int)filter.FilterConditions[j].ComparisonOperator;
					values[j] = filter.FilterConditions[j].CompareValue;
				}
				saved.Add(filter.Column.Index);
				saved.Add(operators);
				saved.Add(values);
			}
			return saved.ToArray();
		}

		/// <summary>
		/// Adds the filters saved by SaveState, finding their columns by index.
		/// </summary>
		internal void LoadState(object[] saved, ColumnsCollection columns)
		{
			for (int i = 0; i + 2 < saved.Length; i += 3)
			{
				UltraGridColumn column = columns[(int)saved[i]];
				if (column == null)
					continue;
				ColumnFilter filter = this.Add(column);
				int[] operators = (int[])saved[i + 1];
				object[] values = (object[])saved[i + 2];
				for (int j = 0; j < operators.Length; j++)
					filter.FilterConditions.Add(new FilterCondition((FilterComparisionOperator)operators[j], values[j]));
			}
		}

		/// <summary>
		/// The number of filters.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The filter at the index, or null past either end.
		/// </summary>
		public ColumnFilter this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (ColumnFilter)this.list[index] : null; }
		}

		/// <summary>
		/// The filter at the index, or null.
		/// </summary>
		public object GetItem(int index)
		{
			return this[index];
		}

		/// <summary>
		/// Returns the column's filter, adding one when the column has none yet.
		/// </summary>
		public ColumnFilter Add(UltraGridColumn column)
		{
			ColumnFilter filter = this.GetFilterByColumn(column);
			if (filter == null)
			{
				filter = new ColumnFilter(column);
				this.list.Add(filter);
			}
			return filter;
		}

		/// <summary>
		/// Adds a filter and returns its index.
		/// </summary>
		public int Add(ColumnFilter filter)
		{
			return this.list.Add(filter);
		}

		/// <summary>
		/// The filter of the column, or null.
		/// </summary>
		public ColumnFilter GetFilterByColumn(UltraGridColumn column)
		{
			foreach (ColumnFilter filter in this.list)
				if (filter.Column == column)
					return filter;
			return null;
		}

		/// <summary>
		/// Removes the filter at the index.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.list.RemoveAt(index);
		}
	}

	#endregion

	#region FilterCondition

	/// <summary>
	/// One condition of a column filter: an operator and the value compared with.
	/// </summary>
	public class FilterCondition
	{
		private FilterComparisionOperator comparisonOperator;
		private object compareValue;

		/// <summary>
		/// Creates a condition.
		/// </summary>
		public FilterCondition(FilterComparisionOperator comparisonOperator, object compareValue)
		{
			this.comparisonOperator = comparisonOperator;
			this.compareValue = compareValue;
		}

		/// <summary>
		/// How the value is compared; None stands for "(All)" and lets every value pass.
		/// </summary>
		public FilterComparisionOperator ComparisonOperator
		{
			get { return this.comparisonOperator; }
		}

		/// <summary>
		/// The value compared with: posted text, or a value of the column's type.
		/// </summary>
		public object CompareValue
		{
			get { return this.compareValue; }
			set { this.compareValue = value; }
		}

		/// <summary>
		/// True when a cell value meets the condition. Text compare values are converted to the
		/// cell value's type (en-US) when possible; Like and NotLike match text with * and % as
		/// wildcards; all text comparisons ignore case.
		/// </summary>
		internal bool MeetsCriteria(object value)
		{
			if (value is DBNull)
				value = null;
			bool empty = value == null || (value is string && ((string)value).Length == 0);

			switch (this.comparisonOperator)
			{
				case FilterComparisionOperator.None:
					return true;
				case FilterComparisionOperator.Empty:
					return empty;
				case FilterComparisionOperator.NotEmpty:
					return !empty;
				case FilterComparisionOperator.Like:
					return !empty && this.IsLike(value);
				case FilterComparisionOperator.NotLike:
					return empty || !this.IsLike(value);
			}

			if (empty)
				return this.comparisonOperator == FilterComparisionOperator.NotEquals;

			int result = RowsCollection.CompareValues(value, this.ConvertCompareValue(value.GetType()));
			switch (this.comparisonOperator)
			{
				case FilterComparisionOperator.Equals:
					return result == 0;
				case FilterComparisionOperator.NotEquals:
					return result != 0;
				case FilterComparisionOperator.LessThan:
					return result < 0;
				case FilterComparisionOperator.LessThanOrEqual:
					return result <= 0;
				case FilterComparisionOperator.GreaterThan:
					return result > 0;
				default:
					return result >= 0;
			}
		}

		private object ConvertCompareValue(Type type)
		{
			string text = this.compareValue as string;
			if (text == null || type == typeof(string))
				return this.compareValue;
			try
			{
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (converter.CanConvertFrom(typeof(string)))
					return converter.ConvertFromString(null, CultureInfo.CreateSpecificCulture("en-US"), text);
			}
			catch (Exception)
			{
			}
			return text;
		}

		private bool IsLike(object value)
		{
			string pattern = Regex.Escape(Convert.ToString(this.compareValue, CultureInfo.InvariantCulture));
			pattern = "^" + pattern.Replace(@"\*", ".*").Replace("%", ".*") + "$";
			return Regex.IsMatch(Convert.ToString(value, CultureInfo.CurrentCulture), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}
	}

	#endregion

	#region FilterConditionsCollection

	/// <summary>
	/// The conditions of a column filter.
	/// </summary>
	public class FilterConditionsCollection
	{
		private ArrayList list = new ArrayList();

		/// <summary>
		/// The number of conditions.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The condition at the index, or null past either end.
		/// </summary>
		public FilterCondition this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (FilterCondition)this.list[index] : null; }
		}

		/// <summary>
		/// The condition at the index, or null.
		/// </summary>
		public object GetItem(int index)
		{
			return this[index];
		}

		/// <summary>
		/// Adds a condition made of the operator and value and returns it.
		/// </summary>
		public FilterCondition Add(FilterComparisionOperator comparisonOperator, object compareValue)
		{
			return this.Add(new FilterCondition(comparisonOperator, compareValue));
		}

		/// <summary>
		/// Adds the condition and returns it.
		/// </summary>
		public FilterCondition Add(FilterCondition condition)
		{
			this.list.Add(condition);
			return condition;
		}

		/// <summary>
		/// Removes all conditions.
		/// </summary>
		public void Clear()
		{
			this.list.Clear();
		}

		/// <summary>
		/// Removes the condition.
		/// </summary>
		internal void InternalRemove(FilterCondition condition)
		{
			this.list.Remove(condition);
		}

		/// <summary>
		/// True when a condition is "(All)" (operator None), which switches the filter off.
		/// </summary>
		public bool ContainsAllCondition
		{
			get
			{
				foreach (FilterCondition condition in this.list)
					if (condition.ComparisonOperator == FilterComparisionOperator.None)
						return true;
				return false;
			}
		}
	}

	#endregion
}
