/*
 * Reasons a sponsor host is invalid: an infrastructure failure or an event database failure.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public enum InvalidSponsorHostReason
    {
        InfrastructureFailed,

        EventDatabaseFailed
    }
}
