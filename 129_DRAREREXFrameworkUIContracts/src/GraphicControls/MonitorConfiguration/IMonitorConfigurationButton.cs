/*
 * Button that takes a list of Monitor entries with a total aspect ratio and exposes a Bitmap for
 * that configuration.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration
{
    public interface IMonitorConfigurationButton : ISimpleButton
    {
        Bitmap MonitorConfigurationBitmap { get; }
        void SetMonitorConfiguration(IList<Monitor> configuration, float totalAspectRatio);
    }
}
