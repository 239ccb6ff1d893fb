/*
 * Reports UTF-8, so XML saved through it declares utf-8, not UTF-16.
 */
using System.IO;
using System.Text;

namespace WixBuilderT4Lib.WixSources
{
    class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}
