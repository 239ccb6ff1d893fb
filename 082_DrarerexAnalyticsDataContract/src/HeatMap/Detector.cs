/*
 * A detector source that owns zones. Its source Guids are its own Uid followed by each zone's Uid,
 * with duplicates dropped and null Zones treated as none.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Drarerex.Analytics.DataContract.HeatMap
{
	public class Detector : BasicSource
	{   
	    [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Zone> Zones { get; set; }

        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Snapshot { get; set; }

        public override IEnumerable<Guid> GetSourceUids()
        {
            return base.GetSourceUids().Union((Zones ?? Enumerable.Empty<Zone>()).Select(d=>d.Uid)).ToList();
        }
    }
}
