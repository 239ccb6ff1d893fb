// Stand-in for PerpetuumSoft.Charts (the reporting engine's chart model, not served by any registry): a chart
// series as the reports fill it, a caption and its points.
using System.Collections.Generic;

namespace PerpetuumSoft.Charts
{
    public class Series
    {
        public Series()
        {
            Values = new List<SeriesValue>();
        }

        public string Caption { get; set; }

        public List<SeriesValue> Values { get; private set; }
    }

    public class SeriesValue
    {
        public object Argument { get; set; }

        public double Value { get; set; }
    }
}
