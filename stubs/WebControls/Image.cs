// Stand-in for the helper library's web controls (Infragistics.WebUI.WebControls): the image
// settings an object owns (Image) and the contract an owner uses to resolve image URLs
// (IProvideImageDirectoryResolution).
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebControls
{
	#region IProvideImageDirectoryResolution

	/// <summary>
	/// An object that resolves image URLs against its image directory.
	/// </summary>
	public interface IProvideImageDirectoryResolution
	{
		/// <summary>Resolves an image URL for the browser.</summary>
		string ResolveImageUrl(string url);

		/// <summary>Resolves the URL of an embedded image resource.</summary>
		string ResolveImageResourceUrl(string path);
	}

	#endregion

	#region Image

	/// <summary>
	/// The image shown by an owning object, kept in view state and rendered as an img element.
	/// </summary>
	public class Image : IStateManager
	{
		private object owner;
		private StateBag viewState = new StateBag();

		/// <summary>
		/// Creates the image of the given owner.
		/// </summary>
		public Image(object owner) : this(owner, false)
		{
		}

		/// <summary>
		/// Creates the image of the given owner, tracking view state when asked.
		/// </summary>
		public Image(object owner, bool trackViewState)
		{
			this.owner = owner;
			if (trackViewState)
				((IStateManager)this.viewState).TrackViewState();
		}

		#region Properties

		/// <summary>The image URL.</summary>
		public string Url
		{
			get { return (string)this.viewState["Url"]; }
			set { this.viewState["Url"] = value; }
		}

		/// <summary>The alternate text.</summary>
		public string AlternateText
		{
			get { return (string)this.viewState["AlternateText"]; }
			set { this.viewState["AlternateText"] = value; }
		}

		/// <summary>The image height.</summary>
		public Unit Height
		{
			get { object o = this.viewState["Height"]; return o == null ? Unit.Empty : (Unit)o; }
			set { this.viewState["Height"] = value; }
		}

		/// <summary>The image width.</summary>
		public Unit Width
		{
			get { object o = this.viewState["Width"]; return o == null ? Unit.Empty : (Unit)o; }
			set { this.viewState["Width"] = value; }
		}

		#endregion

		/// <summary>
		/// Whether any property has been set.
		/// </summary>
		public bool ShouldSerialize()
		{
			return this.viewState.Count > 0;
		}

		/// <summary>
		/// Writes the img element; the URL is resolved through the owner when it can.
		/// </summary>
		public void Render(HtmlTextWriter writer)
		{
			string url = this.Url;
			IProvideImageDirectoryResolution resolver = this.owner as IProvideImageDirectoryResolution;
			if (resolver != null)
				url = resolver.ResolveImageUrl(url);
			writer.AddAttribute(HtmlTextWriterAttribute.Src, url == null ? string.Empty : url);
			if (this.AlternateText != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, this.AlternateText);
			if (!this.Height.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
			if (!this.Width.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)this.viewState).IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				((IStateManager)this.viewState).LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return ((IStateManager)this.viewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)this.viewState).TrackViewState();
		}

		#endregion
	}

	#endregion
}
