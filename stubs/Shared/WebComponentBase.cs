// Stand-in for the helper library's view-state component base (Infragistics.WebUI.Shared.
// WebComponentBase): keeps a component's properties in a StateBag and saves and loads them.
using System.Web.UI;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// A non-control component whose properties live in view state.
	/// </summary>
	public abstract class WebComponentBase : IStateManager
	{
		private StateBag viewState;
		private bool isTrackingViewState;

		#region ViewState

		/// <summary>
		/// The state bag holding the component's properties.
		/// </summary>
		protected StateBag ViewState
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
		/// Whether changes are being tracked.
		/// </summary>
		public bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// Loads the saved state into the state bag.
		/// </summary>
		public virtual void LoadViewState(object savedState)
		{
			if (savedState != null)
				((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		/// <summary>
		/// Saves the changed state, or returns null when nothing changed.
		/// </summary>
		public virtual object SaveViewState()
		{
			return this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
		}

		/// <summary>
		/// Starts tracking changes.
		/// </summary>
		public virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
		}

		/// <summary>
		/// Clears every stored property, returning them to their defaults.
		/// </summary>
		public virtual void Reset()
		{
			if (this.viewState != null)
				this.viewState.Clear();
		}

		#endregion

		#region IStateManager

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

		#endregion
	}
}
