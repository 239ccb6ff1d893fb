/*
 * Holds x, y, w and h values read from XML rooted at configuration.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace MONITOR_UI
{    
    [XmlRoot("configuration")]
    public class MonitorLayoutConfig
    {
        public double x = 0;        
        public double y = 0;        
        /// <summary>
        /// The w and h defaults depend on the primary screen's working area: a 1600-pixel-wide area
        /// gives w = 25.
        /// </summary>
        public double w = 40000d / Screen.PrimaryScreen.WorkingArea.Width;
        public double h = 30000d / Screen.PrimaryScreen.WorkingArea.Height;
    }
}
