using System.Collections.Generic;
using Xunit;

namespace Pelvalio.WebUI.UltraWebGrid.Tests
{
	public class ValidationTests
	{
		static string PostEdit(string value)
		{
			string html = WebHost.Get("Validation.aspx");
			// A posted ChangedCells state edits one cell, as the client would.
			string state = "<StateChange Type=\"ChangedCells\" Level=\"1_1\" Value=\"" + value + "\"></StateChange>";
			return WebHost.PostBack("Validation.aspx", html, new Dictionary<string, string> { { "Grid1", System.Uri.EscapeDataString(state) } });
		}

		[Fact]
		public void PageValidatorsSeeTheEditedCellValues()
		{
			// Each validator named in the column's Validators checks the posted text of the edited cell.
			Assert.Contains("<pre id='valid'>False,True,x12</pre>", PostEdit("x12"));
			Assert.Contains("<pre id='valid'>True,True,12</pre>", PostEdit("12"));
			Assert.Contains("<pre id='valid'>True,False,</pre>", PostEdit("%01"));
		}
	}
}
