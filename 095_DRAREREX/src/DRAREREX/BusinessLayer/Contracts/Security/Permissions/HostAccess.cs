using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
	/// <summary>
	/// Доступы к устройствам видеонаблюдения
	/// </summary>
	[Serializable]
	public enum HostAccess
	{
		/// <summary>
		/// Выборочные права
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_HostDevicesAccess_NotSelected")]
		Custom = 0,
		
		/// <summary>
		/// Нет доступа
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_NoAccess")]
		NoAccess = 1,

		/// <summary>
		/// Доступ к архиву только
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_OnlyArchive")]
		OnlyArchive = 2,

		/// <summary>
		/// Мониторинг + Общий доступ на взятие под охрану
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_MonitoringOnProtection")]
		MonitoringOnProtection = 3,
	
		/// <summary>
		/// Доступ к мониторингу
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_Monitoring")]
		Monitoring = 4,

		/// <summary>
		/// Доступ к просмотру
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_Archive")]
		MonitoringArchive = 5,
	
		/// <summary>
		/// Доступ к управлению архивом, но без Мастера создания объектов
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_MonitoringArchiveManage")]
		MonitoringArchiveManage = 6,
	
		/// <summary>
		/// all + Редактирование конфигурации (Только Admin).
		/// </summary>
		[LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_FullAccess")]
		FullAccess = 7
	}
}
