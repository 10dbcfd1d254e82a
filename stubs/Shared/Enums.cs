// Stand-in for the helper library's shared enumerations (Infragistics.WebUI.Shared):
// DefaultableBoolean, Cursors, Location and WebDataType, with the members the grid uses.
namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// A boolean that may also be left unset or take the default.
	/// </summary>
	public enum DefaultableBoolean
	{
		/// <summary>Not set.</summary>
		NotSet,
		/// <summary>Use the default.</summary>
		Default,
		/// <summary>True.</summary>
		True,
		/// <summary>False.</summary>
		False
	}

	/// <summary>
	/// The mouse cursor of an element.
	/// </summary>
	public enum Cursors
	{
		/// <summary>Not set.</summary>
		NotSet,
		/// <summary>The hand (pointer) cursor.</summary>
		Hand
	}

	/// <summary>
	/// Where a box is placed relative to the control.
	/// </summary>
	public enum Location
	{
		/// <summary>Above the control.</summary>
		Top,
		/// <summary>Below the control.</summary>
		Bottom
	}

	/// <summary>
	/// The data type codes sent to the client script.
	/// </summary>
	public enum WebDataType
	{
		/// <summary>Text.</summary>
		STRING,
		/// <summary>Single character.</summary>
		CHAR,
		/// <summary>16-bit integer.</summary>
		INT2,
		/// <summary>32-bit integer.</summary>
		INT4,
		/// <summary>64-bit integer.</summary>
		INT8,
		/// <summary>Unsigned byte.</summary>
		UCHAR,
		/// <summary>Unsigned 16-bit integer.</summary>
		UINT2,
		/// <summary>Unsigned 32-bit integer.</summary>
		UINT4,
		/// <summary>Unsigned 64-bit integer.</summary>
		UINT8,
		/// <summary>Single-precision number.</summary>
		FLOAT,
		/// <summary>Double-precision number.</summary>
		DOUBLE,
		/// <summary>Decimal number.</summary>
		DECIMAL,
		/// <summary>Boolean.</summary>
		BOOL,
		/// <summary>Any type.</summary>
		VARIANT,
		/// <summary>Date and time.</summary>
		DATETIME
	}
}
