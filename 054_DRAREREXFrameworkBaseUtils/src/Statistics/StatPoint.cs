/*
 * Holds one statistics sample with key, hint, labels, value and counter flag. ToString omits the
 * hint and renders e.g. "hits(host:a) : 3".
 */
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.BaseUtils.Statistics
{
    public struct StatPoint
    {
        public bool IsCounter;
        public string Key;
        public string Hint;
        public Dictionary<string, string> Labels;
        public object Value;

        override public string ToString()
        {
            var strLabels = Labels != null
                ? string.Join(",", Labels.Select(l => l.Key + ":" + l.Value))
                : string.Empty;
            return $"{Key}({strLabels}) : {Value}";
        }
    }
}
