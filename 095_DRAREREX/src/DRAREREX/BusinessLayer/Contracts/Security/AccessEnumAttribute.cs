/*
 * Attaches one arbitrary object value to a field; only fields may carry it, once each.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AccessEnumAttribute : Attribute
    {
        public AccessEnumAttribute(object o)
        {
            Value = o;
        }

        public object Value { get; }
    }
}
