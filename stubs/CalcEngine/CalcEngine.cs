// Stand-in for the helper library's calculation contracts (Infragistics.WebUI.CalcEngine): the
// interfaces between a calc manager and its participants, the reference tree node and the
// dirty-reference event. The calculation engine itself is not part of this library.
using System;

namespace Infragistics.WebUI.CalcEngine
{
	#region Interfaces

	/// <summary>
	/// A reference to a value or formula known to a calc manager.
	/// </summary>
	public interface IUltraCalcReference
	{
	}

	/// <summary>
	/// A calc manager that evaluates the references of its participants.
	/// </summary>
	public interface IUltraCalcManager
	{
		/// <summary>
		/// Raised when a reference's value becomes dirty.
		/// </summary>
		event UltraCalcReferenceEventHandler CalcEngineDirtyValue;

		/// <summary>Adds a participant.</summary>
		void AddParticipant(IUltraCalcParticipant participant);

		/// <summary>Removes a participant.</summary>
		void RemoveParticipant(IUltraCalcParticipant participant);

		/// <summary>Adds a reference to the calculation network.</summary>
		void AddReference(IUltraCalcReference reference);

		/// <summary>Removes a reference from the calculation network.</summary>
		void RemoveReference(IUltraCalcReference reference);

		/// <summary>Makes sure the reference has been calculated.</summary>
		void EnsureCalculated(IUltraCalcReference reference, bool wait);
	}

	/// <summary>
	/// A control taking part in calculations.
	/// </summary>
	public interface IUltraCalcParticipant
	{
		/// <summary>Recreates the participant's root reference.</summary>
		void RecreateReference();

		/// <summary>The participant's root reference.</summary>
		IUltraCalcReference RootReference { get; }

		/// <summary>Whether the participant keeps calc settings from being changed.</summary>
		bool SuppressCalcSettings { get; }

		/// <summary>The tree of references shown in a formula designer.</summary>
		ReferenceNode GetDesignerReferences(IFormulaProvider formulaProvider);
	}

	/// <summary>
	/// An object that holds a formula.
	/// </summary>
	public interface IFormulaProvider
	{
		/// <summary>The participant owning the formula.</summary>
		IUltraCalcParticipant Participant { get; }

		/// <summary>The reference of the formula.</summary>
		IUltraCalcReference Reference { get; }

		/// <summary>The calc manager evaluating the formula.</summary>
		IUltraCalcManager CalcManager { get; }
	}

	#endregion

	#region RefUnAnchored

	/// <summary>
	/// A reference that stands for another reference without being anchored to it.
	/// </summary>
	public class RefUnAnchored : IUltraCalcReference
	{
		private IUltraCalcReference wrappedReference;

		/// <summary>
		/// Wraps the given reference.
		/// </summary>
		public RefUnAnchored(IUltraCalcReference wrappedReference)
		{
			this.wrappedReference = wrappedReference;
		}

		/// <summary>
		/// The reference this one stands for.
		/// </summary>
		public IUltraCalcReference WrappedReference
		{
			get { return this.wrappedReference; }
		}
	}

	#endregion

	#region ReferenceNode

	/// <summary>
	/// A node of the reference tree: a reference and its child nodes.
	/// </summary>
	public class ReferenceNode
	{
		private IUltraCalcReference reference;
		private ReferenceNode[] childReferences;
		private bool isLeaf;

		/// <summary>
		/// Creates an empty node.
		/// </summary>
		public ReferenceNode()
		{
		}

		/// <summary>
		/// Creates a node for the reference with the given children.
		/// </summary>
		public ReferenceNode(IUltraCalcReference reference, ReferenceNode[] childReferences, bool isLeaf)
		{
			this.reference = reference;
			this.childReferences = childReferences;
			this.isLeaf = isLeaf;
		}

		/// <summary>The reference of the node.</summary>
		public IUltraCalcReference Reference
		{
			get { return this.reference; }
			set { this.reference = value; }
		}

		/// <summary>The child nodes, or null.</summary>
		public ReferenceNode[] ChildReferences
		{
			get { return this.childReferences; }
			set { this.childReferences = value; }
		}

		/// <summary>Whether the node has no children to expand.</summary>
		public bool IsLeaf
		{
			get { return this.isLeaf; }
		}
	}

	#endregion

	#region UltraCalcReferenceEventArgs

	/// <summary>
	/// Arguments of an event about a reference.
	/// </summary>
	public class UltraCalcReferenceEventArgs : EventArgs
	{
		private IUltraCalcReference reference;

		/// <summary>
		/// Creates the arguments for the reference.
		/// </summary>
		public UltraCalcReferenceEventArgs(IUltraCalcReference reference)
		{
			this.reference = reference;
		}

		/// <summary>
		/// The reference the event is about.
		/// </summary>
		public IUltraCalcReference Reference
		{
			get { return this.reference; }
		}
	}

	/// <summary>
	/// Handles an event about a reference.
	/// </summary>
	public delegate void UltraCalcReferenceEventHandler(object sender, UltraCalcReferenceEventArgs e);

	#endregion
}
