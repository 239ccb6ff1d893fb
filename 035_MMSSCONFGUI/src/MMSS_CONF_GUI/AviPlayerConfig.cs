using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Whether the file player decodes the file's sound before sending it.
    /// </summary>
    public enum DecodeEnum
    {
        Decode,
        NotDecode
    }

    /// <summary>
    /// Configuration of a sound file player service: the file's full path and its decode mode.
    /// </summary>
    public class AviPlayerConfig : BoostConfig
    {
        public string Path = string.Empty;
        public DecodeEnum Decode;
    }
}
