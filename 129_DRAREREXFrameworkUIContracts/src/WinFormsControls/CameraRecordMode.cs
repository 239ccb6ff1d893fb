namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    /// <summary>
    /// Режим записи видео.
    /// </summary>
    public enum CameraRecordMode : byte
    {
        /// <summary>
        /// Permanently starts at 0x02, and 0x01 is not used.
        /// </summary>
        None = 0x00,                // Не задано
        Permanently = 0x02,         // Всегда
        InsideOfTimeZone = 0x04,    // В заданный временной период
        OnDemand = 0x08,            // По требованию
        /// <summary>
        /// 0x18 is OnDemand | 0x10, so HasFlag(OnDemand) is also true here; compare with ==.
        /// </summary>
        ByMotion = 0x18,            // В заданные периоды времени при детектировании движения
        /// <summary>
        /// 0x38 is ByMotion | 0x20, so HasFlag(ByMotion) is also true for this mode.
        /// </summary>
        ByEmbeddedMotion = 0x38     // В заданные периоды времени при детектировании встроенного детектора
    }
}
