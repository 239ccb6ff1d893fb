/*
 * Settable setup data keyed by Id; the nullable monitor, position and activate values can be left
 * unset, while the panel-hiding and main-monitor flags default to false.
 */
using System.Drawing;

namespace DRAREREX.Application.Common
{
    public class MonitorSetupParams
    {
        public string Id { get; set; }
        public int? Monitor { get; set; }
        public Rectangle? Position { get; set; }
        public bool? Activate { get; set; }
        public bool HideAlertPanel { get; set; }
        public bool HideMapPanel { get; set; }
        public bool HideEventPanel { get; set; }
        public bool MainMonitor { get; set; }

    }
}
