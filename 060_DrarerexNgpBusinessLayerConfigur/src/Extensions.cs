/*
 * Adds a CultureInfo extension that tells whether one culture equals another culture or one of
 * that culture's parents.
 */
using System.Globalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser
{
    internal static class Extensions
    {
        public static bool IsEqualOrAncestor(this CultureInfo cultureInfo, CultureInfo possibleDescendant)
        {
            var pds = possibleDescendant ?? CultureInfo.InvariantCulture;

            // Walks up the Parent chain from the descendant. For example, checking en against
            // en-US tests en-US and then en, which matches. A null descendant counts as the
            // invariant culture.
            while (true)
            {
                if (cultureInfo.Equals(pds))
                {
                    return true;
                }

                if (CultureInfo.InvariantCulture.Equals(pds))
                {
                    break;
                }

                pds = pds.Parent;
            }
            return false;
        }
    }
}
