/*
 * Describes a data source and averages its samples into fixed-width time buckets aligned to the
 * start of the sample's year.
 */
namespace DRAREREX.Intellect.Analytics.Contract.Mock
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using DRAREREX.Intellect.DataTypes.Extensions;

	class SourceDescriptor : ISourceDescriptor
	{
		public IEnumerable<Sample> Samples;

		public String Id { get; set; }

		public String Name { get; set; }

		public String Path { get; set; }

		public IEnumerable<Sample> Downsampling(TimeSpan interval)
		{
			// Cut to interval.
			var startDateTime = Samples.First().DateTime;
			var count = (startDateTime - startDateTime.GetStartOfYear()).Ticks / interval.Ticks;
			// With a one-hour interval and a first sample at 02:30 on 1 January, count is 2, so
			// the first bucket starts at 02:00.
			var accStartDateTime = startDateTime.GetStartOfYear().AddTicks(interval.Ticks * count);
			var sum = 0.0;
			var sumCount = 0;
			var result = new List<Sample>();
			foreach (var sample in Samples)
			{
				if (sample.DateTime >= accStartDateTime + interval)
				{
					result.Add(new Sample { DateTime = accStartDateTime, Value = sum / sumCount });
					sum = 0;
					sumCount = 0;
					// Skips whole intervals, so a gap in the samples produces no empty buckets.
					accStartDateTime = accStartDateTime.AddTicks(interval.Ticks * ((sample.DateTime - accStartDateTime).Ticks / interval.Ticks));
				}
				if (sample.DateTime >= accStartDateTime)
				{
					sum += sample.Value;
					sumCount++;
				}
			}
			return result;
		}
	}
}
