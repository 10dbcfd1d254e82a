// Stand-in for the helper library's web resource registrations: the common client script and
// the progress indicator image embedded in this assembly (see the project file).
using System.Web.UI;

[assembly: WebResource("Infragistics.WebUI.Shared.js.ig_shared.js", "text/javascript")]
[assembly: WebResource("Infragistics.WebUI.Shared.img.ig_progressIndicator.gif", "image/gif")]
