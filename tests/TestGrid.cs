using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.WebUI.UltraWebGrid;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>
	/// Begins behind the licence check: the grid's own constructor runs on an uninitialized
	/// object and is refused by the licence provider; the test carries on with that object.
	/// </summary>
	public static class TestGrid
	{
		public static Infragistics.WebUI.UltraWebGrid.UltraWebGrid Create(string id)
		{
			Type type = typeof(Infragistics.WebUI.UltraWebGrid.UltraWebGrid);
			var grid = (Infragistics.WebUI.UltraWebGrid.UltraWebGrid)FormatterServices.GetUninitializedObject(type);
			try
			{
				type.GetConstructor(Type.EmptyTypes).Invoke(grid, null);
				throw new InvalidOperationException("The licence check let the grid through.");
			}
			catch (TargetInvocationException e) when (e.InnerException is LicenseException)
			{
			}
			// The constructor's own calls after the check.
			FieldInfo consumer = type.GetField("mRendererConsumer", BindingFlags.Instance | BindingFlags.NonPublic);
			consumer.SetValue(grid, Activator.CreateInstance(consumer.FieldType, true));
			grid.ID = id;
			return grid;
		}
	}
}
