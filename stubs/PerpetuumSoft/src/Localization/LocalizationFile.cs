// Stand-in for PerpetuumSoft.Framework.Localization (reporting library, not served by any registry):
// one language's strings read from XML of this stand-in's own form:
//   <Localization Culture="de"><Section Name="Report"><String Name="Title">Bericht</String></Section></Localization>
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PerpetuumSoft.Framework.Localization
{
    public class LocalizationFile
    {
        private readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// The culture named by the file; null until a file is read.
        /// </summary>
        public string Culture { get; private set; }

        /// <summary>
        /// Reads the file; a later section or string of the same name replaces an earlier one.
        /// </summary>
        public void Read(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            Culture = (string)root.Attribute("Culture");
            foreach (var section in root.Elements("Section"))
            {
                var strings = new Dictionary<string, string>();
                foreach (var item in section.Elements("String"))
                {
                    strings[(string)item.Attribute("Name")] = item.Value;
                }
                _sections[(string)section.Attribute("Name")] = strings;
            }
        }

        public IList<string> GetSectionIdentifiers()
        {
            return _sections.Keys.ToList();
        }

        public IList<string> GetStringIdentifiers(string sectionName)
        {
            return _sections.TryGetValue(sectionName, out var strings) ? strings.Keys.ToList() : new List<string>();
        }

        public string GetString(string sectionName, string stringName, string defaultValue)
        {
            return _sections.TryGetValue(sectionName, out var strings) && strings.TryGetValue(stringName, out var value) ? value : defaultValue;
        }
    }
}
