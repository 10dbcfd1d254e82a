using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region ISupportRollback

	/// <summary>
	/// An object that can keep a backup of its state and later either keep or restore it.
	/// </summary>
	public interface ISupportRollback
	{
		/// <summary>
		/// Creates a backup of the object's state.
		/// </summary>
		void CreateBackup();

		/// <summary>
		/// Keeps the current state and drops the backup.
		/// </summary>
		void Commit();

		/// <summary>
		/// Restores the state saved by CreateBackup.
		/// </summary>
		void Rollback();
	}

	#endregion ISupportRollback

	/// <summary>
	/// The style of a grid item. Besides the table item style it has per-side border details, a
	/// padding, a margin, a background image, a cursor and custom CSS rules. All of them take part
	/// in copying, merging, resetting and view state.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridItemStyle : TableItemStyle, IStateManager, ISupportRollback
	{
		#region Constructors

		/// <summary>
		/// Creates an empty style.
		/// </summary>
		public GridItemStyle()
		{
		}

		/// <summary>
		/// Creates an empty style that starts tracking view state when track is true.
		/// </summary>
		public GridItemStyle(bool track)
		{
			if (track)
				this.TrackViewState();
		}

		/// <summary>
		/// Creates an empty style that belongs to the grid.
		/// </summary>
		public GridItemStyle(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		#endregion Constructors

		private UltraWebGrid grid;
		private BorderDetails borderDetails;
		private Rectangle padding;
		private Rectangle margin;
		private GridItemStyle backup;
		private bool merging;

		/// <summary>
		/// Set on a column's own header style so its class does not render the header bold.
		/// </summary>
		internal bool renderNoBold;

		#region Properties

		/// <summary>
		/// The grid the style belongs to.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraWebGrid Grid
		{
			get { return this.grid; }
			set { this.grid = value; }
		}

		/// <summary>
		/// Color, style and width of each side of the border.
		/// </summary>
		[NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BorderDetails BorderDetails
		{
			get
			{
				if (this.borderDetails == null)
					this.borderDetails = this.Track(new BorderDetails());
				return this.borderDetails;
			}
		}

		/// <summary>
		/// True when some side of the border details is set.
		/// </summary>
		[Browsable(false)]
		public bool HasBorderDetails
		{
			get { return this.borderDetails != null && !this.borderDetails.IsEmpty; }
		}

		/// <summary>
		/// The padding of each side.
		/// </summary>
		[NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Rectangle Padding
		{
			get
			{
				if (this.padding == null)
					this.padding = this.Track(new Rectangle());
				return this.padding;
			}
		}

		/// <summary>
		/// True when the padding of some side is set.
		/// </summary>
		[Browsable(false)]
		public bool HasPadding
		{
			get { return this.padding != null && !this.padding.IsEmpty; }
		}

		/// <summary>
		/// The margin of each side.
		/// </summary>
		[NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Rectangle Margin
		{
			get
			{
				if (this.margin == null)
					this.margin = this.Track(new Rectangle());
				return this.margin;
			}
		}

		/// <summary>
		/// True when the margin of some side is set.
		/// </summary>
		[Browsable(false)]
		public bool HasMargin
		{
			get { return this.margin != null && !this.margin.IsEmpty; }
		}

		/// <summary>
		/// URL of the background image; empty when none.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string BackgroundImage
		{
			get { return this.GetString("BackgroundImage"); }
			set { this.ViewState["BackgroundImage"] = value; }
		}

		/// <summary>
		/// The mouse cursor over the item.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(Infragistics.WebUI.Shared.Cursors.NotSet)]
		public Infragistics.WebUI.Shared.Cursors Cursor
		{
			get
			{
				object o = this.ViewState["Cursor"];
				return o == null ? Infragistics.WebUI.Shared.Cursors.NotSet : (Infragistics.WebUI.Shared.Cursors)o;
			}
			set { this.ViewState["Cursor"] = value; }
		}

		/// <summary>
		/// CSS declarations written as they are after the other style values.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string CustomRules
		{
			get { return this.GetString("CustomRules"); }
			set { this.ViewState["CustomRules"] = value; }
		}

		private string GetString(string key)
		{
			string s = this.ViewState[key] as string;
			return s == null ? String.Empty : s;
		}

		private T Track<T>(T part) where T : StyleValueBag
		{
			if (this.IsTrackingViewState)
				((IStateManager)part).TrackViewState();
			return part;
		}

		#endregion Properties

		#region Emptiness

		/// <summary>
		/// True when no font value is set.
		/// </summary>
		public bool IsFontEmpty()
		{
			FontInfo f = this.Font;
			return f.Names.Length == 0 && f.Size.IsEmpty && !f.Bold && !f.Italic && !f.Underline && !f.Overline && !f.Strikeout;
		}

		/// <summary>
		/// True when nothing is set, the CSS class included.
		/// </summary>
		public new bool IsEmpty()
		{
			return this.IsEmpty(false);
		}

		/// <summary>
		/// True when nothing is set. With ignoreCssClass a style that has only a CSS class counts
		/// as empty, since it has no declarations of its own to write.
		/// </summary>
		public new bool IsEmpty(bool ignoreCssClass)
		{
			return (ignoreCssClass || this.CssClass.Length == 0) && this.IsFontEmpty()
				&& this.BackColor.IsEmpty && this.ForeColor.IsEmpty && this.BorderColor.IsEmpty
				&& this.BorderStyle == BorderStyle.NotSet && this.BorderWidth.IsEmpty
				&& this.Height.IsEmpty && this.Width.IsEmpty && this.Wrap
				&& this.HorizontalAlign == HorizontalAlign.NotSet && this.VerticalAlign == VerticalAlign.NotSet
				&& !this.HasBorderDetails && !this.HasPadding && !this.HasMargin
				&& this.BackgroundImage.Length == 0 && this.Cursor == Infragistics.WebUI.Shared.Cursors.NotSet
				&& this.CustomRules.Length == 0;
		}

		#endregion Emptiness

		#region Copy, merge and reset

		private static readonly string[] extraKeys = { "BackgroundImage", "Cursor", "CustomRules" };

		/// <summary>
		/// Copies the values set in the source over this style's values.
		/// </summary>
		public override void CopyFrom(Style s)
		{
			base.CopyFrom(s);
			GridItemStyle g = s as GridItemStyle;
			if (g == null || g == this || this.merging)
				return;
			if (g.borderDetails != null)
				this.BorderDetails.CopyFrom(g.borderDetails);
			if (g.padding != null)
				this.Padding.CopyFrom(g.padding);
			if (g.margin != null)
				this.Margin.CopyFrom(g.margin);
			foreach (string key in extraKeys)
				if (g.IsSet(key))
					this.ViewState[key] = g.ViewState[key];
			this.renderNoBold |= g.renderNoBold;
		}

		/// <summary>
		/// Fills the values not set in this style from the source.
		/// </summary>
		public override void MergeWith(Style s)
		{
			// The base merge copies everything when its own values are empty; the flag keeps that
			// copy from overwriting the parts merged below.
			this.merging = true;
			try
			{
				base.MergeWith(s);
			}
			finally
			{
				this.merging = false;
			}
			GridItemStyle g = s as GridItemStyle;
			if (g == null || g == this)
				return;
			if (g.borderDetails != null)
				this.BorderDetails.MergeWith(g.borderDetails);
			if (g.padding != null)
				this.Padding.MergeWith(g.padding);
			if (g.margin != null)
				this.Margin.MergeWith(g.margin);
			foreach (string key in extraKeys)
				if (g.IsSet(key) && !this.IsSet(key))
					this.ViewState[key] = g.ViewState[key];
			this.renderNoBold |= g.renderNoBold;
		}

		/// <summary>
		/// Fills the unset values from the source, and for the CSS group cssGroup (the group names
		/// of the renderer's writeStyle, e.g. "height" or "border-left-width") lets the source's
		/// values win over this style's values.
		/// </summary>
		public void MergeWith(GridItemStyle s, string cssGroup)
		{
			this.MergeWith(s);
			if (s == null || s == this)
				return;
			switch (cssGroup)
			{
				case "height":
					if (!s.Height.IsEmpty) this.Height = s.Height;
					break;
				case "width":
					if (!s.Width.IsEmpty) this.Width = s.Width;
					break;
				case "font":
					this.Font.CopyFrom(s.Font);
					break;
				case "background":
					if (!s.BackColor.IsEmpty) this.BackColor = s.BackColor;
					break;
				case "color":
					if (!s.ForeColor.IsEmpty) this.ForeColor = s.ForeColor;
					break;
				case "border-color":
					if (!s.BorderColor.IsEmpty) this.BorderColor = s.BorderColor;
					break;
				case "border-style":
					if (s.BorderStyle != BorderStyle.NotSet) this.BorderStyle = s.BorderStyle;
					break;
				case "border-width":
					if (!s.BorderWidth.IsEmpty) this.BorderWidth = s.BorderWidth;
					break;
				case "text-align":
					if (s.HorizontalAlign != HorizontalAlign.NotSet) this.HorizontalAlign = s.HorizontalAlign;
					break;
				case "vertical-align":
					if (s.VerticalAlign != VerticalAlign.NotSet) this.VerticalAlign = s.VerticalAlign;
					break;
				case "text-overflow":
					if (!s.Wrap) this.Wrap = false;
					break;
				case "padding":
					if (s.padding != null) this.Padding.CopyFrom(s.padding);
					break;
				case "margin":
					if (s.margin != null) this.Margin.CopyFrom(s.margin);
					break;
				case "background-image":
				case "cursor":
					string key = cssGroup == "cursor" ? "Cursor" : "BackgroundImage";
					if (s.IsSet(key)) this.ViewState[key] = s.ViewState[key];
					break;
				default:
					// border-{side}-{color|style|width} maps to the detail key {Color|Style|Width}{Side}
					string[] parts = cssGroup == null ? new string[0] : cssGroup.Split('-');
					if (parts.Length == 3 && parts[0] == "border" && s.borderDetails != null)
						this.BorderDetails.CopyValue(s.borderDetails, Capital(parts[2]) + Capital(parts[1]));
					break;
			}
		}

		private static string Capital(string s)
		{
			return s.Length == 0 ? s : Char.ToUpperInvariant(s[0]) + s.Substring(1);
		}

		private bool IsSet(string key)
		{
			object o = this.ViewState[key];
			return o != null && !(o is string && ((string)o).Length == 0) && !Infragistics.WebUI.Shared.Cursors.NotSet.Equals(o);
		}

		/// <summary>
		/// Clears every value of the style.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			foreach (string key in extraKeys)
				this.ViewState.Remove(key);
			if (this.borderDetails != null)
				this.borderDetails.Reset();
			if (this.padding != null)
				this.padding.Reset();
			if (this.margin != null)
				this.margin.Reset();
			this.renderNoBold = false;
		}

		#endregion Copy, merge and reset

		#region Size helpers

		/// <summary>
		/// The width plus the style's left and right padding and border widths, in pixels. Only
		/// pixel sizes are added; a width that is not in pixels is returned as it is.
		/// </summary>
		public static Unit CalcWidthPlus(GridItemStyle style, Unit width)
		{
			if (style == null || width.IsEmpty || width.Type != UnitType.Pixel)
				return width;
			return Unit.Pixel((int)(width.Value + Pixels(style.Padding.Left) + Pixels(style.Padding.Right)
				+ Pixels(Side(style, style.BorderDetails.WidthLeft)) + Pixels(Side(style, style.BorderDetails.WidthRight))));
		}

		/// <summary>
		/// The height plus the style's top and bottom padding and border widths, in pixels. Only
		/// pixel sizes are added; a height that is not in pixels is returned as it is.
		/// </summary>
		public static Unit CalcHeightPlus(GridItemStyle style, Unit height)
		{
			if (style == null || height.IsEmpty || height.Type != UnitType.Pixel)
				return height;
			return Unit.Pixel((int)(height.Value + Pixels(style.Padding.Top) + Pixels(style.Padding.Bottom)
				+ Pixels(Side(style, style.BorderDetails.WidthTop)) + Pixels(Side(style, style.BorderDetails.WidthBottom))));
		}

		// A side's border width: the detail width when set, otherwise the general border width.
		private static Unit Side(GridItemStyle style, Unit detail)
		{
			return detail.IsEmpty ? style.BorderWidth : detail;
		}

		private static double Pixels(Unit u)
		{
			return !u.IsEmpty && u.Type == UnitType.Pixel ? u.Value : 0;
		}

		#endregion Size helpers

		#region View state

		/// <summary>
		/// Marks every value dirty so the next SaveViewState writes the whole style.
		/// </summary>
		public new void SetDirty()
		{
			base.SetDirty();
			if (this.borderDetails != null)
				this.borderDetails.SetDirty();
			if (this.padding != null)
				this.padding.SetDirty();
			if (this.margin != null)
				this.margin.SetDirty();
		}

		/// <summary>
		/// Starts tracking view state on the style and its parts.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (this.borderDetails != null)
				((IStateManager)this.borderDetails).TrackViewState();
			if (this.padding != null)
				((IStateManager)this.padding).TrackViewState();
			if (this.margin != null)
				((IStateManager)this.margin).TrackViewState();
		}

		/// <summary>
		/// Saves the style and its parts; null when nothing changed.
		/// </summary>
		protected override object SaveViewState()
		{
			object[] state = new object[] {
				base.SaveViewState(),
				this.borderDetails == null ? null : ((IStateManager)this.borderDetails).SaveViewState(),
				this.padding == null ? null : ((IStateManager)this.padding).SaveViewState(),
				this.margin == null ? null : ((IStateManager)this.margin).SaveViewState() };
			foreach (object o in state)
				if (o != null)
					return state;
			return null;
		}

		/// <summary>
		/// Loads the state written by SaveViewState.
		/// </summary>
		protected new void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			base.LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)this.BorderDetails).LoadViewState(state[1]);
			if (state[2] != null)
				((IStateManager)this.Padding).LoadViewState(state[2]);
			if (state[3] != null)
				((IStateManager)this.Margin).LoadViewState(state[3]);
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			this.LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		#endregion View state

		#region ISupportRollback Members

		/// <summary>
		/// Keeps a copy of the style so Rollback can restore it.
		/// </summary>
		public void CreateBackup()
		{
			this.backup = new GridItemStyle();
			this.backup.CopyFrom(this);
		}

		/// <summary>
		/// Keeps the current values and drops the backup.
		/// </summary>
		public void Commit()
		{
			this.backup = null;
		}

		/// <summary>
		/// Restores the values copied by CreateBackup.
		/// </summary>
		public void Rollback()
		{
			if (this.backup == null)
				return;
			this.Reset();
			this.CopyFrom(this.backup);
			this.backup = null;
		}

		#endregion ISupportRollback Members
	}
}
