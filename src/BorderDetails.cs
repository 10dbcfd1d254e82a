using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region StyleValueBag

	/// <summary>
	/// Base of the style parts (border details, padding, margin). The values are kept in a
	/// state bag under the property names, so they can be copied, merged and kept in view state.
	/// A value equal to its type's default (Unit.Empty, Color.Empty, BorderStyle.NotSet) is unset.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class StyleValueBag : IStateManager
	{
		private StateBag bag = new StateBag();

		/// <summary>
		/// Returns the stored value of the key, or the type's default when it is not stored.
		/// </summary>
		protected T Get<T>(string key)
		{
			object o = this.bag[key];
			return o == null ? default(T) : (T)o;
		}

		/// <summary>
		/// Stores the value of the key.
		/// </summary>
		protected void Set(string key, object value)
		{
			this.bag[key] = value;
		}

		private bool IsSet(string key)
		{
			object o = this.bag[key];
			return o != null && !o.Equals(Activator.CreateInstance(o.GetType()));
		}

		/// <summary>
		/// True when no value is set.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				foreach (string key in this.bag.Keys)
					if (this.IsSet(key))
						return false;
				return true;
			}
		}

		#region Copy and merge

		/// <summary>
		/// Copies every value set in the source over this object's values.
		/// </summary>
		internal void CopyFrom(StyleValueBag source)
		{
			if (source == null || source == this)
				return;
			foreach (string key in source.bag.Keys)
				this.CopyValue(source, key);
		}

		/// <summary>
		/// Copies the values set in the source that are not set here.
		/// </summary>
		internal void MergeWith(StyleValueBag source)
		{
			if (source == null || source == this)
				return;
			foreach (string key in source.bag.Keys)
				if (!this.IsSet(key))
					this.CopyValue(source, key);
		}

		/// <summary>
		/// Copies one value from the source when the source has it set.
		/// </summary>
		internal void CopyValue(StyleValueBag source, string key)
		{
			if (source.IsSet(key))
				this.bag[key] = source.bag[key];
		}

		/// <summary>
		/// Clears every value.
		/// </summary>
		internal void Reset()
		{
			this.bag.Clear();
		}

		/// <summary>
		/// Marks every value dirty so the next SaveViewState writes it.
		/// </summary>
		internal void SetDirty()
		{
			this.bag.SetDirty(true);
		}

		#endregion Copy and merge

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)this.bag).IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				((IStateManager)this.bag).LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return ((IStateManager)this.bag).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)this.bag).TrackViewState();
		}

		#endregion IStateManager Members
	}

	#endregion StyleValueBag

	#region BorderDetails

	/// <summary>
	/// Color, style and width of each side of a border. A side that is set here wins over the
	/// general border values of the style.
	/// </summary>
	public class BorderDetails : StyleValueBag
	{
		#region Colors

		/// <summary>Color of the left border.</summary>
		[NotifyParentProperty(true)]
		public Color ColorLeft { get { return Get<Color>("ColorLeft"); } set { Set("ColorLeft", value); } }

		/// <summary>Color of the top border.</summary>
		[NotifyParentProperty(true)]
		public Color ColorTop { get { return Get<Color>("ColorTop"); } set { Set("ColorTop", value); } }

		/// <summary>Color of the right border.</summary>
		[NotifyParentProperty(true)]
		public Color ColorRight { get { return Get<Color>("ColorRight"); } set { Set("ColorRight", value); } }

		/// <summary>Color of the bottom border.</summary>
		[NotifyParentProperty(true)]
		public Color ColorBottom { get { return Get<Color>("ColorBottom"); } set { Set("ColorBottom", value); } }

		#endregion Colors

		#region Styles

		/// <summary>Style of the left border.</summary>
		[NotifyParentProperty(true)]
		public BorderStyle StyleLeft { get { return Get<BorderStyle>("StyleLeft"); } set { Set("StyleLeft", value); } }

		/// <summary>Style of the top border.</summary>
		[NotifyParentProperty(true)]
		public BorderStyle StyleTop { get { return Get<BorderStyle>("StyleTop"); } set { Set("StyleTop", value); } }

		/// <summary>Style of the right border.</summary>
		[NotifyParentProperty(true)]
		public BorderStyle StyleRight { get { return Get<BorderStyle>("StyleRight"); } set { Set("StyleRight", value); } }

		/// <summary>Style of the bottom border.</summary>
		[NotifyParentProperty(true)]
		public BorderStyle StyleBottom { get { return Get<BorderStyle>("StyleBottom"); } set { Set("StyleBottom", value); } }

		#endregion Styles

		#region Widths

		/// <summary>Width of the left border.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthLeft { get { return Get<Unit>("WidthLeft"); } set { Set("WidthLeft", value); } }

		/// <summary>Width of the top border.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthTop { get { return Get<Unit>("WidthTop"); } set { Set("WidthTop", value); } }

		/// <summary>Width of the right border.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthRight { get { return Get<Unit>("WidthRight"); } set { Set("WidthRight", value); } }

		/// <summary>Width of the bottom border.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthBottom { get { return Get<Unit>("WidthBottom"); } set { Set("WidthBottom", value); } }

		#endregion Widths
	}

	#endregion BorderDetails

	#region Rectangle

	/// <summary>
	/// Four sizes, one per side, used for the padding and the margin of a style.
	/// </summary>
	public class Rectangle : StyleValueBag
	{
		/// <summary>Size on the left side.</summary>
		[NotifyParentProperty(true)]
		public Unit Left { get { return Get<Unit>("Left"); } set { Set("Left", value); } }

		/// <summary>Size on the top side.</summary>
		[NotifyParentProperty(true)]
		public Unit Top { get { return Get<Unit>("Top"); } set { Set("Top", value); } }

		/// <summary>Size on the right side.</summary>
		[NotifyParentProperty(true)]
		public Unit Right { get { return Get<Unit>("Right"); } set { Set("Right", value); } }

		/// <summary>Size on the bottom side.</summary>
		[NotifyParentProperty(true)]
		public Unit Bottom { get { return Get<Unit>("Bottom"); } set { Set("Bottom", value); } }
	}

	#endregion Rectangle
}
