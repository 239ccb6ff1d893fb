/*
 * Who started an action: a user (0) or a rule.
 */
namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public enum InitiatorType
    {
        User = 0,
        Rule
    }
}
