namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Statistics of one endpoint as a host reports them: the stream part (bitrate, frame rate,
    /// stream type) and the frame size part, each naming the endpoint it belongs to.
    /// </summary>
    public struct SEndpointStatistics
    {
        public SStreamStatistics StreamStatistics;

        public SSizeStatistics SizeStatistics;
    }

    public struct SStreamStatistics
    {
        public string EndpointName;

        public long Bitrate;

        public float FPS;

        public int StreamType;
    }

    public struct SSizeStatistics
    {
        public string EndpointName;

        public int Width;

        public int Height;
    }
}
