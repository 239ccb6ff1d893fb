using System;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
    public abstract class WDocument
    {
        public static readonly XNode XEmptyLine = new XComment("EMPTY LINE");

        private static readonly Regex XEmptyLineRegex = new Regex(
            $@"^\s*{XEmptyLine}\s*$",
            RegexOptions.Multiline | RegexOptions.Compiled);

        private readonly XDocument _document;

        internal WDocument(XNode rootNode)
        {
            _document = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                XEmptyLine,
                new XComment(
                    "!!! This file is generated AUTOMATICALLY. " +
                    "Do NOT edit it! See correspondent T4-template. !!!"),
                XEmptyLine,
                rootNode);
        }

        protected XElement RootElement => _document.Root;

        public override string ToString()
        {
            var w = new Utf8StringWriter();
            _document.Save(w);
            return XEmptyLineRegex.Replace(w.ToString(), string.Empty);
        }
    }
}
