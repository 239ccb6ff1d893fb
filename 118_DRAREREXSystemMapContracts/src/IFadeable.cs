namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// A scene object that can fade in and out.
    /// </summary>
    public interface IFadeable
    {
    }
}
