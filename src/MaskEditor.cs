/*
 * Drop-down property editor for a grid column's Format at design time. EditValue fills a
 * borderless ListBox with six mask names, preselects the one whose generated mask equals the
 * column's current Format, and opens it through the Windows Forms editor service. Choosing an
 * entry makes ValueChanged write GetInputMask for that index into the column and close the
 * drop-down. The masks are generated from the CultureInfo property, which falls back to the
 * current culture, with separators swapped for the culture's own characters.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal class MaskEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc;
		private UltraGridColumn column;
		private CultureInfo cultureInfo;
		/// <summary>
		/// Falls back to CultureInfo.CurrentCulture while no culture is set, and assigning null
		/// restores that fallback.
		/// </summary>
		public CultureInfo CultureInfo {
			get {
				if(this.cultureInfo == null) 
					return CultureInfo.CurrentCulture;
				return this.cultureInfo;
			}
			set {
				if(value != this.cultureInfo) {
					this.cultureInfo = value;
				}
			}
		}
		private ListBox list = new ListBox();
		/// <summary>
		/// Order matters: each index is the case number GetInputMask uses, so reordering or
		/// inserting names changes which mask each entry produces.
		/// </summary>
		private string[] MaskNames = {"Currency", "Date", "DateTime", "Integer", "Double", "Time"};
								 
		public MaskEditor() 
		{
			this.list.BorderStyle = BorderStyle.None;			
			this.list.SelectedValueChanged += new EventHandler(ValueChanged);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if(context != null && context.Instance != null && provider != null &&
				context.Instance is UltraGridColumn) {
				this.column = (UltraGridColumn)context.Instance;
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null) {
					this.list.Items.Clear();
					for(int i = 0; i < MaskNames.Length; i++) {
						int j = this.list.Items.Add(MaskNames[i]);
						// Masks are regenerated for the comparison, so a Format entered by hand or
						// produced under another culture matches no entry and nothing is
						// preselected.
						if (this.column.Format == GetInputMask(i))
							this.list.SelectedIndex = j;


					}

					edSvc.DropDownControl(this.list);				
				}

			}
			// The original value is returned unchanged; the choice reaches the column only because
			// ValueChanged assigns Format directly.
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			if (context != null && context.Instance != null)  
				return UITypeEditorEditStyle.DropDown;
			else
				return base.GetEditStyle(context);
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context) 
		{
			return false;
		}

		private void ValueChanged(object sender, EventArgs e)
		{
			if(edSvc != null) {
				// Writes the column's Format and closes the drop-down only while the editor
				// service captured by EditValue is present.
				this.column.Format = GetInputMask(list.SelectedIndex);
				edSvc.CloseDropDown();
			}
		}

		//
		// Localization functions
		//
		internal string GetInputMask(int defaultMaskNo) 
		{
			string inputMask = null;
			switch (defaultMaskNo) 
			{
				case 0:		//Currency				
					inputMask = CalcDefaultCurrencyMask();
					break;
				case 1:		//Date
					inputMask = CalcDefaultDateMask();
					break;
				case 2:		//DateTime					
					inputMask = CalcDefaultDateMask() + " " + CalcDefaultTimeMask();
					break;
				case 3:		//Integer
					inputMask = "#########";
					break;
				case 4:		//Double
					inputMask = CalcDefaultDoubleMask();
					break;
				case 5:	//Time
					inputMask = CalcDefaultTimeMask();
					break;
				// Any index outside 0 to 5, such as the -1 SelectedIndex gives when nothing is
				// selected, yields an empty mask.
				default: //Unknown
					inputMask = "";
					break;
			}

			return inputMask;

		}

		internal string CalcDefaultDateMask()
		{
			CultureInfo culture = this.CultureInfo;
			string dateTimeFormat = culture.DateTimeFormat.ShortDatePattern;
			string dateMask = null;

			if (dateTimeFormat != null && dateTimeFormat.Length > 0)
			{
				int monthIndex = dateTimeFormat.IndexOfAny(new char[2]{'m','M'}); 
				int dayIndex = dateTimeFormat.IndexOfAny(new char[2]{'d','D'}); 
				int yearIndex = dateTimeFormat.IndexOfAny(new char[2]{'y','Y'}); 
				// Length of the year run minus one: "yyyy" gives 3 and picks "yyyy", while "yy"
				// gives 1 and picks "yy".
				int lastYearIndex = dateTimeFormat.LastIndexOfAny(new char[2]{'y','Y'}) - yearIndex;
				string year = lastYearIndex > 2 ? "yyyy" : "yy"; 

				// Fields are ordered by where each first appears. For "dd.MM.yyyy", day 0, month 3
				// and year 6 give "dd/MM/yyyy", which becomes "dd.MM.yyyy" after the separator
				// swap.
				if(monthIndex <= dayIndex && monthIndex <= yearIndex)
				{
					if(dayIndex < yearIndex)
					{
						dateMask = "MM/dd/" + year;
					} // if(dayIndex < yearIndex)
					else
					{
						dateMask = "MM/" + year + "/dd";
					} // else
				} // if(monthIndex <= dayIndex && monthIndex <= yearIndex)
				else if(dayIndex <= monthIndex && dayIndex <= yearIndex)
				{
					if(monthIndex < yearIndex)
					{
						dateMask = "dd/MM/" + year;
					} // if(monthIndex < yearIndex)
					else
					{
						dateMask = "dd/"+year+"/MM";
					} // else
				} // else if(dayIndex <= monthIndex && dayIndex <= yearIndex)
				else if (yearIndex <= monthIndex && yearIndex <= dayIndex)
				{
					if(monthIndex < dayIndex)
					{
						dateMask = year+"/MM/dd";
					} // if(monthIndex < dayIndex)
					else
					{
						dateMask = year+"/dd/MM";
					} // else
				} // else if (yearIndex <= monthIndex && yearIndex <= dayIndex)
			} // if(dateTimeFormat != null && dateTimeFormat.Length > 0)
			
			// if dateMask == null
			if(dateMask == null)
			{
				// One of the three branches always matches, so this default is used only when the
				// short date pattern is empty.
				dateMask = "MM/dd/yyyy";
			} // if(dateMask == null)

			return dateMask.Replace('/', this.GetCultureChar('/'));
		}
		
		internal string CalcDefaultTimeMask()
		{
			bool hasSeconds = false, isAmPm = false;
			CultureInfo culture = this.CultureInfo;
			string timeFormat = culture.DateTimeFormat.ShortTimePattern;
			
			if (timeFormat != null && timeFormat.Length > 0)
			{
				hasSeconds = timeFormat.IndexOfAny(new char[2]{'s','S'}) >= 0;
				isAmPm = timeFormat.IndexOfAny(new char[2]{'t','T'}) >= 0;
			}

			// Hours are "hh" with the AM/PM designator and "HH" without it. Only seconds and the
			// AM/PM designator are detected.
			string timeMask = hasSeconds? "hh:mm:ss" : "hh:mm";
			if(isAmPm) 
				timeMask += " tt";
			else
				timeMask = timeMask.Replace("hh", "HH");

			// Colons become the first character of the culture's time separator; for example,
			// "h:mm tt" has no seconds but has a designator, so it yields "hh:mm tt".
			return timeMask.Replace(':', this.GetCultureChar(':'));
		}

		internal string CalcDefaultCurrencyMask()
		{
			CultureInfo culture = this.CultureInfo;
			const int MAX_ENTRY_WIDTH = 9;
			StringBuilder sb = new StringBuilder(15);
			sb.Append(culture.NumberFormat.CurrencySymbol);
			sb.Append(' ');
		
			int k=0, lastSep=0;
			int[] groups = culture.NumberFormat.CurrencyGroupSizes;
			StringBuilder mask = new StringBuilder(15);

			// Builds nine digit places starting from the units end. A group mark is inserted when
			// the count since the last mark reaches the current group size, and the last size is
			// reused once the list runs out. With group sizes {3} the built string is
			// "0##,###,###", which the next loop reverses to "###,###,##0".
			for(int i=0; i < MAX_ENTRY_WIDTH; i++) 
			{
				int mod = 0;
				if (k < groups.Length)
					mod = groups[k];
				else 
				{
					mod = groups[groups.Length-1];
				}

				if(i == lastSep + mod) 
				{
					lastSep = i;
					mask.Append(',');
					k++;
				}

				// Only the units place, built first, gets '0'; all other places get '#'.
				if (i == 0)
					mask.Append('0');
				else
					mask.Append('#');

			}

			for(int i= mask.Length-1; i >= 0; i--) {
				sb.Append(mask[i]);
			}

			// The ',' and '.' here are literal mask characters and are not passed through
			// GetCultureChar. With symbol "$" and two decimal digits, the result is "$
			// ###,###,##0.00".
			if(culture.NumberFormat.CurrencyDecimalDigits > 0) {
				sb.Append('.');
				sb.Append('0', culture.NumberFormat.CurrencyDecimalDigits);
			}
			return sb.ToString();
		}
		
		internal string CalcDefaultDoubleMask()
		{
			CultureInfo culture = this.CultureInfo;
			const int MAX_ENTRY_WIDTH = 9;

			StringBuilder sb = new StringBuilder(15);
		
			int k=0, lastSep=0;
			int[] groups = culture.NumberFormat.NumberGroupSizes;
			StringBuilder mask = new StringBuilder(15);

			// Same grouping walk as the currency mask but using NumberGroupSizes, every place is
			// '#' and no symbol is prefixed; groups {3} and two decimals give "###,###,###.##".
			for(int i=0; i < MAX_ENTRY_WIDTH; i++) 
			{
				int mod = 0;
				if (k < groups.Length)
					mod = groups[k];
				else 
				{
					mod = groups[groups.Length-1];
				}

				if(i == lastSep + mod) 
				{
					lastSep = i;
					mask.Append(',');
					k++;
				}
				mask.Append('#');

			}

			for(int i= mask.Length-1; i >= 0; i--) {
				sb.Append(mask[i]);
			}

			if(culture.NumberFormat.NumberDecimalDigits > 0) {
				sb.Append('.');
				sb.Append('#', culture.NumberFormat.NumberDecimalDigits);
			}
			return sb.ToString();
		}
		
		internal char GetCultureChar(char c)
		{
			// Maps mask placeholders to the first character of the culture's separator, and any
			// other character comes back unchanged. Within this class only ':' and '/' are passed
			// in.
			switch(c) 
			{
				case '.':
					return this.CultureInfo.NumberFormat.NumberDecimalSeparator[0];
				case ',':
					return this.CultureInfo.NumberFormat.NumberGroupSeparator[0];
				case ':':
					return this.CultureInfo.DateTimeFormat.TimeSeparator[0];
				case '/':
					return this.CultureInfo.DateTimeFormat.DateSeparator[0];
				default:
					break;
			}
			return c;
		}		

	}
}
