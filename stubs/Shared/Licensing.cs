// Stand-in for the helper library's licensing types (Infragistics.WebUI.Shared): the licence
// provider, licence, licence attribute and licensed-component contract the grid names.
// This provider refuses every request; it holds no key and makes no licence.
using System;
using System.ComponentModel;

namespace Infragistics.WebUI.Shared
{
	#region UltraLicense

	/// <summary>
	/// The licence a licensed component holds. No licence is ever issued by this library.
	/// </summary>
	public abstract class UltraLicense : License
	{
	}

	#endregion

	#region UltraLicenseAttribute

	/// <summary>
	/// Names the product whose licence a component requires.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class UltraLicenseAttribute : Attribute
	{
		private string productName;

		/// <summary>
		/// Creates the attribute for the named product.
		/// </summary>
		public UltraLicenseAttribute(string productName)
		{
			this.productName = productName;
		}

		/// <summary>
		/// The product whose licence is required.
		/// </summary>
		public string ProductName
		{
			get { return this.productName; }
		}
	}

	#endregion

	#region UltraLicenseProvider

	/// <summary>
	/// A licence provider that grants no licence: it throws a LicenseException when exceptions are
	/// allowed and returns null otherwise, at run time and at design time alike.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Refuses the licence for the given type.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (!allowExceptions)
				return null;

			UltraLicenseAttribute attribute = type == null ? null
				: (UltraLicenseAttribute)Attribute.GetCustomAttribute(type, typeof(UltraLicenseAttribute));
			string product = attribute != null ? attribute.ProductName : (type != null ? type.Name : "component");
			throw new LicenseException(type, instance, "No valid licence is available for " + product + ".");
		}
	}

	#endregion

	#region IUltraLicensedComponent

	/// <summary>
	/// A component that holds the licence it was granted.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		/// <summary>
		/// The licence granted to the component, or null.
		/// </summary>
		UltraLicense License { get; }
	}

	#endregion
}
