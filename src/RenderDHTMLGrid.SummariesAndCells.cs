/*
 * Computes column footer summaries and builds the HTML for cells in the grid's DHTML output.
 * ColumnFooterSummary takes a row collection, a column and a summary kind. For formula footers it
 * returns the footer's own text. Otherwise it walks the rows from GetNGRow, converts each cell to
 * a numeric or date type chosen by the column's DataType name, aggregates the values, and passes
 * the result to the matching FormatValueByColumn overload. Those overloads try a custom editor
 * control first, then the column's Format string, then ToString. GetRenderedCellText builds
 * button, checkbox, hyperlink or plain text markup for one cell, and RenderCell and RenderCellText
 * pass cell output on.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	using	System;
	using	Infragistics.Shared;
	using System.ComponentModel;
	using System.Web;
	using	System.Web.UI;
	using	System.Web.UI.WebControls;
	using	System.Drawing.Design;
	using	System.Windows.Forms;
	using System.Globalization;
	using	Infragistics.WebUI.UltraWebGrid;


	internal partial class RenderDHTMLGrid
	{
		
		#region Rendering Footer methods

		/// <summary>
		/// Returns null when rows or the column's DataType is null, and the footer text for formula
		/// footers. It returns an empty string when there are no rows or when the type or summary
		/// kind has no branch; otherwise it returns the formatted aggregate. Every summary branch
		/// catches conversion exceptions per cell, so one bad value does not stop the footer from
		/// being produced.
		/// </summary>
		internal static string ColumnFooterSummary(RowsCollection rows, UltraGridColumn column, SummaryInfo si)
		{
			if (rows == null || column.DataType == null)
				return null;

			String summaryResult = null;
			// The en-US culture is passed to the decimal, single and double conversions, so string
			// cells parse with a period as the decimal separator on any server. The integer and
			// date conversions pass no culture and use the current one.
			CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
			
			// Formula footers are checked before the row count, so they show their text even when
			// there are no rows. The value comes from rows.Footer rather than from the cells.
			if (SummaryInfo.Formula == column.Footer.Total)
			{
				// On error the text is wrapped in a span whose class joins the layout name, band
				// index, column index and footerErrorClassStr with hyphens. For example, layout G,
				// band 0 and column 3 give G-0-3- followed by footerErrorClassStr.
				int colIndex = column.Index;

				// Use style for unsuccessful summary operation - put error text
				if (rows.Footer.IsError(colIndex))
					return "<span style='height:100%;width:100%' class='" + column.Band.Layout.Name + "-" + column.Band.Index.ToString() + "-" + colIndex.ToString() + "-" + footerErrorClassStr + "'>" + rows.Footer.GetFooterText(colIndex) + "</span>";

				return rows.Footer.GetFooterText(colIndex);
			}	

			// nrows bounds every loop below. It is also the divisor for the numeric averages and
			// the value shown for Count.
			int nrows = GetNGRowsCount(rows);

			if (nrows < 1)
				return String.Empty;

			switch (si)
			{
				case 	SummaryInfo.Sum:

					// Dispatch is on the type's full name, so only the listed framework types get
					// a sum. Any other type leaves summaryResult null and yields an empty string.
					// System.String columns are summed as doubles.
					switch (column.DataType.ToString())
					{
						case "System.SByte":
						case "System.Byte":
						case "System.Int16":
						case "System.UInt16":
						case "System.Int32":
						case "System.UInt32":
						case "System.Int64":
						case "System.UInt64":
							
							// All eight integer types accumulate in a long through
							// Convert.ToInt64. A UInt64 value above Int64.MaxValue raises
							// OverflowException, is caught, and adds 0.
							long tlong = 0;
							
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								// Rows that GetNGRow returns as null, and cells whose value is
								// null, are skipped entirely.
								if (row != null && row.GetCellValue(column) != null)
								{
									// sum starts at 0, so a value that throws one of the four
									// caught exceptions adds nothing. An example is a string cell
									// holding "abc" in an Int32 column.
									long sum = 0;
									try
									{
										sum = Convert.ToInt64(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																														
									tlong += sum;
								}
							}

							// Every integer result goes to the Int64 overload, whatever the
							// column's own integer width.
							summaryResult = FormatValueByColumn(column, tlong);
							break;
                            
						
						case "System.Decimal":
							
							decimal tdecimal = 0;
							
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									decimal sum = 0;
									try
									{
										sum = Convert.ToDecimal(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																														
									tdecimal += sum;
								}
							}

							summaryResult = FormatValueByColumn(column, tdecimal);
							break;

						case "System.Single":
							
							float tfloat = 0;
							
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									float sum = 0;
									try
									{
										sum = Convert.ToSingle(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																														
									tfloat += sum;
								}
							}

							summaryResult = FormatValueByColumn(column, tfloat);
							break;

						case "System.Double":
						case "System.String":

							double tdouble = 0;

							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									double sum = 0;
									try
									{
										sum = Convert.ToDouble(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																														
									tdouble += sum;
								}
							}

							summaryResult = FormatValueByColumn(column, tdouble);
							break;

						// Boolean sums count the cells whose text, lowercased, is "true", after
						// the null value check. For example, cells true, false and null give 1.
						case "System.Boolean":
							
							int trueSummary = 0;
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null &&
									row.GetCellText(column).ToString().ToLower().Equals("true"))
								{
									trueSummary += 1;
								}
							}
							summaryResult = trueSummary.ToString();
							break;
					}
					break;
					
				// The numeric average branches divide by nrows, not by the number of non-null
				// cells, so null or unconvertible cells count as zero in the mean.
				case SummaryInfo.Avg:
					
					switch (column.DataType.ToString())
					{
						case "System.SByte":
						case "System.Byte":
						case "System.Int16":
						case "System.UInt16":
						case "System.Int32":
						case "System.UInt32":
						case "System.Int64":
						case "System.UInt64":
							
							long tlong = 0;
							
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									long sum = 0;
									try
									{
										sum = Convert.ToInt64(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
											
									tlong += sum;
								}
							}
							
							// Integer division truncates. Cells 5, 6 and null over three rows give
							// 11 / 3 = 3.
							tlong /= nrows;
							
							summaryResult = FormatValueByColumn(column, tlong);
							break;

						case "System.Decimal":
							
							decimal tdecimal = 0;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									decimal sum = 0;
									try
									{
										sum = Convert.ToDecimal(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
														
									tdecimal += sum;
								}
							}

							// Decimal division keeps fractions. A total of 10 over 4 rows gives
							// 2.5.
							tdecimal /= nrows;
								
							summaryResult = FormatValueByColumn(column, tdecimal);
							break;
						
						case "System.Single":
					
							float tfloat = 0;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									float sum = 0;
									try
									{
										sum = Convert.ToSingle(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
															
									tfloat += sum;
								}
							}

							tfloat /= nrows;
							
							summaryResult = FormatValueByColumn(column, tfloat);
							break;

						case "System.Double":
						case "System.String":

							double tdouble = 0;

							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									double sum = 0;
									try
									{
										sum = Convert.ToDouble(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
															
									tdouble += sum;
								}
							}

							tdouble /= nrows;
							
							summaryResult = FormatValueByColumn(column, tdouble);
							break;

						// In Avg, DateTime has a branch of its own; Boolean and any unlisted type
						// end with an empty result.
						case "System.DateTime":
							
							// Ticks accumulate in a decimal, which can hold totals of several tick
							// counts beyond the Int64 range. The count of accepted dates,
							// dateCount, is the divisor instead of nrows.
							decimal ticks = 0;
							int dateCount = 0;

							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									DateTime dt = DateTime.MinValue;
									try
									{
										dt = Convert.ToDateTime(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}

									// A cell equal to DateTime.MinValue is neither added nor
									// counted, and neither is one whose conversion failed and left
									// dt at MinValue. For example, tick values 100 and 300 plus
									// one unconvertible cell give 400 / 2 = 200.
									if (!dt.Equals(DateTime.MinValue))
									{
										ticks += dt.Ticks;
										dateCount += 1;
									}
								}
							}

							// This branch returns directly. With no counted dates it breaks
							// instead, and the method returns an empty string.
							if (dateCount != 0)
								return FormatValueByColumn(column, new DateTime((long)(ticks/dateCount)));
							break;
					}
					break;
					
				// Min and Max seed the running value with the type's opposite extreme and compare
				// each cell against it. If the result still equals the seed afterwards, no cell
				// replaced it and nothing is shown.
				case SummaryInfo.Min:
					
					switch (column.DataType.ToString())
					{
						case "System.SByte":
						case "System.Byte":
						case "System.Int16":
						case "System.UInt16":
						case "System.Int32":
						case "System.UInt32":
						case "System.Int64":
						case "System.UInt64":
							
							long tlong = Int64.MaxValue;
							
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									// t stays 0 when conversion fails, and that 0 is still
									// compared, so it can become the minimum.
									long t = 0;
									try
									{
										t = Convert.ToInt64(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																							
									if (t < tlong)
										tlong = t;
								}
							}

							if (tlong != Int64.MaxValue)
								summaryResult = FormatValueByColumn(column, tlong);
							break;
											
						case "System.Decimal":
							
							decimal tdecimal = decimal.MaxValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									decimal t = 0;
									try
									{
										t = Convert.ToDecimal(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																							
									if (t < tdecimal)
										tdecimal = t;
								}
							}

							if (tdecimal != decimal.MaxValue)
								summaryResult = FormatValueByColumn(column, tdecimal);
							break;
						
						case "System.Single":
							
							float tfloat = Single.MaxValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									float t = 0;
									try
									{
										t = Convert.ToSingle(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
											
									if (t < tfloat && !Single.IsNaN(t))
										tfloat = t;
								}
							}

							if (tfloat != Single.MaxValue)
								summaryResult = FormatValueByColumn(column, tfloat);
							break;

						// String is grouped with Double here as in Sum and Avg, so numeric text
						// such as "2.5" is compared as a number.
						case "System.String":
						case "System.Double":
							
							double tdouble = Double.MaxValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									double t = 0;
									try
									{
										t = Convert.ToDouble(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
												
									if (t < tdouble && !Double.IsNaN(t))
										tdouble = t;
								}
							}

							if (tdouble != Double.MaxValue)
								summaryResult = FormatValueByColumn(column, tdouble);
							break;

						case "System.DateTime":
							
							DateTime dt = DateTime.MaxValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									DateTime t = DateTime.MaxValue;
									try
									{
										t = Convert.ToDateTime(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
												
									// DateTime.MinValue cells are skipped when looking for the
									// minimum. A failed conversion leaves t at MaxValue, which
									// never replaces dt.
									if (t < dt && !t.Equals(DateTime.MinValue))
										dt = t;
								}
							}
							if (dt != DateTime.MaxValue)
								summaryResult = FormatValueByColumn(column, dt);
							break;
						default:
							break;
					}
					break;
					
				case SummaryInfo.Max:
					
					switch (column.DataType.ToString())
					{
						case "System.SByte":
						case "System.Byte":
						case "System.Int16":
						case "System.UInt16":
						case "System.Int32":
						case "System.UInt32":
						case "System.Int64":
						case "System.UInt64":
							
							long tlong = Int64.MinValue;
													
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									// A failed conversion leaves t at 0, which becomes the maximum
									// when every other value is negative.
									long t = 0;
									try
									{
										t = Convert.ToInt64(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																							
									if (t > tlong)
										tlong = t;
								}
							}

							if (tlong != Int64.MinValue)
								summaryResult = FormatValueByColumn(column, tlong);
							break;
											
						case "System.Decimal":
							
							decimal tdecimal = decimal.MinValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									decimal t = 0;
									try
									{
										t = Convert.ToDecimal(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
																							
									if (t > tdecimal)
										tdecimal = t;
								}
							}

							if (tdecimal != decimal.MinValue)
								summaryResult = FormatValueByColumn(column, tdecimal);
							break;
						
						case "System.Single":
							
							float tfloat = Single.MinValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									float t = 0;
									try
									{
										t = Convert.ToSingle(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
								
									if (t > tfloat && !Single.IsNaN(t))
										tfloat = t;
								}
							}

							if (tfloat != Single.MinValue)
								summaryResult = FormatValueByColumn(column, tfloat);
							break;

						case "System.String":
						case "System.Double":
							
							double tdouble = Double.MinValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									double t = 0;
									try
									{
										t = Convert.ToDouble(row.GetCellValue(column), culture);
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
								
									if (t > tdouble && !Double.IsNaN(t))
										tdouble = t;
								}
							}

							if (tdouble != Double.MinValue)
								summaryResult = FormatValueByColumn(column, tdouble);
							break;

						case "System.DateTime":
							
							DateTime dt = DateTime.MinValue;
					
							for (int r = 0;	r < nrows;	r++)
							{
								UltraGridRow row = GetNGRow(rows, r);
								if (row != null && row.GetCellValue(column) != null)
								{
									// A failed conversion leaves t at MinValue, which never
									// exceeds the seed. A column holding only MinValue dates
									// therefore shows nothing.
									DateTime t = DateTime.MinValue;
									try
									{
										t = Convert.ToDateTime(row.GetCellValue(column));
									}
									catch (InvalidCastException)
									{}
									catch (ArgumentException)
									{}
									catch (FormatException)
									{}
									catch (OverflowException)
									{}
								
									if (t > dt)
										dt = t;
								}
							}

							if (dt != DateTime.MinValue)
								summaryResult = FormatValueByColumn(column, dt);
							break;

						default:
							break;
					}
					break;
					
				// Count is nrows itself, so rows with null cells or null row objects are included.
				case SummaryInfo.Count:
					summaryResult = nrows.ToString();
					break;

				default:
					break;
			}		
			// Any branch that left summaryResult null ends as an empty string.
			return (summaryResult != null)?summaryResult:String.Empty;
		}

		/// <summary>
		/// Passes the string from ResolveColumnFooterStyleString for this column to w.
		/// </summary>
		internal override void RenderColumnFooterStyleClass(UltraGridColumn column)
		{
			w(ResolveColumnFooterStyleString(column));
		}
		#endregion // Rendering footer methods


		/// <summary>
		/// Picks the text for a double. If the column is Custom and its editor control reports that
		/// it can render Double, the editor formats the value. If the editor returns null, the
		/// column Format is used, and failing that, ToString under the current culture.
		/// </summary>
		private static string FormatValueByColumn(UltraGridColumn column, Double val)
		{
			if (column.Type == (ColumnType.Custom) &&
				column.editorControl != null &&
				column.editorControl.CanRenderType(typeof(Double)))
			{
				string ret = column.editorControl.RenderValue(val);
				if (ret != null)
					return ret;
			}

			if (column.Format != null && column.Format.Length > 0)
			{
				System.Text.StringBuilder s = new System.Text.StringBuilder();
				// The pieces passed to concat form a composite format item. For example, Format
				// "N2" makes "{0:N2}", which renders 1234.5 as 1,234.50 under an English culture.
				// String.Format gets no provider here, so the current culture applies.
				return String.Format(concat(s, "{0:",column.Format,"}"), val);
			}

			return val.ToString();
		}

		/// <summary>
		/// Uses the same order of checks as the double overload, asking the editor about Single.
		/// Float sums, averages, minimums and maximums arrive here.
		/// </summary>
		private static string FormatValueByColumn(UltraGridColumn column, Single val)
		{
			if (column.Type == (ColumnType.Custom) &&
				column.editorControl != null &&
				column.editorControl.CanRenderType(typeof(Single)))
			{
				string ret = column.editorControl.RenderValue(val);
				if (ret != null)
					return ret;
			}

			if (column.Format != null && column.Format.Length > 0)
			{
				System.Text.StringBuilder s = new System.Text.StringBuilder();
				return String.Format(concat(s, "{0:",column.Format,"}"), val);
			}

			return val.ToString();
		}

		/// <summary>
		/// Uses the same order, asking the editor about Int64. Results for every integer type
		/// arrive as a long, so the editor check is against Int64 and not the column's declared
		/// type.
		/// </summary>
		private static string FormatValueByColumn(UltraGridColumn column, Int64 val)
		{
			if (column.Type == (ColumnType.Custom) &&
				column.editorControl != null &&
				column.editorControl.CanRenderType(typeof(Int64)))
			{
				string ret = column.editorControl.RenderValue(val);
				if (ret != null)
					return ret;
			}

			if (column.Format != null && column.Format.Length > 0)
			{
				System.Text.StringBuilder s = new System.Text.StringBuilder();
				return String.Format(concat(s, "{0:",column.Format,"}"), val);
			}

			return val.ToString();
		}

		/// <summary>
		/// Uses the same order for decimal values. Decimal sums, averages, minimums and maximums
		/// come here.
		/// </summary>
		private static string FormatValueByColumn(UltraGridColumn column, Decimal val)
		{
			if (column.Type == (ColumnType.Custom) &&
				column.editorControl != null &&
				column.editorControl.CanRenderType(typeof(Decimal)))
			{
				string ret = column.editorControl.RenderValue(val);
				if (ret != null)
					return ret;
			}

			if (column.Format != null && column.Format.Length > 0)
			{
				System.Text.StringBuilder s = new System.Text.StringBuilder();
				return String.Format(concat(s, "{0:",column.Format,"}"), val);
			}

			return val.ToString();
		}

		/// <summary>
		/// Uses the same order for DateTime, and is called by the date average, minimum and
		/// maximum. With no Format set, the current culture's default date and time pattern
		/// applies.
		/// </summary>
		private static string FormatValueByColumn(UltraGridColumn column, DateTime val)
		{
			if (column.Type == (ColumnType.Custom) &&
				column.editorControl != null &&
				column.editorControl.CanRenderType(typeof(DateTime)))
			{
				string ret = column.editorControl.RenderValue(val);
				if (ret != null)
					return ret;
			}

			if (column.Format != null && column.Format.Length > 0)
			{
				System.Text.StringBuilder s = new System.Text.StringBuilder();
				return String.Format(concat(s, "{0:",column.Format,"}"), val);
			}

			return val.ToString();
		}
			
		
		#region RenderCell and RenderCellText methods

		/// <summary>
		/// Looks up the cell by the column's Index in the row's Cells. When that gives null nothing
		/// is emitted; otherwise the cell renders through its IRenderable implementation with o.
		/// </summary>
		internal override void RenderCell(UltraGridRow row, UltraGridColumn column)
		{
			UltraGridCell cell = row.Cells[column.Index];
			if (cell == null)
				return;

			((IRenderable)cell).Render(o);
		}
	
		/// <summary>
		/// Shorthand that passes wrapped as true, so nobr tags are added whenever the merged style
		/// disallows wrapping.
		/// </summary>
		internal String GetRenderedCellText(UltraGridCell cell)
		{
			return GetRenderedCellText(cell, true);
		}
		
		/// <summary>
		/// Builds the markup for one cell. A switch on the column type fills cellContent. Then
		/// either a template cell item renders, or the content is appended to the builder,
		/// surrounded by nobr tags when the merged style disallows wrapping and wrapped is true.
		/// </summary>
		internal String GetRenderedCellText(UltraGridCell cell, bool wrapped)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			String cellContent = null;
			
			// check the column type and render the according string
			String cellValue = cell.GetText();
			UltraGridColumn column = cell.Column;
			
			switch (column.Type)
			{
				case ColumnType.Button:
				case ColumnType.CheckBox:
					if (column.Type == ColumnType.Button)
					{
						// A real button is rendered only when CellButtonDisplay is Always and
						// lo.ReadOnly is NotSet. Otherwise the text is shown, and
						// ReplaceLeadTrailSpaces is told whether the column is multiline.
						if (column.CellButtonDisplay == CellButtonDisplay.Always && lo.ReadOnly == ReadOnly.NotSet)
							cellContent = RenderCellButton(cell);
						else
							cellContent = ReplaceLeadTrailSpaces(column.ConvertToBrowserFriendly(cellValue), (column.CellMultiline == CellMultiline.Yes));
					}
					else
					{
						// A bool value is used as the checked state directly. A null value, an
						// empty or "false" string, cell text "false" or text "0" mean unchecked.
						// Any other value, such as the int 1, means checked.
						bool isChecked = false;
						object cv = cell.Value;
						if (cv is bool)
							isChecked = (bool)cv;
						else if (cv == null || (cv is string && ( cv.ToString().Length == 0 || cv.ToString().ToLower(CultureInfo.CurrentCulture).Equals("false")) || cell.Text.ToLower(CultureInfo.CurrentCulture).Equals("false")) || cellValue.Equals("0"))
							isChecked = false;
						else
							isChecked = true;

						cellContent = RenderCellCheckbox(cell, isChecked);
					}
					break;
				case ColumnType.HyperLink:
				default:
					// Link markup is produced for any column type when the cell has a non-empty
					// TargetURL, and for HyperLink columns always.
					if( (cell.TargetURL != null && cell.TargetURL.Length > 0) || column.Type == ColumnType.HyperLink)
					{
						string linkStyle = "";

						// linkStyle holds this style attribute, or stays empty when link colouring is
						// off.
						if (column.ChangeLinksColor) 
							linkStyle = " style='color:#" + tohex(ResolveStyle(cell).ForeColor.ToArgb()) + ";'";

						// Null text yields a link with an empty href that shows the column's null
						// text, or &nbsp; when that is empty.
						if(cellValue != null)
						{
							// The cell text is the default address. A non-empty TargetURL replaces
							// the address, while the cell text stays as the link caption.
							string addr = cellValue;
							string target = string.Empty;
							if (cell.TargetURL != null && cell.TargetURL.Length > 0)
								addr = cell.TargetURL;

							// An address starting with @ carries a target. "@[main]page.aspx"
							// gives target main and address page.aspx, and "@page.aspx" gives
							// target _blank. "@[page.aspx" has no closing bracket, so it only
							// loses the bracket and gets no target.
							if (addr.StartsWith("@"))
							{
								addr = addr.Substring(1);

								if (addr.StartsWith("["))
								{
									int closeBracket = addr.IndexOf("]");
									if (closeBracket > 0)
									{
										target = addr.Substring(1, closeBracket - 1);
										addr = addr.Substring(closeBracket + 1);
									}
									else
										addr = addr.Substring(1);
								}
								else
									target = "_blank";
									
								// For HyperLink columns, an empty caption is replaced with the
								// address after the prefix is removed.
								if (column.Type == ColumnType.HyperLink)
								{
									if (cellValue == null || cellValue.Length == 0)
										cellValue = addr;
								}
							}

							// An address still holding '@' after the prefix is removed becomes a
							// mailto link. tabindex -1 keeps links out of the tab order. An empty
							// anchor is followed by &nbsp;.
							cellContent = concat("<a href=\"",((addr.IndexOf('@') < 0)?"":"mailto:"),column.ConvertToBrowserFriendly(addr, true),"\"",
								((target.Length <= 0)?"":concat(" target=\"",HttpUtility.HtmlAttributeEncode(target),"\"")),
								" tabindex=\"-1\"",
								linkStyle,">",
								(cellValue.Length == 0)?"":column.ConvertToBrowserFriendly(cellValue),"</a>",
								(cellValue.Length == 0)?"&nbsp;":"");
						}
						else
							cellContent = concat("<a href=",QUOTE,QUOTE," tabindex=-1",linkStyle,">",
								(column.NullTextResolved == null || column.NullTextResolved.Length == 0)?"":column.ConvertToBrowserFriendly(column.NullTextResolved, true),"</a>",
								(column.NullTextResolved == null || column.NullTextResolved.Length == 0)?"&nbsp;":"");
					}
					else
						cellContent = ReplaceLeadTrailSpaces(column.ConvertToBrowserFriendly(cellValue), (column.CellMultiline == CellMultiline.Yes));

					break;
			}
			
			// A templated column with a cell template and a CellItemIndex other than -1 takes a
			// different path. The matching CellItem renders to o, the computed cellContent is
			// dropped, and the method returns an empty string. An index at or beyond
			// CellItems.Count renders nothing.
			if (column is TemplatedColumn && ((TemplatedColumn)column).CellTemplate != null && cell.CellItemIndex != -1)
			{
				TemplatedColumn tCol = (column as TemplatedColumn);
				CellItem ci = null;

				if (tCol.CellItems.Count > cell.CellItemIndex)
					ci = tCol.CellItems[cell.CellItemIndex] as CellItem;
				if (ci != null)
					ci.RenderControl(o);

			}
			else
			{
				// Passing wrapped as false lets a caller omit the nobr tags even when the style
				// forbids wrapping.
				if (!cell.StyleMerged.Wrap)
				{
					if (wrapped)
						sb.Append("<nobr>");
				}

				// Empty content becomes &nbsp;. Null content falls back to the column's null text,
				// then to &nbsp;.
				if (cellContent != null)
				{
					if (cellContent.Length > 0)
						sb.Append(cellContent);
					else
						sb.Append("&nbsp;");
				}
				else if (column.NullTextResolved != null && column.NullTextResolved.Length != 0)
					sb.Append(column.ConvertToBrowserFriendly(column.NullTextResolved));
				else
					sb.Append("&nbsp;");
		
				if (!cell.StyleMerged.Wrap)
				{
					if (wrapped)
						sb.Append("</nobr>");
				}
			}
		
			return sb.ToString();
		}
		
		/// <summary>
		/// Passes the cell markup from the single-argument overload, which sets wrapped to true, to
		/// w.
		/// </summary>
		internal override void RenderCellText(UltraGridCell cell)
		{
			w(GetRenderedCellText(cell));
		}
		#endregion // RenderCell and RenderCellText methods
	}
}
