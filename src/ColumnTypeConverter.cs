/*
 * Converts column data types to and from their type-name strings, so a designer or markup can
 * store them as text. ColumnTypeConverter turns a string into a ColumnDataType through its string
 * constructor. Going the other way, it produces either the ColumnDataType's ToString text or an
 * InstanceDescriptor that calls that same constructor. ColumnDataType wraps a Type, converts
 * implicitly to and from Type, and FromString resolves names against a fixed list of system types.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;
	using System.Reflection;

	internal class ColumnTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string)) 
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if (value is string) // Convert from a string.
			{
				return new ColumnDataType((string) value);		
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) 
		{
			if (destType == typeof(string)) 
			{
				return true;
			}	
			if (destType == typeof(InstanceDescriptor)) 
			{
				return true;
			}

			return base.CanConvertFrom(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string))  // Convert to a string.
			{			
				// For a ColumnDataType this yields the wrapped type's full name, which FromString
				// reads back for the listed types.
				return value.ToString();
			}
			if (destinationType == typeof(InstanceDescriptor)) 
			{
				InstanceDescriptor id = null;

				Type type = typeof(ColumnDataType);
				ConstructorInfo constructorInfo;
				// The descriptor rebuilds the value as new ColumnDataType(name); passing false
				// marks it incomplete, so a serializer may still emit further property settings.
				if ((constructorInfo = type.GetConstructor(new Type[] {typeof(string)})) != null) 
				{
					id = new InstanceDescriptor(constructorInfo, new string[] { value.ToString()}, false);
				}

				if (id != null) 
				{
					return id;
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	[TypeConverter(typeof(ColumnTypeConverter))]
	public class ColumnDataType
	{
		/// <summary>
		/// Defaults to System.String, the same type FromString falls back to.
		/// </summary>
		internal ColumnDataType()
		{
			dataType = FromString("System.String");
		}
		public ColumnDataType(string s) 
		{
			dataType = FromString(s);
		}

		private Type dataType;
		public Type DataType 
		{
			get { return dataType; }
			set { dataType = value; }
		}

		/// <summary>
		/// Starts from the String default and then overwrites it, so a null Type is kept as null
		/// and ToString later gives an empty string.
		/// </summary>
		public static implicit operator ColumnDataType(Type type)
		{
			ColumnDataType cdt = new ColumnDataType();
			cdt.DataType = type;
			return cdt;
		}

		public static implicit operator Type(ColumnDataType columnDataType) 
		{
			return columnDataType.DataType;
		}

		public override string ToString() 
		{
			if (this.DataType == null) 
			{
				return "";
			}

			return this.DataType.ToString();
		}


		/// <summary>
		/// Matching is exact and case-sensitive, and any other name falls through to String. For
		/// example, "System.Int32" gives Int32, while "system.int32", "System.TimeSpan" and null
		/// all give String.
		/// </summary>
		public static Type FromString(string stringType) 
		{
			Type dataType = typeof(String);

			switch (stringType) 
			{
				case "System.SByte":
					dataType = typeof(SByte);
					break;
				case "System.Int16":
					dataType = typeof(Int16);
					break;
				case "System.Int32":
					dataType = typeof(Int32);
					break;
				case "System.Int64":
					dataType = typeof(Int64);
					break;
				case "System.Byte":
					dataType = typeof(Byte);
					break;
				case "System.UInt16":
					dataType = typeof(UInt16);
					break;
				case "System.UInt32":
					dataType = typeof(UInt32);
					break;
				case "System.UInt64":
					dataType = typeof(UInt64);
					break;
				case "System.Single":
					dataType = typeof(Single);
					break;
				case "System.Double":
					dataType = typeof(Double);
					break;
				case "System.Decimal":
					dataType = typeof(Decimal);
					break;
				case "System.Boolean":
					dataType = typeof(Boolean);
					break;
				case "System.Char":
					dataType = typeof(Char);
					break;
				case "System.Object":
					dataType = typeof(Object);
					break;
				case "System.DateTime":
					dataType = typeof(DateTime);
					break;
				case "System.Guid":
					dataType = typeof(Guid);
					break;
			}
			return dataType;
		}
	}
}
