/*
 * Declares the source kinds video, audio and unknown as an enum.
 */
namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Members take values 0, 1, 2 in order, so reordering changes them.
    /// </summary>
    public enum SourceType { ST_Video, ST_Audio, ST_Unknown}
}
