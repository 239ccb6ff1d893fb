namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// A scene entity drawn with a billboard; Link couples the entity with it.
    /// </summary>
    internal interface IEntityWithBillboard
    {
        EntityWithBillboard Link { get; }
    }
}
