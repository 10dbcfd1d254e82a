namespace Infragistics.WebUI.UltraWebGrid.UltraCalc
{
	using System;
	using Infragistics.WebUI.CalcEngine;

	#region Reference bases

	/// <summary>
	/// A calc reference to a part of a grid. The calc manager knows the grid's parts only
	/// through these references.
	/// </summary>
	public abstract class UltraWebGridRefBase : IUltraCalcReference
	{
		/// <summary>The grid the referenced part belongs to, or null while it is detached.</summary>
		public abstract UltraWebGrid Grid { get; }

		/// <summary>The calc manager of the grid, or null.</summary>
		internal IUltraCalcManager CalcManager
		{
			get
			{
				UltraWebGrid grid = this.Grid;
				return grid != null ? grid.CalcManager : null;
			}
		}
	}

	/// <summary>
	/// A reference that carries a formula. Its dirty counter goes up whenever the formula's
	/// results become stale.
	/// </summary>
	public abstract class FormulaRefBase : UltraWebGridRefBase
	{
		internal int valueDirtyCounter;
	}

	/// <summary>
	/// A reference whose value a formula calculates. It is verified while its counter equals
	/// the dirty counter of its formula reference.
	/// </summary>
	public abstract class FormulaTargetRefBase : UltraWebGridRefBase
	{
		internal int verifiedValueDirtyCounter;

		/// <summary>The reference of the formula that calculates this value, or null.</summary>
		internal abstract FormulaRefBase ContainingFormulaRef { get; }

		/// <summary>The calculated value as stored in the grid.</summary>
		internal abstract object Value { get; }
	}

	#endregion

	#region Grid, band and column references

	/// <summary>
	/// The root reference of a grid: its layout.
	/// </summary>
	public class GridReference : UltraWebGridRefBase
	{
		private UltraGridLayout layout;

		/// <summary>Creates the reference of a layout.</summary>
		public GridReference(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		/// <summary>The grid of the layout.</summary>
		public override UltraWebGrid Grid
		{
			get { return this.layout.Grid; }
		}
	}

	/// <summary>
	/// The reference of a band.
	/// </summary>
	public class BandReference : UltraWebGridRefBase
	{
		private UltraGridBand band;

		/// <summary>Creates the reference of a band.</summary>
		public BandReference(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>The grid of the band.</summary>
		public override UltraWebGrid Grid
		{
			get { return this.band.Layout != null ? this.band.Layout.Grid : null; }
		}

		/// <summary>
		/// After the rows are regrouped, marks the footer formulas of the band stale, so the
		/// group-level footers are calculated again for the new groups.
		/// </summary>
		internal void VerifyGroupLevelFooterFormulas()
		{
			IUltraCalcManager manager = this.CalcManager;

			foreach (UltraGridColumn column in this.band.Columns)
			{
				if (column.HasFooter && column.Footer.HasActiveFormula && column.HasCalcReference)
				{
					column.CalcReference.valueDirtyCounter++;
					if (manager != null)
						manager.EnsureCalculated(column.CalcReference, true);
				}
			}
		}
	}

	/// <summary>
	/// The reference of a column; it carries the column's formula.
	/// </summary>
	public class ColumnReference : FormulaRefBase
	{
		private UltraGridColumn column;
		private string formula;

		/// <summary>Creates the reference of a column.</summary>
		public ColumnReference(UltraGridColumn column)
		{
			this.column = column;
		}

		/// <summary>The grid of the column.</summary>
		public override UltraWebGrid Grid
		{
			get
			{
				UltraGridBand band = this.column.Band;
				return band != null && band.Layout != null ? band.Layout.Grid : null;
			}
		}

		/// <summary>
		/// Registers the column's formula. A new formula makes the calculated cells stale.
		/// </summary>
		internal void RegisterFormula(string formula)
		{
			if (formula == this.formula)
				return;

			this.formula = formula;
			this.valueDirtyCounter++;
		}
	}

	/// <summary>
	/// The reference of a cell, whose value the column's formula calculates.
	/// </summary>
	public class CellReference : FormulaTargetRefBase
	{
		private UltraGridCell cell;

		/// <summary>Creates the reference of a cell.</summary>
		public CellReference(UltraGridCell cell)
		{
			this.cell = cell;
		}

		/// <summary>The grid of the cell.</summary>
		public override UltraWebGrid Grid
		{
			get
			{
				UltraGridBand band = this.cell.Band;
				return band != null && band.Layout != null ? band.Layout.Grid : null;
			}
		}

		internal override FormulaRefBase ContainingFormulaRef
		{
			get
			{
				UltraGridColumn column = this.cell.Column;
				return column != null ? column.CalcReference : null;
			}
		}

		internal override object Value
		{
			get { return this.cell.Value; }
		}

		/// <summary>
		/// True when the column has an active formula and the cell's calculation failed.
		/// </summary>
		internal bool HasError
		{
			get
			{
				UltraGridColumn column = this.cell.Column;
				if (column == null || !column.HasActiveFormula)
					return false;

				bool hasError;
				string errorText;
				RefUtils.GetFormulaCalcValue(this, out hasError, out errorText, null);
				return hasError;
			}
		}
	}

	#endregion

	#region FormulaHolder

	/// <summary>
	/// Holds the formula text of a column or column footer.
	/// </summary>
	public class FormulaHolder
	{
		private UltraGridColumn column;
		private string formula;

		/// <summary>Creates the holder for a column's formula.</summary>
		public FormulaHolder(UltraGridColumn column)
		{
			this.column = column;
		}

		/// <summary>The formula text, or null.</summary>
		public string Formula
		{
			get { return this.formula; }
			set { this.formula = value; }
		}

		/// <summary>
		/// True when there is a formula and the grid has a calc manager to calculate it.
		/// </summary>
		internal bool HasActiveFormula
		{
			get
			{
				if (this.formula == null || this.formula.Length == 0)
					return false;

				UltraGridBand band = this.column.Band;
				return band != null && band.Layout != null && band.Layout.CalcManager != null;
			}
		}
	}

	#endregion

	#region RefUtils

	/// <summary>
	/// Helpers for reading calculated values.
	/// </summary>
	internal static class RefUtils
	{
		/// <summary>
		/// Returns the calculated value of a reference. A stale value is calculated first. A
		/// failed calculation is stored as an exception: then hasError is true, errorText holds
		/// its message and errorValue is returned instead.
		/// </summary>
		internal static object GetFormulaCalcValue(FormulaTargetRefBase reference, out bool hasError, out string errorText, object errorValue)
		{
			hasError = false;
			errorText = null;

			FormulaRefBase formulaRef = reference.ContainingFormulaRef;
			if (formulaRef != null && reference.verifiedValueDirtyCounter != formulaRef.valueDirtyCounter)
			{
				IUltraCalcManager manager = reference.CalcManager;
				if (manager != null)
					manager.EnsureCalculated(reference, true);
				reference.verifiedValueDirtyCounter = formulaRef.valueDirtyCounter;
			}

			object value = reference.Value;
			Exception error = value as Exception;
			if (error == null)
				return value;

			hasError = true;
			errorText = error.Message;
			return errorValue;
		}
	}

	#endregion
}
