namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represent object that support cache image.
    /// </summary>
    public interface ICacheSupported
    {
        /// <summary>
        /// Cache that reuses tile images.
        /// </summary>
        ITileImageCache ImageCache { get; }
    }
}
