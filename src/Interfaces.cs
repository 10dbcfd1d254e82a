namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Web.UI;
	using System.Xml.XPath;

	#region IXPathDataNavigable

	/// <summary>
	/// A node of the grid's XML view: the grid, its layout, bands, rows, cells and headers.
	/// <see cref="XPathDataNavigator"/> walks these nodes.
	/// </summary>
	public interface IXPathDataNavigable
	{
		/// <summary>Returns the value of the named attribute, or null.</summary>
		string GetAttribute(string name);

		/// <summary>Returns the value of the attribute at the index, or null.</summary>
		string GetAttribute(int index);

		/// <summary>Returns the index of the named attribute, or -1.</summary>
		int GetAttributeIndex(string name);

		/// <summary>Returns the name of the attribute at the index, or null.</summary>
		string GetAttributeName(int index);

		/// <summary>True when the node has attributes.</summary>
		bool HasAttributes { get; }

		/// <summary>The element name; null for a node that is not rendered.</summary>
		string LocalName { get; }

		/// <summary>The text of a text node, otherwise null.</summary>
		string Value { get; }

		/// <summary>The kind of the node.</summary>
		XPathNodeType GetType();

		/// <summary>True when the node has child nodes.</summary>
		bool HasChildren { get; }

		/// <summary>Returns the first node of this node's siblings.</summary>
		IXPathDataNavigable GetFirstSibling();

		/// <summary>Returns the next sibling, or null.</summary>
		IXPathDataNavigable GetNextSibling();

		/// <summary>Returns the previous sibling, or null.</summary>
		IXPathDataNavigable GetPreviousSibling();

		/// <summary>Returns the parent, or null at the root.</summary>
		IXPathDataNavigable GetParent();

		/// <summary>Returns the first child, or null.</summary>
		IXPathDataNavigable GetFirstChild();
	}

	#endregion

	#region Plug-ins

	/// <summary>
	/// A component the grid hosts and renders next to itself, such as a navigation bar.
	/// </summary>
	public interface IPlugInFactory
	{
	}

	/// <summary>
	/// A control that accepts plug-in factories.
	/// </summary>
	public interface IPlugInConsumer
	{
		/// <summary>Adds a plug-in.</summary>
		void AddFactory(IPlugInFactory factoryImpl);

		/// <summary>Removes a plug-in.</summary>
		void RemoveFactory(IPlugInFactory factoryImpl);
	}

	/// <summary>
	/// A control whose hosted navigation bar can be selected in the designer.
	/// </summary>
	public interface ICanEditNavBar
	{
		/// <summary>True when a navigation bar is hosted.</summary>
		bool IsNavBarEditable { get; }

		/// <summary>Selects the navigation bar in the designer.</summary>
		void EditNavBar();
	}

	#endregion

	#region Rendering and editing

	/// <summary>
	/// An object that writes its own markup.
	/// </summary>
	public interface IRenderable
	{
		/// <summary>Writes the whole element.</summary>
		void Render(HtmlTextWriter writer);

		/// <summary>Writes the element's content.</summary>
		void RenderInner(HtmlTextWriter writer);
	}

	/// <summary>
	/// A control that can edit and format a column's cells in place of the grid's own editor.
	/// </summary>
	public interface IProvidesEmbeddableEditor
	{
		/// <summary>True when the control can edit values of the type.</summary>
		bool CanEditType(Type type);

		/// <summary>True when the control can format values of the type.</summary>
		bool CanRenderType(Type type);

		/// <summary>Returns the text the control shows for the value.</summary>
		string RenderValue(object value);

		/// <summary>The client id of the editor element.</summary>
		string EditorClientID { get; }
	}

	/// <summary>
	/// Resolves the effective style of cells and columns.
	/// </summary>
	public interface IResolveStyles
	{
		/// <summary>Returns the resolved style of a cell.</summary>
		GridItemStyle Resolve(UltraGridCell cell);

		/// <summary>Returns the resolved style of a column.</summary>
		GridItemStyle Resolve(UltraGridColumn column);

		/// <summary>The context styles are resolved in.</summary>
		StyleContext Context { get; set; }
	}

	#endregion
}
