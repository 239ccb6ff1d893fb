namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Static image identified by name.
    /// </summary>
    public interface ISimpleImage : ISprite, IMouseSupport
    {
        string ImageName { get; }
    }
}
