/*
 * Holds three public boolean flags, all false when created; Reset sets all three back to false.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	public class ProcessRowParams
	{ 
		public bool SkipDescendants = false;
		public bool SkipSiblings = false;
		public bool TerminateExport = false;

		internal void Reset() {
			this.SkipDescendants = false;
			this.SkipSiblings = false;
			this.TerminateExport = false;
		}
	}
}
