/*
 * Implements ILogger as a no-op singleton. Every logging overload discards its arguments, and the
 * level setter ignores its value. Queries report LogLevel.OFF, empty directory and file names, an
 * empty trace id, and disabled debug and trace. Any member can therefore be called without output
 * or side effects.
 */
namespace DRAREREX.Framework.BaseUtils.Logging {
	using System;
	

	internal class DummyLogger : ILogger {
		/// <summary>
		/// The static constructor builds the single instance before the type is first used; the
		/// private constructor keeps other code from creating more.
		/// </summary>
		static DummyLogger() {
			Instance = new DummyLogger();
		}

		private DummyLogger() {
		}

		/// <summary>
		/// The setter is private and is only assigned by the static constructor.
		/// </summary>
		public static DummyLogger Instance { get; private set; }

		#region ILogger 成员

		public void Debug(string format, params object[] args) {
			// dummy
		}

		public void Debug(string logEntry) {
			// dummy
		}

		public void Debug(Exception t, string logEntry) {
			// dummy
		}

		public void Debug(Exception e, string format, params object[] args) {
			// dummy
		}

		public void Info(string format, params object[] args) {
			// dummy
		}

		public void Info(string logEntry) {
			// dummy
		}

		public void Info(Exception t, string logEntry) {
			// dummy
		}

		public void Info(Exception e, string format, params object[] args) {
			// dummy
		}

		public void Warn(string format, params object[] args) {
			// dummy
		}

		public void Warn(string logEntry) {
			// dummy
		}

		public void Warn(Exception t, string logEntry) {
			// dummy
		}

		public void Warn(Exception e, string format, params object[] args) {
			// dummy
		}

		public void Error(string format, params object[] args) {
			// dummy
		}

		public void Error(string logEntry) {
			// dummy
		}

		/// <summary>
		/// logEntry defaults to "", so Error(e) with just an exception binds to this overload.
		/// </summary>
		public void Error(Exception e, string logEntry = "") {
			// dummy
		}

		public void Error(Exception e, string format, params object[] args) {
			// dummy
		}

		public void Fatal(string format, params object[] args) {
			// dummy
		}

		public void Fatal(string logEntry) {
			// dummy
		}

		public void Fatal(Exception e, string logEntry) {
			// dummy
		}

		public void Fatal(Exception e, string format, params object[] args) {
			// dummy
		}

		public void Trace(string logEntry) {
		}

		public void Trace(Exception t, string logEntry) {
		}

		public void Trace(string format, params object[] args) {
		}

		public void Trace(Exception e, string format, params object[] args) {
		}

		/// <summary>
		/// Returns "" instead of generating an id.
		/// </summary>
		public string GetNextTraceId() {
			return "";
		}

		public LogLevel CurrentLogLevel {
			// This always reports OFF, whatever value was last passed to the setter.
			get { return LogLevel.OFF; }
			set {
				// dummy
			}
		}

		public string CurrentLogDirectory {
			get { return string.Empty; }
		}

		public string CurrentLogFile {
			get { return string.Empty; }
		}

		/// <summary>
		/// Returning false makes callers that check this flag skip building debug messages.
		/// </summary>
		public bool IsDebugEnabled {
			get { return false; }
		}

		public bool IsTraceEnabled {
			// Same as IsDebugEnabled, for trace output.
			get {
				return false;
			}
		}

		#endregion

	}
}
