/*
 * Gets the name of a member from a lambda expression, such as () => item.Name or x => x.Name, so
 * the name can be used without writing it as a string literal.
 */
using System;
using System.Linq.Expressions;
using DRAREREX.Utility.Logging;

namespace DRAREREX.Utility
{
    public static class ReflectionUtility
    {
        private static string getMemberName<T>(Expression body)
        {
            if (body is UnaryExpression)
            {
                var ue = (UnaryExpression)body;
                // With Func<T, object>, a member of value type is boxed, so the body is
                // Convert(x.Count) and the member sits in the operand. x => x.Count therefore
                // still yields "Count".
                if (ue.NodeType == ExpressionType.Convert)
                {
                    Expression memberExp = ue.Operand;
                    var me = (MemberExpression)memberExp;
                    return me.Member.Name;
                }
            }

            // Any body that is not a member access, such as a method call, fails this cast with
            // InvalidCastException.
            return ((MemberExpression)body).Member.Name;
        }

        public static string GetMemberName<T>(Expression<Func<T>> expression)
        {
            return getMemberName<T>(expression.Body);
        }

        public static string GetMemberName<T>(this Expression<Func<T, object>> expression)
        {
            return getMemberName<T>(expression.Body);
        }
    }
}
