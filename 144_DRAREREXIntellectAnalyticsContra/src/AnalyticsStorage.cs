using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
using DRAREREX.Intellect.Analytics.Contract.Utils;

namespace DRAREREX.Intellect.Analytics.Contract.Mock
{
	public class AnalyticsStorage : IAnalyticsStorage
	{
		private List<SourceDescriptor> _sourceDescriptors;
		private List<SimpleTimeZone> _timeZones;

		public AnalyticsStorage(int sourceCount, DateTime From, DateTime To, int sampleCount)
		{
			// Source i gets Id i as a string, so protocol SourceId values must be "0", "1", and so
			// on to match.
			_sourceDescriptors = Enumerable.Range(0, sourceCount).Select(i => new SourceDescriptor { Id = i.ToString(), Name = "Детектор " + i.ToString(), Samples = generateData(From, To, sampleCount) }).ToList();
			// Zone d spans hours 8+d to 12+d, giving 8–12, 9–13 and 10–14.
			_timeZones = Enumerable.Range(0, 3).Select(d => new SimpleTimeZone { Id = Guid.NewGuid(), Name = "Time zone " + d.ToString(), Time1 = TimeSpan.FromHours(8 + d), Time2 = TimeSpan.FromHours(12 + d) }).ToList();
		}

		public IEnumerable<ISourceDescriptor> GetSourceDescriptors(string sourceType) { return _sourceDescriptors.Cast<ISourceDescriptor>(); }

		public List<Firserver> GetFiservers()
		{
			return new List<Firserver>();
		}

		public IEnumerable<ISimpleTimeZone> GetSimpleTimeZones() { return _timeZones.Cast<ISimpleTimeZone>(); }

		/// <summary>
		/// A request yields one Response per source whose Id matches, or none; without a TimeRange
		/// every sample is kept, and both bounds are inclusive.
		/// </summary>
		public IEnumerable<Response> MakeRequests(IEnumerable<Request> requests)
		{
			return from r in requests
				   let rangeCriterion = r.GetCriterion<TimeRange>()
				   let downsampling = (AverageDownsampling)r.Resampling
				   let protocolCriterion = r.GetCriterion<ProtocolCriterion>()
				   let protocols = protocolCriterion.Protocols
				   let protocol = protocols.FirstOrDefault()
				   from d in _sourceDescriptors.Where(sd => protocol.SourceId == sd.Id)
				   let downsampledData = downsampling == null ? d.Samples : d.Downsampling(downsampling.Interval)
				   select new Response { Data = downsampledData.Where(s => rangeCriterion == null || (s.DateTime >= rangeCriterion.From && s.DateTime <= rangeCriterion.To)), Request = r };
		}

		/// <summary>
		/// Flattens the same selection across all requests and returns the largest value, or 0 when
		/// nothing matches.
		/// </summary>
		public double GetMaxValue(IEnumerable<Request> requests)
		{
			return (from r in requests
					let rangeCriterion = r.GetCriterion<TimeRange>()
					let downsampling = (AverageDownsampling)r.Resampling
					let protocolCriterion = r.GetCriterion<ProtocolCriterion>()
					let protocols = protocolCriterion.Protocols
					let protocol = protocols.FirstOrDefault()
					from d in _sourceDescriptors.Where(sd => protocol.SourceId == sd.Id)
					let downsampledData = downsampling == null ? d.Samples : d.Downsampling(downsampling.Interval)
					from s in downsampledData
					where rangeCriterion == null || (s.DateTime >= rangeCriterion.From && s.DateTime <= rangeCriterion.To)
					select s.Value).DefaultIfEmpty(0).Max();
		}

		/// <summary>
		/// The step is the span divided by sampleCount, so To itself is never reached: 00:00 to
		/// 01:00 with 4 samples gives 00:00, 00:15, 00:30 and 00:45, each valued in [0, 100).
		/// </summary>
		private IEnumerable<Sample> generateData(DateTime From, DateTime To, int sampleCount)
		{
			var step = (To - From).Ticks / sampleCount;
			Random rnd = new Random();
			return Enumerable.Range(0, sampleCount).Select(i => new Sample { DateTime = From + new TimeSpan(step * i), Value = rnd.NextDouble() * 100 });
		}

		public IEnumerable<Sample> GetQueueLengthLimitOverflowEvents(SourceProtocol source, DateTime from, DateTime to, int limitValue, int threshold, int maxResultCount)
		{
			throw new NotImplementedException();
		}


		public IEnumerable<IntellectCamera> GetLinkedCameras(string sourceId, string sourceType)
		{
			throw new NotImplementedException();
		}
	}

}
