namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// Whether a component is switched on.
    /// </summary>
    public enum ComponentState
    {
        Deactivated,
        Activated,

        /// <summary>
        /// Names other callers give the same two states.
        /// </summary>
        CS_Disabled = Deactivated,
        CS_Activated = Activated,
        Disabled = Deactivated,
        Enabled = Activated,
        ComponentHealthy = Activated,
    }
}
