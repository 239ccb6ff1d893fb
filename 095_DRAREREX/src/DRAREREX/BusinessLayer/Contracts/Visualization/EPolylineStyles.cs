namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// Line pattern of a polyline visualization, as the device's visualization names it ("solid",
    /// "dotted", "dashed"); Undefined draws no line (an area without an outline).
    /// </summary>
    public enum EPolylineStyles
    {
        Undefined,
        Solid,
        Dotted,
        Dashed
    }
}
