/*
 * Mutable result pairing a viewport id with its measured bitrate and frame rate.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    public class GetVideoStatisticsCommandResult
    {
        public ushort ViewportId { get; set; }
        public long Bitrate { get; set; }
        public float Fps { get; set; }
    }
}
