using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.BaseUtils
{
    /// <summary>
    /// Set of assertion methods to use inside of the program; every failure is logged through Log
    /// before it is thrown or reported.
    /// </summary>
    public static class Guard
    {
        private const string PARAMETER_IS_NULL = "Parameter cannot be null";
        private const string VALUE_IS_NOT_SUPPORTED = "Value {0} is not supported. {1}";
        private const string VALUE_IS_OUT_OF_RANGE = "Argument should be in [{0},{1}]";
        private const string ENUMERABLE_IS_EMPTY = "IEnumerable should not be empty";
        private const string MESSAGE_IS_EMPTY = "The error message parameter should describe the problem.";

        /// <summary>
        /// Default time during which the same failure message is not logged again.
        /// </summary>
        private static readonly TimeSpan DEFAULT_BLACK_LIST_TIMEOUT = TimeSpan.FromMilliseconds(60000);

        /// <summary>
        /// Maps message text to the moment its muting ends.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _errorBlackList = new Dictionary<string, DateTime>();

        /// <summary>
        /// When false, RegisterException only logs and keeps no muting record.
        /// </summary>
        public static bool ShowAssertWindow { get; set; }

        public static void RegisterException(Exception ex, string context)
        {
            Log.Error(ex, context);

            if (ShowAssertWindow)
            {
                string message = String.Format("{0}, exception message - {1}\n[Guard] All such messages will be ignored during the next {2} ms.", context, ex.Message, DEFAULT_BLACK_LIST_TIMEOUT.TotalMilliseconds);
                checkIfMessageIsBlackListed(message, DEFAULT_BLACK_LIST_TIMEOUT);
            }
        }

        public static T ArgumentNotNull<T>(this T argumentValue, string argumentName)
            where T : class
        {
            if (argumentValue == null)
            {
                processException(new ArgumentNullException(argumentName, PARAMETER_IS_NULL));
            }

            return argumentValue;
        }

        /// <summary>
        /// Strings count as IEnumerable, so an empty string fails here too.
        /// </summary>
        public static T ArgumentNotNullOrEmpty<T>(this T argumentValue, string argumentName)
            where T : class, IEnumerable
        {
            ArgumentNotNull(argumentValue, argumentName);

            if (!argumentValue.GetEnumerator().MoveNext())
            {
                processException(new ArgumentException(ENUMERABLE_IS_EMPTY, argumentName));
            }

            return argumentValue;
        }

        public static T ArgumentInRangeInclusive<T>(T argumentValue, string argumentName, T minValue, T maxValue)
            where T : IComparable
        {
            if (argumentValue.CompareTo(minValue) < 0 || argumentValue.CompareTo(maxValue) > 0)
            {
                processException(new ArgumentOutOfRangeException(argumentName, argumentValue, String.Format(VALUE_IS_OUT_OF_RANGE, minValue, maxValue)));
            }

            return argumentValue;
        }

        public static T ArgumentInRangeExclusive<T>(T argumentValue, string argumentName, T minValue, T maxValue)
            where T : IComparable
        {
            if (argumentValue.CompareTo(minValue) <= 0 || argumentValue.CompareTo(maxValue) >= 0)
            {
                processException(new ArgumentOutOfRangeException(argumentName, argumentValue, String.Format(VALUE_IS_OUT_OF_RANGE, minValue, maxValue)));
            }

            return argumentValue;
        }

        public static void ThrowValueNotSupported<T>(T argumentValue, string argumentName)
        {
            ThrowValueNotSupported(argumentValue, argumentName, String.Empty);
        }

        public static void ThrowValueNotSupported<T>(T argumentValue, string argumentName, string context)
        {
            processException(new ArgumentException(String.Format(VALUE_IS_NOT_SUPPORTED, argumentValue, context), argumentName));
        }

        /// <summary>
        /// Logs without throwing.
        /// </summary>
        public static void LogAndFailValueNotSupported<T>(T argumentValue, string argumentName)
        {
            LogAndFail(String.Format("Value {0} is not supported. Parameter name - '{1}'.", argumentValue, argumentName));
        }

        public static void ThrowException(Exception exception)
        {
            processException(exception, String.Empty);
        }

        public static void ThrowException(Exception exception, string context)
        {
            processException(exception, context);
        }

        /// <summary>
        /// T needs a public constructor taking one string.
        /// </summary>
        public static void ThrowException<T>(string message) where T : Exception
        {
            processException((T)Activator.CreateInstance(typeof(T), message), String.Empty);
        }

        /// <summary>
        /// Logs on failure but does not throw.
        /// </summary>
        [DebuggerStepThrough]
        public static void LogAndAssert(bool condition, string messageWithInsertables, params object[] args)
        {
            if (!condition)
            {
                LogAndFail(messageWithInsertables, args);
            }
        }

        /// <summary>
        /// Only logs and returns.
        /// </summary>
        [DebuggerStepThrough]
        public static void LogAndFail(string messageWithInsertables, params object[] args)
        {
            ArgumentNotNullOrEmpty(messageWithInsertables, MESSAGE_IS_EMPTY);

            Log.Error(format(messageWithInsertables, args));
        }

        /// <summary>
        /// The first call logs and mutes the same text for the timeout; repeats inside it return
        /// silently.
        /// </summary>
        [DebuggerStepThrough]
        public static void LogAndFailWithTimeout(TimeSpan timeoutForFutureMessages, string messageWithInsertables, params object[] args)
        {
            ArgumentNotNullOrEmpty(messageWithInsertables, MESSAGE_IS_EMPTY);

            string message = format(messageWithInsertables, args) + String.Format("\n[Guard] All such messages will be ignored during the next {0} ms.", timeoutForFutureMessages.TotalMilliseconds);
            if (!checkIfMessageIsBlackListed(message, timeoutForFutureMessages))
            {
                LogAndFail(message);
            }
        }

        [DebuggerStepThrough]
        public static void LogAndFailWithTimeout(string messageWithInsertables, params object[] args)
        {
            LogAndFailWithTimeout(DEFAULT_BLACK_LIST_TIMEOUT, messageWithInsertables, args);
        }

        /// <summary>
        /// Assert that works in release and debug mode and throws when the condition fails.
        /// </summary>
        [DebuggerStepThrough]
        public static void Verify(bool condition, string messageWithInsertables, params object[] args)
        {
            ArgumentNotNullOrEmpty(messageWithInsertables, MESSAGE_IS_EMPTY);

            if (!condition)
            {
                processException(new InvalidOperationException(format(messageWithInsertables, args)), String.Empty);
            }
        }

        /// <summary>
        /// Doesn't return as it always throws the exception, after logging it.
        /// </summary>
        private static void processException(Exception excpToBeThrown, string context = "")
        {
            Log.Error(excpToBeThrown, "[Guard]: Exception will be thrown. Context - {0}", context);

            throw excpToBeThrown;
        }

        /// <summary>
        /// A message without arguments is taken as it is, so braces in finished text are kept.
        /// </summary>
        private static string format(string messageWithInsertables, object[] args)
        {
            return args.Length == 0 ? messageWithInsertables : String.Format(messageWithInsertables, args);
        }

        private static bool checkIfMessageIsBlackListed(string message, TimeSpan timeoutForFutureMessages)
        {
            lock (_errorBlackList)
            {
                DateTime mutedUntil;
                if (_errorBlackList.TryGetValue(message, out mutedUntil) && DateTime.Now < mutedUntil)
                {
                    return true;
                }

                _errorBlackList[message] = DateTime.Now + timeoutForFutureMessages;
                return false;
            }
        }
    }
}
