/*
 * Holds the latest stream figures for one camera endpoint, together with a count of consumers kept
 * per statistics detail flag.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	public class EndpointStatisticsCollector
	{
		public EndpointStatisticsCollector(ICameraAdapter camera, string endpoint, EndpointStatisticsDetails details)
		{
			Camera = camera;
			Endpoint = endpoint;
			ConsumerCounter = new EndpointStatisticsConsumerCounter(details);
		}

		public ICameraAdapter Camera { get; private set; }
		public string Endpoint { get; set; }
		public EndpointStatisticsConsumerCounter ConsumerCounter { get; private set; }
		public float Fps { get; set; }
		public long Bitrate { get; set; }
		public Size FrameSize { get; set; }
		public int StreamType { get; set; }
	}
	public class EndpointStatisticsConsumerCounter
	{
	    /// <summary>
	    /// Keeps one counter per EndpointStatisticsDetails value, where index i counts consumers of
	    /// the flag whose bit value is 1 &lt;&lt; i.
	    /// </summary>
	    private readonly int[] _countByDetails;

		public EndpointStatisticsConsumerCounter(EndpointStatisticsDetails details)
		{
            _countByDetails = new int[Enum.GetValues(typeof(EndpointStatisticsDetails)).Length];
			// The consumer that creates the collector is counted at once.
			Increment(details);
		}

		public bool NoConsumers()
		{
			return Array.TrueForAll(_countByDetails, count => count <= 0);
		}

		public bool HasConsumerForAny(EndpointStatisticsDetails details)
		{
			for (int i = 0; i < _countByDetails.Length; i++)
			{
				// Returns true as soon as any single flag contained in details has a positive
				// counter.
				EndpointStatisticsDetails temp = (EndpointStatisticsDetails)(1 << i);
				if ((temp & details) == temp && _countByDetails[i] > 0)
					return true;
			}
			return false;
		}

		public void Increment(EndpointStatisticsDetails details)
		{
			for (int i = 0; i < _countByDetails.Length; i++)
			{
				EndpointStatisticsDetails temp = (EndpointStatisticsDetails)(1 << i);
				if ((temp & details) == temp)
					_countByDetails[i]++;
			}
		}

		/// <summary>
		/// Lowers each counter whose flag is in details, never below zero, and returns true only
		/// when every counter, including the untouched ones, is then zero. For example, counters
		/// [1,0,1] after Decrement of bit 0 become [0,0,1], and the result is false.
		/// </summary>
		public bool Decrement(EndpointStatisticsDetails details)
		{
			bool result = true;
			for (int i = 0; i < _countByDetails.Length; i++)
			{
				EndpointStatisticsDetails temp = (EndpointStatisticsDetails)(1 << i);
				if ((temp & details) == temp)
					_countByDetails[i] = Math.Max(0, _countByDetails[i] - 1);

				if (_countByDetails[i] > 0)
					result = false;
			}
			return result;
		}
	}
}
