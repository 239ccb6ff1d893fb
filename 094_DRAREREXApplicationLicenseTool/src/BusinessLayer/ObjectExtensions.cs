using System;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    internal static class ObjectExtensions
    {
        /// <summary>
        /// Gives func(input) for a non-null input, else elseFunc().
        /// </summary>
        public static TResult IfNotNullWithElse<TInput, TResult>(this TInput input, Func<TInput, TResult> func, Func<TResult> elseFunc)
            where TInput : class
        {
            return input == null ? elseFunc() : func(input);
        }
    }
}
