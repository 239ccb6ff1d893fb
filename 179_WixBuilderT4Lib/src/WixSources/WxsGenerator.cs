/*
 * Drives the generation of WiX sources from the file and property lists. Construction keeps only
 * the files whose condition holds. It places each kept file into a directory tree and into every
 * feature the file names, then records extra-text ids that no item claimed. The Write methods
 * render Files, Directories, Features, FeatureFiles and the properties include from those trees,
 * and hand each text to a writer supplied by the caller. A file reaches output only through a
 * feature, because the file set is gathered from features.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.Logic;
using WixBuilderT4Lib.Qcsv;

namespace WixBuilderT4Lib.WixSources
{
  public class WxsGenerator
  {
    public static string DEBUG_WIX_FILE_SRC_DIR;

    private readonly WxsTagsAdditionalText _wxsTagsAdditionalText;
    private readonly PropertiesContext _propertiesContext;
    private readonly string _idPrefix;
    private readonly string[] _unmarkedTags;

    /// <summary>
    /// A null file list path yields no files. Property rows are added to the shared context before
    /// the generator is built, so the file conditions evaluated in the constructor can see them. A
    /// null extra-text path list passes null on; otherwise the XML files load lazily, when the
    /// Select sequence is enumerated.
    /// </summary>
    public static WxsGenerator InitFromFiles(string idPrefix, PropertiesContext propertiesContext,
      string baseDirPath, string filesQcsvPath, string propertiesQcsvPath,
      IEnumerable<string> wixTagsAdditionalInnerTextXmlPath)
    {
      var fileItems = filesQcsvPath != null 
        ? QcsvProcessor<QcsvFile>.ReadFile(Path.Combine(baseDirPath, filesQcsvPath), propertiesContext) 
        : new QcsvFile[0];
      if(propertiesQcsvPath != null)
      {
        var propertyItems = QcsvProcessor<QcsvProperty>.ReadFile(Path.Combine(baseDirPath, propertiesQcsvPath), propertiesContext);
        foreach(var prop in propertyItems)
        {
          propertiesContext.Add(prop);
        }
      }
      var xmlAdditionalInnerText = wixTagsAdditionalInnerTextXmlPath?.Select(path => XDocument.Load(Path.Combine(baseDirPath, path)));

      return new WxsGenerator(idPrefix, propertiesContext, fileItems, xmlAdditionalInnerText);
    }


    private readonly TreeOrderNavigator<WixFeature> _featureTreeNavigator = new TreeOrderNavigator<WixFeature>();
    private readonly TreeOrderNavigator<WixDirectory> _directoryTreeNavigator = new TreeOrderNavigator<WixDirectory>();

    private WxsGenerator(string idPrefix, PropertiesContext propertiesContext, IEnumerable<QcsvFile> qcsvFileItems,
      IEnumerable<XDocument> xmlAdditionalInnerText)
    {
      _idPrefix = idPrefix;
      _propertiesContext = propertiesContext;
      _wxsTagsAdditionalText = new WxsTagsAdditionalText(xmlAdditionalInnerText);

      var filesToProcess = from f in qcsvFileItems
        where f.PropertiesCondition.Calc(new PLogicContext(f, propertiesContext))
        select f;
      foreach (var file in filesToProcess)
        ProcessNextNewFileItem(file);

      // This must run after every item is created, because items mark their ids while they are
      // constructed. Whatever stays unmarked is reported by DoWriteDoc.
      _unmarkedTags = _wxsTagsAdditionalText.CheckAllIdMarked();
    }

    /// <summary>
    /// For each emitted file whose source is missing, copies it from debugFileSrcDir joined with
    /// the target relative path and the file name. File.Copy throws if that copy source is missing
    /// too.
    /// </summary>
    public void DebugRecoverFilesFrom(string debugFileSrcDir)
    {
      foreach (var file in GetWxsFiles())
      {
        var absPath = file.GetAbsSourcePath(_propertiesContext);
        if (!File.Exists(absPath))
        {
          var debugAbsPath = Path.Combine(debugFileSrcDir, file.TargetDirRelativePath, file.FileName);
          File.Copy(debugAbsPath, absPath);
        }
      }
    }


    public void WriteFilesWxsDocument(Action<string> writeAction)
    {
      var docStr = DoGetWxsDocument("Files.wxs", GetWxsFiles().Select(f => f.ToWxsFragment()));
      DoWriteDoc(writeAction, docStr);
    }

    public void WriteDirectoriesWxsDocument(Action<string> writeAction)
    {
      var docStr = DoGetWxsDocument("Directories.wxs", GetTopLevelDirectories().Select(d => d.ToWxsDirectoryFragment()));
      DoWriteDoc(writeAction, docStr);
    }

    public void WriteFeaturesWxsDocument(Action<string> writeAction)
    {
      var docStr = DoGetWxsDocument("Features.wxs", GetAllFeatures().Select(f => f.ToWxsFeature()));
      DoWriteDoc(writeAction, docStr);
    }

    public void WriteFeatureFilesWxsDocument(Action<string> writeAction)
    {
      var docStr = DoGetWxsDocument("FeatureFiles.wxs", GetAllFeatures().Select(f => f.ToWxsComponentGroup()));
      DoWriteDoc(writeAction, docStr);
    }
    
    public void WritePropertiesWxiDocument(Action<string> writeAction)
    {
      var docStr = new WxiDocument(_propertiesContext.SkipWixPredefinedVariables().Select(p => new WixVariable(p))).ToString();
      DoWriteDoc(writeAction, docStr);
    }

    /// <summary>
    /// Builds "source=target" strings for the named feature's files under targetRootDirWixId. The
    /// target is relative to that directory, with WiX variables expanded. Only strings ending in
    /// .dll or .exe are kept; the check is case-sensitive and looks at the end of the target part.
    /// An unknown feature name throws.
    /// </summary>
    public string[] GetBinariesPathToSignFeature(string featureName, string targetRootDirWixId)
    {
      var targetFeature = _featureTreeNavigator.GetPlainList().FirstOrDefault(f => f.Name == featureName);
      if (targetFeature == null)
        throw new Exception("Auto-generated feauture with Name='" + featureName + "' not found");

      var filesOfTargetFeature = from file in targetFeature.FilesToBeInstalled
        where file.TargetBaseDirId == targetRootDirWixId
        select file;

      string GetTargetPathRelativeToTheDirId(WixFile file)
      {
        return Helpers.GetTargetPathRelativeToDirId(file, targetRootDirWixId, _directoryTreeNavigator);
      }
      var SourcePathToTargetPathMasks =
        from file in filesOfTargetFeature
        select file.GetAbsSourcePath(_propertiesContext) + "=" +
               GetTargetPathRelativeToTheDirId(file).ProcessWixVariables(_propertiesContext);

      return SourcePathToTargetPathMasks.Where(path => path.EndsWith(".dll") || path.EndsWith(".exe")).ToArray();
    }

    private string DoGetWxsDocument(string wxsRootAdditionalTextId, IEnumerable<XNode> targetContent)
    {
      var additionalTextBefore = _wxsTagsAdditionalText.GetForWxsRoot(wxsRootAdditionalTextId, 
        AdditionalTextLocation.BeforeAutogen);
      var additionalTextAfter = _wxsTagsAdditionalText.GetForWxsRoot(wxsRootAdditionalTextId, 
        AdditionalTextLocation.AfterAutogen);

      // Root-level extra text, registered under ids such as "Files.wxs", frames the generated
      // fragments. Union keeps the sequence order and drops a node reference that repeats.
      var xNodes = additionalTextBefore.Union(targetContent).Union(additionalTextAfter).InsertEmptyLines();
      
      return new WxsDocument(xNodes).ToString();
    }

    private void DoWriteDoc(Action<string> writeAction, string doc)
    {
      // The document is written before the orphan check, so the output exists even when this
      // method then throws listing the unmarked tags.
      writeAction(doc);
      
      if(_unmarkedTags.Length > 0)
      {
        var separator = Environment.NewLine + "  ";
        throw new Exception("Additional Inner Text for some WXS tags is orphaned: "
                            + separator + string.Join(separator, _unmarkedTags));
      }
    }

    private WixFeature[] GetAllFeatures()
    {
      // Returns the direct children of a feature first, then each child's subtree through
      // recursion. Union drops any feature reached twice, and the root itself is excluded.
      IEnumerable<WixFeature> R(WixFeature baseFeature)
      {
        var baseFeatureChildren = _featureTreeNavigator.GetChildrenOf(baseFeature);
        return baseFeatureChildren.Union(baseFeatureChildren.SelectMany(R));
      }

      return R(_featureTreeNavigator.RootItem).ToArray();
    }

    private WixDirectory[] GetTopLevelDirectories()
    {
      // Only the root's direct children are returned.
      return _directoryTreeNavigator.GetChildrenOf(_directoryTreeNavigator.RootItem);
    }

    private WixFile[] GetWxsFiles()
    {
      return GetAllFeatures().SelectMany(feature => feature.FilesToBeInstalled).Distinct().ToArray();
    }

    private void ProcessNextNewFileItem(QcsvFile qcsvFile)
    {
      // The base directory with an empty relative path is added before the file's own directory,
      // so every target base has its node in the tree.
      _directoryTreeNavigator.AddItem(new WixDirectoryDescriptor(_idPrefix, qcsvFile.TargetBaseDirId, string.Empty, 
        _directoryTreeNavigator, _wxsTagsAdditionalText));
      var wixDirectory = _directoryTreeNavigator.AddItem(new WixDirectoryDescriptor(_idPrefix, 
        qcsvFile.TargetBaseDirId, qcsvFile.TargetDirRelativePath, _directoryTreeNavigator, _wxsTagsAdditionalText));

      var wixFile = new WixFile(qcsvFile, wixDirectory, _wxsTagsAdditionalText, _propertiesContext.GetPlatform());
      
      // The file joins the feature returned by AddItem for each listed name. A file that names no
      // features is never emitted.
      foreach (var featureName in qcsvFile.BelondToFeatures)
      {
        var wixFeature = _featureTreeNavigator.AddItem(new WixFeatureDescriptor(_idPrefix, featureName, _wxsTagsAdditionalText, _featureTreeNavigator));
        wixFeature.AddFile(wixFile);
      }
    }
  }
}
