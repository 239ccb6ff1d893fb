/*
 * Filters a sequence by a property named at run time. It builds t => predicate(t.Property) as an
 * expression tree and compiles it on each call. Expression.Property throws ArgumentException if T
 * has no such property. The property's type must match PropT, or building the invoke throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class DynamicQueryable
    {
        public static IEnumerable<T> Where<T, PropT>(this IEnumerable<T> self, string propertyName, Expression<Func<PropT, bool>> predicate)
        {
            var arg = Expression.Parameter(typeof(T));
            var propertyExpr = Expression.Property(arg, propertyName);
            return self.Where<T>(Expression.Lambda<Func<T, bool>>(
                Expression.Invoke(predicate, propertyExpr), arg).Compile());
        }
    }
}
