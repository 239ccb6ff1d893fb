namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// The domain unit: the root of a domain's configuration tree, named by its display name.
    /// </summary>
    public interface IDomainUnitTypeDescriptor : IUnitTypeDescriptor
    {
    }

    /// <summary>
    /// An external real-time recognizer unit.
    /// </summary>
    public interface IRealtimeRecognizerExternalUnitTypeDescriptor : IUnitTypeDescriptor
    {
    }
}
