/*
 * A map marker that stands for a group of markers, with a cluster id, a total count and a lookup
 * by component name.
 */
namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IClusterMarker : IMarker
    {
        #region == Properties ==

        int ClusterId { get; }

        int TotalCount { get; }
        #endregion

        #region == Methods ==

        bool ContainsMarker(string componentName);

        #endregion
    }
}
