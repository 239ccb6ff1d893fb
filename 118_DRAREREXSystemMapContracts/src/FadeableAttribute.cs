/*
 * Marker attribute with no data, usable only on interfaces and repeatable on one interface.
 */
using System;

namespace DRAREREX.System.Map.Contracts
{
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public class FadeableAttribute: Attribute
    {
        #region Constructors

        public FadeableAttribute()
        {}

        #endregion
    }
}
