namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using Norvivio.Bl.Config;
    using System.ComponentModel;

    /// <summary>
    /// Unit factory for camera streaming.
    /// </summary>
    public interface IVideoStreamingUnitFactory: IUnitFactory, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates video streaming unit.
        /// </summary>
        /// <param name="streamingId">An integer stream id defining its steaming.</param>
        Unit Create(int streamingId);
    }
}
