/*
 * Parameter holders derived from Params that carry constructor values: a video storage access
 * point with render-to-texture settings, an app data magic value and port index, audio volume and
 * balance, and a text data length.
 */
namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public class CompositeVideoRenderToTextureParams : Params
    {
        public string VideoStorageSourceAccessPoint { get; }
        public VideoRenderToTextureParams Vrt { get; }

        public CompositeVideoRenderToTextureParams(string videoStorageSourceAccessPoint, VideoRenderToTextureParams vrt)
        {
            VideoStorageSourceAccessPoint = videoStorageSourceAccessPoint;
            Vrt = vrt;
        }
    }

    public class AppDataParams : Params
    {
        public int Magic { get; }
        public int MainPortIndex { get; }

        public AppDataParams(int magic, int mainPortIndex)
        {
            Magic = magic;
            MainPortIndex = mainPortIndex;
        }
    }
    
    public class AudioParams : Params
    {
        /// <summary>
        /// Volume is the only property here with a setter, so it can change after construction;
        /// Balance stays fixed.
        /// </summary>
        public short Volume { get; set; }
        public short Balance { get; }

        public AudioParams(short volume, short balance)
        {
            Volume = volume;
            Balance = balance;
        }        
    }

    public class TextDataParams : Params
    {
        public int Length { get; }

        public TextDataParams(int length)
        {
            Length = length;
        }
    }
}
