using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Style of a marker entity drawn as a billboard.
    /// </summary>
    public interface IMarkerEntityStyle : IBillboardStyle
    {
    }

    /// <summary>
    /// Gives an entity its material and the outline used for hit testing. Both may depend on the
    /// entity's state.
    /// </summary>
    public interface IMarkerEntityStyle<T> where T : class, IMarkerEntity<IMarker>
    {
        string GetMaterialName(T entity);
        Point[] GetBoundingAreaVertices(T entity);
    }
}
