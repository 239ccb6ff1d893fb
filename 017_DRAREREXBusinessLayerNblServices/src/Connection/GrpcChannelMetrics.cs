/*
 * Counts requests and errors for a channel and records the UTC time of the latest of each. The
 * counters rise atomically through Interlocked, while the timestamps and all property accessors
 * use plain reads and writes.
 */
using System;
using System.Threading;
namespace DRAREREX.BusinessLayer.NblServices.Connection;

public class GrpcChannelMetrics
{
	private DateTime _requestsDate;

	private long _requestsCounter;

	private DateTime _errorDate;

	private long _errorCounter;

	public DateTime ErrorDate
	{
		get
		{
			return _errorDate;
		}
		set
		{
			_errorDate = value;
		}
	}

	public long ErrorCounter
	{
		get
		{
			return _errorCounter;
		}
		set
		{
			_errorCounter = value;
		}
	}

	public DateTime RequestsDate
	{
		get
		{
			return _requestsDate;
		}
		set
		{
			_requestsDate = value;
		}
	}

	public long RequestsCounter
	{
		get
		{
			return _requestsCounter;
		}
		set
		{
			_requestsCounter = value;
		}
	}

	public void IncrementError()
	{
		_errorDate = DateTime.UtcNow;
		Interlocked.Increment(ref _errorCounter);
	}

	public void IncrementRequest()
	{
		_requestsDate = DateTime.UtcNow;
		Interlocked.Increment(ref _requestsCounter);
	}

	public void Reset()
	{
		// Dates go back to DateTime.MinValue and counters to zero, the same values a new instance
		// holds.
		_requestsDate = DateTime.MinValue;
		_errorDate = DateTime.MinValue;
		Interlocked.Exchange(ref _requestsCounter, 0L);
		Interlocked.Exchange(ref _errorCounter, 0L);
	}
}
