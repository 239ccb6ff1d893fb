/*
 * Debug-only hooks taking an XmlReader and an optional note; the Conditional attribute drops calls
 * to them unless DEBUG is defined.
 */
using System.Xml;
using System.Diagnostics;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    internal static class XmlLogger
    {
        [Conditional("DEBUG")]
        public static void WriteLine(XmlReader reader)
        {
        }

        [Conditional("DEBUG")]
        public static void WriteLine(XmlReader reader, string comments)
        {
        }
    }
}
