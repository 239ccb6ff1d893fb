/*
 * Attribute carrying a single IsGeneric flag, fixed when the attribute is applied.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic
{
    internal class GenericPropertyAttribute : Attribute
    {
        public GenericPropertyAttribute(bool isGeneric)
        {
            IsGeneric = isGeneric;
        }

        public bool IsGeneric { get; private set; }
    }
}
