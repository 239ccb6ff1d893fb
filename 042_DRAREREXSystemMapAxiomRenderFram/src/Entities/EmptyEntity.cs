namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// An entity with a scene node and nothing drawn: it holds other entities (a geo map plane's markers) under a
    /// transform of its own.
    /// </summary>
    internal class EmptyEntity : SceneEntityBase
    {
        public EmptyEntity(MapScene scene) : base(scene)
        {
        }
    }
}
