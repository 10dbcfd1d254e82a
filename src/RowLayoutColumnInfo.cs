namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;

	/// <summary>
	/// The place of a header or footer in a band's row layout: its origin cell and how many
	/// columns and rows it spans.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RowLayoutColumnInfo : IStateManager
	{
		private StateBag viewState;
		private bool isTrackingViewState;

		/// <summary>
		/// Creates a layout info at the origin (0, 0) that spans one cell.
		/// </summary>
		public RowLayoutColumnInfo()
		{
		}

		#region Properties

		private int Get(string key, int defaultValue)
		{
			object o = this.viewState == null ? null : this.viewState[key];
			return o == null ? defaultValue : (int)o;
		}

		private void Set(string key, int value)
		{
			this.Bag[key] = value;
		}

		private StateBag Bag
		{
			get
			{
				if (this.viewState == null)
				{
					this.viewState = new StateBag();
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		/// <summary>
		/// The layout column the item starts in.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		public int OriginX
		{
			get { return this.Get("OriginX", 0); }
			set { this.Set("OriginX", value); }
		}

		/// <summary>
		/// The layout row the item starts in.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		public int OriginY
		{
			get { return this.Get("OriginY", 0); }
			set { this.Set("OriginY", value); }
		}

		/// <summary>
		/// The number of layout columns the item covers (at least one).
		/// </summary>
		[DefaultValue(1), NotifyParentProperty(true)]
		public int SpanX
		{
			get { return this.Get("SpanX", 1); }
			set { this.Set("SpanX", Math.Max(1, value)); }
		}

		/// <summary>
		/// The number of layout rows the item covers (at least one).
		/// </summary>
		[DefaultValue(1), NotifyParentProperty(true)]
		public int SpanY
		{
			get { return this.Get("SpanY", 1); }
			set { this.Set("SpanY", Math.Max(1, value)); }
		}

		/// <summary>
		/// True while the item spans exactly one cell.
		/// </summary>
		[Browsable(false)]
		public bool IsDefaultSize
		{
			get { return this.SpanX == 1 && this.SpanY == 1; }
		}

		/// <summary>
		/// Copies the origin and the spans of the source.
		/// </summary>
		public RowLayoutColumnInfo CopyFrom(RowLayoutColumnInfo source)
		{
			if (source != null && source != this)
			{
				this.OriginX = source.OriginX;
				this.OriginY = source.OriginY;
				this.SpanX = source.SpanX;
				this.SpanY = source.SpanY;
			}
			return this;
		}

		#endregion //Properties

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			return this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
		}

		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				((IStateManager)this.Bag).LoadViewState(state);
		}

		#endregion //IStateManager
	}
}
