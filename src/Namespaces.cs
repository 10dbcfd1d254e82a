// Sub-namespaces of the grid that the sources import but that hold no other type of this
// assembly. Each keeps one small marker type so that the namespace exists.

namespace Infragistics.WebUI.UltraWebGrid.ComponentModel.Design
{
	/// <summary>Marks the component-model design namespace of the grid.</summary>
	internal static class ComponentModelDesignNamespace
	{
	}
}

namespace Infragistics.WebUI.UltraWebGrid.PropertyGenerators
{
	/// <summary>Marks the property generators namespace of the grid.</summary>
	internal static class PropertyGeneratorsNamespace
	{
	}
}

namespace Infragistics.WebUI.UltraWebGrid.eFormula
{
	/// <summary>Marks the formula editing namespace of the grid.</summary>
	internal static class FormulaNamespace
	{
	}
}

namespace Infragistics.WebUI.UltraWebGrid.Design
{
	/// <summary>Marks the design namespace of the grid.</summary>
	internal static class DesignNamespace
	{
	}
}

namespace Infragistics.WebUI.UltraWebGrid.ClientSideRendering
{
	/// <summary>Marks the client-side rendering namespace of the grid.</summary>
	internal static class ClientSideRenderingNamespace
	{
	}
}

namespace Infragistics.WebUI.UltraWebGrid.WebDataInput
{
	/// <summary>Marks the data-input editor namespace of the grid.</summary>
	internal static class WebDataInputNamespace
	{
	}
}
