namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// A marker that carries a line drawn on the map with it (a device node's cabling, a counter's counting line).
    /// </summary>
    public interface IMarkerWithLine
    {
        PolylineData LinePoints { get; set; }
    }
}
