/*
 * A zone source outlined by an optional polygon of points, which is left out of the JSON when
 * null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Drarerex.Analytics.DataContract.HeatMap
{
	public class Zone : BasicSource
	{
        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Point> Polygon { get; set; }
	}
}
