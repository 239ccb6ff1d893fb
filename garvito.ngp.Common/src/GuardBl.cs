using System;
using System.Collections;
using garvito.ngp.Common.Logging;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Argument checks and assertions of the business-layer code; every failure is logged before it is thrown or
    /// reported.
    /// </summary>
    public static class GuardBl
    {
        private const string PARAMETER_IS_NULL = "Parameter cannot be null";
        private const string ENUMERABLE_IS_EMPTY = "IEnumerable should not be empty";
        private const string VALUE_IS_NOT_SUPPORTED = "Value {0} is not supported. {1}";

        /// <summary>Returns the argument; throws ArgumentNullException naming it when it is null.</summary>
        public static T ArgumentNotNull<T>(this T argument, string argumentName) where T : class
        {
            if (argument == null)
                throwLogged(new ArgumentNullException(argumentName, PARAMETER_IS_NULL));
            return argument;
        }

        /// <summary>Returns the argument; throws when it is null or empty (an empty string too).</summary>
        public static T ArgumentNotNullOrEmpty<T>(this T argument, string argumentName) where T : class, IEnumerable
        {
            ArgumentNotNull(argument, argumentName);
            if (!argument.GetEnumerator().MoveNext())
                throwLogged(new ArgumentException(ENUMERABLE_IS_EMPTY, argumentName));
            return argument;
        }

        public static void ThrowValueNotSupported<T>(T argument, string argumentName, string context)
        {
            throwLogged(new ArgumentException(String.Format(VALUE_IS_NOT_SUPPORTED, argument, context), argumentName));
        }

        /// <summary>An assertion kept in release builds: throws InvalidOperationException when the condition fails.</summary>
        public static void Verify(bool condition, string messageWithInsertables, params object[] args)
        {
            if (!condition)
                throwLogged(new InvalidOperationException(format(messageWithInsertables, args)));
        }

        /// <summary>Logs the message as an error when the condition fails; does not throw.</summary>
        public static void LogAndAssert(bool condition, string messageWithInsertables, params object[] args)
        {
            if (!condition)
                LogAndFail(messageWithInsertables, args);
        }

        /// <summary>Logs the message as an error; does not throw.</summary>
        public static void LogAndFail(string messageWithInsertables, params object[] args)
        {
            Log.Error(format(messageWithInsertables, args));
        }

        /// <summary>Logs an exception that the caller has handled.</summary>
        public static void RegisterException(Exception exception, string context)
        {
            Log.Error(exception, context);
        }

        private static void throwLogged(Exception exception)
        {
            Log.Error(exception, "[GuardBl]: Exception will be thrown.");
            throw exception;
        }

        /// <summary>A message without arguments is taken as it is, so braces in finished text are kept.</summary>
        private static string format(string messageWithInsertables, object[] args)
        {
            return args == null || args.Length == 0 ? messageWithInsertables : String.Format(messageWithInsertables, args);
        }
    }
}
