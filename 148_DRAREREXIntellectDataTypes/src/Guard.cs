/*
 * Static helper for argument checks, assertions and logged failures. The Argument* checks,
 * ThrowValueNotSupported, ThrowException and Verify all fail through processException, which logs
 * the exception and then throws it. The checks return the value they were given, so a call can sit
 * inside an expression. The LogAndFail family only logs, unless its own message argument is null
 * or empty. The WithTimeout variants use the shared static blacklist to drop repeats of the same
 * text for a period. Assert, Fail and the Dump methods exist only in DEBUG builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.DataTypes
{
    public static class Guard
    {
        public const string PARAMETER_IS_NULL = "Parameter cannot be null";
        public const string VALUE_IS_NOT_SUPPORTED = "Value {0} is not supported. {1}";
        public const string VALUE_IS_OUT_OF_RANGE = "Argument should be in [{0},{1}]";
        public const string ENUMERABLE_IS_EMPTY = "IEnumerable should not be empty";
        public const string TYPE_SHOULD_BE_ENUM = "A type {0} should be an enum";

        /// <summary>
        /// Static, so one setting covers every caller; it defaults to false. While it is false,
        /// RegisterException and LogAndFail only log.
        /// </summary>
        private static bool _showAssertWindow;
        public static bool ShowAssertWindow 
        {
            get { return _showAssertWindow; }
            set { _showAssertWindow = value; }
        }
       
        /// <summary>
        /// Maps each full message text to the moment after which that text may be logged again.
        /// Because the key is the whole formatted text, the same template with different arguments
        /// gets separate entries.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _errorBlackList = new Dictionary<string, DateTime>();
        /// <summary>
        /// Started when the class is initialized; DumpMajorPoint reads it and restarts it, so it
        /// measures the time since the previous major point.
        /// </summary>
        private static readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        /// <summary>
        /// Registers the exception in log.
        /// </summary>
        public static void RegisterException(Exception ex, string context)
        {
            DRAREREX.Logging.Log.Error(ex, context);
		
            if (ShowAssertWindow)
            {
                // 1000 * 60 gives 60 000 ms, a one-minute suppression window.
                TimeSpan defaultTimeout = TimeSpan.FromMilliseconds(1000 * 60);
                string message = string.Format("{0}, exception message - {1}\n[Guard] All such messages will be ignored during the next {2} ms.",
                    context, ex.Message, defaultTimeout.TotalMilliseconds);
                
                // Records or refreshes this text in the blacklist; the exception has already been
                // logged above whatever the result.
                checkIfMessageIsBlackListed(message, defaultTimeout);
            }
        }

        /// <summary>
        /// Returning the argument lets callers check and assign in one step; on null the throw
        /// happens first, so the return is reached only for non-null values.
        /// </summary>
        public static T ArgumentNotNull<T>(T argumentValue, string argumentName)
            where T : class
        {
            if (argumentValue == null)
            {
                processException(new ArgumentNullException(argumentName, PARAMETER_IS_NULL));
            }

            return argumentValue;
        }

        public static T ArgumentNotNullOrEmpty<T>(T argumentValue, string argumentName)
            where T : class, IEnumerable
        {
            // The null check runs first, so GetEnumerator below is never called on a null
            // reference.
            ArgumentNotNull(argumentValue, argumentName);

            var enumerator = argumentValue.GetEnumerator();

            // Only the first element is fetched. For a string, "" counts as empty.
            if (!enumerator.MoveNext())
            {
                processException(new ArgumentException(ENUMERABLE_IS_EMPTY, argumentName));
            }

            return argumentValue;
        }

        public static T ArgumentInRangeInclusive<T>(T argumentValue, string argumentName, T minValue, T maxValue)
            where T : IComparable
        {
            // Both bounds are allowed: with min 1 and max 10, the value 10 passes and 11 fails.
            if (argumentValue.CompareTo(minValue) < 0 || argumentValue.CompareTo(maxValue) > 0)
            {
                processException(new ArgumentOutOfRangeException(argumentName, argumentValue, string.Format(VALUE_IS_OUT_OF_RANGE, minValue, maxValue)));
            }

            return argumentValue;
        }

        public static T ArgumentInRangeExclusive<T>(T argumentValue, string argumentName, T minValue, T maxValue)
            where T : IComparable
        {
            // Both bounds are rejected: with min 1 and max 10, only values 2 to 9 pass, and 1 and
            // 10 fail.
            if (argumentValue.CompareTo(minValue) <= 0 || argumentValue.CompareTo(maxValue) >= 0)
            {
                processException(new ArgumentOutOfRangeException(argumentName, argumentValue, string.Format(VALUE_IS_OUT_OF_RANGE, minValue, maxValue)));
            }

            return argumentValue;
        }

        public static T ArgumentDefinedInEnum<T>(T argumentValue, string argumentName) where T : struct
        {
            var enumType = typeof(T);
            if (!enumType.IsEnum)
            {
                // Thrown directly rather than through processException, so a non-enum type
                // argument is not logged.
                throw new ArgumentException(string.Format(TYPE_SHOULD_BE_ENUM, enumType.FullName));
            }

            // Enum.IsDefined matches only named members. With members 1 and 2, the value 3 fails
            // even if it is a valid flag combination.
            if (!Enum.IsDefined(enumType, argumentValue))
            {
                ThrowValueNotSupported(argumentValue, argumentName);
            }

            return argumentValue;
        }

        public static void ThrowValueNotSupported<T>(T argumentValue, string argumentName)
        {
            ThrowValueNotSupported(argumentValue, argumentName, string.Empty);
        }

        public static void ThrowValueNotSupported<T>(T argumentValue, string argumentName, string context)
        {
            processException(new ArgumentException(string.Format(VALUE_IS_NOT_SUPPORTED, argumentValue, context), argumentName));
        }

        public static void LogAndFailValueNotSupported<T>(T argumentValue, string argumentName)
        {
            // Only logs through LogAndFail; no exception reaches the caller.
            LogAndFail("Value {0} is not supported. Parameter name - '{1}'.", argumentValue, argumentName);
        }

        public static void ThrowException(Exception exception)
        {
            processException(exception, string.Empty);
        }

        public static void ThrowException(Exception exception, string context)
        {
            processException(exception, context);
        }

        public static void ThrowException<T>(string message)
            where T : Exception
        {
            // T needs a public constructor taking one string. Otherwise Activator throws
            // MissingMethodException before anything is logged.
            processException(Activator.CreateInstance(typeof(T), message) as Exception);
        }

        [DebuggerStepThrough]
        public static void LogAndAssert(bool condition, string messageWithInsertables, params object[] args)
        {
            // A false condition is only logged; execution continues.
            if (!condition)
            {
                LogAndFail(messageWithInsertables, args);
            }
        }
		
        [DebuggerStepThrough]
        public static void LogAndAssertWithTimeout(bool condition, string messageWithInsertables, params object[] args)
        {
            if (!condition)
            {
                LogAndFailWithTimeout(messageWithInsertables, args);
            }
        }

        [DebuggerStepThrough]
        public static void LogAndFail(string messageWithInsertables, params object[] args)
        {
            // A null or empty message makes this check throw, so the caller gets an exception
            // instead of a log entry.
            ArgumentNotNullOrEmpty(messageWithInsertables, "The error message parameter should describe the problem.");

            // The template and args go to the logger unformatted, and the logger does its own
            // formatting.
            DRAREREX.Logging.Log.Error(messageWithInsertables, args);
			
            if (ShowAssertWindow)
            {
                string message = string.Format(messageWithInsertables, args);
            }
        }
		
        [DebuggerStepThrough]
        public static void LogAndFailWithTimeout(TimeSpan timeoutForFutureMessages, string messageWithInsertables, params object[] args)
        {
            ArgumentNotNullOrEmpty(messageWithInsertables, "The error message parameter should describe the problem.");
            // The timeout suffix is part of the blacklist key, so the same text sent with two
            // different timeouts is tracked as two entries.
            var message = string.Format(messageWithInsertables, args) +
                          string.Format("\n[Guard] All such messages will be ignored during the next {0} ms.",
                                        timeoutForFutureMessages.TotalMilliseconds);
		
            if (!checkIfMessageIsBlackListed(message, timeoutForFutureMessages))
            {
                // The text is passed as an argument to "{0}", so braces left in the already
                // formatted message are not parsed a second time.
                LogAndFail("{0}", message);
            }
        }

        [DebuggerStepThrough]
        public static void LogAndFailWithTimeout(string messageWithInsertables, params object[] args)
        {
            // 60 * 1000 = 60 000 ms, the same default window RegisterException uses.
            LogAndFailWithTimeout(TimeSpan.FromMilliseconds(60 * 1000), messageWithInsertables, args);
        }
		
        /// <summary>
        /// Because of Conditional("DEBUG"), calls, including the evaluation of their arguments, are
        /// removed from callers compiled without DEBUG.
        /// </summary>
        [Conditional("DEBUG"),
         DebuggerStepThrough]
        public static void Assert(bool condition, string messageWithInsertables, params object[] args)
        {
            if (!condition)
            {
                LogAndFail(messageWithInsertables, args);
            }
        }

        [Conditional("DEBUG"),
         DebuggerStepThrough]
        public static void Fail(string messageWithInsertables, params object[] args)
        {
            LogAndFail(messageWithInsertables, args);
        }
		
        [DebuggerStepThrough]
        public static void Verify(bool condition, string messageWithInsertables, params object[] args)
        {
            // Unlike Assert, Verify is not conditional: it runs in every build and throws
            // InvalidOperationException instead of only logging.
            ArgumentNotNullOrEmpty(messageWithInsertables, "The error message parameter should describe the problem if the condition is not met.");
            if (!condition)
            {
                string message = string.Format(messageWithInsertables, args);
                processException(new InvalidOperationException(message));
            }
        }

        [Conditional("DEBUG")]
        public static void DumpMajorPoint(string messageWithInsertables, params object[] args)
        {
            // Milliseconds divided by 1000. For example, 1500 ms becomes 1.5 and prints as
            // "01.500000000".
            double seconds = _stopwatch.Elapsed.TotalMilliseconds / 1000;
            Console.WriteLine(string.Format("{0} (+{1}) {2}", DateTime.Now.ToString("HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), seconds.ToString("00.000000000",System.Globalization.CultureInfo.InvariantCulture), string.Format(messageWithInsertables, args)));
            // Restarting here makes the next major point show only the time since this one; minor
            // points in between do not restart the clock.
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        [Conditional("DEBUG")]
        public static void DumpMinorPoint(string messageWithInsertables, params object[] args)
        {
            Console.WriteLine(string.Format("{0} () {1}", DateTime.Now.ToString("HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), string.Format(messageWithInsertables, args)));
        }

        private static void processException(Exception excpToBeThrown)
        {
            processException(excpToBeThrown, string.Empty);
        }

        private static void processException(Exception excpToBeThrown, string context)
        {
            // Logging comes before the throw, so the failure is recorded even if a caller catches
            // the exception.
            Log.Error(excpToBeThrown, "[Guard]: Exception will be thrown. Context - {0}", context);
            // The exception is thrown here, so its stack trace begins inside Guard rather than at
            // the original caller.
            throw excpToBeThrown;
        }
		
        private static bool checkIfMessageIsBlackListed(string message, TimeSpan timeoutForFutureMessages)
        {
            var isBlacklisted = false;
            DateTime timeToRemoveFromBlackList;
            if (_errorBlackList.TryGetValue(message, out timeToRemoveFromBlackList))
            {
                // A listed text is suppressed only while its expiry lies in the future.
                isBlacklisted = DateTime.Now < timeToRemoveFromBlackList;
            }
		
            // With a 60 s window, text first seen at t=0 passes and gets expiry t=60. A repeat at
            // t=30 is suppressed and leaves the expiry unchanged. At t=65 it passes again, and the
            // expiry becomes t=125.
            if (!isBlacklisted)
            {
                _errorBlackList[message] = DateTime.Now + timeoutForFutureMessages;
            }
		
            return isBlacklisted;
        }
    }
}
