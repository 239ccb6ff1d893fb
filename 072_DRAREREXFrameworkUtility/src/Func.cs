/*
 * Declares generic delegate types taking two or three arguments and returning a result.
 */
using System;

namespace DRAREREX.Framework.Utility
{
    public delegate TResult Func<in T1, in T2, T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);
    public delegate TResult Func<in T1, in T2, out TResult>(T1 arg1, T2 arg2);
}
