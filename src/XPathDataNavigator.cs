namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Text;
	using System.Xml;
	using System.Xml.XPath;

	/// <summary>
	/// An XPath navigator over the grid's <see cref="IXPathDataNavigable"/> nodes, so XPath
	/// queries can find the layout, bands, rows and cells. Elements without a name are not
	/// rendered and are skipped.
	/// </summary>
	public class XPathDataNavigator : XPathNavigator
	{
		#region Fields

		private IXPathDataNavigable node;
		// The attribute the navigator is on, or -1 when it is on the node itself.
		private int attributeIndex;
		private XmlNameTable nameTable;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a navigator positioned on the node.
		/// </summary>
		public XPathDataNavigator(IXPathDataNavigable node) : this(node, -1, new NameTable())
		{
		}

		private XPathDataNavigator(IXPathDataNavigable node, int attributeIndex, XmlNameTable nameTable)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			this.node = node;
			this.attributeIndex = attributeIndex;
			this.nameTable = nameTable;
		}

		#endregion

		#region Node walking

		private static bool IsVisible(IXPathDataNavigable n)
		{
			return n.GetType() != XPathNodeType.Element || n.LocalName != null;
		}

		private static IXPathDataNavigable Forward(IXPathDataNavigable n)
		{
			while (n != null && !IsVisible(n))
				n = n.GetNextSibling();
			return n;
		}

		private static IXPathDataNavigable FirstChild(IXPathDataNavigable n)
		{
			return n.HasChildren ? Forward(n.GetFirstChild()) : null;
		}

		private static void AppendText(IXPathDataNavigable n, StringBuilder text)
		{
			if (n.Value != null)
			{
				text.Append(n.Value);
				return;
			}
			for (IXPathDataNavigable child = FirstChild(n); child != null; child = Forward(child.GetNextSibling()))
			{
				XPathNodeType type = child.GetType();
				if (type != XPathNodeType.Comment && type != XPathNodeType.ProcessingInstruction)
					AppendText(child, text);
			}
		}

		private bool OnAttribute
		{
			get { return this.attributeIndex >= 0; }
		}

		#endregion

		#region Node properties

		/// <summary>The name table of the navigator and its clones.</summary>
		public override XmlNameTable NameTable
		{
			get { return this.nameTable; }
		}

		/// <summary>The kind of the current node.</summary>
		public override XPathNodeType NodeType
		{
			get { return this.OnAttribute ? XPathNodeType.Attribute : this.node.GetType(); }
		}

		/// <summary>The name of the current element or attribute.</summary>
		public override string LocalName
		{
			get
			{
				string name = null;
				if (this.OnAttribute)
					name = this.node.GetAttributeName(this.attributeIndex);
				else if (this.node.GetType() == XPathNodeType.Element)
					name = this.node.LocalName;
				return this.nameTable.Add(name != null ? name : string.Empty);
			}
		}

		/// <summary>The same as <see cref="LocalName"/>: the nodes have no prefix.</summary>
		public override string Name
		{
			get { return this.LocalName; }
		}

		/// <summary>Always empty.</summary>
		public override string NamespaceURI
		{
			get { return string.Empty; }
		}

		/// <summary>Always empty.</summary>
		public override string Prefix
		{
			get { return string.Empty; }
		}

		/// <summary>Always empty.</summary>
		public override string BaseURI
		{
			get { return string.Empty; }
		}

		/// <summary>The attribute value, a text node's text, or the text under an element.</summary>
		public override string Value
		{
			get
			{
				if (this.OnAttribute)
				{
					string value = this.node.GetAttribute(this.attributeIndex);
					return value != null ? value : string.Empty;
				}
				StringBuilder text = new StringBuilder();
				AppendText(this.node, text);
				return text.ToString();
			}
		}

		/// <summary>True for an element without children.</summary>
		public override bool IsEmptyElement
		{
			get { return this.NodeType == XPathNodeType.Element && FirstChild(this.node) == null; }
		}

		/// <summary>True when the current node has attributes.</summary>
		public override bool HasAttributes
		{
			get { return !this.OnAttribute && this.node.HasAttributes; }
		}

		/// <summary>True when the current node has children.</summary>
		public override bool HasChildren
		{
			get { return !this.OnAttribute && FirstChild(this.node) != null; }
		}

		#endregion

		#region Moving

		/// <summary>Returns a navigator at the same position.</summary>
		public override XPathNavigator Clone()
		{
			return new XPathDataNavigator(this.node, this.attributeIndex, this.nameTable);
		}

		/// <summary>True when the other navigator is on the same node and attribute.</summary>
		public override bool IsSamePosition(XPathNavigator other)
		{
			XPathDataNavigator navigator = other as XPathDataNavigator;
			return navigator != null && object.Equals(navigator.node, this.node) && navigator.attributeIndex == this.attributeIndex;
		}

		/// <summary>Moves to the position of another navigator over the same nodes.</summary>
		public override bool MoveTo(XPathNavigator other)
		{
			XPathDataNavigator navigator = other as XPathDataNavigator;
			if (navigator == null)
				return false;

			this.node = navigator.node;
			this.attributeIndex = navigator.attributeIndex;
			return true;
		}

		/// <summary>Moves to the first attribute.</summary>
		public override bool MoveToFirstAttribute()
		{
			if (this.OnAttribute || !this.node.HasAttributes || this.node.GetAttributeName(0) == null)
				return false;

			this.attributeIndex = 0;
			return true;
		}

		/// <summary>Moves to the next attribute.</summary>
		public override bool MoveToNextAttribute()
		{
			if (!this.OnAttribute || this.node.GetAttributeName(this.attributeIndex + 1) == null)
				return false;

			this.attributeIndex++;
			return true;
		}

		/// <summary>The nodes have no namespaces.</summary>
		public override bool MoveToFirstNamespace(XPathNamespaceScope namespaceScope)
		{
			return false;
		}

		/// <summary>The nodes have no namespaces.</summary>
		public override bool MoveToNextNamespace(XPathNamespaceScope namespaceScope)
		{
			return false;
		}

		/// <summary>Moves to the next sibling.</summary>
		public override bool MoveToNext()
		{
			if (this.OnAttribute)
				return false;
			return this.MoveToNode(Forward(this.node.GetNextSibling()));
		}

		/// <summary>Moves to the previous sibling.</summary>
		public override bool MoveToPrevious()
		{
			if (this.OnAttribute)
				return false;

			IXPathDataNavigable previous = this.node.GetPreviousSibling();
			while (previous != null && !IsVisible(previous))
				previous = previous.GetPreviousSibling();
			return this.MoveToNode(previous);
		}

		/// <summary>Moves to the first sibling.</summary>
		public override bool MoveToFirst()
		{
			if (this.OnAttribute)
				return false;
			return this.MoveToNode(Forward(this.node.GetFirstSibling()));
		}

		/// <summary>Moves to the first child.</summary>
		public override bool MoveToFirstChild()
		{
			if (this.OnAttribute)
				return false;
			return this.MoveToNode(FirstChild(this.node));
		}

		/// <summary>Moves from an attribute to its node, or from a node to its parent.</summary>
		public override bool MoveToParent()
		{
			if (this.OnAttribute)
			{
				this.attributeIndex = -1;
				return true;
			}
			return this.MoveToNode(this.node.GetParent());
		}

		/// <summary>Moves to the topmost node.</summary>
		public override void MoveToRoot()
		{
			this.attributeIndex = -1;
			for (IXPathDataNavigable parent = this.node.GetParent(); parent != null; parent = parent.GetParent())
				this.node = parent;
		}

		/// <summary>The nodes have no ids.</summary>
		public override bool MoveToId(string id)
		{
			return false;
		}

		private bool MoveToNode(IXPathDataNavigable target)
		{
			if (target == null)
				return false;

			this.node = target;
			return true;
		}

		#endregion
	}
}
