/*
 * Chained preprocessing element: builds a new element from a string, yields lines from build
 * properties, and links onward.
 */
using System.Collections.Generic;
using WixBuilderT4Lib.BuildProperties;

namespace WixBuilderT4Lib.Qcsv.Preprocess
{
    interface IPreprocElement
    {
        IPreprocElement TryCloneProrotypeToNewElement(string str);
        IEnumerable<string> Process(PropertiesContext propertiesContext);
        IPreprocElement NextElement { get; set; }
    }
}
