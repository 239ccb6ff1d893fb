/*
 * Names the modes of video data, from not connected and live to archive and snapshot.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    public enum VideoDataMode
    {
        NotConnected,
        Live,
        MultiArchive,
        SingleArchive,
        Snapshot
    }
}
