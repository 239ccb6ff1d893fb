/*
 * Message carrying configuration: up to four directory levels and one source, each left out of the
 * JSON when null. The source is read through TypeNameConvertor, so its Type field decides which
 * BasicSource subclass, such as Detector or Zone, is built.
 */
using Drarerex.Analytics.DataContract.HeatMap;
using Newtonsoft.Json;

namespace Drarerex.Analytics.DataContract.Messaging
{
    public class ConfigurationMessage : BasicMessage
    {
        [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
        public Directory Domain { get; set; }

        [JsonProperty(Order = 11, NullValueHandling = NullValueHandling.Ignore)]
        public Directory Server { get; set; }

        [JsonProperty(Order = 12, NullValueHandling = NullValueHandling.Ignore)]
        public Directory Area { get; set; }

        [JsonProperty(Order = 13, NullValueHandling = NullValueHandling.Ignore)]
        public Directory Region { get; set; }

        [JsonProperty(Order = 14, NullValueHandling = NullValueHandling.Ignore)]
        public BasicSource Source { get; set; }
    }
}
