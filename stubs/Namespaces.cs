// Stand-in placeholders for helper-library namespaces that the grid imports but takes no type
// from (Infragistics.Shared, Infragistics.WebUI.Shared.Design/.ImageManager/.Resources,
// Infragistics.WebUI.Util/.Util.IO, Infragistics.WebUI.DataSource, Infragistics.WebUI.Core.
// Optimization): each holds one internal marker so that its using directive resolves.
namespace Infragistics.Shared
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.Shared.Design
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.Shared.ImageManager
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.Shared.Resources
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.Util
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.Util.IO
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.DataSource
{
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.Core.Optimization
{
	internal static class NamespaceMarker { }
}
