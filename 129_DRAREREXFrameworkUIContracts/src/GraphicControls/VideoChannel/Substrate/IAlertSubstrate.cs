namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    using Framework.UI.Contracts.GraphicControls.Widget;

    /// <summary>
    /// Control used for displaying alert details information in alert mode.
    /// Start/stop trigge events can be observed
    /// </summary>
    public interface IAlertSubstrate :
        IWidget,
        IBaseCustomSubstrate
    {
        /// <summary>
        /// Gets the rollback bottom toolbar.
        /// </summary>
        ISubstrateBottomToolbar RollbackBottomToolbar { get; }

        /// <summary>
        /// Sets the alert initiator information.
        /// </summary>
        /// <param name="text">The text.</param>
        void SetAlertInitiatorInfo(string text);

        /// <summary>
        /// Add custom containers
        /// </summary>
        /// <param name="bottomControl"></param>
        void AddCustomContainers(IGraphicControl bottomControl);
    }
}
