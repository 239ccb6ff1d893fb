using System;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Типы состояний приложения в монитор-вью.
    /// </summary>
    [Flags]
    public enum MonitoringModeType
    {
        /// <summary>
        /// Normal is 0, so HasFlag(Normal) is always true; compare with == to test for it.
        /// </summary>
        Normal = 0x000,
        LayoutEditing = 0x001,
        ImmersionNormal = 0x002,
        /// <summary>
        /// 0x003 is ImmersionNormal | LayoutEditing.
        /// </summary>
        ImmersionEditing = 0x003,
        Searching = 0x004,
        /// <summary>
        /// 0x006 is ImmersionNormal | Searching.
        /// </summary>
        ImmersionSearching = 0x006,
        /// <summary>
        /// 0x009 is LayoutEditing plus the bit 0x008, which has no name of its own, so
        /// HasFlag(LayoutEditing) is also true for CellFixing.
        /// </summary>
        CellFixing = 0x009,
        // The video channel's name for searching (133 VideoChannel).
        Search = Searching,
        // older contract's names, for their callers (133 VideoChannel)
        Operative = 0x010,
        Mosaic = 0x020,
        Clustering = 0x040,
        // older contract's name, for its callers (133 ZoomViewPresenter)
        Stream = 0x080,
        // older contract's name, for its callers (133 ArchiveQueryPresenter)
        ConnectedSolo = 0x100,
        // The object tree panel's name for searching (119 ObjectTreePanelController)
        InSearch = Searching,
        // another generation's modes, for their callers (133 ObjectTreeSidePanel); nothing enters them here
        LiveMonitoring = 0x200,
        ControlCenter = 0x400,
        // another generation's modes, for their caller (133 ObjectTreeTabPanel); nothing enters them here
        Extended = 0x800,
        VMS = 0x1000,
        // another generation's mode, for its caller (133 ObjectTreePanel, which shows check boxes for the map's cameras
        // in it); nothing enters it here
        Map = 0x2000
    }
}
