namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// Whether a component is switched on.
    /// </summary>
    public enum ComponentState
    {
        Deactivated,
        Activated,
    }
}
