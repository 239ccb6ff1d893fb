/*
 * Maps type names to category strings read from an XML file chosen by the current UI language. One
 * shared instance keeps the folder given when it was first created. GetCategory compares the
 * thread's two-letter UI language with the one last loaded and calls LoadFile when they differ or
 * nothing is loaded yet; LoadFile asks getFileName which file to parse. The lock in LoadFile
 * covers only the parsing, not the culture check in GetCategory.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DRAREREX.Localization
{
    public class AutoCategoryMultiLanguage
    {
        private const string FILE_PREFIX = "carmen_category";
        private const string FILE_EXTENSION = ".xml";
        private static AutoCategoryMultiLanguage _instance = null;
        private static string _folder = null;
        private string currentCulture;
        private Dictionary<string, string> containerXMLLocalizeFile;

        /// <summary>
        /// The folder passed here is used only by the call that creates the instance; later calls
        /// return that instance and ignore their argument.
        /// </summary>
        public static AutoCategoryMultiLanguage GetInstance(string folder = null)
        {
            if (_instance == null)
            {
                _instance = new AutoCategoryMultiLanguage(folder);
            }
            return _instance;
        }
        private object criticalSection = new object();
        private AutoCategoryMultiLanguage(string folder)
        {
            _folder = folder;
            containerXMLLocalizeFile = new Dictionary<string, string>();
        }

        /// <summary>
        /// With culture "fr", this tries carmen_category.fr.xml in the folder first, then
        /// carmen_category.xml, and returns null when neither exists.
        /// </summary>
        private string getFileName()
        {
            string fileDefault = _folder + "\\" + FILE_PREFIX + FILE_EXTENSION;
            string fileCurrent = _folder + "\\" + FILE_PREFIX + "." + currentCulture + FILE_EXTENSION;
            if (!File.Exists(fileCurrent))
            {
                if (!File.Exists(fileDefault))
                {
                    return null;
                }
                return fileDefault;
            }
            return fileCurrent;
        }

        public void LoadFile()
        {
            lock (criticalSection)
            {
                XmlDocument doc = new XmlDocument();
                string fileName = getFileName();
                if (fileName != null)
                {
                    doc.Load(fileName);
                    XmlNodeList items = doc.GetElementsByTagName("items");
                    if (items != null)
                    {
                        // Only the first items element is read; each child with both a type and a
                        // category attribute adds an entry, and a repeated type keeps the last
                        // category.
                        XmlNode itemsNode = items[0];
                        foreach (XmlNode child in itemsNode.ChildNodes)
                        {
                            if (child.Attributes == null)
                            {
                                continue;
                            }
                            XmlNode attr = child.Attributes.GetNamedItem("type");
                            XmlNode cate = child.Attributes.GetNamedItem("category");

                            if (attr != null && cate != null)
                            {
                                // The dictionary is not cleared before loading, so entries from an
                                // earlier culture remain unless the new file names the same type.
                                containerXMLLocalizeFile[attr.Value] = cate.Value;
                            }
                        }
                    }
                }
            }
        }

        public string GetCategory(string key)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            // An empty dictionary also triggers a reload, so while no file is found the folder is
            // checked again on every call.
            if(currentCulture != culture || containerXMLLocalizeFile.Count == 0)
            {
                 currentCulture = culture;
                 LoadFile();
            }
            
           // An unknown key gives an empty string rather than an exception.
           if(! containerXMLLocalizeFile.ContainsKey(key))
            {
                return "";
            }
            return containerXMLLocalizeFile[key];
        }
    }
}
