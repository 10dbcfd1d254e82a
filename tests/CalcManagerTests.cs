using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Infragistics.WebUI.CalcEngine;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	/// <summary>A calc manager control on the page; the grid finds it by the end of its type name.</summary>
	public class FakeUltraWebCalcManager : Control, IUltraCalcManager
	{
		public readonly List<IUltraCalcParticipant> Participants = new List<IUltraCalcParticipant>();
		public readonly List<IUltraCalcReference> References = new List<IUltraCalcReference>();
		public readonly List<IUltraCalcReference> Calculated = new List<IUltraCalcReference>();

		public event UltraCalcReferenceEventHandler CalcEngineDirtyValue;

		/// <summary>
		/// True once any handler subscribes, which is how the grid's subscription shows.
		/// </summary>
		public bool Hooked { get { return CalcEngineDirtyValue != null; } }

		public void AddParticipant(IUltraCalcParticipant participant) { Participants.Add(participant); }
		public void RemoveParticipant(IUltraCalcParticipant participant) { Participants.Remove(participant); }
		public void AddReference(IUltraCalcReference reference) { References.Add(reference); }
		public void RemoveReference(IUltraCalcReference reference) { References.Remove(reference); }
		/// <summary>
		/// Only records the reference; nothing is calculated.
		/// </summary>
		public void EnsureCalculated(IUltraCalcReference reference, bool wait) { Calculated.Add(reference); }

		/// <summary>What the manager holds, with the grid's references named after the grid's parts.</summary>
		public string Describe(Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid)
		{
			// The grid's root reference is named "root", a column's formula reference by the
			// column key, and any other reference by its type name.
			System.Func<IUltraCalcReference, string> name = reference =>
				reference == ((IUltraCalcParticipant)grid).RootReference ? "root"
				: grid.Columns.Cast<UltraGridColumn>().Where(c => ((IFormulaProvider)c).Reference == reference).Select(c => c.Key).FirstOrDefault() ?? reference.GetType().Name;
			return "participants:" + string.Join(",", Participants.Select(p => ((Control)p).ID)) + " references:" + string.Join(",", References.Select(name))
				+ " hooked:" + Hooked + " calculated:" + string.Join(",", Calculated.Select(name));
		}
	}

	public class CalcManagerTests
	{
		[Fact]
		public void GridRegistersWithTheCalcManagerOnThePageAndHandsItsReferences()
		{
			string html = WebHost.Get("CalcManager.aspx");
			// One participant, the root reference followed by one reference per column in column
			// order, and only the root asked to be calculated.
			Assert.Contains("<pre id='calc'>participants:Grid1 references:root,OrderID,Customer hooked:True calculated:root</pre>", html);
		}
	}
}
