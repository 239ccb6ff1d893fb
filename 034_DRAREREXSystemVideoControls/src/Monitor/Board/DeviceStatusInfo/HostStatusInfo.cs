/*
 * Holds a mutable status snapshot for one host: CPU and network usage percentages, a per-camera
 * status list, rarely changing data, active and exist flags, and whether the data is real. New
 * instances start with zero usage, an empty camera list, fresh rarely-changed data and both flags
 * false. Copy builds an independent list and clones the rarely-changed data. Equals compares every
 * field, with the camera list checked through an order-insensitive helper.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
	public class HostStatusInfo : IHostStatusInfo
	{
		public IList<ICameraStatusInfo> CameraStatusList { get; set; }

		public bool IsRealData { get; private set; }

		public IStatusHostContainer HostContainer { get; private set; }

		public int CpuUsagePercent { get; set; }

		public int NetUsagePercent { get; set; }

		public IHostRarelyChangedData RarelyChangedData { get; set; }

		public bool IsActive { get; set; }
		public bool IsExist { get; set; }

		/// <summary>
		/// The host container is required through Guard. isRealData defaults to false and cannot
		/// change after construction.
		/// </summary>
		public HostStatusInfo(IStatusHostContainer hostContainer, bool isRealData = false)
		{
			HostContainer = Guard.ArgumentNotNull(hostContainer, "hostContainer");
			IsRealData = isRealData;
			CameraStatusList = new List<ICameraStatusInfo>();
			CpuUsagePercent = 0;
			NetUsagePercent = 0;
			RarelyChangedData = new HostRarelyChangedData();
			IsActive = false;
			IsExist = false;
		}

		/// <summary>
		/// Red is checked after yellow, so red wins when both thresholds are reached. With red 90
		/// and yellow 70: 50 gives Green, 80 gives Yellow, 95 gives Red. Reaching a threshold
		/// exactly counts.
		/// </summary>
		public static StatusObjectSectionState GetStateFor(int redValue, int yellowValue, int actualValue)
		{
			StatusObjectSectionState result = StatusObjectSectionState.Green;
			if (actualValue >= yellowValue)
			{
				result = StatusObjectSectionState.Yellow;
			}
			if (actualValue >= redValue)
			{
				result = StatusObjectSectionState.Red;
			}
			return result;
		}

		public IHostStatusInfo Copy()
		{
			// The same container instance is shared with the copy rather than cloned.
			IHostStatusInfo result = new HostStatusInfo(HostContainer, IsRealData);
			result.CpuUsagePercent = CpuUsagePercent;
			result.RarelyChangedData = RarelyChangedData.Clone();
			result.IsActive = IsActive;
			result.IsExist = IsExist;
			result.NetUsagePercent = NetUsagePercent;

			// The new list holds the same camera objects, so adding to one list leaves the other
			// alone. Changing a camera entry is seen through both.
			result.CameraStatusList = new List<ICameraStatusInfo>(CameraStatusList);
			return result;
		}

		public override bool Equals(object obj)
		{
			// A null argument or a different type yields false. The is check also admits
			// subclasses.
			if (!(obj is HostStatusInfo))
			{
				return false;
			}

			HostStatusInfo another = (HostStatusInfo)obj;
			return (HostContainer.Equals(another.HostContainer) && CpuUsagePercent == another.CpuUsagePercent
				&& CollectionHelper.CollectionEqualsWithoutOrder(CameraStatusList, another.CameraStatusList)
				&& RarelyChangedData.Equals(another.RarelyChangedData)
				&& IsActive == another.IsActive
				&& IsExist == another.IsExist
				&& NetUsagePercent == another.NetUsagePercent
				&& IsRealData == another.IsRealData);
		}

		/// <summary>
		/// The hash is folded from the seed in a fixed field order. The camera list and IsRealData
		/// are left out, so hosts differing only in those share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = HashCodeUtility.Hash(HashCodeUtility.SEED, HostContainer);
			hashCode = HashCodeUtility.Hash(hashCode, CpuUsagePercent);
			hashCode = HashCodeUtility.Hash(hashCode, RarelyChangedData);
			hashCode = HashCodeUtility.Hash(hashCode, IsActive);
			hashCode = HashCodeUtility.Hash(hashCode, IsExist);
			hashCode = HashCodeUtility.Hash(hashCode, NetUsagePercent);
			return hashCode;
		}
	}
}
