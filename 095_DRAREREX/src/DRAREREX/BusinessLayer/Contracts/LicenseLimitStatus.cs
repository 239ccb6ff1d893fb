/*
 * License limit result: not exceeded (0), exceeded, or check failed.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public enum LicenseLimitStatus
    {
        LimitNotExceeded = 0,
        LimitExceeded,
        CheckError
    }
}
