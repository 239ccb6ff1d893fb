/*
 * Abstract base for the resampling choices a Request carries; has no members.
 */
namespace DRAREREX.Intellect.Analytics.Contract
{
    public abstract class Resampling
    {
    }
}
