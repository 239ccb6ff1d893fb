namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// An access-control (ACFA) device unit, with the groups it belongs to.
    /// </summary>
    public interface IAcfaDeviceUnitTypeDescriptor : IUnitTypeDescriptor
    {
        IGroupMembership GroupMembership { get; }
    }
}
