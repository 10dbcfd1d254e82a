// Stand-in for the helper library's design-time contracts (Infragistics.WebUI.Design): the
// interfaces the designers query, the attributes they read and the file path editor.
using System;
using System.Drawing.Design;

namespace Infragistics.WebUI.Design
{
	#region Interfaces

	/// <summary>
	/// A control whose client-side event handlers a designer can edit.
	/// </summary>
	public interface IGetClientSideEvents
	{
		/// <summary>
		/// The object holding the client-side event handler names.
		/// </summary>
		object GetClientSideEvents();

		/// <summary>
		/// The name the control has on the client.
		/// </summary>
		string GetClientSideControlName();
	}

	/// <summary>
	/// A control that renders its own design-time HTML.
	/// </summary>
	public interface IProvideDesignTimeHtml
	{
		/// <summary>
		/// The HTML shown on the design surface.
		/// </summary>
		string GetDesignTimeHtml();
	}

	#endregion

	#region Attributes

	/// <summary>
	/// The XML namespace that markup intellisense uses for the control.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class IntellisenseTargetNamespaceAttribute : Attribute
	{
		private string targetNamespace;

		/// <summary>
		/// Creates the attribute for the given namespace.
		/// </summary>
		public IntellisenseTargetNamespaceAttribute(string targetNamespace)
		{
			this.targetNamespace = targetNamespace;
		}

		/// <summary>
		/// The target namespace.
		/// </summary>
		public string TargetNamespace
		{
			get { return this.targetNamespace; }
		}
	}

	/// <summary>
	/// Whether editing the property in the designer switches to the design view.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SwitchToDesignViewAttribute : Attribute
	{
		private bool switchToDesignView;

		/// <summary>
		/// Creates the attribute.
		/// </summary>
		public SwitchToDesignViewAttribute(bool switchToDesignView)
		{
			this.switchToDesignView = switchToDesignView;
		}

		/// <summary>
		/// Whether to switch to the design view.
		/// </summary>
		public bool SwitchToDesignView
		{
			get { return this.switchToDesignView; }
		}
	}

	/// <summary>
	/// The comma-separated arguments a client-side event handler is called with.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ClientSideEventArgumentsAttribute : Attribute
	{
		private string arguments;

		/// <summary>
		/// Creates the attribute with the argument list.
		/// </summary>
		public ClientSideEventArgumentsAttribute(string arguments)
		{
			this.arguments = arguments;
		}

		/// <summary>
		/// The argument list.
		/// </summary>
		public string Arguments
		{
			get { return this.arguments; }
		}
	}

	#endregion

	#region FilePathUIEditor

	/// <summary>
	/// The property editor for file and image paths.
	/// </summary>
	public class FilePathUIEditor : UITypeEditor
	{
	}

	#endregion
}
