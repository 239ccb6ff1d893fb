/*
 * XML settings with a mode, a frequency, and a list of TrackerConfig entries.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    #region Using Directives

    using garvito.ngp.Common.Config;

    #endregion Using Directives

    public class SObserverConfig
    {
        [XmlElement("mode")]
        public int mode;

        /// <summary>
        /// Defaults to 3 unless code or XML sets it. mode defaults to 0.
        /// </summary>
        [XmlElement("frequency")]
        public int frequency = 3;

        [XmlElement("trackers")]
        public BoostVector<TrackerConfig> trackers = new BoostVector<TrackerConfig>();
    }
}
