// Stand-in for the helper library's version constants (Infragistics.WebUI.Shared.AssemblyVersion):
// the reference string of the design assembly that editor attributes name.
namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// Assembly names used in attribute arguments.
	/// </summary>
	public static class AssemblyVersion
	{
		/// <summary>
		/// The full name of the design-time assembly.
		/// </summary>
		public const string WEB_DESIGN_ASM_REF = "Pelvalio.WebUI.Design.v6.2, Version=6.2.20062.34, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
	}
}
