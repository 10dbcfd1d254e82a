/*
 * Keeps the grid's image URL settings in a StateBag that is created on first use and saved and
 * restored through IStateManager. Each public string property stores its value under a key of the
 * same name, with backslashes turned into forward slashes. In design mode it also tells the owning
 * grid of the change. Each internal ...Resolved property passes its stored value and a built-in
 * file name to LocalImgPath. That method returns a resolved app-relative URL, an embedded web
 * resource URL, or the image directory followed by a file name. Design notifications and
 * page-based resolution need the grid field, which Clone and CopyFrom do not copy.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Security.Permissions;
using System.ComponentModel;



namespace Infragistics.WebUI.UltraWebGrid
{



[AspNetHostingPermission(SecurityAction.LinkDemand,Level=AspNetHostingPermissionLevel.Minimal),
AspNetHostingPermission(SecurityAction.InheritanceDemand,Level=AspNetHostingPermissionLevel.Minimal),		 
PermissionSetAttribute(SecurityAction.InheritanceDemand,Name="FullTrust")] 
	public class ImageUrls: IStateManager
	{
		/// <summary>
		/// Owning grid, read but never assigned in this class, so a new instance (including one
		/// made by Clone) has it null until its owner sets it. While it is null the setters skip
		/// design notifications and LocalImgPath cannot take the embedded-resource branch.
		/// </summary>
		internal UltraWebGrid grid;

		internal const string imageDirectoryDefault = null; 


		/// <summary>
		/// Built-in file names that LocalImgPath falls back to when a property is unset, appended
		/// either to the image directory or to IMG_Path. IMG_blankImage is the fallback for three
		/// properties: BlankImage, RowLabelBlankImage and GridCornerImage.
		/// </summary>
		internal const string IMG_blankImage = "ig_tblBlank.gif";
		internal const string IMG_fixedHeaderOffImage = "ig_tblFixedOff.gif";
		internal const string IMG_fixedHeaderOnImage = "ig_tblFixedOn.gif";
		internal const string IMG_groupByImage = "ig_tblGroupBy.gif";
		internal const string IMG_collapseImage = "ig_tblMinus.gif";
		internal const string IMG_newRowImage = "ig_tblNewrow.gif";
		internal const string IMG_groupDownArrow = "ig_tblPimgDn.gif";
		internal const string IMG_groupUpArrow = "ig_tblPimgUp.gif";
		internal const string IMG_expandImage = "ig_tblPlus.gif";
		internal const string IMG_sortAscending = "ig_tblSortAsc.gif";
		internal const string IMG_sortDescending = "ig_tblSortDesc.gif";
		internal const string IMG_currentRowImage = "ig_tblTri.gif";
		internal const string IMG_currentEditRowImage = "ig_tblTriEdit.gif";
		internal const string IMG_unGroupByImage = "ig_tblUnGroupBy.gif";
		internal const string IMG_filterImage = "ig_tblFilter.gif";
		internal const string IMG_filterAppliedImage = "ig_tblFilterApplied.gif";


		internal const string blankImageDefault = null; 
		internal const string fixedHeaderOffImageDefault = null; 
		internal const string fixedHeaderOnImageDefault = null; 
		internal const string groupByImageDefault = null; 
		internal const string collapseImageDefault = null; 
		internal const string newRowImageDefault = null; 
		internal const string groupDownArrowDefault = null; 
		internal const string groupUpArrowDefault = null; 
		internal const string expandImageDefault = null; 
		internal const string sortAscendingDefault = null; 
		internal const string sortDescendingDefault = null; 
		internal const string currentRowImageDefault = null; 
		internal const string currentEditRowImageDefault = null; 
		internal const string unGroupByImageDefault = null; 


		/// <summary>
		/// Prefix of the embedded resource names; LocalImgPath appends a fallback file name to it
		/// before asking the page for a web resource URL.
		/// </summary>
		internal const string IMG_Path = "Infragistics.WebUI.UltraWebGrid.img."; 


		internal const string filterAppliedImageDefault = null; 
		internal const string filterImageDefault = null;

		public ImageUrls()
		{
		}

		/// <summary>
		/// Returns an empty string whatever settings are stored.
		/// </summary>
		public override string ToString()
		{
			return "";
		}		   

			/// <summary>
			/// The physical path to the directory where the rows expand, collapse, current row, sort ascending, 
			/// sort descending, new row and group by image files are located.  This is only used if the respective 
			/// individual image paths are not set.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_ImageDirectory"),
		NotifyParentProperty(true), DefaultValue(null),
				UrlProperty, 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string ImageDirectory
		{
			get
			{					
				// Null until a value is stored. LocalImgPath treats null and an empty string alike
				// when choosing the embedded-resource branch, but replaces null with an empty
				// directory before concatenating.
				object obj = this.ViewState["ImageDirectory"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				// A null value is ignored and the stored directory stays as it was, so CopyFrom
				// from a source with no directory keeps this instance's value; Reset clears it
				// along with every other setting.
				if(val == null) return;
				val = val.Replace('\\', '/');
				if(val != null && val.Length > 0)
				{
					// Appends a slash so file names can be concatenated directly: "img\grid"
					// becomes "img/grid" and then "img/grid/", "images/" is stored unchanged, and
					// an empty string stays empty.
					if(!val.EndsWith("/"))
					{
						val = GridRendererBase.concat(new StringBuilder(), val, "/");		
					}
				}

				ViewState["ImageDirectory"] = val; 
				// The design-time change notification goes through the grid, so it is skipped when
				// grid is null or not in design mode; every image setter below repeats this check.
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();

			}
		}

			/// <summary>
			/// Indicates the url of the image used to display the imageButton for collapsing a group.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_CollapseImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string CollapseImage
		{
			get
			{					
				// Like every image getter here, reads the StateBag entry of the same name and
				// yields null when it is absent, which LocalImgPath takes as unset.
				object obj = this.ViewState["CollapseImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				// Unlike ImageDirectory, null is stored rather than ignored and no trailing slash
				// is added, so "icons\minus.gif" is stored as "icons/minus.gif". The other image
				// setters follow the same steps.
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["CollapseImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

			/// <summary>
			/// The path to the the image used to indicate that a column has a filter applied to it, in the column header.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_FilterAppliedImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string FilterAppliedImage
		{
			get
			{					
				object obj = this.ViewState["FilterAppliedImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["FilterAppliedImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string FilterAppliedImageResolved
		{
			get
			{
				// Computed on every read, not cached. The stored value and its built-in file name
				// go to LocalImgPath, so the result follows later changes to ImageDirectory, the
				// grid or the page. Every ...Resolved property has this shape.
				return LocalImgPath(this.FilterAppliedImage, IMG_filterAppliedImage);
			}
		}
			/// <summary>
			/// The path to the the image used for the filter button in the column header.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_FilterImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null),
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string FilterImage
		{
			get
			{					
				object obj = this.ViewState["FilterImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["FilterImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string FilterImageResolved
		{
			get
			{
				return LocalImgPath(this.FilterImage, IMG_filterImage);
			}
		}

		/// <summary>
		/// Turns a stored image value into a URL by checking three cases in order. A rooted or
		/// relative value is resolved on its own. When nothing is set, the result is an embedded
		/// resource URL. Anything else is appended to the resolved image directory. img may be null
		/// or empty, and defImg is the built-in file name used in that case.
		/// </summary>
		internal string LocalImgPath(string img, string defImg)
		{
			// if the img is a relative or application-rooted path, resolve it against the grid
			if ( null != img && ( img.StartsWith("/") || img.StartsWith("./") || img.StartsWith("../") || img.StartsWith("~") ) )
			{
				// For example "~/img/plus.gif" or "../plus.gif" takes this branch and
				// ImageDirectory is ignored, while a bare "plus.gif" matches no prefix and falls
				// through.
				return Infragistics.WebUI.Shared.Util.ClientScript.ResolveUrl(img,grid);
			}

			// if no value for image directory so far
			if(string.IsNullOrEmpty(this.ImageDirectory) && string.IsNullOrEmpty(img)
				&& !Infragistics.WebUI.Shared.Util.ClientScript.IsScriptDirectoryDefinedInConfig() && grid != null
				&& grid.Page != null)
			{
				// Reached only when both the directory and img are null or empty,
				// IsScriptDirectoryDefinedInConfig returns false, and the grid has a Page. The
				// resource name is IMG_Path followed by defImg, so ExpandImageResolved asks for
				// IMG_Path plus IMG_expandImage from the assembly holding UltraWebGrid.
				return grid.Page.ClientScript.GetWebResourceUrl(typeof(UltraWebGrid), IMG_Path+(defImg!= null?defImg:string.Empty ) );
			}

			// From here img is the stored value, or the built-in file name when that value is null
			// or empty. For example, with CollapseImage unset and ImageDirectory "images/", img
			// becomes IMG_collapseImage.
			if(img == null || img == "") img = defImg;
			// Goes through the ImageDirectory setter, so an empty string is written into the
			// StateBag and saved with view state if tracking is on. In design mode the grid also
			// gets a change notification.
			if(ImageDirectory == null) ImageDirectory = "";
			// The directory is resolved first and the file name is appended with no separator
			// added, so the setter's trailing slash is what separates them; "images/" and
			// "minus.gif" give the resolution of "images/" followed by "minus.gif".
			return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(ImageDirectory, grid) + img;
		}

		internal string CollapseImageResolved
		{
			get
			{
				return LocalImgPath(this.CollapseImage, IMG_collapseImage);
			}
		}

			/// <summary>
			/// The physical path to the image used to display the expand imageButton.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_ExpandImage"),
		NotifyParentProperty(true),DefaultValue(null), 
				UrlProperty, 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string ExpandImage
		{
			get
			{					
				object obj = this.ViewState["ExpandImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["ExpandImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string ExpandImageResolved
		{
			get
			{
				return LocalImgPath(this.ExpandImage, IMG_expandImage);
			}
		}

			
			/// <summary>
			/// Indicates the URL of the image to display in the selected row.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_CurrentRowImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string CurrentRowImage
		{
			get
			{					
				object obj = this.ViewState["CurrentRowImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["CurrentRowImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string CurrentRowImageResolved
		{
			get
			{
				return LocalImgPath(this.CurrentRowImage, IMG_currentRowImage);
			}
		}

			/// <summary>
			/// The physical path to the image used to display the Active row. (generally triangle)
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_CurrentEditRowImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string CurrentEditRowImage
		{
			get
			{					
				object obj = this.ViewState["CurrentEditRowImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["CurrentEditRowImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string CurrentEditRowImageResolved
		{
			get
			{
				return LocalImgPath(this.CurrentEditRowImage, IMG_currentEditRowImage);
			}
		}
			/// <summary>
			/// Indicates the url of the image to display in the new row.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_NewRowImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string NewRowImage
		{
			get
			{					
				object obj = this.ViewState["NewRowImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["NewRowImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string NewRowImageResolved
		{
			get
			{
				return LocalImgPath(this.NewRowImage, IMG_newRowImage);
			}
		}
			/// <summary>
			/// The path to the image used to display in the marginbetween the vertical header band and the footer band.  
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_GroupByImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string GroupByImage
		{
			get
			{
				
				object obj = this.ViewState["GroupByImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["GroupByImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string GroupByImageResolved
		{
			get
			{
				return LocalImgPath(this.GroupByImage, IMG_groupByImage);
			}
		}
			/// <summary>
			/// The path to the image used to display in the marginbetween the header band and the footer band.  
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_UnGroupByImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string UnGroupByImage
		{
			get
			{
				
				object obj = this.ViewState["UnGroupByImage"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["UnGroupByImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string UnGroupByImageResolved
		{
			get
			{
				return LocalImgPath(this.UnGroupByImage, IMG_unGroupByImage);
			}
		}

			/// <summary>
			/// The path to the image used to indicate a group is sorted in descending order.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_GroupDownArrow"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string GroupDownArrow
		{
			get
			{
				object obj = this.ViewState["GroupDownArrow"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["GroupDownArrow"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string GroupDownArrowResolved
		{
			get
			{
				return LocalImgPath(this.GroupDownArrow, IMG_groupDownArrow);
			}
		}
			/// <summary>
			/// Indicates the path of the image to display in the sortUp imageButton.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_GroupUpArrow"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string GroupUpArrow
		{
			get
			{	
				object obj = this.ViewState["GroupUpArrow"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["GroupUpArrow"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string GroupUpArrowResolved
		{
			get
			{
				return LocalImgPath(this.GroupUpArrow, IMG_groupUpArrow);
			}
		}

			/// <summary>
			/// Indicates the URL of the image to display in the column header to indicate that data is sorted in an ascending order. 
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_SortAscending"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string SortAscending
		{
			get
			{	
				object obj = this.ViewState["SortAscending"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["SortAscending"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string SortAscendingResolved
		{
			get
			{
				return LocalImgPath(this.SortAscending, IMG_sortAscending);
			}
		}

			/// <summary>
			/// Indicates the URL of the image to display in the column header to indicate that data is sorted in a descending order. 
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_SortDescending"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string SortDescending
		{
			get
			{	
				object obj = this.ViewState["SortDescending"];
				if (obj != null)
					return (string)obj; 

				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["SortDescending"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string SortDescendingResolved
		{
			get
			{
				return LocalImgPath(this.SortDescending, IMG_sortDescending);
			}
		}

			/// <summary>
			/// The physical path to the image that will be used to render the blank background color for all rows not in new row edit state.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_BlankImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string BlankImage
		{
			get
			{	
				object obj = this.ViewState["BlankImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["BlankImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string BlankImageResolved
		{
			get
			{
				return LocalImgPath(this.BlankImage, IMG_blankImage);
			}
		}

			/// <summary>
			/// The path to the image used to display in the row label cells
			/// </summary>		
		[
		LocalizedDescription("LD_ImageUrls_P_RowLabelBlankImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string RowLabelBlankImage
		{
			get
			{	
				object obj = this.ViewState["RowLabelBlankImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["RowLabelBlankImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		/// <summary>
		/// Shares IMG_blankImage with BlankImageResolved and GridCornerImageResolved, so all three
		/// resolve to the same file while their own values are unset.
		/// </summary>
		internal string RowLabelBlankImageResolved
		{
			get
			{
				return LocalImgPath(this.RowLabelBlankImage, IMG_blankImage);
			}
		}

			/// <summary>
			/// The path to the gif used to display in the up left hand corner of the grid
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_GridCornerImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string GridCornerImage
		{
			get
			{	
				object obj = this.ViewState["GridCornerImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["GridCornerImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string GridCornerImageResolved
		{
			get
			{
				return LocalImgPath(this.GridCornerImage, IMG_blankImage);
			}
		}
			/// <summary>
			/// This is the path to an image which is used when fixed headers are disabled and the mouse is over it.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_FixedHeaderOffImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string FixedHeaderOffImage
		{
			get
			{	
				object obj = this.ViewState["FixedHeaderOffImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["FixedHeaderOffImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string FixedHeaderOffImageResolved
		{
			get
			{
				return LocalImgPath(this.FixedHeaderOffImage, IMG_fixedHeaderOffImage);
			}
		}
			/// <summary>
			/// This is the path to an image which is used when fixed headers are enabled and the mouse is over it.
			/// </summary>
		[
		LocalizedDescription("LD_ImageUrls_P_FixedHeaderOnImage"),
		NotifyParentProperty(true), UrlProperty, DefaultValue(null), 
        Editor(type:typeof(Infragistics.WebUI.Design.FilePathUIEditor), baseType:typeof(System.Drawing.Design.UITypeEditor))
		]
		public string FixedHeaderOnImage
		{
			get
			{	
				object obj = this.ViewState["FixedHeaderOnImage"];
				if (obj != null)
					return (string)obj; 
				
				return null; 
			}
			set
			{
				string val = value;
				if (val != null) val = val.Replace('\\', '/');
				this.ViewState["FixedHeaderOnImage"] = val; 
				if (grid != null && grid.IsDesign) 
					this.RaiseComponentChanged();
			}
		}

		internal string FixedHeaderOnImageResolved
		{
			get
			{
				return LocalImgPath(this.FixedHeaderOnImage, IMG_fixedHeaderOnImage);
			}
		}

		private void RaiseComponentChanged()
		{
			// Callers check grid for null first; calling this while grid is null would throw a
			// NullReferenceException.
			grid.RaiseComponentChanged();
		}
		public void Reset()
		{
			// Drops the whole StateBag, so every property reads null again. The next ViewState
			// access creates a fresh bag and starts tracking it if TrackViewState was already
			// called.
			_viewState = null;
		}

		public ImageUrls Clone()
		{ 
			// The clone starts with grid null, so the setters run by CopyFrom raise no design
			// notifications, and the copy has no page to resolve against until its grid is
			// assigned.
			ImageUrls clone = new ImageUrls();
			clone.CopyFrom(this);
			return clone;
		}
		
		public ImageUrls CopyFrom(ImageUrls passin)
		{
			// Copying onto itself returns at once; any other source is read through its getters
			// and written through this instance's setters.
			if (passin == this) return this;
			
			// Going through the setters repeats slash normalization. When this instance's grid is
			// in design mode, it also raises one change notification per assignment, nineteen in
			// all.
			this.CollapseImage = passin.CollapseImage;
			this.ExpandImage = passin.ExpandImage;
			// A null source directory is dropped by the setter, so this instance keeps its own
			// directory while every other property takes the source's value, including null.
			this.ImageDirectory = passin.ImageDirectory;
			this.NewRowImage = passin.NewRowImage;
			this.CurrentRowImage = passin.CurrentRowImage;
			this.GroupByImage = passin.GroupByImage;
			this.UnGroupByImage = passin.UnGroupByImage;		
			this.GroupDownArrow = passin.GroupDownArrow;
			this.GroupUpArrow = passin.GroupUpArrow;
			this.SortAscending = passin.SortAscending;
			this.SortDescending = passin.SortDescending;
			this.BlankImage = passin.BlankImage;	
			this.RowLabelBlankImage = passin.RowLabelBlankImage;
			this.GridCornerImage = passin.GridCornerImage;
			this.FixedHeaderOffImage = passin.FixedHeaderOffImage;
			this.FixedHeaderOnImage = passin.FixedHeaderOnImage;
			this.FilterImage = passin.FilterImage;
			this.FilterAppliedImage = passin.FilterAppliedImage;
			this.CurrentEditRowImage = passin.CurrentEditRowImage;

			return this;
		}

		/// <summary>
		/// Set by TrackViewState and never cleared here; remembered so that a StateBag created
		/// later starts tracking too.
		/// </summary>
		private bool _isTrackingViewState;
		/// <summary>
		/// Created lazily by ViewState; null means nothing has been stored since construction or
		/// the last Reset.
		/// </summary>
		private StateBag _viewState; 

		[
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		protected StateBag ViewState 
		{
			get 
			{ 
				if ( _viewState == null )
				{
					// Keys are case-sensitive (ignoreCase is false), so the key strings used by
					// the properties must match exactly.
					_viewState = new StateBag(false);
					// Without this, values set on a newly created bag after tracking began would
					// not be marked dirty and would be missing from SaveViewState.
					if (_isTrackingViewState)
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		bool IStateManager.IsTrackingViewState 
		{
			get { return _isTrackingViewState; }
		}

		/// <summary>
		/// Goes through the ViewState property, so loading creates the bag when needed and applies
		/// the saved entries to it.
		/// </summary>
		void IStateManager.LoadViewState( object savedState ) 
		{
			((IStateManager)this.ViewState).LoadViewState(savedState);
		}
		
		object IStateManager.SaveViewState() 
		{
			// Returns null when no bag exists, meaning nothing was ever set; otherwise the bag
			// saves its tracked changes.
			if (_viewState != null) return ((IStateManager)_viewState).SaveViewState();
			return null;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set before forwarding so a bag created afterwards also tracks, and an
			// existing bag starts tracking now.
			_isTrackingViewState = true;
			
			if (_viewState!=null) ((IStateManager)_viewState).TrackViewState();
		}
	}

}
