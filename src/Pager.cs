using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web.UI;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Paging of the root rows: the page size, the current page (1-based) and the pager row
	/// with its page links.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Pager : WebComponentBase
	{
		#region Members

		/// <summary>
		/// The owning layout.
		/// </summary>
		internal UltraGridLayout lo;
		private GridItemStyle style;
		private GridItemStyle pagerStyleMerged;

		// The most page links shown at once; the others are reached through "..." links.
		private const int pageLinksShown = 10;

		#endregion //Members

		#region Properties

		/// <summary>
		/// Whether the root rows are shown a page at a time.
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool AllowPaging
		{
			get { object o = ViewState["AllowPaging"]; return o != null && (bool)o; }
			set { ViewState["AllowPaging"] = value; }
		}

		/// <summary>
		/// Whether the page author supplies each page's rows and the page count.
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool AllowCustomPaging
		{
			get { object o = ViewState["AllowCustomPaging"]; return o != null && (bool)o; }
			set { ViewState["AllowCustomPaging"] = value; }
		}

		/// <summary>
		/// The current page; the first page is 1. Values below 1 become 1.
		/// </summary>
		[DefaultValue(1), NotifyParentProperty(true)]
		public int CurrentPageIndex
		{
			get { object o = ViewState["CurrentPageIndex"]; return o == null ? 1 : (int)o; }
			set { ViewState["CurrentPageIndex"] = value < 1 ? 1 : value; }
		}

		/// <summary>
		/// The rows on a page; 0 puts every row on one page.
		/// </summary>
		[DefaultValue(20), NotifyParentProperty(true)]
		public int PageSize
		{
			get { object o = ViewState["PageSize"]; return o == null ? 20 : (int)o; }
			set { ViewState["PageSize"] = value; }
		}

		/// <summary>
		/// The number of pages; the grid computes it, except with custom paging.
		/// </summary>
		[DefaultValue(1), NotifyParentProperty(true)]
		public int PageCount
		{
			get { object o = ViewState["PageCount"]; return o == null ? 1 : (int)o; }
			set { ViewState["PageCount"] = value; }
		}

		/// <summary>
		/// Where the pager row is shown.
		/// </summary>
		[DefaultValue(PagerAppearance.Bottom), NotifyParentProperty(true)]
		public PagerAppearance PagerAppearance
		{
			get { object o = ViewState["PagerAppearance"]; return o == null ? PagerAppearance.Bottom : (PagerAppearance)o; }
			set { ViewState["PagerAppearance"] = value; }
		}

		/// <summary>
		/// The style of the pager row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle Style
		{
			get
			{
				if (this.style == null)
					this.style = new GridItemStyle(this.IsTrackingViewState);
				return this.style;
			}
		}

		/// <summary>
		/// The cached style the pager renders with; null makes it rebuild from Style.
		/// </summary>
		internal GridItemStyle PagerStyleMerged
		{
			get
			{
				if (this.pagerStyleMerged == null)
				{
					this.pagerStyleMerged = new GridItemStyle();
					if (this.style != null)
						this.pagerStyleMerged.CopyFrom(this.style);
				}
				return this.pagerStyleMerged;
			}
			set { this.pagerStyleMerged = value; }
		}

		#endregion //Properties

		#region Rendering

		/// <summary>
		/// Writes the pager row: a link back, up to ten page links around the current page
		/// (the current page is not a link), and a link forward. A link posts "Page:n" back.
		/// </summary>
		internal void RenderPager(GridRendererBase renderer, UltraGridLayout layout, bool top)
		{
			int current = this.CurrentPageIndex;
			int count = Math.Max(this.PageCount, 1);
			int first = Math.Max(1, Math.Min(current - pageLinksShown / 2, count - pageLinksShown + 1));
			int last = Math.Min(count, first + pageLinksShown - 1);

			StringBuilder sb = new StringBuilder();
			sb.Append("<tr><td id=\"").Append(layout.Name).Append(top ? "_pagerTop" : "_pagerBottom").Append("\" style=\"");
			sb.Append(renderer.writeStyles(this.PagerStyleMerged, string.Empty)).Append("\"");
			if (this.style != null && this.style.CssClass.Length > 0)
				sb.Append(" class=\"").Append(this.style.CssClass).Append("\"");
			sb.Append(">");
			if (current > 1)
				this.AppendLink(sb, layout, current - 1, "&lt;");
			if (first > 1)
				this.AppendLink(sb, layout, first - 1, "...");
			for (int page = first; page <= last; page++)
			{
				if (page == current)
					sb.Append("<b>").Append(page.ToString(CultureInfo.InvariantCulture)).Append("</b>&nbsp;");
				else
					this.AppendLink(sb, layout, page, page.ToString(CultureInfo.InvariantCulture));
			}
			if (last < count)
				this.AppendLink(sb, layout, last + 1, "...");
			if (current < count)
				this.AppendLink(sb, layout, current + 1, "&gt;");
			sb.Append("</td></tr>");
			renderer.w(sb.ToString());
		}

		private void AppendLink(StringBuilder sb, UltraGridLayout layout, int page, string text)
		{
			UltraWebGrid grid = layout.Grid;
			string argument = "Page:" + page.ToString(CultureInfo.InvariantCulture);
			string href = grid == null || grid.Page == null || grid.IsDesign ? "#"
				: grid.Page.ClientScript.GetPostBackClientHyperlink(grid, argument, true);
			sb.Append("<a href=\"").Append(href).Append("\">").Append(text).Append("</a>&nbsp;");
		}

		#endregion //Rendering

		#region ViewState

		/// <summary>
		/// Saves the settings and the style.
		/// </summary>
		public override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object styleState = this.style == null ? null : ((IStateManager)this.style).SaveViewState();
			return baseState == null && styleState == null ? null : new Pair(baseState, styleState);
		}

		/// <summary>
		/// Loads what SaveViewState saved.
		/// </summary>
		public override void LoadViewState(object savedState)
		{
			Pair state = (Pair)savedState;
			if (state == null)
				return;
			base.LoadViewState(state.First);
			if (state.Second != null)
				((IStateManager)this.Style).LoadViewState(state.Second);
			this.pagerStyleMerged = null;
		}

		/// <summary>
		/// Starts tracking the settings and the style.
		/// </summary>
		public override void TrackViewState()
		{
			base.TrackViewState();
			if (this.style != null)
				((IStateManager)this.style).TrackViewState();
		}

		#endregion //ViewState
	}
}
