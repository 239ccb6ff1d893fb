namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// What the older devices tab's camera page (111 HostableTypeDescriptor) does to a device's equipment: a generic
    /// device rebuilds its topology, another goes back to its repository configuration.
    /// </summary>
    public partial interface IIpDevice
    {
        bool IsGeneric { get; }

        void UpdateGenericTopology();

        void ResetEquipment();
    }
}
