namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public partial interface IDeviceNodeMarker
    {
        /// <summary>
        /// Whether the node's marker stands open by itself (133 MapObjectDialog shows it in its marker selector).
        /// </summary>
        bool AutoOpen { get; }
    }
}
