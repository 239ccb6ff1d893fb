namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// The adapter that stands for no access-control device; the map tells it from a real one by this type.
/// </summary>
public interface INullAcfaComponentAdapter : IAcfaComponentAdapter
{
}
