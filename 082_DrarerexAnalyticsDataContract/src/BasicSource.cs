/*
 * Base for configured sources such as detectors and zones. Each source is serialised with its
 * concrete class name as Type, so TypeNameConvertor can recreate the right subclass.
 */
using Drarerex.Analytics.DataContract.Code;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Drarerex.Analytics.DataContract
{
    [JsonConverter(typeof(TypeNameConvertor<BasicSource>))]
    public abstract class BasicSource
	{
        [JsonProperty(Order = 0, Required = Required.Always)]
        public String Type
        {
            get { return GetType().Name; }
        }
       
        [JsonProperty(Order = 2, Required = Required.Always)]
        public Guid Uid { get; set; }

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// A false value is left out of the JSON, and a missing value reads as false.
        /// </summary>
        [JsonProperty(Order = 4, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool Deleted { get; set; }

        public virtual IEnumerable<Guid> GetSourceUids()
        {
            return new Guid[] { Uid };
        }
	}
}
