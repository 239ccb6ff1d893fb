/*
 * Describes a device operation by name, display name and parameter list; equality and hashing use
 * Name alone, so parameters never affect whether two operations are equal.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	internal class AcfaDeviceOperation : FriendlyNamedObject, IDeviceOperation
	{
		internal AcfaDeviceOperation(string name, string displayName, IEnumerable<IDeviceOperationParameter> parameters) : base(name, displayName)
		{
			Name = name;
			Parameters = parameters;
		}

		public IEnumerable<IDeviceOperationParameter> Parameters { get; }
		public string Name { get; }

		#region Equality members

		public override int GetHashCode() => HashCodeUtility.GetHashForObjects(Name);

		/// <summary>
		/// Accepts any IDeviceOperation implementation with the same Name, which keeps it
		/// consistent with the Name-based hash above.
		/// </summary>
		public override bool Equals(object obj) => obj is IDeviceOperation deviceDeviceOperation && Name == deviceDeviceOperation.Name;

		#endregion
	}
}
