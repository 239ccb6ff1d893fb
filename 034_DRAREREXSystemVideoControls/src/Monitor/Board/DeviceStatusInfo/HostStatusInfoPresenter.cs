/*
 * Turns one host's status snapshot into display values for a monitoring board: a severity for each
 * of CPU, network, archive and power, an overall severity, camera ring fill angles and text for
 * tooltips and table rows. The constructor computes everything once, in an order that matters, and
 * the getters only format the stored results. Camera presenters are built first, because the
 * replication estimate, the overall state and the ring angles read them. The per-camera severities
 * come from each CameraStatusInfoPresenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
	public class HostStatusInfoPresenter : IHostStatusInfoObject
	{
		/// <summary>
		/// Thresholds are inclusive percentages: a value at or above YELLOW is Warning, and at or
		/// above RED is Error. With CPU, 90 gives Warning and 95 gives Error.
		/// </summary>
		private const int HOST_CPU_RED_VALUE = 95;
		private const int HOST_CPU_YELLOW_VALUE = 85;
		/// <summary>
		/// Network red is 101, so a value of 100% still gives only Warning.
		/// </summary>
		private const int HOST_NET_RED_VALUE = 101;
		private const int HOST_NET_YELLOW_VALUE = 70;
		/// <summary>
		/// For discarded archive samples, any value from 1% up is Warning and 10% up is Error.
		/// </summary>
		private const int HOST_ARCHIVE_RED_VALUE = 10;
		private const int HOST_ARCHIVE_YELLOW_VALUE = 1;
		public HostStatusInfoPresenter(Contracts.Controls.Monitor.Board.HostStatusInfo hostInfo, string displayName)
		{
			this.HostContainer = hostInfo.HostContainer;
			// A null or empty camera list becomes an empty array, so later LINQ calls never see
			// null.
			this.CameraInfoPresenters = hostInfo.CameraStatuses != null && hostInfo.CameraStatuses.Count > 0
				? hostInfo.CameraStatuses.Select(c => new CameraStatusInfoPresenter(c)).ToArray<ICameraStatusInfoObject>()
				: Array.Empty<ICameraStatusInfoObject>();
			this.DisplayName = displayName;
			// IsAlive and IsLoading must be set before the getStateFor calls below, which return
			// None for a host that is not alive or still loading.
			this.IsLoading = !hostInfo.IsRealData;
			this.IsAlive = hostInfo.IsActive;
			this.IsAbsent = hostInfo.IsAbsent;
			this.CpuUsagePercent = hostInfo.CpuUsagePercent;
			this.NetUsagePercent = hostInfo.NetUsagePercent;
			this.ArchiveDiscardedSamplesPercent = hostInfo.TotalArchiveDiscardedSamplesPercent;
			// This has to come after CameraInfoPresenters is assigned, because it reads the camera
			// presenters.
			this.ReplicationFinishEstimation = getReplicationFinishEstimation();
			this.CPUSeverity = getStateFor(HOST_CPU_RED_VALUE, HOST_CPU_YELLOW_VALUE, CpuUsagePercent);
			this.HDDSeverity = getStateFor(HOST_ARCHIVE_RED_VALUE, HOST_ARCHIVE_YELLOW_VALUE, ArchiveDiscardedSamplesPercent);
			this.NetSeverity = getStateFor(HOST_NET_RED_VALUE, HOST_NET_YELLOW_VALUE, NetUsagePercent);
			// PowerStatus is not assigned in this constructor, so this reads the property's
			// current value. Reusing the archive yellow threshold of 1 means any status value of 1
			// or more gives Warning.
			this.PowerSeverity = getStateFor(Int32.MaxValue, HOST_ARCHIVE_YELLOW_VALUE, (int)this.PowerStatus); //Int32.MaxValue значит, что если любое рассчитанное значение, на самом деле равное int (для powerStatus state[0..2]) будет сравнено с Int32.MaxValue, то оно всегда будет либо равно, либо меньше nax.
			// The indicator severities above must already be set, because getCommonState combines
			// them.
			this.CommonStateSeverity = getCommonState();
			// Only enabled cameras form the denominator. The numerator in
			// getRoundDegreeByCameraStateCount counts every camera.
			var cameraCount = this.CameraInfoPresenters.Count(cam => cam.StatusInfo.IsEnabled);
			this.RoundRedFillDegree = getRoundDegreeByCameraStateCount(StatusSeverity.Error, cameraCount);
			this.RoundYellowFillDegree = getRoundDegreeByCameraStateCount(StatusSeverity.Warning, cameraCount);
		}


		public static string NetStatusTitle
		{
			get
			{
				return Framework.UI.LocalizableResources.StringResources.HostStatusPanel_Net;
			}
		}

		public static string HDDTitle
		{
			get
			{
				return Framework.UI.LocalizableResources.StringResources.HostStatusPanel_HDD;
			}
		}

		public static string CpuTitle
		{
			get
			{
				return Framework.UI.LocalizableResources.StringResources.HostStatusPanel_CPU;
			}
		}

		public static string PowerStatusTitle
		{
			get
			{
				return Framework.UI.LocalizableResources.StringResources.HostStatusPanel_Power;
			}
		}

		public ICameraStatusInfoObject[] CameraInfoPresenters { get; private set; }

		public bool IsAlive { get; private set; }

		public bool IsLoading { get; private set; }

		public bool Disabled
		{
			get { return this.IsAbsent; }
		}

		public static string ReplicationFinishEstimationTitle
		{
			get
			{
				return Framework.UI.LocalizableResources.StringResources.CameraStatusInfo_ReplicationFinishEstimation;
			}
		}

		public string DisplayName { get; private set; }


		public static string HostName
		{
			get
			{
				return Framework.UI.LocalizableResources.StringResources.HostStatusInfoPresenter_HostName;
			}
		}

		public IStatusHostContainer HostContainer { get; private set; }

		public bool IsAbsent { get; private set;	}

		public int CpuUsagePercent { get; private set; }

		public int NetUsagePercent { get; private set;	}

		public HostPowerStatus PowerStatus { get; private set; }

		public int ArchiveDiscardedSamplesPercent { get; private set; }

		public float RoundRedFillDegree { get; private set;	}

		public float RoundYellowFillDegree {
			get;
			private set;
		}

		public StatusSeverity CommonStateSeverity {
			get;
			private set;
		}

		public StatusSeverity CPUSeverity {
			get;
			private set;
		}

		public StatusSeverity NetSeverity {
			get;
			private set;
		}

		public StatusSeverity HDDSeverity {
			get;
			private set;
		}

		public StatusSeverity PowerSeverity {
			get;
			private set;
		}

		public TimeSpan? ReplicationFinishEstimation { get; private set; }

		/// <summary>
		/// An unknown estimate gives an empty string, not a zero duration.
		/// </summary>
		public string ReplicationFinishEstimationText
		{
			get
			{
				if (!this.ReplicationFinishEstimation.HasValue)
				{
					return string.Empty;
				}
				return ReplicationFinishEstimation.Value.FormatAsDaysOrMinutesWithPostfix(true);
			}
		}

		/// <summary>
		/// None means the host is dead or still loading, so no percentage is shown. Normal, Warning
		/// and Error all show the number.
		/// </summary>
		public string CpuUsagePercentMessage
		{
			get
			{
				if (this.CPUSeverity != StatusSeverity.None)
					return getPercentString(this.CpuUsagePercent);
				return string.Empty;
			}
		}

		/// <summary>
		/// Only Normal reads as OK. Warning and Error share the warning text.
		/// </summary>
		public string HDDUsageMessage
		{
			get
			{
				if (this.HDDSeverity == StatusSeverity.None)
					return string.Empty;
				return this.HDDSeverity.IsNormalState() ? Framework.UI.LocalizableResources.StringResources.HostStatusPanel_HDDStatus_Ok : Framework.UI.LocalizableResources.StringResources.HostStatusPanel_HDDStatus_Warning;
			}
		}

		public string NetUsagePercentMessage
		{
			get
			{ 
				if (this.NetSeverity == StatusSeverity.None)
					return string.Empty;
				return getPercentString(this.NetUsagePercent);
			}
		}

		public string PowerStatusMessage {
			get
			{
				if (this.PowerSeverity == StatusSeverity.None)
					return string.Empty;
				// The power message reuses the HDD OK and warning strings.
				return this.PowerSeverity.IsNormalState() ? Framework.UI.LocalizableResources.StringResources.HostStatusPanel_HDDStatus_Ok : Framework.UI.LocalizableResources.StringResources.HostStatusPanel_HDDStatus_Warning;
			}
		}

		/// <summary>
		/// The leading empty entry stands for a header column. ToolTipInfos skips it so the
		/// remaining six titles line up with its six texts.
		/// </summary>
		public IEnumerable<string> Title
		{
			get { return 
				new List<string>
				{
					string.Empty,
					CpuTitle,
					NetStatusTitle,
					HDDTitle,
					PowerStatusTitle,
					ReplicationFinishEstimationTitle,
					Framework.UI.LocalizableResources.StringResources.HostStatusInfoPresenter_HostName
				};
			}
		}

		/// <summary>
		/// HDD and power are returned here as raw severity values rather than message strings.
		/// </summary>
		public IEnumerable<object> FullTextViewInfo
		{
			get { return 
				new List<object>
				{ 
					this.CpuUsagePercentMessage,
					this.NetUsagePercentMessage,
					this.HDDSeverity,
					this.PowerSeverity,
					this.ReplicationFinishEstimationText,
					this.DisplayName
				};
			}
		}

		public List<KeyValuePair<string, string>> ToolTipInfos
		{
			get
			{
				var infoText = new List<string>
				{
					this.CpuUsagePercentMessage,
					this.NetUsagePercentMessage,
					this.HDDUsageMessage,
					this.PowerStatusMessage,
					this.ReplicationFinishEstimationText,
					this.DisplayName
				};
				// Pairs each title with infoText by position, so both lists must keep the same
				// order and length.
				return Title.Skip(1).Select((columnName, index) => new KeyValuePair<string, string>(columnName, infoText[index])).ToList();
			}
		}

		public string ToolTipInfo
		{
			get
			{
				// This returns an empty string for a dead or still-loading host, where every
				// indicator message would be empty anyway.
				if (!this.IsAlive || this.IsLoading)
					return string.Empty;
				return CpuTitle + " " + this.CpuUsagePercentMessage + " / " + NetStatusTitle + " " + this.NetUsagePercentMessage + "\n" +
					   HDDTitle + " " + this.HDDUsageMessage + "\n" +
					   PowerStatusTitle + " " + this.PowerStatusMessage;
			}
		}

		private TimeSpan? getReplicationFinishEstimation()
		{
			var camerasWithArchiveReplicationState = this.CameraInfoPresenters.Where(cameraInfo => cameraInfo.HasArchiveReplicas).ToList();
			// If any replicating camera has no estimate, the host estimate is unknown as well,
			// because a partial maximum could understate the time left.
			if (camerasWithArchiveReplicationState.Count == 0 || camerasWithArchiveReplicationState.Any(cameraStatus => cameraStatus.ReplicationFinishEstimation == null))
				return null;
			// The host finishes when its slowest camera finishes, so the longest remaining time is
			// used.
			return camerasWithArchiveReplicationState.Max(cameraStatus => cameraStatus.ReplicationFinishEstimation.Value);
		}

		private static string getPercentString(int indicator)
		{
			return string.Format("{0}%", indicator);
		}

		private StatusSeverity getCommonState()
		{
			// The checks run from most to least decisive: absent, then not alive, then loading.
			// After that, the worst of the indicators and cameras wins.
			if (this.IsAbsent)
				return StatusSeverity.Off;
			if (!this.IsAlive)
				return StatusSeverity.Error;
			if (this.IsLoading)
				return StatusSeverity.Loading;

			var severity = this.CPUSeverity;
			if (this.NetSeverity.Worse(severity))
				severity = this.NetSeverity;
			if (this.HDDSeverity.Worse(severity))
				severity = this.HDDSeverity;
			if (this.PowerSeverity.Worse(severity))
				severity = this.PowerSeverity;

			// With no cameras, the indicator severity is used so the comparison below changes
			// nothing.
			var cameraState = CameraInfoPresenters.Any()
				? StatusSeverityComparer.Worst(CameraInfoPresenters.Select(camera => camera.CommonStateSeverity))
				: severity;
			if (cameraState.Worse(severity))
				severity = cameraState;
			return severity;
		}

		private float getRoundDegreeByCameraStateCount(StatusSeverity state, int cameraCount)
		{
			if (cameraCount == 0)
				return 0;
			// For example, 4 enabled cameras with 1 in Error gives 1/4 × 360 = 90 degrees.
			return (CameraInfoPresenters.Count(camera => camera.CommonStateSeverity == state)/(float) cameraCount)* 360f;
		}

		private StatusSeverity getStateFor(int redValue, int yellowValue, int actualValue)
		{
			if (!this.IsAlive || IsLoading)
				return StatusSeverity.None;
			var indicatorState = StatusSeverity.Normal;
			if (actualValue >= yellowValue)
				indicatorState = StatusSeverity.Warning;
			if (actualValue >= redValue)
				indicatorState = StatusSeverity.Error;
			return indicatorState;
		}
	}
}
