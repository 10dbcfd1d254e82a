using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// A class that represents a Stylesheet definition for the UltraWebGrid. 
	/// </summary>
	public class AutoStyle : Infragistics.WebUI.UltraWebGrid.UltraGridLayout
	{
		/// <summary>
		/// Initialize a new instance of the AutoStyle class
		/// </summary>
		public AutoStyle()
		{
			this.FrameStyle.Cursor = Infragistics.WebUI.Shared.Cursors.Hand;

			// AutoStyles are supposed to have a single selection as this
			// is how the grid works when this is set and it makes more sense
			// than the none default.
			//
			this.SelectTypeRowDefault = SelectType.Single;
		}

		/// <summary>
		/// Initialize a new instance of AutoStyle with a name and a preview image
		/// </summary>
		public AutoStyle(string name, System.Drawing.Image image) : this()
		{
			// Runs after the parameterless constructor, so the hand cursor and single row
			// selection are already applied when the name and image are set.
			this.Name = name;
			this.PreviewImage = image;		
		}

		private System.Drawing.Image previewImage;
		
		/// <summary>
		/// Gets or sets a preview image for AutoStyle. This preview
		/// image is displayed if AutoStyle is loaded from an XML file.
		/// A preview image will not be serialized in XML or into a 
		/// stylesheet code.
		/// </summary>
		public System.Drawing.Image PreviewImage
		{
			get
			{
				return this.previewImage;
			}
			set
			{
				this.previewImage = value;
			}
		}

		private string name;

		/// <summary>
		/// Gets or sets a name of the AutoStyle
		/// </summary>
		public new string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Returns a string representation of this AutoStyle.
		/// </summary>
		public override string ToString()
		{
			// Returns null when no name was given.
			return this.name;
		}
	}
}
