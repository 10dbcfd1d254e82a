namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI;

	/// <summary>
	/// A column whose header, footer and cells are drawn by templates.
	/// </summary>
	public class TemplatedColumn : UltraGridColumn
	{
		private ITemplate headerTemplate;
		private ITemplate footerTemplate;
		private ITemplate cellTemplate;
		private HeaderItem headerItem;
		private FooterItem footerItem;
		private ArrayList cellItems = new ArrayList();

		/// <summary>
		/// Creates a templated column.
		/// </summary>
		public TemplatedColumn()
		{
		}

		/// <summary>
		/// The template of the column header; its container is a <see cref="HeaderItem"/>.
		/// </summary>
		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(HeaderItem))]
		public ITemplate HeaderTemplate
		{
			get { return this.headerTemplate; }
			set { this.headerTemplate = value; }
		}

		/// <summary>
		/// The template of the column footer; its container is a <see cref="FooterItem"/>.
		/// </summary>
		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(FooterItem))]
		public ITemplate FooterTemplate
		{
			get { return this.footerTemplate; }
			set { this.footerTemplate = value; }
		}

		/// <summary>
		/// The template of each cell; its container is a <see cref="CellItem"/>.
		/// </summary>
		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(CellItem))]
		public ITemplate CellTemplate
		{
			get { return this.cellTemplate; }
			set { this.cellTemplate = value; }
		}

		/// <summary>
		/// The control the header template was instantiated in, or null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HeaderItem HeaderItem
		{
			get { return this.headerItem; }
			set { this.headerItem = value; }
		}

		/// <summary>
		/// The control the footer template was instantiated in, or null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FooterItem FooterItem
		{
			get { return this.footerItem; }
			set { this.footerItem = value; }
		}

		/// <summary>
		/// The <see cref="CellItem"/> controls of the column's cells; a cell finds its item at its
		/// CellItemIndex. Slots may be null until the item is created.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList CellItems
		{
			get { return this.cellItems; }
		}
	}

	/// <summary>
	/// The container a cell template is instantiated in; bind to Container.Value, Text or Cell.
	/// </summary>
	[ToolboxItem(false)]
	public class CellItem : Control, INamingContainer
	{
		private UltraGridCell cell;

		/// <summary>
		/// Creates the item of a cell.
		/// </summary>
		public CellItem(UltraGridCell cell)
		{
			this.cell = cell;
		}

		/// <summary>The cell the item belongs to.</summary>
		public UltraGridCell Cell
		{
			get { return this.cell; }
		}

		/// <summary>The value of the cell.</summary>
		public object Value
		{
			get { return this.cell.Value; }
		}

		/// <summary>The text of the cell.</summary>
		public string Text
		{
			get { return this.cell.Text; }
		}
	}

	/// <summary>
	/// The container a header template is instantiated in; bind to Container.Column.
	/// </summary>
	[ToolboxItem(false)]
	public class HeaderItem : Control, INamingContainer
	{
		private TemplatedColumn column;

		/// <summary>
		/// Creates the header item of a column.
		/// </summary>
		public HeaderItem(TemplatedColumn column)
		{
			this.column = column;
		}

		/// <summary>The column the header belongs to.</summary>
		public TemplatedColumn Column
		{
			get { return this.column; }
		}
	}

	/// <summary>
	/// The container a footer template is instantiated in; bind to Container.Column.
	/// </summary>
	[ToolboxItem(false)]
	public class FooterItem : Control, INamingContainer
	{
		private TemplatedColumn column;

		/// <summary>
		/// Creates the footer item of a column.
		/// </summary>
		public FooterItem(TemplatedColumn column)
		{
			this.column = column;
		}

		/// <summary>The column the footer belongs to.</summary>
		public TemplatedColumn Column
		{
			get { return this.column; }
		}
	}
}
