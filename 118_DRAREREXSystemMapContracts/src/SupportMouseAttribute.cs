/*
 * Marker attribute carrying no data, placeable only on interfaces, allowed more than once per
 * interface.
 */
using System;

namespace DRAREREX.System.Map.Contracts
{
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public class SupportMouseAttribute: Attribute
    {
        #region Constructors

        public SupportMouseAttribute()
        {}

        #endregion
    }
}
