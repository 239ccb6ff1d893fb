/*
 * Holds four audio analytics counts, for glass breakage, car alarm and aggression detectors and
 * for the engines themselves, and IsEmpty reports whether all four are zero.
 */
using DRAREREX.Application.LicenseTool.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{ 
    public class AudioAnaliticsRestrictions : IAudioAnaliticsRestrictions
    {
        public int GlassBreakageDetector { get; set; }
        public int CarAlarmsDetector { get; set; }
        public int AggressionEngineDetector { get; set; }
        public int AudioAnaliticsEngines { get; set; }

        public override string ToString()
        {
            var resultString = new Dictionary<string, int>().Where(item => item.Value!=0)
                .Aggregate(new StringBuilder(), (sb, pair) => sb.Append($"{pair.Key}={pair.Value},"));

           // Removes the trailing comma after the last pair; the length check avoids a Remove at
           // index -1 when nothing was appended.
           if (resultString.Length > 0)
            {
                resultString.Remove(resultString.Length - 1, 1);
            }

            return resultString.ToString();
        }

        public bool IsEmpty()
        {
            return AudioAnaliticsEngines == 0 && GlassBreakageDetector == 0 &&
                   CarAlarmsDetector == 0 && AggressionEngineDetector == 0;
        }
    }
}
