/*
 * Describes a named state together with its processing type. Name is hidden to return the display
 * id's value, so code that reaches the object through the FriendlyNamedObject type sees the base
 * Name instead.
 */
using DRAREREX.BusinessLayer.Contracts.Visualisation;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects.Visualisation
{
    public class StateInfo : FriendlyNamedObject, IStateInfo
    {
        public StateInfo(string name, string displayName, ProcessingTypes type) : base(name, displayName)
        {
            ProcessingType = type;
        }

		#region Implementation of IStateInfo

		public ProcessingTypes ProcessingType { get; }

		/// <summary>
		/// Gets a value that identifies this instance.
		/// </summary>
		public new string Name => DisplayId.Value;

		#endregion
	}
}
