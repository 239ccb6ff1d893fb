using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

namespace DRAREREX.BusinessLayer.NblServices
{
	/// <summary>
	/// Deadlines of the server calls. Each kind of call has its time in seconds; a deadline is that
	/// time from now, in UTC as gRPC wants it.
	/// </summary>
	public class DeadlineService : IDeadlineService
	{
		private const int DEFAULT_TIMEOUT_SECONDS = 30;

		/// <summary>
		/// How long the client waits for a channel to close.
		/// </summary>
		public static readonly TimeSpan CLOSE_SESSION_TIMEOUT = TimeSpan.FromSeconds(5);

		private static readonly Dictionary<EServiceOpertions, int> _timeoutSeconds = new Dictionary<EServiceOpertions, int>
		{
			{ EServiceOpertions.Ping, 5 },
			{ EServiceOpertions.Short, 10 },
			{ EServiceOpertions.Get, 15 },
			{ EServiceOpertions.Read, 15 },
			{ EServiceOpertions.List, 60 },
			{ EServiceOpertions.Search, 120 },
			{ EServiceOpertions.Long, 120 },
			{ EServiceOpertions.LongRequest, 300 },
			{ EServiceOpertions.ChangeConfig, 120 },
			{ EServiceOpertions.Configuration, 120 },
			{ EServiceOpertions.ClearJournal, 300 },
			{ EServiceOpertions.Streaming, 24 * 60 * 60 },
		};

		/// <summary>
		/// The deadline of a call that names none.
		/// </summary>
		public static DateTime DefaultDeadline => Deadline(DEFAULT_TIMEOUT_SECONDS);

		public static DateTime Deadline(int timeoutSeconds)
		{
			return DateTime.UtcNow.AddSeconds(timeoutSeconds);
		}

		public static DateTime ManualDeadline(TimeSpan timeout)
		{
			return DateTime.UtcNow.Add(timeout);
		}

		public DateTime Deadline(object client, EServiceOpertions operation = EServiceOpertions.Default)
		{
			return Deadline(Timeout(client, operation));
		}

		public DateTime Deadline(TimeSpan timeout)
		{
			return ManualDeadline(timeout);
		}

		/// <summary>
		/// The requests callers pass here are configuration changes, so they get the configuration-change timeout.
		/// </summary>
		public DateTime Deadline(object client, Google.Protobuf.IMessage request)
		{
			return Deadline(client, EServiceOpertions.ChangeConfig);
		}

		public int Timeout(object client, EServiceOpertions operation = EServiceOpertions.Default)
		{
			return _timeoutSeconds.TryGetValue(operation, out var seconds) ? seconds : DEFAULT_TIMEOUT_SECONDS;
		}
	}
}
