/*
 * A value type that pairs an overall archive workload state with a map of states for each archive,
 * and compares both for equality. Only the constructor creates the dictionary, so
 * default(HostRarelyChangedData) has a null ArchivesStatus.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
	public struct HostRarelyChangedData : IHostRarelyChangedData
	{
		public HostRarelyChangedData(WorkloadState workloadState)
			: this()
		{
			ArchivesStatus = new Dictionary<IArchive, WorkloadState>();
			TotalArchiveState = workloadState;
		}

		#region IHostRarelyChangedData

		public IHostRarelyChangedData Clone()
		{
			// The cast to the interface boxes the struct, so the property set on the next line
			// changes the same boxed instance that is returned.
			var instance = (IHostRarelyChangedData)new HostRarelyChangedData(TotalArchiveState);
			// Replaces the empty dictionary made by the constructor with the result of
			// CreateBufferedDictionary on this instance's map.
			instance.ArchivesStatus = ArchivesStatus.CreateBufferedDictionary();

			return instance;
		}

		public IDictionary<IArchive, WorkloadState> ArchivesStatus { get; set; }

		public WorkloadState TotalArchiveState { get; set; }

		#endregion

		#region Public methods

		public override bool Equals(object obj)
		{
			if (!(obj is HostRarelyChangedData))
			{
				return false;
			}

			var other = (HostRarelyChangedData)obj;

			// Equal only when the total states match and the two maps match under
			// CollectionEqualsWithoutOrder.
			return (ArchivesStatus.CollectionEqualsWithoutOrder(other.ArchivesStatus) && TotalArchiveState == other.TotalArchiveState);
		}

		public override int GetHashCode()
		{
			// The hash is seeded with the total state, and the map is folded in next.
			int hash = HashCodeUtility.Hash(HashCodeUtility.SEED, TotalArchiveState);
			hash = HashCodeUtility.Hash(hash, ArchivesStatus);

			return hash;
		}

		#endregion
	}
}
