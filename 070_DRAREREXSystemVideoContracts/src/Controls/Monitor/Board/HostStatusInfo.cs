using System;
using DRAREREX.Framework.BaseUtils;
using DeviceInfo = DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
	/// <summary>
	/// Состояние хоста
	/// </summary>
	public struct HostStatusInfo
	{
		/// <summary>
		/// Название хоста
		/// </summary>
		public string Name => HostContainer.Name;

		/// <summary>
		/// Состояния камер на сервере. Может быть null если статусы недоступны.
		/// </summary>
		public ICollection<DeviceInfo.ICameraStatusInfo> CameraStatuses { get; set; }

		/// <summary>
		/// Контейнер камер. Идентификация камеры осуществляется с использованием контейнера.
		/// </summary>
		public DeviceInfo.IStatusHostContainer HostContainer { get; private set; }

		/// <summary>
		/// Загрузка процессора
		/// </summary>
		public int CpuUsagePercent { get; set; }

		/// <summary>
		/// Загрузка сети
		/// </summary>
		public int NetUsagePercent { get; set; }

		/// <summary>
		/// Процент потерянных кадров архива на хосте
		/// </summary>
		public int TotalArchiveDiscardedSamplesPercent { get; set; }

		/// <summary>
		/// Активность хоста/камер
		/// </summary>
		public bool IsActive { get; set; }

		/// <summary>
		/// Данные пришли от сервера, или сгенерированны клиентом
		/// </summary>
		public bool IsRealData { get; set; }

		/// <summary>
		/// Хост или камера недоступны на сервере
		/// </summary>
		public bool IsAbsent { get; set; }

		/// <summary>
		/// Время, когда показания обновились.
		/// </summary>
		public DateTime LastUpdated { get; set; }

		/// <summary>
		/// The parameterless this() call is needed so every field is set before properties are
		/// assigned inside the struct constructor. CameraStatuses is left null.
		/// </summary>
		public HostStatusInfo(DeviceInfo.IStatusHostContainer hostContainer, bool isRealData = false, bool isAbsent = false)
			: this()
		{
			// The container must be non-null, because Name and Equals read it directly.
			HostContainer = Guard.ArgumentNotNull(hostContainer, nameof(hostContainer));
			IsRealData = isRealData;
			CpuUsagePercent = 0;
			NetUsagePercent = 0;
			TotalArchiveDiscardedSamplesPercent = 0;
			IsActive = false;
			IsAbsent = isAbsent;
		}

		/// <summary>
		/// Compares camera statuses without regard to order. IsAbsent and LastUpdated are not
		/// compared, so statuses that differ only in those count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			// A default struct has a null HostContainer, and calling Equals on it throws.
			if (!(obj is HostStatusInfo hostStatusInfo))
				return false;

			return HostContainer.Equals(hostStatusInfo.HostContainer)
				   && CpuUsagePercent == hostStatusInfo.CpuUsagePercent
				   && CollectionHelper.CollectionEqualsWithoutOrder(CameraStatuses, hostStatusInfo.CameraStatuses)
				   && TotalArchiveDiscardedSamplesPercent == hostStatusInfo.TotalArchiveDiscardedSamplesPercent
				   && IsActive == hostStatusInfo.IsActive
				   && NetUsagePercent == hostStatusInfo.NetUsagePercent
				   && IsRealData == hostStatusInfo.IsRealData;
		}

		/// <summary>
		/// Uses only fields that Equals also compares, so equal values always get the same hash.
		/// </summary>
		public override int GetHashCode() =>
			HashCodeUtility.Hash(23, HostContainer)
				.Hash(CpuUsagePercent)
				.Hash(NetUsagePercent)
				.Hash(TotalArchiveDiscardedSamplesPercent)
				.Hash(IsActive);
	}
}
