namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI;

	/// <summary>
	/// Keeps the plug-ins a grid hosts and renders them before or after the grid.
	/// </summary>
	public class RendererConsumerBase : IPlugInConsumer
	{
		#region Fields

		private ArrayList factories = new ArrayList();
		private RenderLocation location = RenderLocation.Top;

		#endregion

		#region Properties

		/// <summary>
		/// The number of plug-ins.
		/// </summary>
		public int Count
		{
			get { return this.factories.Count; }
		}

		/// <summary>
		/// Where the next <see cref="RenderExternal"/> call writes: before or after the grid.
		/// </summary>
		public RenderLocation Location
		{
			get { return this.location; }
			set { this.location = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the plug-in at the index, or null past the end.
		/// </summary>
		public IPlugInFactory GetFactoryByIndex(int index)
		{
			if (index < 0 || index >= this.factories.Count)
				return null;
			return (IPlugInFactory)this.factories[index];
		}

		/// <summary>
		/// Writes the plug-ins that belong at the current <see cref="Location"/>. A plug-in with a
		/// Location property renders where that property names; any other renders at the top.
		/// </summary>
		public void RenderExternal(HtmlTextWriter writer)
		{
			foreach (IPlugInFactory factory in this.factories)
			{
				if (this.GetLocation(factory) != this.location)
					continue;

				if (factory is IRenderable)
					((IRenderable)factory).Render(writer);
				else if (factory is Control)
					((Control)factory).RenderControl(writer);
			}
		}

		private RenderLocation GetLocation(IPlugInFactory factory)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(factory)["Location"];
			object value = property != null ? property.GetValue(factory) : null;

			if (value != null && string.Compare(value.ToString(), RenderLocation.Bottom.ToString(), true) == 0)
				return RenderLocation.Bottom;
			return RenderLocation.Top;
		}

		#endregion

		#region IPlugInConsumer

		void IPlugInConsumer.AddFactory(IPlugInFactory factoryImpl)
		{
			if (factoryImpl != null && !this.factories.Contains(factoryImpl))
				this.factories.Add(factoryImpl);
		}

		void IPlugInConsumer.RemoveFactory(IPlugInFactory factoryImpl)
		{
			this.factories.Remove(factoryImpl);
		}

		#endregion
	}
}
