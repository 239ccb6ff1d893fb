using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    /// <summary>
    /// Values the common reports share.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The period kinds a common report offers: every kind of DatePeriodType.Any.
        /// </summary>
        internal const DatePeriodType COMMONPERIODS = DatePeriodType.Any;
    }
}
