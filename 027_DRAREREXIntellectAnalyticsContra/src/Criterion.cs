/*
 * Abstract, member-less base for the filters listed in Request.Criteria.
 */
namespace DRAREREX.Intellect.Analytics.Contract
{
    public abstract class Criterion
    {
    }
}
