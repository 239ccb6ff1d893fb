using System;


namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{   
    /// <summary>
    /// Bitmask of rights. For example, LiveVideoTab|ArchiveTab = 0x03 gives both tabs and nothing
    /// else.
    /// </summary>
    [Flags]
    public enum VideoChannelControlAccess
    {
        /// <summary>
        /// Zero means no bit is set, so every flag check fails.
        /// </summary>
        NoAccess                = 0x00,     // Нет прав доступа
        LiveVideoTab            = 0x01,     // Доступ к прямому видео
        ArchiveTab              = 0x02,     // Доступ к архиву
        VisualEffectsMenuItem   = 0x08,     // Доступ к меню "Визуальные эффекты"
        DigitalZoomMenuItem     = 0x10,     // Доступ к меню "Цифровой зум"
        ProtectionOnOffMenuItem = 0x20,     // Доступ к меню "Включить/выключить защиту"
        ExportToScreenshotMenuItem = 0x40,  // Доступ к меню "ЭкспортВСкриншот"
        ExportToAviMenuItem     = 0x80,     // Доступ к меню "ЭкспортВФильм"
        ZoomButton              = 0x100,   // Доступ к меню "Цифровой зум"
        OnlyView                = 0x200,    // Только видеть видео в канале
        SearchTab               = 0x0400,   // Доступ к поиску
        OnlyViewOnArm           = 0x0800,    // видеть видео в канале только в состоянии "На охране"
        AllowMenuButton         = 0x1000,    // Доступ к меню "Меню канала"
        CommentButton           = 0x2000,    // Доступ к кнопке "Добавить комментарий"
        Replication             = 0x4000,    // Доступ к кнопке "Репликация"
        RemoveButton            = 0x8000,
        /// <summary>
        /// All 16 low bits are set, so FullAccess passes every flag check above.
        /// </summary>
        FullAccess              = 0xFFFF,   // Полный доступ
        // PTZ control of the camera, in the free bit 0x04 (view-only tuners grant it alone).
        Ptz                     = 0x04,
        // Other names callers use: None, DisableAll and Undefined (the OR identity) are no access;
        // ArmCamera hides a channel whose camera is not armed, as OnlyViewOnArm.
        None                    = NoAccess,
        DisableAll              = NoAccess,
        Undefined               = NoAccess,
        ArmCamera               = OnlyViewOnArm,
        // The video channel's names (133 VideoChannel, menu builders): live access decides whether
        // a channel may show alerts live; arming is the protection on/off menu.
        AccessToAlert           = LiveVideoTab,
        AccessToArchive         = ArchiveTab,
        ViewAccess              = OnlyView,
        ConfigureAccess         = AllowMenuButton,
        ZoomableAccess          = ZoomButton,
        Visualization           = VisualEffectsMenuItem,
        Image_Manipulation      = DigitalZoomMenuItem,
        Arm                     = ProtectionOnOffMenuItem,
        // The substrates' names (133 BaseSubstrateWithBottomToolbar, ArchiveSubstrate) for the live and archive tabs
        Live                    = LiveVideoTab,
        Archive                 = ArchiveTab,
        // The substrate toolbars' names (119 SubstrateToolBarsController): switching back to live, and archive playback
        ImmersiveControl        = LiveVideoTab,
        Playback                = ArchiveTab
    }
}
