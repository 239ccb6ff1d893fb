/*
 * Carries a device operation parameter's type plus enumeration and range constraints, all stored
 * as given; Name comes from the inherited DisplayId, and with no equality override, instances
 * compare by reference.
 */
using Norvivio.Bl.Acfa;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	internal class AcfaDeviceOperationParameter : FriendlyNamedObject, IDeviceOperationParameter
	{
		public AcfaDeviceOperationParameter(string name, string displayName, Type type, EnumerationConstraints enumConstraint, RangeConstraint rangeConstraint) : base(name, displayName)
		{
			Type = type;
			EnumConstraint = enumConstraint;
			RangeConstraint = rangeConstraint;
		}

		public string Name => DisplayId.Value;
		public Type Type { get; }

		public EnumerationConstraints EnumConstraint { get; }
		public RangeConstraint RangeConstraint { get; }
	}
}
