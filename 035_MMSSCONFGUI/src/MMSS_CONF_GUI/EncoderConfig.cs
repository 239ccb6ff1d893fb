using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Configuration of a video encoder service: the source it re-encodes and the picture size it
    /// produces.
    /// </summary>
    public class EncoderConfig : BoostConfig
    {
        public string source = string.Empty;
        public short width;
        public short height;
    }
}
