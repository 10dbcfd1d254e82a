using System;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region ValidatorItem class
	/// <summary>
	/// An object that represents the items that can be WebGrid ValidatorItems
	/// Basically, a ValidatorItem is any string that ASP.NET associates with
	/// ViewState and can restore
	/// </summary>
	public class ValidatorItem : IStateManager 
	{
		public ValidatorItem() 
		{  
		}
		public ValidatorItem(string v) 
		{
			this.Value = v;
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value 
		{
			get 
			{
				object value = this.ViewState["Value"];
				if (value != null)
					return (string) value;
				return null;
			}
			set 
			{ 
				ViewState["Value"] = value; 
			}
		}
		
		/// <summary>
		/// Returns the stored value, or an empty string when no value is set.
		/// </summary>
		/// <returns></returns>
		public override string ToString() 
		{
			if (ViewState["Value"] == null)
				return ""; 
			return (string) ViewState["Value"];
		}
  
		/// <summary>
		/// Gets the view state.
		/// </summary>
		/// <value>The view state.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState 
		{
			get 
			{
				// The bag is created on first use. If tracking began before that, it starts
				// tracking at once so later changes are saved.
				if (this._viewState == null) 
				{
					this._viewState = new StateBag(false);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._viewState).TrackViewState();
					}
				}
				return this._viewState;
			}
		}
		bool IStateManager.IsTrackingViewState 
		{
			get 
			{
				return this._isTrackingViewState;
			}
		}
		/// <summary>
		/// Loads the view state.
		/// </summary>
		/// <param name="savedState">State of the saved.</param>
		/// <exception cref="System.ArgumentException">Invalid ViewState</exception>
		protected virtual void LoadViewState(object savedState) 
		{
			// Expects the one-element array produced by SaveViewState. Null means nothing was
			// saved, and any other length throws.
			object[] states = null;

			// Restore state

			if (savedState == null) 
			{
				return;
			}
			states = (object[]) savedState;

			if (states.Length != 1) 
			{
				throw new ArgumentException("Invalid ViewState");
			}

			if (states[0] != null) 
			{
				((IStateManager) this.ViewState).LoadViewState(states[0]);
			}
		}
		void IStateManager.LoadViewState(object savedState) 
		{
			this.LoadViewState(savedState);
		}
		/// <summary>
		/// Saves the view state.
		/// </summary>
		/// <returns></returns>
		protected virtual object SaveViewState() 
		{ 
			object baseState = null;

			// Save state
			if (this._viewState != null) 
			{
				baseState = ((IStateManager)this._viewState).SaveViewState();
			}
			// Returns null when the bag is empty or unused, which LoadViewState treats as nothing
			// to restore.
			if (baseState != null) 
			{
				object[] states = new object[1];
				states[0] = baseState;
				return states;
			}
			return null;
		}
		/// <summary>
		/// Marks every stored key dirty so values set before tracking began are still written out
		/// by the next SaveViewState.
		/// </summary>
		internal void SetDirty() 
		{
			if (this._viewState != null) 
			{
				System.Collections.ICollection keys = this._viewState.Keys;
				foreach(string key in keys)
				{
					this._viewState.SetItemDirty(key, true);
				}
			}
		}

		object IStateManager.SaveViewState() 
		{
			return this.SaveViewState();
		}
		/// <summary>
		/// Tracks the view state.
		/// </summary>
		protected virtual void TrackViewState() 
		{
			this._isTrackingViewState = true;

			// Track state
			if (this._viewState != null) 
			{
				((IStateManager)this._viewState).TrackViewState();
			}
		}

		void IStateManager.TrackViewState() 
		{
			this.TrackViewState();
		}


		private bool _isTrackingViewState;
		private StateBag _viewState;
	}
	#endregion ValidatorItem class
}
