namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A component whose events can trigger automatic rules (older business layer: a detector or a sensor); a rules
    /// container wraps one.
    /// </summary>
    public interface IAutomaticRulesTrigger
    {
    }
}
