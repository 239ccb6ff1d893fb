/*
 * Contract for an editable flag with an event raised when it changes.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using Framework.Utility;

	public interface IEditable
	{
		bool IsEditable { get; set; }

		event EventHandler EditableChanged;
	}
}
