using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region StateChanges

	/// <summary>
	/// The changes the client posted, in order. The serializer fills it through Add.
	/// </summary>
	public class StateChanges
	{
		private ArrayList list = new ArrayList();

		/// <summary>
		/// Appends a change.
		/// </summary>
		public void Add(StateChange change)
		{
			this.list.Add(change);
		}

		/// <summary>
		/// The number of changes.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The change at index, or null past the end.
		/// </summary>
		public StateChange this[int index]
		{
			get { return index >= 0 && index < this.list.Count ? (StateChange)this.list[index] : null; }
		}

		/// <summary>
		/// Removes every change.
		/// </summary>
		public void Clear()
		{
			this.list.Clear();
		}
	}

	#endregion //StateChanges

	#region StateChange

	/// <summary>
	/// One posted change: its type (for example "ChangedCells"), the path of the row, cell or
	/// column it concerns, and the posted value. While the change is applied the grid keeps the
	/// prior state in OldValue and Tag and marks it Applied.
	/// </summary>
	public class StateChange
	{
		/// <summary>
		/// Marks a cell whose value no posted change has set.
		/// </summary>
		public static readonly StateChange NotSet = new StateChange();

		private string type;
		private string level;
		private string value;
		private object oldValue;
		private object tag;
		private bool applied;
		private bool fireEvent = true;

		/// <summary>
		/// The kind of change.
		/// </summary>
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		/// <summary>
		/// The path of the row, cell or column the change concerns.
		/// </summary>
		public string Level
		{
			get { return this.level; }
			set { this.level = value; }
		}

		/// <summary>
		/// The posted value.
		/// </summary>
		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// The state before the change, kept to roll it back.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object OldValue
		{
			get { return this.oldValue; }
			set { this.oldValue = value; }
		}

		/// <summary>
		/// The object the change was applied to, for the event pass.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>
		/// Whether the change was applied.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Applied
		{
			get { return this.applied; }
			set { this.applied = value; }
		}

		/// <summary>
		/// Whether the change raises its server event; the client clears it for changes it
		/// made itself.
		/// </summary>
		public bool FireEvent
		{
			get { return this.fireEvent; }
			set { this.fireEvent = value; }
		}
	}

	#endregion //StateChange

	#region ChangedCellPair

	/// <summary>
	/// A cell and the text posted for it, checked by the page validators.
	/// </summary>
	public class ChangedCellPair
	{
		private UltraGridCell cell;
		private string changedValue;

		/// <summary>
		/// Pairs a cell with its posted text.
		/// </summary>
		public ChangedCellPair(UltraGridCell cell, string changedValue)
		{
			this.cell = cell;
			this.changedValue = changedValue;
		}

		/// <summary>
		/// The cell.
		/// </summary>
		public UltraGridCell Cell
		{
			get { return this.cell; }
		}

		/// <summary>
		/// The posted text.
		/// </summary>
		public string ChangedValue
		{
			get { return this.changedValue; }
		}
	}

	#endregion //ChangedCellPair

	#region XmlHTTPResponse

	/// <summary>
	/// What a callback sends back to the client besides the rows: the row it concerns, a status
	/// and a message, a tag, and whether the client should cancel its change.
	/// </summary>
	public class XmlHTTPResponse
	{
		private UltraGridRow row;
		private string statusMessage;
		private string tag;
		private int responseStatus;
		private bool cancel;

		/// <summary>
		/// The row the callback concerns.
		/// </summary>
		public UltraGridRow Row
		{
			get { return this.row; }
			set { this.row = value; }
		}

		/// <summary>
		/// A message for the client.
		/// </summary>
		public string StatusMessage
		{
			get { return this.statusMessage; }
			set { this.statusMessage = value; }
		}

		/// <summary>
		/// Free text for the client handler.
		/// </summary>
		public string Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>
		/// A status code for the client handler; 0 means success.
		/// </summary>
		public int ResponseStatus
		{
			get { return this.responseStatus; }
			set { this.responseStatus = value; }
		}

		/// <summary>
		/// Whether the client should undo the change it requested.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}

	#endregion //XmlHTTPResponse
}
