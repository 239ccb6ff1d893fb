namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// A button on a camera's video frame that changes the frame when dragged; placed along the frame by an offset.
    /// </summary>
    public interface ICameraVideoFrameChangeButton
    {
        void SetPosition(float offset);
    }
}
