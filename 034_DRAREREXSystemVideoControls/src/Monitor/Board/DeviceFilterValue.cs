/*
 * Holds values for the monitor board's device filters: a type-and-state pair whose equality and
 * hash use only the two names, and two singleton markers whose text is Any and None.
 */
using DRAREREX.Framework.Utility;

using Norvivio.Bl.Acfa;

using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class DeviceFilterValue
	{
		public Norvivio.Bl.Domain.EAcfaComponentType ComponentType { get; set; }
		public IDeviceType Type { get; set; }
		public State State { get; set; }

		public override int GetHashCode()
		{
			// ComponentType is not part of the key. Type and State must both be set, because this
			// method and Equals both dereference them.
			return HashCodeUtility.GetHashForObjects( Type.Name, State.Name);
		}

		public override bool Equals(object obj)
		{
			DeviceFilterValue typeValue = obj as DeviceFilterValue;
			return typeValue != null && Type.Name == typeValue.Type.Name && State.Name == typeValue.State.Name;
		}
	}

	public class AnyValue
	{
		public const string ID = "Any";
		public static readonly object Value = new AnyValue();

		public override string ToString()
		{
			return ID;
		}
	}

	public class NoneValue
	{
		public const string ID = "None";
		public static readonly object Value = new NoneValue();

		public override string ToString()
		{
			return ID;
		}
	}
}
