namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The stream of an IP device a system message is about (its MessageType parameter names it); the journal shows
    /// the video stream's messages.
    /// </summary>
    public enum IpDeviceStream
    {
        Video
    }
}
