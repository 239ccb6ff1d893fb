/*
 * Routes gRPC's own log output into the framework logger. Each method forwards its message, format
 * arguments or exception to the wrapped logger at the matching level, with Warning mapped to Warn.
 */
using System;
using ILogger = DRAREREX.Framework.BaseUtils.Logging.ILogger;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	internal class GrpcLoggerAdapter : Grpc.Core.Logging.ILogger
	{
		private readonly ILogger _logger;

		/// <summary>
		/// Callers with no type name get the logging context "grpc.Common".
		/// </summary>
		public GrpcLoggerAdapter() : this("Common")
		{
		}

		private GrpcLoggerAdapter(string logger)
		{
			_logger = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext("grpc." + logger);
		}

		/// <summary>
		/// Each call builds a new adapter whose context is "grpc." plus the type's short name
		/// without namespace, for example "grpc.Channel" for a type named Channel.
		/// </summary>
		public Grpc.Core.Logging.ILogger ForType<T>()
		{
			return new GrpcLoggerAdapter(typeof(T).Name);
		}

		public void Debug(string message)
		{
			_logger.Debug(message);
		}

		public void Debug(string format, params object[] formatArgs)
		{
			_logger.Debug(format, formatArgs);
		}

		public void Info(string message)
		{
			_logger.Info(message);
		}

		public void Info(string format, params object[] formatArgs)
		{
			_logger.Info(format, formatArgs);
		}

		public void Warning(string message)
		{
			_logger.Warn(message);
		}

		public void Warning(string format, params object[] formatArgs)
		{
			_logger.Warn(format, formatArgs);
		}

		public void Warning(Exception exception, string message)
		{
			_logger.Warn(exception, message);
		}

		public void Error(string message)
		{
			_logger.Error(message);
		}

		public void Error(string format, params object[] formatArgs)
		{
			_logger.Error(format, formatArgs);
		}

		public void Error(Exception exception, string message)
		{
			_logger.Error(exception, message);
		}
	}
}
