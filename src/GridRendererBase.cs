using System;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Base of the grid renderers. It holds the writer and style helpers the renderer parts share,
	/// and renders the grid as a plain HTML table: headers, rows with their expanded child rows
	/// nested, footers and the pager. A renderer with client script overrides the parts it adds
	/// to; the script hooks do nothing here.
	/// </summary>
	internal abstract class GridRendererBase
	{
		#region Constants and fields

		/// <summary>Separator of lists sent to the client and of DataKeyField names.</summary>
		public const string COMMA = ",";
		/// <summary>Quote of client-side string literals.</summary>
		public const string QUOTE = "\"";
		/// <summary>Joins the parts of generated CSS class names.</summary>
		public const string DASH = "-";
		/// <summary>Separator of client-side list items.</summary>
		public const string SEMICOLON = ";";
		/// <summary>Joins CSS class names in one class attribute.</summary>
		public const string SPACE = " ";

		/// <summary>
		/// Suffix of the class of formula errors in footers; static because the static footer
		/// summary uses it.
		/// </summary>
		internal static string footerErrorClassStr = "fe";

		// Suffixes of the generated CSS class names "{Name}-[{band}-]{suffix}".
		internal string addNewBoxButtonClassStr = "anb";
		internal string altItemClassStr = "ai";
		internal string calcErrorClassStr = "ce";
		internal string cellButtonClassStr = "igtbl_cbtn";
		internal string editCellClassStr = "ec";
		internal string expAreaClassStr = "ea";
		internal string fixedCellClassStr = "fc";
		internal string fixedFooterClassStr = "ff";
		internal string fixedHeaderClassStr = "fh";
		internal string footerClassStr = "f";
		internal string groupByBoxBandLabelClassStr = "gbl";
		internal string groupByRowClassStr = "gr";
		internal string headerClassStr = "h";
		internal string itemClassStr = "i";
		internal string rowLabelClassStr = "rl";
		internal string selectedColumnHeaderClassStr = "sch";
		internal string selectedColumnItemClassStr = "sci";
		internal string selectedGroupByRowClassStr = "sgr";
		internal string selectedHeaderClassStr = "sh";
		internal string selectedItemClassStr = "si";
		/// <summary>Prefix of the value-list classes "{prefix}-{band}-{column}".</summary>
		internal string valueListClassStr = "vl";
		internal string filterDropDownClassString = "fdd";
		internal string filterHighlightRowClassString = "fhr";

		/// <summary>The layout being rendered.</summary>
		protected internal UltraGridLayout lo;
		/// <summary>The writer of the current pass.</summary>
		internal HtmlTextWriter o;
		/// <summary>The band whose rows are being rendered.</summary>
		internal UltraGridBand currentBand;
		/// <summary>Line break written after structural lines.</summary>
		internal string newLine = "\r\n";
		/// <summary>One step of indentation.</summary>
		internal string inchar = "\t";
		/// <summary>Current indentation depth.</summary>
		internal int level;
		/// <summary>True when some band or the layout allows adding rows.</summary>
		internal bool addNewIncl;
		/// <summary>Whether the frame style's text-align is written on the frame.</summary>
		internal bool writeHorizontalAlign = true;

		private bool designTime;
		private RowsCollection footerRows;

		/// <summary>
		/// The CSS groups of writeStyles, in the order they are written; "" is the rest.
		/// </summary>
		private static readonly string[] styleGroups = { "width", "height", "font", "color", "background",
			"background-image", "border-color", "border-left-color", "border-top-color", "border-right-color",
			"border-bottom-color", "border-style", "border-width", "border-left-width", "border-top-width",
			"border-right-width", "border-bottom-width", "margin", "padding", "cursor", "text-align",
			"vertical-align", "text-overflow", "" };

		private static readonly string[] sides = { "left", "top", "right", "bottom" };

		#endregion Constants and fields

		#region Construction and entry points

		/// <summary>
		/// Creates a renderer of the layout.
		/// </summary>
		protected GridRendererBase(UltraGridLayout lo)
		{
			this.lo = lo;
		}

		/// <summary>
		/// Set for the design surface's preview, which always shows the grid.
		/// </summary>
		internal bool DesignTime
		{
			get { return this.designTime; }
			set { this.designTime = value; }
		}

		/// <summary>
		/// Renders the grid into the writer.
		/// </summary>
		internal void Render(HtmlTextWriter output)
		{
			this.o = output;
			this.VisitObjects(output);
		}

		/// <summary>
		/// The render pass: the no-data message, or the frame with the table of rows.
		/// </summary>
		public virtual void VisitObjects(HtmlTextWriter output)
		{
			if (this.lo == null)
				return;
			this.o = output;
			if (this.ShouldEmitNoDataMessage(this.lo.Grid.Bands))
			{
				this.EmitNoDataMessage(this.lo.NoDataMessage);
				return;
			}
			if (this.lo.Bands.Count == 0 || this.lo.Bands[0].Columns.Count == 0)
				return;
			this.PreBuildAll();
			this.RenderCSSClasses();
			this.RenderSpecificJavaScript();
			this.RenderTableFrame();
			this.RenderPostJavaScript();
		}

		/// <summary>
		/// Registers the client script files of the page and returns the last one registered; a
		/// renderer without client script registers none and returns null.
		/// </summary>
		public virtual string RenderGeneralJavaScript(Page page)
		{
			return null;
		}

		/// <summary>
		/// Writes the grid's client arrays; a renderer without client script has none.
		/// </summary>
		public virtual void RenderSpecificJavaScript()
		{
		}

		/// <summary>
		/// Prepares the pass: rendering starts at the first band.
		/// </summary>
		protected virtual void PreBuildAll()
		{
			this.currentBand = this.lo.Bands[0];
		}

		/// <summary>
		/// Finds a control by id in the grid's naming container, then in each naming container
		/// above it up to the page. Returns null when none has it.
		/// </summary>
		internal static Control FindControlNearGrid(Control grid, string id)
		{
			if (grid == null || id == null || id.Length == 0)
				return null;
			for (Control container = grid.NamingContainer; container != null; container = container.NamingContainer)
			{
				Control found = container.FindControl(id);
				if (found != null)
					return found;
			}
			return grid.Page == null ? null : grid.Page.FindControl(id);
		}

		#endregion Construction and entry points

		#region Writers

		/// <summary>Writes the text.</summary>
		internal void w(string s)
		{
			this.o.Write(s);
		}

		/// <summary>Writes the formatted text.</summary>
		internal void wf(string format, params object[] args)
		{
			this.o.Write(String.Format(format, args));
		}

		/// <summary>Ends the line.</summary>
		internal void wl()
		{
			this.o.Write(this.newLine);
		}

		/// <summary>Writes the text and ends the line.</summary>
		internal void wl(string s)
		{
			this.o.Write(s);
			this.o.Write(this.newLine);
		}

		/// <summary>Writes the indentation of the current level.</summary>
		internal void wi()
		{
			for (int i = 0; i < this.level; i++)
				this.o.Write(this.inchar);
		}

		/// <summary>Writes the indentation and the text.</summary>
		internal void iw(string s)
		{
			this.wi();
			this.o.Write(s);
		}

		/// <summary>Writes the indentation and the text, and ends the line.</summary>
		internal void iwl(string s)
		{
			this.iw(s);
			this.wl();
		}

		/// <summary>Appends the indentation, the text and a line break to the builder.</summary>
		internal void iwl(StringBuilder sb, string s)
		{
			for (int i = 0; i < this.level; i++)
				sb.Append(this.inchar);
			sb.Append(s).Append(this.newLine);
		}

		/// <summary>Starts a structural line: indentation (unless output is compact) and text.</summary>
		internal void siw(string s)
		{
			if (this.newLine.Length > 0)
				this.wi();
			this.o.Write(s);
		}

		/// <summary>Starts a structural line with the formatted text.</summary>
		internal void siw(string format, params object[] args)
		{
			this.siw(String.Format(format, args));
		}

		/// <summary>Writes a whole structural line made of the parts.</summary>
		internal void siwl(params string[] parts)
		{
			this.siw(String.Concat(parts));
			this.o.Write(this.newLine);
		}

		/// <summary>Ends a structural line with the text.</summary>
		internal void swl(string s)
		{
			this.o.Write(s);
			this.o.Write(this.newLine);
		}

		/// <summary>One level deeper.</summary>
		internal void indent()
		{
			this.level++;
		}

		/// <summary>One level back.</summary>
		internal void outdent()
		{
			if (this.level > 0)
				this.level--;
		}

		/// <summary>
		/// Joins the parts in the builder, which is cleared first so one builder can be reused.
		/// </summary>
		internal static string concat(StringBuilder sb, params string[] parts)
		{
			sb.Length = 0;
			foreach (string part in parts)
				sb.Append(part);
			return sb.ToString();
		}

		/// <summary>Joins the parts.</summary>
		internal string concat(params string[] parts)
		{
			return String.Concat(parts);
		}

		#endregion Writers

		#region Style helpers

		/// <summary>
		/// Writes the declarations of one CSS group of the style (see writeStyles for the groups).
		/// </summary>
		internal void writeStyle(GridItemStyle style, string cssGroup)
		{
			StringBuilder sb = new StringBuilder();
			this.writeStyle(sb, style, cssGroup);
			this.o.Write(sb.ToString());
		}

		/// <summary>
		/// Appends the declarations of one CSS group of the style: "height", "width", "font",
		/// "color", "background", "background-image", "border-color", "border-{side}-color",
		/// "border-style", "border-width", "border-{side}-width", "margin", "padding", "cursor",
		/// "text-align", "vertical-align", "text-overflow", or "" for the side border styles and
		/// the custom rules.
		/// </summary>
		internal void writeStyle(StringBuilder sb, GridItemStyle style, string cssGroup)
		{
			if (style != null)
				this.AppendGroup(sb, style, cssGroup, string.Empty);
		}

		/// <summary>
		/// Returns every declaration of the style, each followed by the separator.
		/// </summary>
		internal string writeStyles(GridItemStyle style, string separator)
		{
			if (style == null)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (string group in styleGroups)
				this.AppendGroup(sb, style, group, separator == null ? string.Empty : separator);
			return sb.ToString();
		}

		private void AppendGroup(StringBuilder sb, GridItemStyle s, string group, string sep)
		{
			switch (group)
			{
				case "height":
					Declare(sb, "height", s.Height, sep);
					break;
				case "width":
					Declare(sb, "width", s.Width, sep);
					break;
				case "font":
					FontInfo font = s.Font;
					if (font.Names.Length > 0)
						Declare(sb, "font-family", String.Join(",", font.Names), sep);
					if (!font.Size.IsEmpty)
						Declare(sb, "font-size", font.Size.ToString(CultureInfo.InvariantCulture), sep);
					if (font.Bold || s.renderNoBold)
						Declare(sb, "font-weight", font.Bold ? "bold" : "normal", sep);
					if (font.Italic)
						Declare(sb, "font-style", "italic", sep);
					string decoration = ((font.Underline ? " underline" : "") + (font.Overline ? " overline" : "") + (font.Strikeout ? " line-through" : "")).Trim();
					if (decoration.Length > 0)
						Declare(sb, "text-decoration", decoration, sep);
					break;
				case "color":
					this.DeclareColor(sb, "color", s.ForeColor, sep);
					break;
				case "background":
					this.DeclareColor(sb, "background-color", s.BackColor, sep);
					break;
				case "background-image":
					if (s.BackgroundImage.Length > 0)
						Declare(sb, "background-image", "url(" + s.BackgroundImage + ")", sep);
					break;
				case "border-color":
					this.DeclareColor(sb, "border-color", s.BorderColor, sep);
					break;
				case "border-style":
					if (s.BorderStyle != BorderStyle.NotSet)
						Declare(sb, "border-style", s.BorderStyle.ToString().ToLower(CultureInfo.InvariantCulture), sep);
					break;
				case "border-width":
					Declare(sb, "border-width", s.BorderWidth, sep);
					break;
				case "margin":
					if (s.HasMargin)
						AppendBox(sb, "margin", s.Margin, sep);
					break;
				case "padding":
					if (s.HasPadding)
						AppendBox(sb, "padding", s.Padding, sep);
					break;
				case "cursor":
					if (s.Cursor != Infragistics.WebUI.Shared.Cursors.NotSet)
						Declare(sb, "cursor", s.Cursor == Infragistics.WebUI.Shared.Cursors.Hand ? "pointer" : s.Cursor.ToString().ToLower(CultureInfo.InvariantCulture), sep);
					break;
				case "text-align":
					if (s.HorizontalAlign != HorizontalAlign.NotSet)
						Declare(sb, "text-align", s.HorizontalAlign.ToString().ToLower(CultureInfo.InvariantCulture), sep);
					break;
				case "vertical-align":
					if (s.VerticalAlign != VerticalAlign.NotSet)
						Declare(sb, "vertical-align", s.VerticalAlign.ToString().ToLower(CultureInfo.InvariantCulture), sep);
					break;
				case "text-overflow":
					if (!s.Wrap)
					{
						Declare(sb, "white-space", "nowrap", sep);
						Declare(sb, "text-overflow", "ellipsis", sep);
					}
					break;
				case "":
					if (s.HasBorderDetails)
						foreach (string side in sides)
						{
							BorderStyle sideStyle = SideStyle(s.BorderDetails, side);
							if (sideStyle != BorderStyle.NotSet)
								Declare(sb, "border-" + side + "-style", sideStyle.ToString().ToLower(CultureInfo.InvariantCulture), sep);
						}
					if (s.CustomRules.Length > 0)
						sb.Append(s.CustomRules).Append(sep);
					break;
				default:
					// border-{side}-color and border-{side}-width
					string[] parts = group.Split('-');
					if (parts.Length == 3 && parts[0] == "border" && s.HasBorderDetails)
					{
						BorderDetails details = s.BorderDetails;
						if (parts[2] == "color")
							this.DeclareColor(sb, group, SideColor(details, parts[1]), sep);
						else if (parts[2] == "width")
							Declare(sb, group, SideWidth(details, parts[1]), sep);
					}
					break;
			}
		}

		private static System.Drawing.Color SideColor(BorderDetails details, string side)
		{
			switch (side)
			{
				case "left": return details.ColorLeft;
				case "top": return details.ColorTop;
				case "right": return details.ColorRight;
				default: return details.ColorBottom;
			}
		}

		private static Unit SideWidth(BorderDetails details, string side)
		{
			switch (side)
			{
				case "left": return details.WidthLeft;
				case "top": return details.WidthTop;
				case "right": return details.WidthRight;
				default: return details.WidthBottom;
			}
		}

		private static BorderStyle SideStyle(BorderDetails details, string side)
		{
			switch (side)
			{
				case "left": return details.StyleLeft;
				case "top": return details.StyleTop;
				case "right": return details.StyleRight;
				default: return details.StyleBottom;
			}
		}

		private static void Declare(StringBuilder sb, string name, string value, string sep)
		{
			sb.Append(name).Append(':').Append(value).Append(';').Append(sep);
		}

		private static void Declare(StringBuilder sb, string name, Unit value, string sep)
		{
			if (!value.IsEmpty)
				Declare(sb, name, value.ToString(CultureInfo.InvariantCulture), sep);
		}

		private void DeclareColor(StringBuilder sb, string name, System.Drawing.Color color, string sep)
		{
			if (!color.IsEmpty)
				Declare(sb, name, this.writeColor(color), sep);
		}

		private static void AppendBox(StringBuilder sb, string name, Rectangle box, string sep)
		{
			Declare(sb, name + "-left", box.Left, sep);
			Declare(sb, name + "-top", box.Top, sep);
			Declare(sb, name + "-right", box.Right, sep);
			Declare(sb, name + "-bottom", box.Bottom, sep);
		}

		/// <summary>
		/// The CSS form of the color: its name when it has one, otherwise "#rrggbb".
		/// </summary>
		internal string writeColor(System.Drawing.Color color)
		{
			return System.Drawing.ColorTranslator.ToHtml(color);
		}

		/// <summary>
		/// The padding declarations of the sides that are set.
		/// </summary>
		internal string writePadding(Rectangle padding)
		{
			StringBuilder sb = new StringBuilder();
			if (padding != null)
				AppendBox(sb, "padding", padding, string.Empty);
			return sb.ToString();
		}

		/// <summary>
		/// The RGB part of the ARGB value as six hex digits, without "#".
		/// </summary>
		internal string tohex(int argb)
		{
			return (argb & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The class names for the style: its own CssClass, then baseName when the style has
		/// declarations of its own (the generated class). Empty when neither applies.
		/// </summary>
		internal string GetStyleName(GridItemStyle style, string baseName)
		{
			if (style == null)
				return string.Empty;
			bool hasRules = !style.IsEmpty(true);
			string css = style.CssClass;
			if (css == null || css.Length == 0)
				return hasRules ? baseName : string.Empty;
			return hasRules ? css + SPACE + baseName : css;
		}

		/// <summary>
		/// The class and inline style attributes of the style; empty for an empty style.
		/// </summary>
		internal string StyleAttributes(GridItemStyle style)
		{
			if (style == null)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			if (style.CssClass.Length > 0)
				sb.Append(" class=\"").Append(HttpUtility.HtmlAttributeEncode(style.CssClass)).Append('"');
			string declarations = this.writeStyles(style, string.Empty);
			if (declarations.Length > 0)
				sb.Append(" style=\"").Append(HttpUtility.HtmlAttributeEncode(declarations)).Append('"');
			return sb.ToString();
		}

		#endregion Style helpers

		#region Style resolution

		/// <summary>
		/// The style an item is drawn with: a cell's merged style, a column's header style, a
		/// row's own or band style, a band's row style; null for anything else.
		/// </summary>
		internal virtual GridItemStyle ResolveStyle(object obj)
		{
			if (obj is UltraGridCell)
				return ((UltraGridCell)obj).StyleMerged;
			if (obj is UltraGridColumn)
				return ((UltraGridColumn)obj).HeaderStyleMerged;
			if (obj is GroupByRow)
			{
				GroupByRow group = (GroupByRow)obj;
				return group.HasStyle ? group.Style : group.Band.GroupByRowStyleMerged;
			}
			if (obj is UltraGridRow)
			{
				UltraGridRow row = (UltraGridRow)obj;
				if (row.HasStyle)
					return row.Style;
				return row.IsAlternate() ? row.Band.RowAlternateStyleMerged : row.Band.RowStyleMerged;
			}
			if (obj is UltraGridBand)
				return ((UltraGridBand)obj).RowStyleMerged;
			return null;
		}

		/// <summary>The class and style attributes of the item's resolved style.</summary>
		internal virtual string ResolveStyleString(object obj)
		{
			return this.StyleAttributes(this.ResolveStyle(obj));
		}

		/// <summary>The style of the column's footer cell.</summary>
		internal virtual GridItemStyle ResolveColumnFooterStyle(UltraGridColumn column)
		{
			return column.FooterStyleMerged;
		}

		/// <summary>The class and style attributes of the column's footer cell.</summary>
		internal virtual string ResolveColumnFooterStyleString(UltraGridColumn column)
		{
			return this.StyleAttributes(this.ResolveColumnFooterStyle(column));
		}

		/// <summary>The style of the row's selector: the row's own, else the band's.</summary>
		internal virtual GridItemStyle ResolveRowLabelStyle(UltraGridRow row)
		{
			return row.HasRowSelectorStyle ? row.RowSelectorStyleMerged : row.Band.RowSelectorStyleMerged;
		}

		/// <summary>The class and style attributes of the row's selector.</summary>
		internal virtual string ResolveRowLabelStyleString(UltraGridRow row)
		{
			return this.StyleAttributes(this.ResolveRowLabelStyle(row));
		}

		#endregion Style resolution

		#region Layout queries

		/// <summary>
		/// True when the column takes a cell: not hidden, not server-only and not a group-by
		/// column hidden by the outlook group-by view.
		/// </summary>
		internal bool IsColumnShown(UltraGridColumn column)
		{
			return !column.Hidden && !column.ServerOnly
				&& !(column.IsGroupByColumn && this.lo.ViewType == ViewType.OutlookGroupBy
					&& column.Band.GroupByColumnsHiddenResolved != GroupByColumnsHidden.No);
		}

		private int ShownColumnCount(UltraGridBand band)
		{
			int count = 0;
			foreach (UltraGridColumn column in band.Columns)
				if (this.IsColumnShown(column))
					count++;
			return count;
		}

		private bool HasExpansionColumn
		{
			get { return this.lo.Bands.Count > 1 && this.lo.ViewType != ViewType.Flat; }
		}

		private int LabelColumnCount(UltraGridBand band)
		{
			return (this.HasExpansionColumn ? 1 : 0) + (band.RowSelectorsResolved != RowSelectors.No ? 1 : 0);
		}

		/// <summary>
		/// The path of the row: its index and the indexes of its parents, "0_2_1" for the second
		/// child of the third child of the first row.
		/// </summary>
		internal static string RowPath(UltraGridRow row)
		{
			string path = row.Index.ToString(CultureInfo.InvariantCulture);
			for (UltraGridRow parent = row.ParentRow; parent != null; parent = parent.ParentRow)
				path = parent.Index.ToString(CultureInfo.InvariantCulture) + "_" + path;
			return path;
		}

		/// <summary>
		/// The script that posts the argument back to the grid; null for a renderer that does not
		/// post back.
		/// </summary>
		internal virtual string PostBackEventReference(string argument)
		{
			return null;
		}

		/// <summary>
		/// A link around the markup that posts the argument back to the grid, or the markup as it
		/// is when the renderer does not post back. The click stays on the link, so a row's own
		/// click does not post back as well.
		/// </summary>
		internal string PostBackLink(string argument, string inner)
		{
			string script = this.PostBackEventReference(argument);
			if (script == null)
				return inner;
			return this.concat("<a href=\"javascript:", HttpUtility.HtmlAttributeEncode(script),
				"\" onclick=\"if(event.stopPropagation)event.stopPropagation();event.cancelBubble=true;\">", inner, "</a>");
		}

		#endregion Layout queries

		#region No-data message

		/// <summary>
		/// True when a no-data message is set and there is nothing to show: no bands, no columns,
		/// or no rows in a first band that cannot add any. The design surface always shows the
		/// grid, and callbacks always answer.
		/// </summary>
		internal bool ShouldEmitNoDataMessage(BandsCollection bands)
		{
			string message = this.lo.NoDataMessage;
			if (message == null || message.Length == 0 || this.designTime || this.lo.Grid.IsDesign || this.lo.Grid.IsXmlHttpRequest)
				return false;
			return bands == null || bands.Count == 0 || bands[0].Columns.Count == 0
				|| (this.lo.Rows.Count == 0 && bands[0].AllowAddResolved != AllowAddNew.Yes);
		}

		/// <summary>
		/// Writes the message in place of the grid, in the frame's style.
		/// </summary>
		internal void EmitNoDataMessage(string message)
		{
			this.w("<div id=\"" + this.lo.Name + "_main\"" + this.StyleAttributes(this.lo.FrameStyle) + ">");
			this.w(HttpUtility.HtmlEncode(message));
			this.wl("</div>");
		}

		#endregion No-data message

		#region Frame

		/// <summary>
		/// The frame table: pager, heading area, the rows, status area, pager.
		/// </summary>
		internal virtual void RenderTableFrame()
		{
			this.siw("<table id=\"" + this.lo.Name + "_main\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\"" + (this.lo.Section508Compliant ? " summary=\"\"" : ""));
			this.RenderTableFrameStyle();
			this.swl(">");
			this.indent();
			this.RenderPager(true);
			this.RenderHeadingArea();
			this.siw("<tr><td style=\"vertical-align:top;\">");
			this.RenderTableDiv();
			this.siwl("</td></tr>");
			this.RenderStatusLineArea();
			this.RenderPager(false);
			this.outdent();
			this.siwl("</table>");
		}

		private void RenderPager(bool top)
		{
			Pager pager = this.lo.Pager;
			if (pager == null || !pager.AllowPaging)
				return;
			if (pager.PagerAppearance == PagerAppearance.Both || pager.PagerAppearance == (top ? PagerAppearance.Top : PagerAppearance.Bottom))
				pager.RenderPager(this, this.lo, top);
		}

		/// <summary>The frame's style attribute and class.</summary>
		internal virtual void RenderTableFrameStyle()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string group in styleGroups)
				if (group != "text-align" || this.writeHorizontalAlign)
					this.writeStyle(sb, this.lo.FrameStyle, group);
			if (sb.Length > 0)
				this.w(" style=\"" + HttpUtility.HtmlAttributeEncode(sb.ToString()) + "\"");
			if (this.lo.FrameStyle.CssClass.Length > 0)
				this.w(" class=\"" + this.lo.FrameStyle.CssClass + "\"");
		}

		/// <summary>The scrolling area holding the table of the top rows.</summary>
		internal virtual void RenderTableDiv()
		{
			this.wl("<div id=\"" + this.lo.Name + "_div\" style=\"overflow:auto;width:100%;" + (this.lo.FrameStyle.Height.IsEmpty ? "" : "height:100%;") + "\">");
			this.RenderTable(this.lo.Grid.Rows);
			this.siwl("</div>");
		}

		/// <summary>Row edit templates are shown by client script; none here.</summary>
		internal virtual void RenderRowEditTemplates()
		{
		}

		/// <summary>The group-by box when it is placed above the rows.</summary>
		internal virtual void RenderHeadingArea()
		{
			if (this.ShowsGroupByBox(Infragistics.WebUI.Shared.Location.Top))
				this.RenderGroupByBox();
		}

		/// <summary>The group-by box when it is placed below the rows.</summary>
		internal virtual void RenderStatusLineArea()
		{
			if (this.ShowsGroupByBox(Infragistics.WebUI.Shared.Location.Bottom))
				this.RenderGroupByBox();
		}

		private bool ShowsGroupByBox(Infragistics.WebUI.Shared.Location location)
		{
			return this.lo.ViewType == ViewType.OutlookGroupBy && !this.lo.GroupByBox.Hidden && this.lo.GroupByBox.Location == location;
		}

		/// <summary>Stationary headers are kept in place by client script; none here.</summary>
		internal virtual void RenderHeaderStationary()
		{
		}

		/// <summary>Stationary footers are kept in place by client script; none here.</summary>
		internal virtual void RenderFooterStationary()
		{
		}

		/// <summary>The table's client event handlers; none here.</summary>
		internal virtual void RenderTableEvent()
		{
		}

		#endregion Frame

		#region Group-by box and add-new box

		/// <summary>
		/// The group-by box: the grouped columns of each band (each a link that ungroups it), or
		/// the prompt when nothing is grouped.
		/// </summary>
		internal virtual void RenderGroupByBox()
		{
			this.siw("<tr><td" + this.StyleAttributes(this.lo.GroupByBox.StyleMerged) + ">");
			bool grouped = false;
			foreach (UltraGridBand band in this.lo.Bands)
			{
				bool bandShown = false;
				for (int i = 0; i < band.SortedColumns.Count; i++)
				{
					UltraGridColumn column = band.SortedColumns[i];
					if (!column.IsGroupByColumn)
						continue;
					if (!bandShown && this.lo.Bands.Count > 1)
						this.RenderGroupByBoxItemBand(band);
					bandShown = grouped = true;
					this.RenderGroupByBoxItemColumn(band, column);
				}
			}
			if (!grouped)
				this.w(HttpUtility.HtmlEncode(this.lo.GroupByBox.Prompt));
			this.swl("</td></tr>");
		}

		/// <summary>A grouped column in the group-by box.</summary>
		internal virtual void RenderGroupByBoxItemColumn(UltraGridBand band, UltraGridColumn column)
		{
			this.w("<span");
			this.RenderGroupByBoxItemColumnStyleClass();
			this.w(">" + this.PostBackLink("GroupByDrop:ungroup:" + band.Index + ":" + column.Index, HttpUtility.HtmlEncode(column.HeaderText)) + "</span>&nbsp;");
		}

		/// <summary>The style of a grouped column in the group-by box: the header style.</summary>
		internal virtual void RenderGroupByBoxItemColumnStyleClass()
		{
			this.w(this.StyleAttributes(this.lo.HeaderStyleMerged));
		}

		/// <summary>The label of a band in the group-by box.</summary>
		internal virtual void RenderGroupByBoxItemBand(UltraGridBand band)
		{
			this.w("<span");
			this.RenderGroupByBoxBandLabelStyleClass();
			this.w(">" + HttpUtility.HtmlEncode(band.AddButtonCaption) + ":</span>&nbsp;");
		}

		/// <summary>The style of a band label in the group-by box.</summary>
		internal virtual void RenderGroupByBoxBandLabelStyleClass()
		{
			this.w(this.StyleAttributes(this.lo.GroupByBox.BandLabelStyleMerged));
		}

		/// <summary>Rows are added by client script; no add-new box here.</summary>
		internal virtual void RenderAddNewBox()
		{
		}

		/// <summary>A band's caption in the add-new box.</summary>
		internal virtual void RenderAddNewBoxItemBand(UltraGridBand band, string stStr)
		{
			this.w("<span");
			this.RenderAddNewBoxItemBandStyleClass();
			this.w((stStr != null && stStr.Length > 0 ? " style=\"" + stStr + "\"" : "") + ">" + HttpUtility.HtmlEncode(band.AddButtonCaption) + "</span>");
		}

		/// <summary>The style of a band's caption in the add-new box.</summary>
		internal virtual void RenderAddNewBoxItemBandStyleClass()
		{
			this.w(this.StyleAttributes(this.lo.AddNewBox.ButtonStyleMerged));
		}

		/// <summary>The stationary add-new row is kept in place by client script; none here.</summary>
		internal virtual void RenderAddNewRowStationary(AddNewRowView view)
		{
		}

		#endregion Group-by box and add-new box

		#region Tables and rows

		/// <summary>
		/// A table of rows of one band: headers, rows and footers.
		/// </summary>
		internal virtual void RenderTable(RowsCollection rows)
		{
			UltraGridBand previous = this.currentBand;
			if (rows.Band != null)
				this.currentBand = rows.Band;
			UltraGridBand band = this.currentBand;
			UltraGridLines lines = band.GridLinesResolved;
			this.siw("<table" + (rows.Owner == null ? " id=\"G_" + this.lo.Name + "\"" : ""));
			this.w(" cellpadding=\"" + band.CellPaddingResolved + "\" cellspacing=\"" + band.CellSpacingResolved + "\"");
			if (lines == UltraGridLines.None || lines == UltraGridLines.NotSet)
				this.w(" border=\"0\"");
			else
				this.w(" border=\"1\" rules=\"" + (lines == UltraGridLines.Horizontal ? "rows" : lines == UltraGridLines.Vertical ? "cols" : "all") + "\"");
			if (this.lo.Section508Compliant)
				this.w(" summary=\"" + HttpUtility.HtmlAttributeEncode(band.BaseTableName) + "\"");
			this.swl(band.CellSpacingResolved > 0 ? ">" : " style=\"border-collapse:collapse;\">");
			this.indent();
			this.RenderColumnsHeaders(rows);
			this.siwl("<tbody>");
			this.indent();
			this.RenderTableData(rows);
			this.outdent();
			this.siwl("</tbody>");
			this.RenderColumnsFooters(rows);
			this.outdent();
			this.siwl("</table>");
			this.currentBand = previous;
		}

		/// <summary>
		/// The rows of the collection; for the top rows with paging only those of the current
		/// page. Hidden and filtered-out rows are left out.
		/// </summary>
		internal virtual void RenderTableData(RowsCollection rows)
		{
			int start = 0, end = rows.Count, pageSize = rows.Count;
			if (rows.Owner == null && this.lo.Pager.AllowPaging && !this.lo.Pager.AllowCustomPaging)
			{
				pageSize = this.lo.Pager.PageSize;
				start = (this.lo.Pager.CurrentPageIndex - 1) * pageSize;
				end = start + pageSize;
			}
			for (int index = 0; index < rows.Count; index++)
			{
				// Without internal rows management the collection holds the current page only.
				if (!(index >= start && index < end || !this.lo.EnableInternalRowsManagement && index < pageSize))
					continue;
				UltraGridRow row = rows[index];
				if (row.Hidden || row.IsFilteredOut())
					continue;
				if (row is GroupByRow)
				{
					this.RenderRowGroupBy((GroupByRow)row, 0);
					continue;
				}
				this.RenderRowPreArea(row);
				this.RenderRowLabel(row);
				this.RenderRowData(row);
				UltraGridBand childBand = this.lo.Bands[row.Band.Index + 1];
				if (row.Rows.Count > 0 && childBand != null && !childBand.Hidden && this.lo.ViewType != ViewType.Flat)
					this.RenderHiddenRow(row);
			}
		}

		/// <summary>The row's start tag.</summary>
		internal virtual void RenderRowPreArea(UltraGridRow row)
		{
			this.siw("<tr");
			if (!row.HeightResolved.IsEmpty)
				this.w(" style=\"height:" + row.HeightResolved.ToString(CultureInfo.InvariantCulture) + ";\"");
			this.RenderRowEvent(row);
			this.swl(">");
			this.indent();
		}

		/// <summary>
		/// The row's click: when the grid has a server click handler and the renderer posts
		/// back, a click on the row posts "RowClick" with the row's path.
		/// </summary>
		internal void RenderRowEvent(UltraGridRow row)
		{
			if (row.isAddNewRow || !this.lo.Grid.ClickHandled())
				return;
			string script = this.PostBackEventReference("RowClick:" + this.lo.Name + "_r_" + RowPath(row));
			if (script != null)
				this.w(" onclick=\"" + HttpUtility.HtmlAttributeEncode(script) + "\"");
		}

		/// <summary>
		/// The expansion cell (a toggle when the row has child rows) and the row selector, which
		/// shows the row number when rows are numbered.
		/// </summary>
		internal virtual void RenderRowLabel(UltraGridRow row)
		{
			UltraGridBand band = row.Band;
			if (this.HasExpansionColumn)
			{
				this.siw("<td");
				this.RenderRowExpAreaBandStyleClass(band);
				this.w(" width=\"" + band.IndentationResolved + "\">");
				UltraGridBand childBand = this.lo.Bands[band.Index + 1];
				if ((row.Rows.Count > 0 || row.ShowExpand) && childBand != null && !childBand.Hidden && band.ExpandableResolved != Expandable.No)
					this.w(this.PostBackLink("Toggle:x" + RowPath(row), this.ExpansionImage(row)));
				else
					this.w("&nbsp;");
				this.swl("</td>");
			}
			if (band.RowSelectorsResolved != RowSelectors.No)
			{
				this.siw("<td");
				this.RenderRowLabelStyleClass(row);
				this.w(">");
				long number = band.AllowRowNumberingResolved != RowNumbering.None ? row.GetRowNumber() : -1;
				this.w(number > -1 ? number.ToString(CultureInfo.InvariantCulture) : "&nbsp;");
				this.swl("</td>");
			}
		}

		private string ExpansionImage(UltraGridRow row)
		{
			UltraGridBand band = row.Band;
			string src = row.Expanded
				? (string.IsNullOrEmpty(band.CollapseImage) ? this.lo.ImageUrls.CollapseImageResolved : band.CollapseImageResolved)
				: (string.IsNullOrEmpty(band.ExpandImage) ? this.lo.ImageUrls.ExpandImageResolved : band.ExpandImageResolved);
			return "<img src=\"" + src + "\" border=\"0\" alt=\"" + (row.Expanded ? "-" : "+") + "\" />";
		}

		/// <summary>The row's cells and its end tag.</summary>
		internal virtual void RenderRowData(UltraGridRow row)
		{
			int skip = 0;
			foreach (UltraGridColumn column in row.Band.Columns)
			{
				if (!this.IsColumnShown(column))
					continue;
				if (skip > 0)
				{
					skip--;
					continue;
				}
				this.RenderCell(row, column);
				UltraGridCell cell = row.Cells[column.Index];
				if (cell != null && cell.ColSpan > 1)
					skip = cell.ColSpan - 1;
			}
			this.outdent();
			this.siwl("</tr>");
		}

		/// <summary>
		/// The child rows of an expanded row, in a nested table indented by the row's label
		/// cells. A collapsed row shows none.
		/// </summary>
		internal virtual void RenderHiddenRow(UltraGridRow row)
		{
			if (!row.Expanded)
				return;
			this.siwl("<tr>");
			this.indent();
			int labels = this.LabelColumnCount(row.Band);
			if (labels > 0)
				this.siwl("<td colspan=\"" + labels + "\"></td>");
			this.siwl("<td colspan=\"" + Math.Max(1, this.ShownColumnCount(row.Band)) + "\">");
			this.indent();
			this.RenderTable(row.Rows);
			this.outdent();
			this.siwl("</td>");
			this.outdent();
			this.siwl("</tr>");
		}

		/// <summary>The selector cell's style.</summary>
		internal virtual void RenderRowLabelStyleClass(UltraGridRow row)
		{
			this.w(this.ResolveRowLabelStyleString(row));
		}

		/// <summary>The group-by row's style: its own, else the band's group-by style.</summary>
		internal virtual void RenderGroupByRowStyleClass(UltraGridRow row)
		{
			this.w(this.ResolveStyleString(row));
		}

		/// <summary>
		/// A group-by row across the whole table, indented by its depth, with a toggle, then its
		/// rows in the same table when it is expanded.
		/// </summary>
		internal virtual void RenderRowGroupBy(GroupByRow row, int width)
		{
			UltraGridBand band = row.Band;
			int depth = 0;
			for (UltraGridRow parent = row.ParentRow; parent is GroupByRow; parent = parent.ParentRow)
				depth++;
			this.siwl("<tr>");
			this.indent();
			this.siw("<td colspan=\"" + (this.LabelColumnCount(band) + Math.Max(1, this.ShownColumnCount(band))) + "\"");
			this.RenderGroupByRowStyleClass(row);
			if (width > 0)
				this.w(" width=\"" + width + "\"");
			this.w("><span style=\"padding-left:" + depth * band.IndentationResolved + "px;\">");
			this.w(this.PostBackLink("Toggle:x" + RowPath(row), this.ExpansionImage(row)) + "&nbsp;" + row.Text);
			this.swl("</span></td>");
			this.outdent();
			this.siwl("</tr>");
			if (row.Expanded)
				this.RenderTableData(row.Rows);
		}

		#endregion Tables and rows

		#region Cells

		/// <summary>A cell: start tag, text and end tag.</summary>
		internal virtual void RenderCell(UltraGridRow row, UltraGridColumn column)
		{
			UltraGridCell cell = row.Cells[column.Index];
			this.siw("<td");
			if (cell == null)
			{
				this.swl(">&nbsp;</td>");
				return;
			}
			this.RenderCellPreArea(row, column);
			this.w(">");
			this.RenderCellBeforeText(cell);
			this.RenderCellText(cell);
			this.RenderCellAfterText(cell);
			this.swl("</td>");
		}

		/// <summary>The cell's span, style and title.</summary>
		internal virtual void RenderCellPreArea(UltraGridRow row, UltraGridColumn column)
		{
			UltraGridCell cell = row.Cells[column.Index];
			if (cell.ColSpan > 1)
				this.w(" colspan=\"" + cell.ColSpan + "\"");
			this.w(this.ResolveStyleString(cell));
			if (cell.Title != null && cell.Title.Length > 0)
				this.w(" title=\"" + HttpUtility.HtmlAttributeEncode(cell.Title) + "\"");
			else if (this.lo.Section508Compliant)
				this.w(" title=\"" + HttpUtility.HtmlAttributeEncode(column.HeaderText + ": " + cell.GetText()) + "\"");
		}

		/// <summary>
		/// Opens a span that marks a cell whose formula failed, titled with the error.
		/// </summary>
		internal void RenderCellBeforeText(UltraGridCell cell)
		{
			string error;
			if (cell.HasCalcReference && cell.GetFormulaCalcError(out error))
				this.w("<span" + this.StyleAttributes(cell.Column.FormulaErrorStyleMerged) + " title=\"" + HttpUtility.HtmlAttributeEncode(error) + "\">");
		}

		/// <summary>Closes the span RenderCellBeforeText opened.</summary>
		internal void RenderCellAfterText(UltraGridCell cell)
		{
			if (cell.HasCalcReference && cell.HasFormulaCalcError)
				this.w("</span>");
		}

		/// <summary>
		/// The cell's content: a read-only check box, a link, or the text (the column's null text
		/// when it is empty).
		/// </summary>
		internal virtual void RenderCellText(UltraGridCell cell)
		{
			UltraGridColumn column = cell.Column;
			string text = cell.GetText();
			if (column.Type == ColumnType.CheckBox)
			{
				bool isChecked = cell.Value is bool ? (bool)cell.Value
					: text != null && (text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "1");
				this.w("<input type=\"checkbox\" disabled=\"disabled\"" + (isChecked ? " checked=\"checked\"" : "") + " />");
				return;
			}
			string content = text == null || text.Length == 0 ? column.NullTextResolved : column.ConvertToBrowserFriendly(text);
			if (content == null || content.Length == 0)
				content = "&nbsp;";
			if (column.Type == ColumnType.HyperLink || (cell.TargetURL != null && cell.TargetURL.Length > 0))
			{
				string address = cell.TargetURL != null && cell.TargetURL.Length > 0 ? cell.TargetURL : text;
				if (address != null && address.Length > 0)
					content = "<a href=\"" + HttpUtility.HtmlAttributeEncode(address) + "\">" + content + "</a>";
			}
			this.w(content);
		}

		#endregion Cells

		#region Headers and footers

		/// <summary>The header row of the rows' band.</summary>
		internal virtual void RenderColumnsHeaders(RowsCollection rows)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnsHeaders(sb, rows.Band == null ? this.currentBand : rows.Band, this.Indentation());
			this.w(sb.ToString());
		}

		/// <summary>
		/// The header row of the band, unless its headers are hidden: a cell over the label
		/// cells, then a header per shown column.
		/// </summary>
		internal virtual void RenderColumnsHeaders(StringBuilder res, UltraGridBand band, string indent)
		{
			if (band.ColHeadersVisibleResolved == ShowMarginInfo.No)
				return;
			res.Append(indent).Append("<thead><tr>");
			int labels = this.LabelColumnCount(band);
			if (labels > 0)
			{
				res.Append("<th colspan=\"").Append(labels).Append('"');
				this.RenderColumnNonSelHeaderBandStyleClass(res, band);
				res.Append(">&nbsp;</th>");
			}
			foreach (UltraGridColumn column in band.Columns)
				if (this.IsColumnShown(column))
					this.RenderColumnHeader(res, column);
			res.Append("</tr></thead>").Append(this.newLine);
		}

		/// <summary>The column's header cell.</summary>
		internal virtual void RenderColumnHeader(UltraGridColumn column)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnHeader(sb, column);
			this.w(sb.ToString());
		}

		/// <summary>
		/// The column's header cell: the sort indicator, then the caption, which is a sort link
		/// when a header click sorts.
		/// </summary>
		internal virtual void RenderColumnHeader(StringBuilder res, UltraGridColumn column)
		{
			res.Append("<th");
			this.RenderColumnHeaderPreArea(res, column);
			res.Append('>');
			this.RenderColumnHeaderBeforeText(res, column);
			string caption = column.HeaderText == null || column.HeaderText.Length == 0 ? "&nbsp;" : HttpUtility.HtmlEncode(column.HeaderText);
			HeaderClickAction action = column.HeaderClickActionResolved;
			if ((action == HeaderClickAction.SortSingle || action == HeaderClickAction.SortMulti) && column.SortIndicator != SortIndicator.Disabled)
				caption = this.PostBackLink("Sort:" + column.Band.Index + "_" + column.Index, caption);
			res.Append(caption).Append("</th>");
		}

		/// <summary>The header cell's style, title and width.</summary>
		internal virtual void RenderColumnHeaderPreArea(UltraGridColumn column)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnHeaderPreArea(sb, column);
			this.w(sb.ToString());
		}

		/// <summary>The header cell's style, title and width.</summary>
		internal virtual void RenderColumnHeaderPreArea(StringBuilder res, UltraGridColumn column)
		{
			res.Append(this.ResolveStyleString(column));
			if (column.Header.Title != null && column.Header.Title.Length > 0)
				res.Append(" title=\"").Append(HttpUtility.HtmlAttributeEncode(column.Header.Title)).Append('"');
			if (!column.WidthResolved.IsEmpty)
				res.Append(" width=\"").Append(column.WidthResolved.ToString(CultureInfo.InvariantCulture)).Append('"');
		}

		/// <summary>The column's sort indicator.</summary>
		internal virtual void RenderColumnHeaderBeforeText(UltraGridColumn column)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnHeaderBeforeText(sb, column);
			this.w(sb.ToString());
		}

		/// <summary>The column's sort indicator.</summary>
		internal virtual void RenderColumnHeaderBeforeText(StringBuilder res, UltraGridColumn column)
		{
			res.Append(column.SortIndicatorHTMLCode);
		}

		/// <summary>The layout's header style.</summary>
		internal virtual void RenderColumnNonSelHeaderStyleClass()
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnNonSelHeaderStyleClass(sb);
			this.w(sb.ToString());
		}

		/// <summary>The layout's header style.</summary>
		internal virtual void RenderColumnNonSelHeaderStyleClass(StringBuilder res)
		{
			res.Append(this.StyleAttributes(this.lo.HeaderStyleMerged));
		}

		/// <summary>The band's header style.</summary>
		internal virtual void RenderColumnNonSelHeaderBandStyleClass(UltraGridBand band)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnNonSelHeaderBandStyleClass(sb, band);
			this.w(sb.ToString());
		}

		/// <summary>The band's header style.</summary>
		internal virtual void RenderColumnNonSelHeaderBandStyleClass(StringBuilder res, UltraGridBand band)
		{
			res.Append(this.StyleAttributes(band.HeaderStyleMerged));
		}

		/// <summary>The layout's row expansion area style.</summary>
		internal virtual void RenderRowExpAreaStyleClass()
		{
			StringBuilder sb = new StringBuilder();
			this.RenderRowExpAreaStyleClass(sb);
			this.w(sb.ToString());
		}

		/// <summary>The layout's row expansion area style.</summary>
		internal virtual void RenderRowExpAreaStyleClass(StringBuilder res)
		{
			res.Append(this.StyleAttributes(this.lo.RowExpAreaStyleMerged));
		}

		/// <summary>The band's row expansion area style.</summary>
		internal virtual void RenderRowExpAreaBandStyleClass(UltraGridBand band)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderRowExpAreaBandStyleClass(sb, band);
			this.w(sb.ToString());
		}

		/// <summary>The band's row expansion area style.</summary>
		internal virtual void RenderRowExpAreaBandStyleClass(StringBuilder res, UltraGridBand band)
		{
			res.Append(this.StyleAttributes(band.RowExpAreaStyleMerged));
		}

		/// <summary>The footer row of the rows' band, with their summaries.</summary>
		internal virtual void RenderColumnsFooters(RowsCollection rows)
		{
			StringBuilder sb = new StringBuilder();
			this.footerRows = rows;
			this.RenderColumnsFooters(sb, rows.Band == null ? this.currentBand : rows.Band, this.Indentation());
			this.footerRows = null;
			this.w(sb.ToString());
		}

		/// <summary>
		/// The footer row of the band when its footers are shown: a cell under the label cells,
		/// then a footer per shown column.
		/// </summary>
		internal virtual void RenderColumnsFooters(StringBuilder res, UltraGridBand band, string indent)
		{
			if (band.ColFootersVisibleResolved != ShowMarginInfo.Yes)
				return;
			res.Append(indent).Append("<tfoot><tr>");
			int labels = this.LabelColumnCount(band);
			if (labels > 0)
			{
				res.Append("<td colspan=\"").Append(labels).Append('"');
				this.RenderColumnNonSelFooterBandStyleClass(res, band);
				res.Append(">&nbsp;</td>");
			}
			foreach (UltraGridColumn column in band.Columns)
				if (this.IsColumnShown(column))
					this.RenderColumnFooter(res, column);
			res.Append("</tr></tfoot>").Append(this.newLine);
		}

		/// <summary>The column's footer cell for the rows.</summary>
		internal virtual void RenderColumnFooter(RowsCollection rows, UltraGridColumn column)
		{
			StringBuilder sb = new StringBuilder();
			this.footerRows = rows;
			this.RenderColumnFooter(sb, column);
			this.footerRows = null;
			this.w(sb.ToString());
		}

		/// <summary>
		/// The column's footer cell: its caption, then the summary of the rows being rendered
		/// when the column has one.
		/// </summary>
		internal virtual void RenderColumnFooter(StringBuilder res, UltraGridColumn column)
		{
			res.Append("<td");
			this.RenderColumnFooterPreArea(res, column);
			res.Append('>');
			string text = HttpUtility.HtmlEncode(column.FooterText);
			if (column.FooterTotal != SummaryInfo.Text && this.footerRows != null)
				text += RenderDHTMLGrid.ColumnFooterSummary(this.footerRows, column, column.FooterTotal);
			res.Append(text == null || text.Length == 0 ? "&nbsp;" : text).Append("</td>");
		}

		/// <summary>The footer cell's style.</summary>
		internal virtual void RenderColumnFooterPreArea(RowsCollection rows, UltraGridColumn column)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnFooterPreArea(sb, column);
			this.w(sb.ToString());
		}

		/// <summary>The footer cell's style.</summary>
		internal virtual void RenderColumnFooterPreArea(StringBuilder res, UltraGridColumn column)
		{
			res.Append(this.ResolveColumnFooterStyleString(column));
		}

		/// <summary>The footer cell's style.</summary>
		internal virtual void RenderColumnFooterStyleClass(UltraGridColumn column)
		{
			this.w(this.ResolveColumnFooterStyleString(column));
		}

		/// <summary>The layout's footer style.</summary>
		internal virtual void RenderColumnNonSelFooterStyleClass()
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnNonSelFooterStyleClass(sb);
			this.w(sb.ToString());
		}

		/// <summary>The layout's footer style.</summary>
		internal virtual void RenderColumnNonSelFooterStyleClass(StringBuilder res)
		{
			res.Append(this.StyleAttributes(this.lo.FooterStyleMerged));
		}

		/// <summary>The band's footer style.</summary>
		internal virtual void RenderColumnNonSelFooterBandStyleClass(UltraGridBand band)
		{
			StringBuilder sb = new StringBuilder();
			this.RenderColumnNonSelFooterBandStyleClass(sb, band);
			this.w(sb.ToString());
		}

		/// <summary>The band's footer style.</summary>
		internal virtual void RenderColumnNonSelFooterBandStyleClass(StringBuilder res, UltraGridBand band)
		{
			res.Append(this.StyleAttributes(band.FooterStyleMerged));
		}

		private string Indentation()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < this.level; i++)
				sb.Append(this.inchar);
			return sb.ToString();
		}

		#endregion Headers and footers

		#region CSS classes and client arrays

		/// <summary>The style sheet of the generated classes; styles are written inline here.</summary>
		internal virtual void RenderCSSClasses()
		{
		}

		/// <summary>One rule of the style sheet: ".{Name}-{name}" with the style's declarations.</summary>
		internal virtual void RenderCSSClass(GridItemStyle style, string name)
		{
			if (style == null || style.IsEmpty(true))
				return;
			this.siwl("." + this.lo.Name + DASH + name + "{" + this.writeStyles(style, string.Empty) + "}");
		}

		/// <summary>The grid's client property array; none here.</summary>
		internal virtual void RenderGridPropertiesArray()
		{
		}

		/// <summary>The bands' client array; none here.</summary>
		internal virtual void RenderBandsArray()
		{
		}

		/// <summary>The client-side event handlers array; none here.</summary>
		internal virtual void RenderClientSideEventsArray()
		{
		}

		/// <summary>The script that starts the client grid; none here.</summary>
		internal virtual void RenderPostJavaScript()
		{
		}

		/// <summary>
		/// The sorted columns of every band as client ids "{Name}_c_{band}_{column};".
		/// </summary>
		internal virtual string RenderGridAddnlPropertiesArray()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < this.lo.Bands.Count; i++)
			{
				UltraGridBand band = this.lo.Bands[i];
				for (int j = 0; j < band.SortedColumns.Count; j++)
				{
					int k = band.Columns.IndexOf(band.SortedColumns[j]);
					if (k != -1)
						sb.Append(this.lo.Name).Append("_c_").Append(i).Append('_').Append(k).Append(';');
				}
			}
			return sb.ToString();
		}

		/// <summary>The column arrays of every band.</summary>
		internal virtual void RenderColumnsArrays()
		{
			for (int i = 0; i < this.lo.Bands.Count; i++)
				this.RenderColumnArray(i);
		}

		/// <summary>
		/// The band's client column array "igtbl_{Name}_Columns_{band}": per column, at its index
		/// (server-only ones included), its key, caption, hidden, update, type, multiline, case, field length,
		/// data type, null text, format, group-by, sort indicator, width, sizing, header click,
		/// button display, null allowed, editor id, value list as [value, text] pairs, and row filtering.
		/// </summary>
		internal void RenderColumnArray(int bandIndex)
		{
			UltraGridBand band = this.lo.Bands[bandIndex];
			if (band == null)
				return;
			this.iwl("igtbl_" + this.lo.Name + "_Columns_" + bandIndex + " = [");
			this.indent();
			bool first = true;
			foreach (UltraGridColumn c in band.Columns)
			{
				StringBuilder items = new StringBuilder();
				if (c.Type == ColumnType.DropDownList)
					for (int i = 0; i < c.ValueList.ValueListItems.Count; i++)
					{
						ValueListItem item = c.ValueList.ValueListItems[i];
						items.Append(i > 0 ? COMMA : "").Append('[').Append(Js(Convert.ToString(item.DataValue, CultureInfo.InvariantCulture)))
							.Append(COMMA).Append(Js(item.DisplayText)).Append(']');
					}
				if (!first)
					this.wl(COMMA);
				first = false;
				this.iw(this.concat("[", Js(c.Key), COMMA, Js(c.HeaderText), COMMA, Bool(c.Hidden), COMMA,
					Int(c.AllowUpdateResolved), COMMA, Int(c.Type), COMMA, Int(c.CellMultiline), COMMA, Int(c.Case), COMMA,
					c.FieldLen.ToString(CultureInfo.InvariantCulture), COMMA, Js(c.DataType), COMMA, Js(c.NullTextResolved), COMMA,
					Js(c.Format), COMMA, Bool(c.IsGroupByColumn), COMMA, Int(c.SortIndicator), COMMA,
					Js(c.WidthResolved.ToString(CultureInfo.InvariantCulture)), COMMA, Int(c.AllowResizeResolved), COMMA,
					Int(c.HeaderClickActionResolved), COMMA, Int(c.CellButtonDisplay), COMMA, Bool(c.AllowNull), COMMA,
					Js(c.EditorClientID), COMMA, "[", items.ToString(), "]", COMMA, Int(c.AllowRowFilteringResolved), "]"));
			}
			if (!first)
				this.wl();
			this.outdent();
			this.iwl("];");
		}

		private static string Js(string s)
		{
			if (s == null)
				return "\"\"";
			return QUOTE + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/") + QUOTE;
		}

		private static string Bool(bool b)
		{
			return b ? "true" : "false";
		}

		private static string Int(Enum value)
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		}

		#endregion CSS classes and client arrays
	}
}
