using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Ptz {
	
	#region Enums
	/// <summary>
	/// Состояние функции PTZ-трекинга
	/// </summary>
  public enum ETagAndTrackMode {
    /// <summary>
    /// Выключить (только ручное управление)
    /// </summary>
    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_OFF")] TagAndTrackEventTypeOff = 0,

    /// <summary>
    /// Только Manual (высший приоритет)
    /// </summary>
    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_MANUAL")] TagAndTrackEventTypeManual = 1,

    /// <summary>
    /// Только Automatic (средний приоритет)
    /// </summary>
    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_AUTOMATIC")] TagAndTrackEventTypeAutomatic = 2,

    /// <summary>
    /// User+Automatic (низший приоритет)
    /// </summary>
    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_USER_PRIORITY")] TagAndTrackEventTypeUserPriority = 3,

    /// <summary>
    /// User+Automatic+Manual (высший и низший приоритет)
    /// </summary>
    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_USER_PRIORITY_MANUAL")] TagAndTrackEventTypeUserPriorityManual = 4,

    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_OFF", PreferredAlias = false)] Off = 0,

    [pbr::OriginalName("TAG_AND_TRACK_EVENT_TYPE_OFF", PreferredAlias = false)] None = 0,
  }
	#endregion
}
