// Stand-in for the helper library's callback dispatcher (Infragistics.WebUI.Shared.SmartCallback
// and ISmartCallbackRender): hands the callback parameter to the control that raised it.
using System.Collections;
using System.IO;
using System.Web.UI;

namespace Infragistics.WebUI.Shared
{
	#region ISmartCallbackRender

	/// <summary>
	/// A control that can render itself for a callback.
	/// </summary>
	public interface ISmartCallbackRender
	{
		/// <summary>
		/// Renders the control as it would appear in the browser.
		/// </summary>
		StringWriter Render(Hashtable context);
	}

	#endregion

	#region SmartCallback

	/// <summary>
	/// The controls a callback addresses, each with its part of the callback parameter.
	/// </summary>
	public class SmartCallback
	{
		private ArrayList registeredControls = new ArrayList();

		/// <summary>
		/// Creates the callback for the calling control, or returns null when there is no parameter.
		/// The whole parameter, still URL-encoded, becomes the control's "QueryString".
		/// </summary>
		public static SmartCallback CreateSmartCallback(string param, Page page, Control control)
		{
			if (param == null || control == null)
				return null;
			SmartCallback callback = new SmartCallback();
			Hashtable values = new Hashtable();
			values["QueryString"] = param;
			callback.registeredControls.Add(new Triplet(control, values, page));
			return callback;
		}

		/// <summary>
		/// Triplets of (control, Hashtable of its values, page).
		/// </summary>
		public IEnumerable RegisteredControls
		{
			get { return this.registeredControls; }
		}
	}

	#endregion
}
