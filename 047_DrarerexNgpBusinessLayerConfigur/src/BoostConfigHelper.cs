/*
 * Converts between the "-" placeholder kept in configuration fields and empty strings: reads turn
 * "-" into empty, writes turn null or empty into "-".
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class BoostConfigHelper
    {
        public const string BoostEmptyString = "-";

        public static string SmartGet(ref string field)
        {
            return field == BoostEmptyString ? string.Empty : field;
        }

        public static void SmartSet(ref string field, string newValue)
        {
            field = string.IsNullOrEmpty(newValue) ? BoostEmptyString : newValue;
        }
    }
}
