namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	#region Collection editors

	/// <summary>
	/// Design-time editor of a band's columns.
	/// </summary>
	internal class ColumnsEditor : CollectionEditor
	{
		public ColumnsEditor() : base(typeof(ColumnsCollection))
		{
		}
	}

	/// <summary>
	/// Design-time editor of the grid's bands.
	/// </summary>
	internal class BandsEditor : CollectionEditor
	{
		public BandsEditor() : base(typeof(BandsCollection))
		{
		}
	}

	/// <summary>
	/// Design-time editor of a column's validators.
	/// </summary>
	internal class ValidatorsEditor : CollectionEditor
	{
		public ValidatorsEditor() : base(typeof(ValidatorItemsCollection))
		{
		}
	}

	#endregion

	#region ListDropDownEditor

	/// <summary>
	/// A drop-down editor that offers a list of strings and returns the one picked.
	/// </summary>
	internal abstract class ListDropDownEditor : UITypeEditor
	{
		/// <summary>Returns the strings to offer.</summary>
		protected abstract ICollection GetItems(ITypeDescriptorContext context);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider != null ? (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService)) : null;
			if (service == null)
				return value;

			ListBox list = new ListBox();
			list.BorderStyle = BorderStyle.None;
			foreach (string item in this.GetItems(context))
			{
				int index = list.Items.Add(item);
				if (item == value as string)
					list.SelectedIndex = index;
			}
			list.Click += delegate { service.CloseDropDown(); };

			service.DropDownControl(list);
			return list.SelectedItem != null ? list.SelectedItem : value;
		}
	}

	#endregion

	#region DataTypeEditor

	/// <summary>
	/// Design-time drop-down of the data type names a column knows.
	/// </summary>
	internal class DataTypeEditor : ListDropDownEditor
	{
		private static readonly Type[] types = new Type[] {
			typeof(string), typeof(bool), typeof(char), typeof(byte), typeof(sbyte), typeof(short), typeof(ushort),
			typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal),
			typeof(DateTime), typeof(Guid), typeof(object) };

		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			ArrayList names = new ArrayList();
			foreach (Type type in types)
				names.Add(type.FullName);
			return names;
		}
	}

	#endregion

	#region ColumnControlIDEditor

	/// <summary>
	/// Design-time drop-down of the ids of the page's controls that can edit a column.
	/// </summary>
	internal class ColumnControlIDEditor : ListDropDownEditor
	{
		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			ArrayList ids = new ArrayList();
			if (context != null && context.Container != null)
			{
				foreach (IComponent component in context.Container.Components)
				{
					System.Web.UI.Control control = component as System.Web.UI.Control;
					if (control is IProvidesEmbeddableEditor && control.ID != null && control.ID.Length > 0)
						ids.Add(control.ID);
				}
			}
			ids.Sort();
			return ids;
		}
	}

	#endregion

	#region PrimitiveTypeConverter

	/// <summary>
	/// Converts a value of a primitive type to text and back: the text becomes a bool, an int,
	/// a double or, failing those, stays a string.
	/// </summary>
	internal class PrimitiveTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);

			text = text.Trim();
			if (text.Length == 0)
				return null;

			if (culture == null)
				culture = CultureInfo.CurrentCulture;

			bool boolValue;
			int intValue;
			double doubleValue;
			if (bool.TryParse(text, out boolValue))
				return boolValue;
			if (int.TryParse(text, NumberStyles.Integer, culture, out intValue))
				return intValue;
			if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out doubleValue))
				return doubleValue;
			return text;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : Convert.ToString(value, culture == null ? CultureInfo.CurrentCulture : culture);

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	#endregion
}
