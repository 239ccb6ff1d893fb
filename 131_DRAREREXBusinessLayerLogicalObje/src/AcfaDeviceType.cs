/*
 * Names a device type; equality and hashing depend on Name only, and Equals accepts any
 * IDeviceType implementation that carries the same Name.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	internal class AcfaDeviceType : FriendlyNamedObject, IDeviceType
	{
		internal AcfaDeviceType(string name, string displayName) : base(name, displayName)
		{
			Name = name;
		}

		public string Name { get; }

		#region Equality members

		public override int GetHashCode() => HashCodeUtility.GetHashForObjects(Name);

		public override bool Equals(object obj) => obj is IDeviceType deviceType && Name == deviceType.Name;

		#endregion
	}
}
