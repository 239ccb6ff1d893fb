namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Drawing style for a line: plain, or with an arrow along or perpendicular to it.
    /// </summary>
    public enum LineType
    {
        Default,
        Arrow,
        PerpendicularArrow
    }
}
