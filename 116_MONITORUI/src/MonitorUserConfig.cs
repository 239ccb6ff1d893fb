/*
 * Describes a grid of rows by cols, one by one by default, and the sinks placed in it, each with a
 * row, column, span and source string.
 */
using System.Xml.Serialization;

namespace MONITOR_UI
{
    public class SinkConfig
    {        
        public int        row;
        public int        col;
        public int        span;
        public string    source;
    }

    [XmlRoot("configuration")]
    public class MonitorUserConfig
    {
        public int            rows = 1;
        public int              cols = 1;
        [XmlArray("sinks", IsNullable = false), XmlArrayItem("sink", IsNullable = false)]
        public SinkConfig[]        sinks = new SinkConfig[0];
    }
}
