namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A detector's events trigger automatic rules (the older detectors tab's rules container wraps one).
    /// </summary>
    public partial interface IDetector2 : IAutomaticRulesTrigger
    {
    }
}
