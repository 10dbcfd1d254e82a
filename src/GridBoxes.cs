using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraGridBox

	/// <summary>
	/// The common part of the group-by box and the add-new box: placement, prompt, style and
	/// the connectors drawn between its buttons.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class UltraGridBox : WebComponentBase
	{
		/// <summary>
		/// The line between the box's buttons; the names are CSS border styles.
		/// </summary>
		public enum ButtonConnectorStyleValue
		{
			/// <summary>No connector.</summary>
			None,
			/// <summary>Dotted line.</summary>
			Dotted,
			/// <summary>Dashed line.</summary>
			Dashed,
			/// <summary>Solid line.</summary>
			Solid,
			/// <summary>Double line.</summary>
			Double,
			/// <summary>Grooved line.</summary>
			Groove,
			/// <summary>Ridged line.</summary>
			Ridge,
			/// <summary>Inset line.</summary>
			Inset,
			/// <summary>Outset line.</summary>
			Outset
		}

		/// <summary>
		/// The owning layout.
		/// </summary>
		internal UltraGridLayout lo;
		private readonly Location defaultLocation;
		private GridItemStyle style;
		private GridItemStyle styleMerged;

		/// <summary>
		/// Creates a box placed at defaultLocation unless Location is set.
		/// </summary>
		protected UltraGridBox(Location defaultLocation)
		{
			this.defaultLocation = defaultLocation;
		}

		/// <summary>
		/// Whether the box is hidden.
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Hidden
		{
			get { object o = ViewState["Hidden"]; return o != null && (bool)o; }
			set { ViewState["Hidden"] = value; }
		}

		/// <summary>
		/// Whether the box is above or below the rows.
		/// </summary>
		[NotifyParentProperty(true)]
		public Location Location
		{
			get { object o = ViewState["Location"]; return o == null ? this.defaultLocation : (Location)o; }
			set { ViewState["Location"] = value; }
		}

		/// <summary>
		/// The text shown in the box.
		/// </summary>
		[NotifyParentProperty(true)]
		public string Prompt
		{
			get { object o = ViewState["Prompt"]; return o == null ? this.DefaultPrompt : (string)o; }
			set { ViewState["Prompt"] = value; }
		}

		/// <summary>
		/// The prompt shown while Prompt is not set.
		/// </summary>
		protected abstract string DefaultPrompt { get; }

		/// <summary>
		/// The color of the connectors.
		/// </summary>
		[DefaultValue(typeof(Color), ""), NotifyParentProperty(true)]
		public Color ButtonConnectorColor
		{
			get { object o = ViewState["ButtonConnectorColor"]; return o == null ? Color.Empty : (Color)o; }
			set { ViewState["ButtonConnectorColor"] = value; }
		}

		/// <summary>
		/// The line style of the connectors.
		/// </summary>
		[DefaultValue(ButtonConnectorStyleValue.Dotted), NotifyParentProperty(true)]
		public ButtonConnectorStyleValue ButtonConnectorStyle
		{
			get { object o = ViewState["ButtonConnectorStyle"]; return o == null ? ButtonConnectorStyleValue.Dotted : (ButtonConnectorStyleValue)o; }
			set { ViewState["ButtonConnectorStyle"] = value; }
		}

		/// <summary>
		/// The style of the box.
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
		/// The cached style the box renders with; null makes it rebuild from Style.
		/// </summary>
		internal GridItemStyle StyleMerged
		{
			get
			{
				if (this.styleMerged == null)
					this.styleMerged = Merge(this.style, null);
				return this.styleMerged;
			}
			set { this.styleMerged = value; }
		}

		/// <summary>
		/// A copy of style; with MergeStyles on, unset values come from parent.
		/// </summary>
		internal GridItemStyle Merge(GridItemStyle style, GridItemStyle parent)
		{
			GridItemStyle merged = new GridItemStyle();
			if (style != null)
				merged.CopyFrom(style);
			if (parent != null && this.lo != null && this.lo.MergeStyles)
				merged.MergeWith(parent);
			return merged;
		}

		/// <summary>
		/// The box's styles in view-state order; the box style comes first.
		/// </summary>
		protected virtual GridItemStyle[] GetStyles(bool create)
		{
			return new GridItemStyle[] { create ? this.Style : this.style };
		}

		/// <summary>
		/// Saves the settings and the styles.
		/// </summary>
		public override object SaveViewState()
		{
			GridItemStyle[] styles = this.GetStyles(false);
			object[] state = new object[styles.Length + 1];
			bool any = (state[0] = base.SaveViewState()) != null;
			for (int i = 0; i < styles.Length; i++)
				if (styles[i] != null && (state[i + 1] = ((IStateManager)styles[i]).SaveViewState()) != null)
					any = true;
			return any ? state : null;
		}

		/// <summary>
		/// Loads what SaveViewState saved.
		/// </summary>
		public override void LoadViewState(object savedState)
		{
			object[] state = (object[])savedState;
			if (state == null)
				return;
			base.LoadViewState(state[0]);
			GridItemStyle[] styles = this.GetStyles(true);
			for (int i = 0; i < styles.Length && i + 1 < state.Length; i++)
				if (state[i + 1] != null)
					((IStateManager)styles[i]).LoadViewState(state[i + 1]);
		}

		/// <summary>
		/// Starts tracking the settings and the styles.
		/// </summary>
		public override void TrackViewState()
		{
			base.TrackViewState();
			foreach (GridItemStyle style in this.GetStyles(false))
				if (style != null)
					((IStateManager)style).TrackViewState();
		}
	}

	#endregion //UltraGridBox

	#region GroupByBox

	/// <summary>
	/// The box above (or below) the rows that columns are dragged into to group the rows.
	/// </summary>
	public class GroupByBox : UltraGridBox
	{
		private GridItemStyle bandLabelStyle;
		private GridItemStyle bandLabelStyleMerged;

		/// <summary>
		/// Creates a group-by box at the top.
		/// </summary>
		public GroupByBox() : base(Location.Top)
		{
		}

		/// <summary>
		/// The prompt of an empty box.
		/// </summary>
		protected override string DefaultPrompt
		{
			get { return "Drag a column header here to group by that column"; }
		}

		/// <summary>
		/// Which band labels the box shows between the grouped columns.
		/// </summary>
		[DefaultValue(ShowBandLabels.NotSet), NotifyParentProperty(true)]
		public ShowBandLabels ShowBandLabels
		{
			get { object o = ViewState["ShowBandLabels"]; return o == null ? ShowBandLabels.NotSet : (ShowBandLabels)o; }
			set { ViewState["ShowBandLabels"] = value; }
		}

		/// <summary>
		/// The style of the band labels.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle BandLabelStyle
		{
			get
			{
				if (this.bandLabelStyle == null)
					this.bandLabelStyle = new GridItemStyle(this.IsTrackingViewState);
				return this.bandLabelStyle;
			}
		}

		/// <summary>
		/// The cached band label style: BandLabelStyle over the layout's header style.
		/// </summary>
		internal GridItemStyle BandLabelStyleMerged
		{
			get
			{
				if (this.bandLabelStyleMerged == null)
					this.bandLabelStyleMerged = this.Merge(this.bandLabelStyle, this.lo == null ? null : this.lo.HeaderStyleMerged);
				return this.bandLabelStyleMerged;
			}
			set { this.bandLabelStyleMerged = value; }
		}

		/// <summary>
		/// The box style and the band label style.
		/// </summary>
		protected override GridItemStyle[] GetStyles(bool create)
		{
			return new GridItemStyle[] { base.GetStyles(create)[0], create ? this.BandLabelStyle : this.bandLabelStyle };
		}
	}

	#endregion //GroupByBox

	#region AddNewBox

	/// <summary>
	/// The box with one button per band that adds a row to it.
	/// </summary>
	public class AddNewBox : UltraGridBox
	{
		private GridItemStyle buttonStyle;
		private GridItemStyle buttonStyleMerged;

		/// <summary>
		/// Creates an add-new box at the bottom.
		/// </summary>
		public AddNewBox() : base(Location.Bottom)
		{
		}

		/// <summary>
		/// The add-new box has no prompt unless one is set.
		/// </summary>
		protected override string DefaultPrompt
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// How the band buttons are arranged.
		/// </summary>
		[DefaultValue(AddNewBoxViewType.Compact), NotifyParentProperty(true)]
		public AddNewBoxViewType View
		{
			get { object o = ViewState["View"]; return o == null ? AddNewBoxViewType.Compact : (AddNewBoxViewType)o; }
			set { ViewState["View"] = value; }
		}

		/// <summary>
		/// The style of the band buttons.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle ButtonStyle
		{
			get
			{
				if (this.buttonStyle == null)
					this.buttonStyle = new GridItemStyle(this.IsTrackingViewState);
				return this.buttonStyle;
			}
		}

		/// <summary>
		/// The cached button style: ButtonStyle over the layout's header style.
		/// </summary>
		internal GridItemStyle ButtonStyleMerged
		{
			get
			{
				if (this.buttonStyleMerged == null)
					this.buttonStyleMerged = this.Merge(this.buttonStyle, this.lo == null ? null : this.lo.HeaderStyleMerged);
				return this.buttonStyleMerged;
			}
			set { this.buttonStyleMerged = value; }
		}

		/// <summary>
		/// The box style and the button style.
		/// </summary>
		protected override GridItemStyle[] GetStyles(bool create)
		{
			return new GridItemStyle[] { base.GetStyles(create)[0], create ? this.ButtonStyle : this.buttonStyle };
		}
	}

	#endregion //AddNewBox

	#region AddNewRow

	/// <summary>
	/// The add-new row of a band, or the layout's defaults for it (band null).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AddNewRow : WebComponentBase
	{
		private readonly UltraGridBand band;
		private GridItemStyle style;
		private GridItemStyle styleMerged;

		/// <summary>
		/// Creates the layout's default add-new row settings.
		/// </summary>
		public AddNewRow()
		{
		}

		/// <summary>
		/// Creates the add-new row settings of a band; unset values come from the layout.
		/// </summary>
		public AddNewRow(UltraGridBand band)
		{
			this.band = band;
		}

		private AddNewRow Parent
		{
			get { return this.band == null || this.band.Layout == null ? null : this.band.Layout.AddNewRowDefault; }
		}

		/// <summary>
		/// Whether the add-new row is shown.
		/// </summary>
		[DefaultValue(AddNewRowVisible.NotSet), NotifyParentProperty(true)]
		public AddNewRowVisible Visible
		{
			get { object o = ViewState["Visible"]; return o == null ? AddNewRowVisible.NotSet : (AddNewRowVisible)o; }
			set { ViewState["Visible"] = value; }
		}

		/// <summary>
		/// Whether the add-new row is at the top or the bottom of the rows.
		/// </summary>
		[DefaultValue(AddNewRowView.NotSet), NotifyParentProperty(true)]
		public AddNewRowView View
		{
			get { object o = ViewState["View"]; return o == null ? AddNewRowView.NotSet : (AddNewRowView)o; }
			set { ViewState["View"] = value; }
		}

		/// <summary>
		/// Visible, else the layout's, else No.
		/// </summary>
		[Browsable(false)]
		public AddNewRowVisible VisibleResolved
		{
			get
			{
				if (this.Visible != AddNewRowVisible.NotSet)
					return this.Visible;
				return this.Parent == null ? AddNewRowVisible.No : this.Parent.VisibleResolved;
			}
		}

		/// <summary>
		/// View, else the layout's, else Bottom.
		/// </summary>
		[Browsable(false)]
		public AddNewRowView ViewResolved
		{
			get
			{
				if (this.View != AddNewRowView.NotSet)
					return this.View;
				return this.Parent == null ? AddNewRowView.Bottom : this.Parent.ViewResolved;
			}
		}

		/// <summary>
		/// The style of the add-new row.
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
		/// True once the style exists.
		/// </summary>
		[Browsable(false)]
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>
		/// The cached style: Style over the layout's add-new row style when styles merge.
		/// </summary>
		internal GridItemStyle StyleMerged
		{
			get
			{
				if (this.styleMerged == null)
				{
					this.styleMerged = new GridItemStyle();
					if (this.style != null)
						this.styleMerged.CopyFrom(this.style);
					AddNewRow parent = this.Parent;
					if (parent != null && parent.HasStyle && this.band.Layout.MergeStyles)
						this.styleMerged.MergeWith(parent.StyleMerged);
				}
				return this.styleMerged;
			}
			set { this.styleMerged = value; }
		}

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
	}

	#endregion //AddNewRow

	#region ActivationObject

	/// <summary>
	/// Whether cells and rows can be activated, and the border that marks the active one.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ActivationObject : WebComponentBase
	{
		private BorderDetails borderDetails;

		/// <summary>
		/// Whether a cell or row can be made active (and the keyboard script is sent).
		/// </summary>
		[DefaultValue(true), NotifyParentProperty(true)]
		public bool AllowActivation
		{
			get { object o = ViewState["AllowActivation"]; return o == null || (bool)o; }
			set { ViewState["AllowActivation"] = value; }
		}

		/// <summary>
		/// The border color of the active item.
		/// </summary>
		[DefaultValue(typeof(Color), ""), NotifyParentProperty(true)]
		public Color BorderColor
		{
			get { object o = ViewState["BorderColor"]; return o == null ? Color.Empty : (Color)o; }
			set { ViewState["BorderColor"] = value; }
		}

		/// <summary>
		/// The border style of the active item.
		/// </summary>
		[DefaultValue(BorderStyle.NotSet), NotifyParentProperty(true)]
		public BorderStyle BorderStyle
		{
			get { object o = ViewState["BorderStyle"]; return o == null ? BorderStyle.NotSet : (BorderStyle)o; }
			set { ViewState["BorderStyle"] = value; }
		}

		/// <summary>
		/// The border width of the active item.
		/// </summary>
		[DefaultValue(typeof(Unit), ""), NotifyParentProperty(true)]
		public Unit BorderWidth
		{
			get { object o = ViewState["BorderWidth"]; return o == null ? Unit.Empty : (Unit)o; }
			set { ViewState["BorderWidth"] = value; }
		}

		/// <summary>
		/// Per-side border settings, which win over the general ones.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public BorderDetails BorderDetails
		{
			get
			{
				if (this.borderDetails == null)
				{
					this.borderDetails = new BorderDetails();
					if (this.IsTrackingViewState)
						((IStateManager)this.borderDetails).TrackViewState();
				}
				return this.borderDetails;
			}
		}

		/// <summary>
		/// True once the border details exist.
		/// </summary>
		[Browsable(false)]
		public bool HasBorderDetails
		{
			get { return this.borderDetails != null; }
		}

		/// <summary>
		/// Saves the settings and the border details.
		/// </summary>
		public override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object detailsState = this.borderDetails == null ? null : ((IStateManager)this.borderDetails).SaveViewState();
			return baseState == null && detailsState == null ? null : new Pair(baseState, detailsState);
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
				((IStateManager)this.BorderDetails).LoadViewState(state.Second);
		}

		/// <summary>
		/// Starts tracking the settings and the border details.
		/// </summary>
		public override void TrackViewState()
		{
			base.TrackViewState();
			if (this.borderDetails != null)
				((IStateManager)this.borderDetails).TrackViewState();
		}
	}

	#endregion //ActivationObject

	#region RowExpandEffects

	/// <summary>
	/// The animation the client plays when a row expands.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RowExpandEffects : WebComponentBase
	{
		/// <summary>
		/// Milliseconds before the effect starts.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		public int Delay
		{
			get { object o = ViewState["Delay"]; return o == null ? 0 : (int)o; }
			set { ViewState["Delay"] = value; }
		}

		/// <summary>
		/// Milliseconds the effect lasts.
		/// </summary>
		[DefaultValue(500), NotifyParentProperty(true)]
		public int Duration
		{
			get { object o = ViewState["Duration"]; return o == null ? 500 : (int)o; }
			set { ViewState["Duration"] = value; }
		}

		/// <summary>
		/// Opacity of the expanding rows, 0 to 100.
		/// </summary>
		[DefaultValue(100), NotifyParentProperty(true)]
		public int Opacity
		{
			get { object o = ViewState["Opacity"]; return o == null ? 100 : (int)o; }
			set { ViewState["Opacity"] = value; }
		}

		/// <summary>
		/// Color of the shadow under the expanding rows.
		/// </summary>
		[DefaultValue(typeof(Color), "Black"), NotifyParentProperty(true)]
		public Color ShadowColor
		{
			get { object o = ViewState["ShadowColor"]; return o == null ? Color.Black : (Color)o; }
			set { ViewState["ShadowColor"] = value; }
		}

		/// <summary>
		/// Width of the shadow in pixels; 0 draws none.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		public int ShadowWidth
		{
			get { object o = ViewState["ShadowWidth"]; return o == null ? 0 : (int)o; }
			set { ViewState["ShadowWidth"] = value; }
		}

		/// <summary>
		/// The client effect's name; empty plays none.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string Type
		{
			get { object o = ViewState["Type"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["Type"] = value; }
		}
	}

	#endregion //RowExpandEffects
}
