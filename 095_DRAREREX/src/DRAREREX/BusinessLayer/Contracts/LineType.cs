namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Drawing style for a line: plain, or with an arrow along or perpendicular to it.
    /// </summary>
    public enum LineType
    {
        Default,
        Arrow,
        PerpendicularArrow,
        // The metadata drawer's names (003 DetectorMetadataDrawer): arrows across the line, or along it
        Linear = PerpendicularArrow,
        Stroke = Arrow
    }
}
