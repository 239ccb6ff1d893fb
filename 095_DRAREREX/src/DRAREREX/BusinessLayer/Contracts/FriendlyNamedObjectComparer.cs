/*
 * Orders friendly-named objects by DisplayId and then by DisplayName, with nulls placed first.
 */
#pragma block-scoped-namespace
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Определяет методы для сравнения двух объектов <c cref="IFriendlyNamedObject" />.
    /// </summary>
    public class FriendlyNamedObjectComparer : IComparer<IFriendlyNamedObject>
    {
        #region IComparer Members

        /// <summary>
        /// A null sorts before any non-null object, and two nulls compare equal, so null entries
        /// gather at the start.
        /// </summary>
        public int Compare(IFriendlyNamedObject x, IFriendlyNamedObject y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                return -1;
            }

            if (y == null)
                return 1;

            int result = x.DisplayId.CompareTo(y.DisplayId);
            // DisplayName is compared only when the DisplayId values are equal.
            if (0 == result)
                result = x.DisplayName.CompareTo(y.DisplayName);
            return result;
        }

        #endregion
    }
}
