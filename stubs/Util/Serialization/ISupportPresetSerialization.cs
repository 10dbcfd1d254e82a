// Stand-in for the helper library's preset contract (Infragistics.WebUI.Util.Serialization.
// ISupportPresetSerialization): an object that limits which properties a preset keeps.
using System.Xml;

namespace Infragistics.WebUI.Util.Serialization
{
	/// <summary>
	/// An object that supplies a mask for preset serialization.
	/// </summary>
	public interface ISupportPresetSerialization
	{
		/// <summary>
		/// The mask document: a property is saved only when an element or a "name" attribute of
		/// the mask names it. Null means every property is saved.
		/// </summary>
		XmlDocument FilterDocument { get; }
	}
}
