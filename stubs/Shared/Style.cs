// Stand-in for the helper library's designer helper (Infragistics.WebUI.Shared.Style): tells the
// designer host that a property of a sited control changed. It does nothing outside a designer.
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// Design-time helpers for controls.
	/// </summary>
	public static class Style
	{
		/// <summary>
		/// Raises the component-changed notification for the named property when the control is
		/// sited in design mode.
		/// </summary>
		public static void UpdateDesigner(Control control, string propertyName)
		{
			if (control == null || control.Site == null || !control.Site.DesignMode)
				return;
			IComponentChangeService changeService = (IComponentChangeService)control.Site.GetService(typeof(IComponentChangeService));
			if (changeService == null)
				return;
			PropertyDescriptor property = TypeDescriptor.GetProperties(control)[propertyName];
			changeService.OnComponentChanged(control, property, null, null);
		}
	}
}
