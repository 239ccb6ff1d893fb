/*
 * A sample from a zone source, carrying one required byte value.
 */
using Newtonsoft.Json;

namespace Drarerex.Analytics.DataContract.HeatMap
{
	public class ZoneMessage : BasicSampleMessage
	{
		[JsonProperty(Order = 11, Required = Required.Always)]
		public byte Value { get; set; }
	}
}
