using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using WixBuilderT4Lib.Logic;
using WixBuilderT4Lib.WixSources;

namespace WixBuilderT4Lib.Qcsv
{
    /// <summary>
    /// Row of wix-files-map.qcsv: a file to install. Columns:
    ///   Source          source path, may hold $(var.X)/$(env.X); relative to ProjectDir
    ///   TargetBaseDirId id of the target base directory, e.g. DIR_SRV_Product
    ///   TargetDir       target directory relative to the base, '/'-separated
    ///   Features        features the file belongs to, separated by ';' or ','
    ///   Condition       condition (see LogicOperatorFactory); empty means always
    ///   FileAttrs, ComponentAttrs   extra attributes of File and Component, written as in XML: Vital='yes'
    ///   IdRegex, IdReplacement      optional regex replacement applied to the file's generated id
    /// </summary>
    public class QcsvFile : IQcsvItem
    {
        public string FileSourcePath { get; private set; }
        public string SrcFileName => Path.GetFileName(FileSourcePath);
        public string TargetBaseDirId { get; private set; }
        public string TargetDirRelativePath { get; private set; }
        public string[] BelondToFeatures { get; private set; }
        public LogicOperator PropertiesCondition { get; private set; }
        public WxsAttributes WixFileAttrs { get; private set; }
        public WxsAttributes WixComponentAttrs { get; private set; }
        public IdReplacementData IdReplacementData { get; private set; }

        public void Init(Func<string, string> column)
        {
            FileSourcePath        = column("Source");
            TargetBaseDirId       = column("TargetBaseDirId");
            TargetDirRelativePath = column("TargetDir");
            BelondToFeatures      = column("Features").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                      .Select(f => f.Trim()).ToArray();
            string condition      = column("Condition");
            PropertiesCondition   = condition.Length == 0 ? new And() : LogicOperatorFactory.FromString(condition);
            WixFileAttrs          = ParseAttrs(column("FileAttrs"));
            WixComponentAttrs     = ParseAttrs(column("ComponentAttrs"));
            string idRegex        = column("IdRegex");
            IdReplacementData     = idRegex.Length == 0 ? null : new IdReplacementData(new Regex(idRegex), column("IdReplacement"));
        }

        private static WxsAttributes ParseAttrs(string attrs)
        {
            return new WxsAttributes { XElement.Parse("<Attrs " + attrs + " />").Attributes() };
        }
    }

    public class IdReplacementData
    {
        public IdReplacementData(Regex regex, string replacement)
        {
            Regex = regex;
            Replacement = replacement;
        }

        public Regex Regex { get; }
        public string Replacement { get; }
    }
}
