/*
 * Models an installer directory as a base directory id plus a relative path, and derives its
 * dotted WiX id from them. It renders a directory tree as a DirectoryRef fragment with nested
 * Directory elements. Parent items are made by trimming the last path element, so
 * TreeOrderNavigator can build intermediate directories. The base directory itself sits at an
 * empty relative path, just below a root whose id is only the prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
    public class WixDirectory : WixTreeOrderableItem<WixDirectory>
    {
        private readonly string _baseDirId;
        private readonly string _relativePath;

        private readonly string[] WellKnownDirId = {
            "FontsFolder"
        };

        public WixDirectory(
            string idPrefix,
            string baseDirId,
            string relativePath,
            TreeOrderNavigator<WixDirectory> treeOrderNavigator,
            WxsTagsAdditionalText wxsTagsAdditionalText)
            : base(idPrefix, wxsTagsAdditionalText, treeOrderNavigator)
        {
            _baseDirId = baseDirId;
            _relativePath = relativePath;
            WxsTagsAdditionalText.MarkTagIds(Id);

            // A base id must carry the DIR_{prefix}_ prefix unless it is a listed standard
            // directory. An empty base id is allowed for the root.
            if (!string.IsNullOrEmpty(_baseDirId)
                && !_baseDirId.StartsWith(DirIdFullPrefix)
                && !WellKnownDirId.Contains(_baseDirId))
                    throw new Exception($"Wrong baseDirId='{_baseDirId}' not starts from '{ DirIdFullPrefix }'");
        }

        /// <summary>
        /// Example: prefix App, base DIR_App_INSTALL and relative path bin/x-y give
        /// DIR_App_INSTALL.bin.x_y. With no base id the result is DIR_App_, the root's id.
        /// </summary>
        public string Id 
            => !string.IsNullOrEmpty(_baseDirId)
            ? Helpers.JoinNestingElementsToId(_baseDirId, Helpers.PathToId(_relativePath))
            : DirIdFullPrefix;

        /// <summary>
        /// Null when the relative path is empty, as for a base directory.
        /// </summary>
        public string Name => Helpers.SplitPath(_relativePath).LastOrDefault();
        /// <summary>
        /// DIR_App_INSTALL.bin becomes INSTALL.bin, and the root's DIR_App_ becomes empty. Ids
        /// without the prefix, such as those based on FontsFolder, are kept whole.
        /// </summary>
        public string PrefixlessId
            => Id.StartsWith(DirIdFullPrefix) ? Id.Substring(DirIdFullPrefix.Length) : Id;

        public XElement ToWxsFileDirectoryRef(XElement fileComponentNode)
        {
            return new XElement("DirectoryRef",
                    new XAttribute("Id", Id),
                    fileComponentNode);
        }

        public XElement ToWxsDirectoryFragment()
        {
            return new XElement("Fragment",
                MakeXElementWithAdditionalText(
                    "DirectoryRef",
                    Id,
                    new XAttribute("Id", Id),
                    MakeChildXElements(this).InsertEmptyLines()));
        }

        public override string ToString()
        {
            return $"{{WixDirectory: BaseDirId='{_baseDirId}' RelativePath='{_relativePath}'}}";
        }

        private IEnumerable<XElement> MakeChildXElements(WixDirectory baseDir)
        {
            // Recurses through the navigator's children, so each Directory element nests the
            // elements of its own subdirectories.
            return TreeOrderNavigator.GetChildrenOf(baseDir).Select(
                ch => MakeXElementWithAdditionalText(
                    "Directory",
                    ch.Id,
                    new XAttribute("Id", ch.Id),
                    new XAttribute("Name", ch.Name),
                    MakeChildXElements(ch))).ToArray();
        }

        private string DirIdFullPrefix => $"DIR_{IdPrefix}_";

        public override string TreeOrderPath => PrefixlessId;

        public override WixDirectory CloneToTreeOrderRoot()
        {
            return new WixDirectory(IdPrefix, string.Empty, string.Empty, TreeOrderNavigator, WxsTagsAdditionalText);
        }

        public override WixDirectory CloneToTreeOrderParent()
        {
            // GetBaseRelPath gives an empty string for a one-element path, which yields the base
            // directory itself. It gives null for an empty path, which ends the chain.
            var prevBaseRelPath = Helpers.GetBaseRelPath(_relativePath);
            return prevBaseRelPath != null
                ? new WixDirectory(IdPrefix, _baseDirId, prevBaseRelPath, TreeOrderNavigator, WxsTagsAdditionalText)
                : null;
        }
    }

    public class WixDirectoryDescriptor : INewItemDescriptor<WixDirectory>
    {
        private readonly string _idPrefix;
        private readonly string _baseDirId;
        private readonly string _relativePath;
        private readonly TreeOrderNavigator<WixDirectory> _treeOrderNavigator;
        private readonly WxsTagsAdditionalText _xsTagsAdditionalText;

        public WixDirectoryDescriptor(
            string idPrefix,
            string baseDirId,
            string relativePath,
            TreeOrderNavigator<WixDirectory> treeOrderNavigator,
            WxsTagsAdditionalText xsTagsAdditionalText)
        {
            _idPrefix = idPrefix;
            _baseDirId = baseDirId;
            _relativePath = relativePath;
            _treeOrderNavigator = treeOrderNavigator;
            _xsTagsAdditionalText = xsTagsAdditionalText;
        }

        public WixDirectory Create()
        {
            return new WixDirectory(_idPrefix, _baseDirId, _relativePath, _treeOrderNavigator, _xsTagsAdditionalText);
        }
    }
}
