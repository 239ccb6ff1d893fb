/*
 * Returns the name of the field or property a lambda reads, first unwrapping the Convert node that
 * appears when a value-type member is boxed to object.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using System.Web;

namespace DRAREREX.Reporting.Utility
{
    public static class ReflectionUtility
    {
        /// <summary>
        /// Any other body, such as a method call or a non-Convert unary node, fails a cast with
        /// InvalidCastException.
        /// </summary>
        private static string getMemberName<T>(Expression body)
        {
            if (body is UnaryExpression)
            {
                UnaryExpression ue = (UnaryExpression)body;
                if (ue.NodeType == ExpressionType.Convert)
                {
                    Expression operand = ue.Operand;
                    MemberExpression props = (MemberExpression)operand;
                    return props.Member.Name;
                }
            }
            return ((MemberExpression)body).Member.Name;
        }

        public static string GetMemberName<T>(Expression<Func<T>> expression)
        {
            return getMemberName<T>(expression.Body);
        }

        /// <summary>
        /// Extension form, e.g. x =&gt; x.Id yields "Id".
        /// </summary>
        public static string GetMemberName<T>(this Expression<Func<T, object>> expression)
        {
            return getMemberName<T>(expression.Body);
        }
    }
}
