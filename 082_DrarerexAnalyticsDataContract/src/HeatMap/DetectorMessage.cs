/*
 * A sample from a detector source, carrying a required byte-array value.
 */
using Newtonsoft.Json;

namespace Drarerex.Analytics.DataContract.HeatMap
{
	public class DetectorMessage : BasicSampleMessage
	{
		[JsonProperty(Order = 11, Required = Required.Always)]
		public byte[] Value { get; set; }
	}
}
