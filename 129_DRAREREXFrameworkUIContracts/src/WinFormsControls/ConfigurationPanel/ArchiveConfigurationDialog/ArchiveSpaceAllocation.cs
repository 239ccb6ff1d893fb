/*
 * Pairs node space info with a collection of archives. Two allocations are equal when their space
 * info is equal and their archive collections match regardless of order.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Config;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class ArchiveSpaceAllocation : IEquatable<ArchiveSpaceAllocation>
	{
		public SpaceInfo NodeSpaceInfo { get; set; }
		public IReadOnlyCollection<ArchiveInfo> Archives { get; set; }

		#region Implementation of IEquatable<ArchiveSpaceAllocation>


		public bool Equals(ArchiveSpaceAllocation other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// With two arguments this is the static object.Equals, so null space info on either
			// side is handled without throwing.
			return Equals(NodeSpaceInfo, other.NodeSpaceInfo) 
			       && Archives.CollectionEqualsWithoutOrder(other.Archives);
		}

		#endregion

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return Equals(obj as ArchiveSpaceAllocation);
		}

		public override int GetHashCode()
		{
			// Only NodeSpaceInfo is hashed. Equal allocations always have equal space info, so
			// this stays consistent with the order-free comparison of archives.
			return NodeSpaceInfo == null ? 0 : NodeSpaceInfo.GetHashCode();
		}
	}
}
