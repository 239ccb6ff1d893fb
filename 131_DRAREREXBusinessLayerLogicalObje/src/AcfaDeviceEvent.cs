/*
 * Describes a device event by name, display name and parameter list; equality and hashing look
 * only at Name, so events with equal names but different parameters count as equal.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	internal class AcfaDeviceEvent : FriendlyNamedObject, IDeviceEvent
	{
		internal AcfaDeviceEvent(string name, string displayName, IEnumerable<IDeviceEventParameter> parameters) : base(name, displayName)
		{
			Name = name;
			Parameters = parameters;
		}

		public string Name { get; }
		public IEnumerable<IDeviceEventParameter> Parameters { get; }

		#region Equality members

		public override int GetHashCode() => HashCodeUtility.GetHashForObjects(Name);

		/// <summary>
		/// Accepts any IDeviceEvent implementation with the same Name, not just this class.
		/// </summary>
		public override bool Equals(object obj) => obj is IDeviceEvent deviceDeviceEvent && Name == deviceDeviceEvent.Name;

		#endregion
	}
}
