using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents equipment visibility.
    /// </summary>
    [Flags]
    public enum EquipmentVisibility
    {
        /// <summary>
        /// Do not display any equipments.
        /// </summary>
        Nothing = 0,

        /// <summary>
        /// Display sensors.
        /// </summary>
        SensorMonitor = 1,

        /// <summary>
        /// Display relays.
        /// </summary>
        RelayMonitor = 2,

        /// <summary>
        /// Display links.
        /// </summary>
        LinksMonitor = 4,
        /// <summary>
        /// Display detectors. All does not include this flag, so All covers only sensors, relays
        /// and links; test for detectors on its own.
        /// </summary>
        DetectorsMonitor = 8,

        /// <summary>
        /// Display sensors, relays and links.
        /// </summary>
        All = SensorMonitor | RelayMonitor | LinksMonitor,

        // The video channel's names for the same flags (133 VideoChannel).
        None = Nothing,
        Sensors = SensorMonitor,
        Relays = RelayMonitor,
        Links = LinksMonitor
    }
}
