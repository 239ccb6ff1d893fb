namespace DRAREREX.BusinessLayer.Contracts.TimeCompressor
{
    /// <summary>
    /// One point of a track history: the frame's timestamp (as a timestamp qword) and the object's
    /// box edges in that frame.
    /// </summary>
    public struct FrameInfo
    {
        public ulong frameTime;
        public float left;
        public float top;
        public float right;
        public float bottom;
    }
}
