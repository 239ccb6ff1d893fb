namespace DRAREREX.System.MomentQuest.Contract.Factory
{
    /// <summary>
    /// A parameter whose value is a zone polygon.
    /// </summary>
    public interface IPolygonParameter
    {
    }
}
