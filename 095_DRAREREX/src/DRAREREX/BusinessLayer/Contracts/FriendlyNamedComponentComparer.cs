/*
 * Orders friendly-named components by DisplayId and then by DisplayName, with nulls placed first.
 */
#pragma block-scoped-namespace
using DRAREREX.BusinessLayer.Contracts.Domain;
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;
    using System.Collections.Generic;
    using Domain;

    /// <summary>
    /// Определяет методы для сравнения двух объектов <c cref="IFriendlyNamedComponent" />.
    /// </summary>
    public class FriendlyNamedComponentComparer : IComparer<IFriendlyNamedComponent>
    {
        #region IComparer Members

        /// <summary>
        /// A null sorts before any non-null component, and two nulls compare equal, so sorting a
        /// list that contains nulls does not throw.
        /// </summary>
        public int Compare(IFriendlyNamedComponent x, IFriendlyNamedComponent y)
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
            // DisplayName decides only ties; for example, two components with the same DisplayId
            // are ordered by name.
            if (0 == result)
                result = x.DisplayName.CompareTo(y.DisplayName);
            return result;
        }

        #endregion
    }
}
