using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Configuration of an audio monitor service: the source it plays and the volume, 0 to 100.
    /// </summary>
    public class AudioMonitorConfig : BoostConfig
    {
        public string sSource = string.Empty;
        public int Volume = 100;
    }
}
