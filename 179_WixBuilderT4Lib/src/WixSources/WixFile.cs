/*
 * Turns one row of the file list into WiX XML: a Fragment holding a Component that wraps the File
 * element, placed under the file's directory reference. It also gives features a reference element
 * to point at. All ids share one common id built from the directory id and the source file name,
 * so the FILE_, COMP_, COMPGRP_ and FRAG_ ids stay related. Extra text registered under these ids
 * is inserted around the generated elements. A ComponentGroup wrapper appears only when extra text
 * exists for the COMPGRP_ id.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.Qcsv;
using File = System.IO.File;
using Path = System.IO.Path;

namespace WixBuilderT4Lib.WixSources
{
  public class WixFile : WixItem
  {
    private readonly QcsvFile _qcsvItem;
    private readonly Platform _platform;

    private readonly string _commonId;

    public readonly WixDirectory Directory;

    private static readonly MD5 Md5Generator = MD5.Create();

    public WixFile(QcsvFile qcsvItem, WixDirectory directory, WxsTagsAdditionalText wxsTagsAdditionalText,
      Platform platform) : base(null, wxsTagsAdditionalText)
    {
      _qcsvItem = qcsvItem;
      _platform = platform;
      _commonId = GetCommonId(qcsvItem, directory);
      Directory = directory;

      // Marks the generated ids in the shared extra-text store, so text given for them is not
      // reported as orphaned by WxsGenerator. COMPGRP_ is marked only when text for it exists,
      // which is also what makes IsComponentGroup true.
      WxsTagsAdditionalText.MarkTagIds(FileId, FragmentId, InternalComponentId);
      if (IsComponentGroup)
        WxsTagsAdditionalText.MarkTagIds(ComponentGroupId);
    }

    /// <summary>
    /// Attributes from the row replace defaults of the same name in the default's position, and new
    /// names are appended.
    /// </summary>
    private WxsAttributes WxsFileAttrs => WxsFileDefaultAttrs.Merge(_qcsvItem.WixFileAttrs);

    private WxsAttributes WxsComponentAttrs => WxsComponentDefaultAttrs.Merge(_qcsvItem.WixComponentAttrs);

    private WxsAttributes WxsFileDefaultAttrs => new WxsAttributes
    {
      new XAttribute("Id", FileId),
      new XAttribute("Source", FileSource)
    };

    private WxsAttributes WxsComponentDefaultAttrs => new WxsAttributes
    {
      new XAttribute("Id", InternalComponentId),
      new XAttribute("Guid", ComponentGuid),
      new XAttribute("Win64", _platform.IsWin64 ? "yes" : "no"),
      new XAttribute("Shared", "no"),
      new XAttribute("SharedDllRefCount", "no")
    };

    public XElement ToWxsFragment()
    {
      var xFile = MakeXElementWithAdditionalText("File", FileId, WxsFileAttrs);
      var xComp = MakeXElementWithAdditionalText("Component", InternalComponentId, WxsComponentAttrs, xFile);
      // Without a group, xCompGroup is null and XElement ignores null content, so the Fragment
      // holds only the directory reference that wraps the component.
      var xCompGroup = IsComponentGroup
        ? MakeXElementWithAdditionalText("ComponentGroup", ComponentGroupId,
          new XAttribute("Id", ComponentGroupId),
          ToWxsInterbalComponentRef())
        : null;
      return MakeXElementWithAdditionalText("Fragment", FragmentId,
        new XAttribute("Id", FragmentId), xCompGroup, Directory.ToWxsFileDirectoryRef(xComp));
    }

    /// <summary>
    /// Features reference whichever id the file exposes: COMPGRP_ when a group exists, otherwise
    /// COMP_.
    /// </summary>
    public XElement ToWxsComponentRef() 
      => new XElement(IsComponentGroup ? "ComponentGroupRef" : "ComponentRef",
        new XAttribute("Id", ComponentId));

    private XElement ToWxsInterbalComponentRef()
      => new XElement("ComponentRef", new XAttribute("Id", InternalComponentId));


    public string FileId => "FILE_" + _commonId;

    public string ComponentId => IsComponentGroup ? ComponentGroupId : InternalComponentId;

    private string ComponentGroupId => GetAnyTypeComponentId("COMPGRP");

    private string InternalComponentId => GetAnyTypeComponentId("COMP");

    private string GetAnyTypeComponentId(string tagType) 
      => tagType + "_" + _commonId;

    private bool IsComponentGroup => WxsTagsAdditionalText.ContainsForItem(ComponentGroupId);
    
    public string FragmentId => "FRAG_" + _commonId;

    public string FileSource => _qcsvItem.FileSourcePath;

    public string TargetBaseDirId => _qcsvItem.TargetBaseDirId;

    public string TargetDirRelativePath => _qcsvItem.TargetDirRelativePath;

    public string ComponentGuid
    {
      get
      {
        // The MD5 hash is exactly 16 bytes, which is what the Guid constructor needs. The same
        // base dir id, relative path and common id therefore give the same component GUID on every
        // run.
        var guidText = _qcsvItem.TargetBaseDirId + _qcsvItem.TargetDirRelativePath + _commonId;
        var md5Hash = Md5Generator.ComputeHash(Encoding.Default.GetBytes(guidText));
        var guid = new Guid(md5Hash);
        return guid.ToString();
      }
    }

    public string FileName => Path.GetFileName(_qcsvItem.FileSourcePath);

    private static string GetCommonId(QcsvFile qcsvItem, WixDirectory directory)
    {
      var fileId = Helpers.PathElementToWxsId(qcsvItem.SrcFileName);
      var commonId = Helpers.JoinNestingElementsToId(directory.PrefixlessId, fileId);
      // An optional regex replacement from the row rewrites the whole common id, and every derived
      // id and the GUID then use the replaced value.
      var idReplacementData = qcsvItem.IdReplacementData;
      if (idReplacementData != null)
        commonId = idReplacementData.Regex.Replace(commonId, idReplacementData.Replacement);

      return commonId;
    }
  }
}
