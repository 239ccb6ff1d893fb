/*
 * Extension methods that pick criteria of a given type out of a Request.
 */
using System.Linq;

namespace DRAREREX.Intellect.Analytics.Contract.Utils
{
    public static class RequestExtention
    {
        /// <summary>
        /// Returns the first match or null; a null Request throws, since the method reads
        /// value.Criteria.
        /// </summary>
        public static T GetCriterion<T>(this Request value) where T : Criterion
        {
            if (value.Criteria == null) return null;
            return value.Criteria.Where(c => c is T).Cast<T>().FirstOrDefault();
        }

        /// <summary>
        /// Returns null, not an empty array, when Criteria is null, and an empty array when nothing
        /// matches.
        /// </summary>
        public static T[] GetCriteria<T>(this Request value) where T : Criterion
        {
            if (value.Criteria == null) return null;
            return value.Criteria.Where(c => c is T).Cast<T>().ToArray();
        }
    }
}
