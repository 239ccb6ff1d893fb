/*
 * Pairs an event filter with the device it belongs to. The pairing is keyed by a display id, a
 * device display name and a group name, and both exact and loose matching are delegated to the
 * filter. Equality and ordering use all three keys, and sorting goes by Id, then Device, then
 * Name. The hash uses Name alone, so groups that are equal still hash alike.
 */
using System;
using System.CodeDom.Compiler;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters
{
	public class DeviceFiltersGroup : IEquatable<DeviceFiltersGroup>, IComparable<DeviceFiltersGroup>
	{
		private int? _hashCode;

		public DeviceFiltersGroup(
			string name,
			DisplayId id,
			string displayName,
			IEventFilter eventFilter)
		{
			Name = name;
			Id = id;
			Device = displayName;
			EventFilter = eventFilter;
		}

		public string Name { get; private set; }

		public DisplayId Id { get; private set; }

		public string Device { get; private set; }
		public IEventFilter EventFilter { get; }

		public bool MatchExact(EventFilterQuery query) => EventFilter.MatchExact(query);

		public bool Match(EventFilterQuery query) => EventFilter.Match(query);

		#region IComparable<DeviceFiltersGroup> members

		public int CompareTo(DeviceFiltersGroup other)
		{
			int result = Id.CompareTo(other.Id);
			if (result == 0)
				result = Device.CompareTo(other.Device);
			if (result == 0)
				result = Name.CompareTo(other.Name);
			return result;
		}

		#endregion

		public override string ToString() => Device;

		public override bool Equals(object obj) => Equals(obj as DeviceFiltersGroup);

		public bool Equals(DeviceFiltersGroup other)
		{
			if (ReferenceEquals(this, other))
				return true;

			return other != null &&
			       other.Name == Name &&
			       other.Id == Id &&
			       Equals(other.Device, Device);
		}

		/// <summary>
		/// The hash is computed on first use and cached. This holds because Name has a private
		/// setter that is assigned only in the constructor.
		/// </summary>
		public override int GetHashCode()
			=> _hashCode ?? (_hashCode = HashCodeUtility.GetHashForObjects(new object[] { Name })).Value;
	}
}
