// The embedded resources that WebResource.axd serves for the grid (GetWebResourceUrl of
// typeof(UltraWebGrid)): the images used when no image directory is set and the XSLT the
// Xml browser level hands to the client.
using System.Web.UI;

[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.xsl.ig_WebGrid.xslt", "text/xml")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblBlank.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblFixedOff.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblFixedOn.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblGroupBy.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblMinus.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblNewrow.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblPimgDn.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblPimgUp.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblPlus.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblSortAsc.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblSortDesc.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblTri.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblTriEdit.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblUnGroupBy.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblFilter.gif", "image/gif")]
[assembly: WebResource("Infragistics.WebUI.UltraWebGrid.img.ig_tblFilterApplied.gif", "image/gif")]
