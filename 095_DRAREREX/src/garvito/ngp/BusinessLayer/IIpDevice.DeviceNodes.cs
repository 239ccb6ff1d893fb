namespace garvito.ngp.BusinessLayer
{
    public partial interface IIpDevice
    {
        /// <summary>Whether the device holds device nodes (133 MapObjectTreePanel lists only such devices).</summary>
        bool IsDeviceNodesSupported { get; }
    }
}
