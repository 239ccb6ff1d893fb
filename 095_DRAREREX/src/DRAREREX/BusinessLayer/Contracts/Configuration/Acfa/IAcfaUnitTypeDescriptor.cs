namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// An access-control (ACFA) controller unit, with the groups it belongs to (111 AcfaConfigurableObject, the
    /// device and group trees; 017's AcfaConfigurator makes its AcfaUnitTypeDescriptor for UnitType.Acfa).
    /// </summary>
    public interface IAcfaUnitTypeDescriptor : IUnitTypeDescriptor
    {
        IGroupMembership GroupMembership { get; }
    }
}
