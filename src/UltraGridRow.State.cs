using System;
using System.Collections;
using System.Web.UI;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid
{
	public partial class UltraGridRow
	{
		#region ViewState

		/// <summary>
		/// The row's view state bag; it tracks once the row tracks.
		/// </summary>
		protected StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					this.viewState = new StateBag(false);
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		/// <summary>
		/// Marks every value of the row and of its cells as changed, so the whole state is saved.
		/// </summary>
		internal void SetDirty()
		{
			if (this.viewState != null)
				foreach (string key in this.viewState.Keys)
					this.viewState.SetItemDirty(key, true);
			if (this.cells != null)
				this.cells.SetDirty();
		}

		/// <summary>
		/// Loads the state saved by <see cref="SaveViewState"/>: bag, styles, cells and child rows.
		/// </summary>
		protected virtual void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state.Length != 5)
				throw new ArgumentException("Invalid ViewState");

			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)this.Style).LoadViewState(state[1]);
			if (state[2] != null)
				((IStateManager)this.RowSelectorStyle).LoadViewState(state[2]);
			if (state[3] != null)
				((IStateManager)this.Cells).LoadViewState(state[3]);
			if (state[4] != null)
				((IStateManager)this.Rows).LoadViewState(state[4]);
		}

		/// <summary>
		/// Saves the bag, the styles, the cells and the child rows; null when none has state.
		/// </summary>
		protected virtual object SaveViewState()
		{
			object[] state = new object[]
			{
				this.viewState != null ? ((IStateManager)this.viewState).SaveViewState() : null,
				this.style != null ? ((IStateManager)this.style).SaveViewState() : null,
				this.rowSelectorStyle != null ? ((IStateManager)this.rowSelectorStyle).SaveViewState() : null,
				this.cells != null ? ((IStateManager)this.cells).SaveViewState() : null,
				this.rows != null ? ((IStateManager)this.rows).SaveViewState() : null
			};

			foreach (object part in state)
				if (part != null)
					return state;
			return null;
		}

		/// <summary>
		/// Starts tracking changes of the row and of everything it holds.
		/// </summary>
		protected virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
			if (this.style != null)
				((IStateManager)this.style).TrackViewState();
			if (this.rowSelectorStyle != null)
				((IStateManager)this.rowSelectorStyle).TrackViewState();
			if (this.cells != null)
				((IStateManager)this.cells).TrackViewState();
			if (this.rows != null)
				((IStateManager)this.rows).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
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

		#region IXPathDataNavigable

		/// <summary>
		/// The element name of the row's node.
		/// </summary>
		protected virtual string GetLocalXPathName()
		{
			return "Row";
		}

		/// <summary>
		/// Adds the attributes that only this kind of row has; called after the common ones.
		/// </summary>
		protected virtual void GenerateSpecificAttributes()
		{
			if (this.DataKey != null)
			{
				object[] keys = this.DataKey as object[];
				this.xpathAttributes["dataKey"] = keys == null ? this.DataKey.ToString() : string.Join("\x07", Array.ConvertAll(keys, k => k == null ? string.Empty : k.ToString()));
			}
		}

		/// <summary>
		/// Builds the attributes once: path, state flags and the row's own class and inline style.
		/// </summary>
		private void GenerateAttributes()
		{
			this.xpathAttributes = new Hashtable();
			if (this.parentCollection == null)
				return;

			this.xpathAttributes["level"] = this.GetRowLevel().Substring(1);
			if (this.Expanded)
				this.xpathAttributes["expanded"] = "true";
			if (this.Hidden || this.IsFilteredOut())
				this.xpathAttributes["hidden"] = "true";

			UltraGridBand band = this.Band;
			if (this.style != null && band != null && band.Layout != null && band.Layout.Grid != null)
			{
				if (this.style.CssClass.Length > 0)
					this.xpathAttributes["class"] = this.style.CssClass;

				string inline = ((RenderDHTMLGrid)band.Layout.Grid.getRenderer(false)).writeStyles(this.style, string.Empty);
				if (inline.Length > 0)
					this.xpathAttributes["style"] = inline;
			}

			this.GenerateSpecificAttributes();
		}

		string IXPathDataNavigable.GetAttribute(string name)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? (string)this.xpathAttributes[name] : null;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? XPathAttributes.ValueAt(this.xpathAttributes, index) : null;
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? XPathAttributes.IndexOf(this.xpathAttributes, name) : -1;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			return ((IXPathDataNavigable)this).HasAttributes ? XPathAttributes.NameAt(this.xpathAttributes, index) : null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				if (this.xpathAttributes == null)
					this.GenerateAttributes();
				return this.xpathAttributes.Count > 0;
			}
		}

		string IXPathDataNavigable.LocalName
		{
			get { return this.GetLocalXPathName(); }
		}

		string IXPathDataNavigable.Value
		{
			get { return null; }
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		/// <summary>
		/// The children are the cells and then the child rows.
		/// </summary>
		bool IXPathDataNavigable.HasChildren
		{
			get { return (this.cells != null && this.cells.Count > 0) || this.HasChildRows; }
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return ((IXPathDataNavigable)this.parentCollection).GetFirstChild();
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			int index = this.RenderIndex;
			UltraGridRow next = this.parentCollection[index + 1];
			if (next != null)
				next.RenderIndex = index + 1;
			return next;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			int index = this.RenderIndex;
			UltraGridRow previous = index > 0 ? this.parentCollection[index - 1] : null;
			if (previous != null)
				previous.RenderIndex = index - 1;
			return previous;
		}

		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return this.parentCollection;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			if (this.cells != null && this.cells.Count > 0)
				return this.cells;
			return this.HasChildRows ? this.rows : null;
		}

		#endregion
	}
}
