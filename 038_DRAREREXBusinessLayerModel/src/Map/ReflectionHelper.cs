using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// The base classes of the type, from the topmost one below object down to its direct base; the type itself
        /// and object are not included.
        /// </summary>
        public static IEnumerable<Type> GetBaseTypes(Type type)
        {
            var bases = new List<Type>();
            for (var baseType = type.BaseType; baseType != null && baseType != typeof(object); baseType = baseType.BaseType)
                bases.Insert(0, baseType);
            return bases;
        }
    }
}
