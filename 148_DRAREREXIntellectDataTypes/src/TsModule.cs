/*
 * Describes a module whose lanes arrive as a JSON string in normalized_lanes. The Lanes property
 * deserializes that string again on every read and returns the laneId of each entry in its lanes
 * array.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

namespace DRAREREX.Intellect.DataTypes
{
    public class TsModule
    {
        public List<String> Lanes
        {
            get
            {
                // Text such as {"lanes":[{"laneId":"1"}]} yields ["1"]; a null string, or JSON
                // with no lanes array, throws.
                var obj = JsonConvert.DeserializeObject<LanesWrapObject>( normalized_lanes );
                return obj.lanes.Select( l => l.laneId ).ToList();
            }
        }
        public string normalized_lanes { set; get; }
        public string Id { set; get; }
        public string Name { set; get; }
    }
    class LanesWrapObject
    {
        public List<lane> lanes { set; get; }
    }
    class lane
    {
        public string laneId { set; get; }
    }
}
