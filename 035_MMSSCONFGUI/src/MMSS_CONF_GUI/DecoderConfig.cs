using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Configuration of a video or audio decoder service: the source it decodes.
    /// </summary>
    public class DecoderConfig : BoostConfig
    {
        public string sSource = string.Empty;
    }
}
