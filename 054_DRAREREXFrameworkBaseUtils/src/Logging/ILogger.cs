namespace DRAREREX.Framework.BaseUtils.Logging {
	using System;

	/// <summary>
	/// A logger handed out by ILoggerFactoryAdapter and Log.WithContext. Format overloads take
	/// String.Format arguments; exception overloads take the exception first.
	/// </summary>
	public interface ILogger {
		void Trace(string logEntry);
		void Trace(Exception t, string logEntry);
		void Trace(string format, params object[] args);
		void Trace(Exception e, string format, params object[] args);

		void Debug(string logEntry);
		void Debug(Exception t, string logEntry);
		void Debug(string format, params object[] args);
		void Debug(Exception e, string format, params object[] args);

		void Info(string logEntry);
		void Info(Exception t, string logEntry);
		void Info(string format, params object[] args);
		void Info(Exception e, string format, params object[] args);

		void Warn(string logEntry);
		void Warn(Exception t, string logEntry = "");
		void Warn(string format, params object[] args);
		void Warn(Exception e, string format, params object[] args);

		void Error(string logEntry);
		void Error(Exception e, string logEntry = "");
		void Error(string format, params object[] args);
		void Error(Exception e, string format, params object[] args);

		void Fatal(string logEntry);
		void Fatal(Exception e, string logEntry);
		void Fatal(string format, params object[] args);
		void Fatal(Exception e, string format, params object[] args);

		/// <summary>
		/// A short id to mark the log entries of one operation.
		/// </summary>
		string GetNextTraceId();

		LogLevel CurrentLogLevel { get; set; }

		string CurrentLogDirectory { get; }

		string CurrentLogFile { get; }

		bool IsDebugEnabled { get; }

		bool IsTraceEnabled { get; }
	}
}
