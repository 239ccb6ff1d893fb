using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    /// <summary>SensorView's style</summary>
    [Serializable]
    public class SensorViewStyle : ISensorViewStyle
    {
        /// <summary>
        /// Gets or sets the name of the resource.
        /// </summary>
        /// <value>
        /// The name of the resource.
        /// </value>
        public string ResourceName { get; set; }

        /// <summary>Gets or sets the size of the icon.</summary>
        /// <value>The size of the icon.</value>
        public Size IconSize { get; set; }

        /// <summary>Icon color in DisarmedNormal state</summary>
        public Color DisarmedNormalColor { get; set; }

        /// <summary>Icon color in DisarmedTriggered state</summary>
        public Color DisarmedTriggeredColor { get; set; }

        /// <summary>Icon color in ArmedNormal state</summary>
        public Color ArmedNormalColor { get; set; }

        /// <summary>Icon color in ArmedTriggered state</summary>
        public Color ArmedTriggeredColor { get; set; }

        /// <summary>Icon color in Disabled state.</summary>
        public Color DisabledColor { get; set; }
    }
}
