/*
 * Parses a JSON script into a JObjectContext tied to the given control. A parse failure is logged
 * and returned as a context holding the exception, so callers receive a context instead of a
 * thrown error.
 */
using Newtonsoft.Json.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public static class WidgetParser
    {
        static readonly ILogger Log = BaseUtils.Logging.Log.WithContext(nameof(WidgetParser));

        public static JObjectContext Parse(string script, object control)
        {
            try
            {
                return new JObjectContext(JObject.Parse(script), control);
            }
            catch(Exception error)
            {
                Log.Error(error, nameof(Parse));
                return new JObjectContext(error);
            }
        }
    }
}
