/*
 * A two-dimensional float coordinate. Both X and Y must appear in the JSON, with X written first.
 */
using Newtonsoft.Json;

namespace Drarerex.Analytics.DataContract
{
    public class Point
    {
        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }
        [JsonProperty(Order = 0, Required = Required.Always)]
        public float X { get; set; }

        [JsonProperty(Order = 1, Required = Required.Always)]
        public float Y { get; set; }
    }
}
