using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class DesignTimeTests
	{
		/// <summary>A grid past its Init, which sets up the layout and its first band (a fresh grid has none).</summary>
		static Infragistics.WebUI.UltraWebGrid.UltraWebGrid DesignGrid()
		{
			var grid = TestGrid.Create("Grid1");
			// OnInit is protected and the grid is on no page, so it is invoked through reflection.
			typeof(System.Web.UI.Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { EventArgs.Empty });
			return grid;
		}

		[Fact]
		public void DesignTimeHtmlShowsTheGridWithSampleRows()
		{
			string html = ((IProvideDesignTimeHtml)DesignGrid()).GetDesignTimeHtml();
			// Newlines are removed because "." in the pattern does not match them.
			Assert.Matches("<table id='G_Grid1'.*>Column0</th>.*>Column1</th>.*>Column2</th>", html.Replace("\n", ""));
			// Five sample rows under three sample columns give 15 sample cells.
			Assert.Equal(5, Regex.Matches(html, "<tr id='Grid1_r_\\d+'").Count);
			Assert.Equal(15, Regex.Matches(html, ">abc\\s").Count);
		}

		[Fact]
		public void DesignTimeHtmlKeepsTheGridsColumnsAndRemovesItsSampleRows()
		{
			var grid = DesignGrid();
			UltraGridColumn column = new UltraGridColumn();
			column.Key = column.HeaderText = "Price";
			grid.Columns.Add(column);
			string first = ((IProvideDesignTimeHtml)grid).GetDesignTimeHtml();
			Assert.Contains(">Price</th>", first);
			// With the one real column, the five sample rows give five cells.
			Assert.Equal(5, Regex.Matches(first, ">abc\\s").Count);
			// The sample rows are removed after rendering, so a second render gives the same HTML.
			Assert.Equal(0, grid.Rows.Count);
			Assert.Equal(1, grid.Columns.Count);
			Assert.Equal(first, ((IProvideDesignTimeHtml)grid).GetDesignTimeHtml());
		}

		[Fact]
		public void ColumnTypeConverterGivesAnInstanceDescriptor()
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(ColumnDataType));
			Assert.True(converter.CanConvertTo(typeof(InstanceDescriptor)));
			var descriptor = (InstanceDescriptor)converter.ConvertTo(new ColumnDataType("System.Int32"), typeof(InstanceDescriptor));
			Assert.Equal(typeof(int), ((ColumnDataType)descriptor.Invoke()).DataType);
			// A type name typed in the property grid becomes the property's own type.
			Assert.Equal(typeof(int), ((ColumnDataType)converter.ConvertFrom("System.Int32")).DataType);
		}

		[Fact]
		public void MaskEditorTimeMaskFollowsTheCulturesClock()
		{
			// The editor's constructor builds its drop-down list, which needs a display; the masks do not.
			Type type = typeof(UltraGridColumn).Assembly.GetType("Infragistics.WebUI.UltraWebGrid.MaskEditor");
			// Only CultureInfo is set on the bare object, so the mask must come from the culture
			// alone.
			object editor = FormatterServices.GetUninitializedObject(type);
			type.GetProperty("CultureInfo").SetValue(editor, new CultureInfo("de-DE"));
			// de-DE uses a 24-hour clock, hence HH rather than an AM/PM hour.
			Assert.Equal("HH:mm", type.GetMethod("GetInputMask", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { 5 }));
		}
	}
}
