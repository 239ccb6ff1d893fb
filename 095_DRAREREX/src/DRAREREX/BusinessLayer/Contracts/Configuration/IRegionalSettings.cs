/*
 * Holds the culture name and calendar type used as regional settings.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IRegionalSettings
    {
        string CultureName { get; set; }
        CalendarType Calendar { get; set; }
    }
}
