/*
 * Argument checks and assertion helpers that all log through Log before acting. The Argument*,
 * Throw* and Verify methods log an exception and then throw it through processException, while the
 * LogAndFail and LogAndAssert family only log. The argument checks return the value they were
 * given, so they can be used inline in assignments and constructor chains. Two static members are
 * shared by every caller: a dictionary of expiry times that suppresses repeats of an identical
 * message text within a timeout, and a stopwatch that times the debug dump points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using DRAREREX.Logging;

namespace DRAREREX.Utility
{
    /// <summary>
    /// Set of assertion methods to use inside of the program.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// These are String.Format templates: VALUE_IS_NOT_SUPPORTED takes the value and a context,
        /// and VALUE_IS_OUT_OF_RANGE takes the minimum and maximum.
        /// </summary>
        public const string PARAMETER_IS_NULL = "Parameter cannot be null";
        public const string VALUE_IS_NOT_SUPPORTED = "Value {0} is not supported. {1}";
        public const string VALUE_IS_OUT_OF_RANGE = "Argument should be in [{0},{1}]";
        public const string ENUMERABLE_IS_EMPTY = "IEnumerable should not be empty";
        public const string TYPE_SHOULD_BE_ENUM = "A type {0} should be an enum";

        /// <summary>
        /// Maps each full message text to the time until which repeats of it are suppressed. Keys
        /// include the appended timeout sentence, so the same text logged with a different timeout
        /// gets a separate entry.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _errorBlackList = new Dictionary<string, DateTime>();

        /// <summary>
        /// Started when the class is initialized, so the first DumpMajorPoint reports the time
        /// since then; every later major point restarts it.
        /// </summary>
        private static readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        /// <summary>
        /// WARNING: to be called in singleton initializer
        /// </summary>
        private static bool _showAssertWindow;
        public static bool ShowAssertWindow
        {
            get { return _showAssertWindow; }
            set { _showAssertWindow = value; }
        }

		/// <summary>
		/// Logs in every case. Only when ShowAssertWindow is set does it build a message and record
		/// it in the suppression dictionary with the default 60000 ms window. The context and
		/// exception message are part of the key, so different exceptions are tracked separately.
		/// </summary>
		public static void RegisterException(Exception ex, string context)
		{
            Log.Error(ex, context);

            if (ShowAssertWindow)
            {
                TimeSpan timeoutToIgnoreSameMessages = TimeSpan.FromMilliseconds(GlobalConsts.DEFAULT_TIMEOUT_IN_MILLISECONDS_FOR_ERROR_MESSAGES_BLACK_LIST);

                string message = String.Format("{0}, exception message - {1}\n[Guard] All such messages will be ignored during the next {2} ms.", context, ex.Message, timeoutToIgnoreSameMessages.TotalMilliseconds);
                checkIfMessageIsBlackListed(message, timeoutToIgnoreSameMessages);
            }
		}
        /// <summary>
        /// Returns the argument so a caller can write _x = Guard.ArgumentNotNull(x, "x") in one
        /// step. The class constraint keeps value types, which cannot be null, out.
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

        /// <summary>
        /// A string is IEnumerable, so "" is rejected just like an empty list. Null is checked
        /// first, so null yields ArgumentNullException rather than ArgumentException. At most one
        /// element is read.
        /// </summary>
        public static T ArgumentNotNullOrEmpty<T>(T argumentValue, string argumentName)
            where T : class, IEnumerable
        {
            ArgumentNotNull(argumentValue, argumentName);

            IEnumerator enumerator = argumentValue.GetEnumerator();
            // A fresh enumerator already sits before the first element, so no Reset is needed.
            if (!enumerator.MoveNext())
            {
                processException(new ArgumentException(ENUMERABLE_IS_EMPTY, argumentName));
            }

            return argumentValue;
        }

        /// <summary>
        /// Both bounds are allowed: with min 0 and max 99, the values 0 and 99 pass, while -1 and
        /// 100 throw ArgumentOutOfRangeException. The test calls CompareTo on argumentValue, so
        /// that value must not be null.
        /// </summary>
        public static T ArgumentInRangeInclusive<T>(T argumentValue, string argumentName, T minValue, T maxValue)
            where T : IComparable
        {
            if (argumentValue.CompareTo(minValue) < 0 || argumentValue.CompareTo(maxValue) > 0)
            {
                processException(
                    new ArgumentOutOfRangeException(argumentName, argumentValue, String.Format(VALUE_IS_OUT_OF_RANGE, minValue, maxValue)));
            }

            return argumentValue;
        }

        /// <summary>
        /// Both bounds are excluded: with 0 and 99, only 1 through 98 pass. The message still uses
        /// the bracketed [min,max] template.
        /// </summary>
        public static T ArgumentInRangeExclusive<T>(T argumentValue, string argumentName, T minValue, T maxValue)
            where T : IComparable
        {
            if (argumentValue.CompareTo(minValue) <= 0 || argumentValue.CompareTo(maxValue) >= 0)
            {
                processException(
                    new ArgumentOutOfRangeException(argumentName, argumentValue, String.Format(VALUE_IS_OUT_OF_RANGE, minValue, maxValue)));
            }

            return argumentValue;
        }

        public static T ArgumentDefinedInEnum<T>(T argumentValue, string argumentName) where T : struct
        {
            Type enumType = typeof(T);
            if (!enumType.IsEnum)
            {
                // A non-enum type argument is a programming error and is thrown here directly, so
                // it is not logged the way the value case is.
                throw new ArgumentException(String.Format(TYPE_SHOULD_BE_ENUM, enumType.FullName));
            }

            // Enum.IsDefined accepts only declared values, so an undeclared number cast to the
            // enum, or a combination of flags that is not itself declared, is rejected.
            if (!Enum.IsDefined(enumType, argumentValue))
            {
                ThrowValueNotSupported(argumentValue, argumentName);
            }

            return argumentValue;
        }

        public static void ThrowValueNotSupported<T>(T argumentValue, string argumentName)
        {
            ThrowValueNotSupported(argumentValue, argumentName, String.Empty);
        }

        public static void ThrowValueNotSupported<T>(T argumentValue, string argumentName, string context)
        {
            processException(
                new ArgumentException(String.Format(VALUE_IS_NOT_SUPPORTED, argumentValue, context), argumentName));
        }

        /// <summary>
        /// Unlike ThrowValueNotSupported, this only logs and returns: the value and the name fill
        /// the two marks through LogAndFail.
        /// </summary>
        public static void LogAndFailValueNotSupported<T>(T argumentValue, string argumentName)
        {
            const string messageWithFormatMarks = "Value {0} is not supported. Parameter name - '{1}'.";

            LogAndFail(messageWithFormatMarks, argumentValue, argumentName);
        }

        public static void ThrowException(
            Exception exception)
        {
            processException(exception, String.Empty);
        }

        public static void ThrowException(
            Exception exception,
            string context)
        {
            processException(exception, context);
        }

        public static void ThrowException<T>(string message) where T : Exception
        {
            // T needs a public constructor that takes a single string. Otherwise Activator throws
            // before anything is logged.
            processException((T)Activator.CreateInstance(typeof(T), message));
        }

        /// <summary>
        /// Runs in every build and only logs, so execution continues after a false condition.
        /// </summary>
        [DebuggerStepThrough]
        public static void LogAndAssert(bool condition, string messageWithInsertables, params object[] args)
        {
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

        /// <summary>
        /// The message is checked first; a null or empty message throws through processException.
        /// Log.Error then formats it with args, so its placeholders must match args.
        /// </summary>
        [DebuggerStepThrough]
        public static void LogAndFail(string messageWithInsertables, params object[] args)
        {
            ArgumentNotNullOrEmpty(messageWithInsertables, "The error message parameter should describe the problem.");

            Log.Error(messageWithInsertables, args);

            if (ShowAssertWindow)
            {
                String.Format(messageWithInsertables, args);
            }
        }

        [DebuggerStepThrough]
        public static void LogAndFailWithTimeout(TimeSpan timeoutForFutureMessages, string messageWithInsertables, params object[] args)
        {
            ArgumentNotNullOrEmpty(messageWithInsertables, "The error message parameter should describe the problem.");

            // The suffix makes the timeout part of the key, so a repeat is suppressed only if it
            // has the same text, arguments and timeout.
            string message = String.Format(messageWithInsertables, args) + String.Format("\n[Guard] All such messages will be ignored during the next {0} ms.", timeoutForFutureMessages.TotalMilliseconds);
            if (!checkIfMessageIsBlackListed(message, timeoutForFutureMessages))
            {
                // The text is passed as an argument to "{0}" so that braces already inside it are
                // not parsed a second time as placeholders.
                LogAndFail("{0}", message);
            }
        }

        [DebuggerStepThrough]
        public static void LogAndFailWithTimeout(string messageWithInsertables, params object[] args)
        {
            // Uses the shared 60000 ms window from GlobalConsts.
            LogAndFailWithTimeout(TimeSpan.FromMilliseconds(GlobalConsts.DEFAULT_TIMEOUT_IN_MILLISECONDS_FOR_ERROR_MESSAGES_BLACK_LIST), messageWithInsertables, args);
        }

        /// <summary>
        /// Assert method to use in debug mode, does nothing in release mode.
        /// </summary>
        /// <param name="condition">Condition to check</param>
        /// <param name="messageWithInsertables">Optional error message</param>
        /// <param name="args"></param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Assert(bool condition, string messageWithInsertables, params object[] args)
        {
            // Builds without DEBUG drop calls to this method together with their argument
            // expressions, so side effects inside the condition do not run there.
            if (!condition)
            {
                LogAndFail(messageWithInsertables, args);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail(string messageWithInsertables, params object[] args)
        {
            LogAndFail(messageWithInsertables, args);
        }

        /// <summary>
        /// Assert that works in release and debug mode and throws exception when triggered.
        /// </summary>
        /// <param name="condition">Condition to check</param>
        /// <param name="messageWithInsertables">Error message</param>
        [DebuggerStepThrough]
        public static void Verify(bool condition, string messageWithInsertables, params object[] args)
        {
            // The message is validated before the condition, so a null or empty message throws
            // ArgumentException even when the condition holds.
            ArgumentNotNullOrEmpty(messageWithInsertables,
                "The error message parameter should describe the problem if the condition is not met.");

            if (!condition)
            {
                string message = String.Format(messageWithInsertables, args);
                // Unlike Assert, this throws InvalidOperationException in every build, after the
                // message has been logged.
                processException(new InvalidOperationException(message));
            }
        }

        /// <summary>
        /// It can improve correctness of measuring performance by dumping major points.
        /// </summary>
        /// <param name="messageWithInsertables">Message to dump</param>
        /// <param name="args"></param>
        [Conditional("DEBUG")]
        public static void DumpMajorPoint(string messageWithInsertables, params object[] args)
        {
            // Elapsed milliseconds as seconds: 1500 ms becomes 1.5 and is printed as
            // "01.500000000".
            var timeElapsedSec = _stopwatch.Elapsed.TotalMilliseconds / 1000;
            Console.WriteLine(
                "{0} (+{1}) {2}",
                DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture),
                timeElapsedSec.ToString("00.000000000", CultureInfo.InvariantCulture),
                    String.Format(messageWithInsertables, args));
            // Resetting and then starting again means the next major point measures only the time
            // since this one.
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        // not to be hanging around in a release app!
        [Conditional("DEBUG")]
        public static void DumpMinorPoint(string messageWithInsertables, params object[] args)
        {
            // Prints the wall-clock time only and leaves the stopwatch untouched, so minor points
            // do not break up a major interval.
            Console.WriteLine("{0} () {1}", DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture), String.Format(messageWithInsertables, args));
        }

        /// <summary>
        /// Doesn't return as it always throws an exception.
        /// </summary>
        /// <param name="excpToBeThrown"></param>
        private static void processException(Exception excpToBeThrown)
        {
            processException(excpToBeThrown, String.Empty);
        }

        /// <summary>
        /// Doesn't return as it always throws an exception.
        /// </summary>
        /// <param name="excpToBeThrown"></param>
        /// <param name="context"></param>
        private static void processException(Exception excpToBeThrown, string context)
        {
            // Overloads without a context pass String.Empty. The exception is logged before it is
            // thrown, so it is recorded even if a caller catches it.
            Log.Error(excpToBeThrown, "[Guard]: Exception will be thrown. Context - {0}", context);

            throw excpToBeThrown;
        }

        /// <summary>
        /// Returns true only when the message has an entry whose expiry time is still in the
        /// future. Otherwise it stores now plus the timeout and returns false. With a 60 s window
        /// and a first call at t: a call at t+10 s is suppressed, and a call at t+61 s passes and
        /// stores t+121 s.
        /// </summary>
        private static bool checkIfMessageIsBlackListed(string message, TimeSpan timeoutForFutureMessages)
        {
            bool shouldNotDoAnything = false;
            DateTime lastAppearance;
            if (_errorBlackList.TryGetValue(message, out lastAppearance))
            {
                // A suppressed call does not push the expiry back, so a message repeated every 10
                // s with a 60 s window gets through about once a minute.
                shouldNotDoAnything = DateTime.Now < lastAppearance;
            }

            if (!shouldNotDoAnything)
            {
                _errorBlackList[message] = DateTime.Now + timeoutForFutureMessages;
            }

            return shouldNotDoAnything;
        }
    }
}
