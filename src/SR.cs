namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Resources;

	#region SR

	/// <summary>
	/// The grid's localized strings, read from the Strings resource embedded in this assembly.
	/// </summary>
	internal static class SR
	{
		private static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.UltraWebGrid.Strings", typeof(SR).Assembly);

		/// <summary>
		/// Returns the text of the key in the current UI culture, or the key itself when no text exists.
		/// </summary>
		internal static string GetString(string key)
		{
			string text = resources.GetString(key, CultureInfo.CurrentUICulture);
			return text != null ? text : key;
		}
	}

	#endregion

	#region LocalizedDescriptionAttribute

	/// <summary>
	/// A description whose text is looked up by key in the grid's strings.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool localized;

		/// <summary>Creates the attribute for a resource key.</summary>
		public LocalizedDescriptionAttribute(string key) : base(key)
		{
		}

		/// <summary>The localized description.</summary>
		public override string Description
		{
			get
			{
				if (!this.localized)
				{
					this.localized = true;
					this.DescriptionValue = SR.GetString(this.DescriptionValue);
				}
				return this.DescriptionValue;
			}
		}
	}

	#endregion

	#region LocalizedCategoryAttribute

	/// <summary>
	/// A property-grid category whose name is looked up by key in the grid's strings.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		/// <summary>Creates the attribute for a resource key.</summary>
		public LocalizedCategoryAttribute(string key) : base(key)
		{
		}

		/// <summary>Returns the category name of the key.</summary>
		protected override string GetLocalizedString(string value)
		{
			return SR.GetString(value);
		}
	}

	#endregion
}

namespace Infragistics.WebUI.UltraWebGrid.ComponentModel
{
	/// <summary>
	/// The same string lookup as the grid's SR, under the component-model namespace.
	/// </summary>
	internal static class SR
	{
		/// <summary>
		/// Returns the text of the key in the current UI culture, or the key itself.
		/// </summary>
		internal static string GetString(string key)
		{
			return global::Infragistics.WebUI.UltraWebGrid.SR.GetString(key);
		}
	}
}
