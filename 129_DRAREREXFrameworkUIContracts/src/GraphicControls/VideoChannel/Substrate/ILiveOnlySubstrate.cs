namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    /// <summary>
    /// Substrate with the bottom toolbar shown over a tile that has live video only.
    /// </summary>
    public interface ILiveOnlySubstrate : IBaseCustomSubstrate
    {
    }
}
