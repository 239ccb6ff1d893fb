/*
 * Defines three resolution values, with NONE as the zero default.
 */
namespace DRAREREX.Reporting.IncidentManager.Models
{
    public enum Resolution
    {
        NONE = 0,
        CANCELLED = 1,
        PROCESSED = 2
    }
}
