/*
 * Carries a device event parameter's type and default value; Name is read from the inherited
 * DisplayId, and with no equality overrides, instances compare by reference.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	internal class AcfaDeviceEventParameter : FriendlyNamedObject, IDeviceEventParameter
	{
		public AcfaDeviceEventParameter(string name, string displayName, Type type, object defaultValue) : base(name, displayName)
		{
			Type = type;
			DefaultValue = defaultValue;
		}

		public string Name => DisplayId.Value;
		public Type Type { get; }
		public object DefaultValue { get; }
	}
}
