using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Axiom.FileSystem;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Map.AxiomRenderFramework.Archive
{
    /// <summary>
    /// Сопоставление резурсов
    /// </summary>
    public class ResourceArchive : Axiom.FileSystem.Archive
    {
        public const string GRAPHIC_FILE_EXTENTION = "png";

        private IResourceManager _manager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archType">The archive type code.</param>
        public ResourceArchive(string archType) : base(string.Empty, archType)
        { }

        /// <summary>
        /// False for ResourceManager
        /// </summary>
        public override bool IsCaseSensitive => false;

        /// <summary>
        /// Gets the manager if it has not been obtained yet.
        /// </summary>
        public override void Load()
        {
            // Safe to call repeatedly; the manager is resolved only once, and Guard rejects a null
            // result.
            if (null != _manager) return;
            _manager = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IResourceManager>(), "_manager");
        }

        public override void Unload()
        { }

        /// <summary>
        /// Uses the manager to open a resource stream.
        /// </summary>
        /// <param name="fileName">PNG file, which resource file name</param>
        /// <param name="readOnly">will always open the readonly stream.</param>
        public override Stream Open(string fileName, bool readOnly)
        {
            // Needs Load to have run first. The directory and extension are stripped, so
            // "maps/icon.png" looks up "icon".
            return _manager.GetResourceStream(Path.GetFileNameWithoutExtension(fileName));
        }

        /// <summary>
        /// Uses the same name reduction as Open.
        /// </summary>
        public override bool Exists(string fileName)
        {
            return _manager.ContainResource(Path.GetFileNameWithoutExtension(fileName));
        }

        /// <summary>
        /// Similar to list, but just for files in the current directory with pattern.
        /// </summary>
        public override FileInfoList FindFileInfo(string pattern, bool recursive)
        {
            // recursive is ignored because the archive has no directories.
            var ret = new FileInfoList();

            // Find local matching files
            findFiles(pattern, null, ret, string.Empty);

            return ret;
        }

        /// <summary>
        /// Create a list of all files just by filename
        /// </summary>
        public override List<string> List(bool recursive)
        {
            return Find("*", recursive);
        }

        /// <summary>
        /// Create a list of all files with all properties
        /// </summary>
        public override FileInfoList ListFileInfo(bool recursive)
        {
            return FindFileInfo("*", recursive);
        }

        /// <summary>
        /// Similar to list, but just for files in the current directory.
        /// </summary>
        public override List<string> Find(string pattern, bool recursive)
        {
            var ret = new List<string>();
            // Find local matching files
            findFiles(pattern, ret, null, string.Empty);
            return ret;
        }

        /// <summary>
        /// Search for files given a pattern
        /// </summary>
        /// <param name="pattern">Pattern with a * or note</param>
        /// <param name="simpleList">A Non-null pointer to a List.</param>
        /// <param name="detailList">If this is non-null, then full file info is returned</param>
        protected void findFiles(string pattern, List<string> simpleList, FileInfoList detailList, string currentDir)
        {
            Load();

            var resourcesNames = _manager.GetListOfResourcesNames();
            // This is a glob-to-regex conversion: "." becomes a literal dot and "*" becomes ".*".
            // The regex is not anchored, so a pattern matches any resource name that contains it.
            var regex = new Regex(pattern.Replace(".", "\\.").Replace("*", ".*"));

            foreach (var resourceName in resourcesNames.Where(r => regex.IsMatch(r)))
            {
                // if simpleList
                var graphFileWithExtention = Path.ChangeExtension(resourceName, GRAPHIC_FILE_EXTENTION);
                if (null != simpleList) simpleList.Add(graphFileWithExtention);

                // if detailList
                if (null != detailList)
                {
                    Axiom.FileSystem.FileInfo fileInfo;
                    // FileInfo is a struct filled field by field. Sizes are unknown and given as
                    // 0, and the time is the moment of listing.
                    fileInfo.Archive = this;
                    fileInfo.Filename = graphFileWithExtention;
                    fileInfo.Basename = Path.Combine(currentDir, graphFileWithExtention);
                    fileInfo.Path = currentDir;
                    fileInfo.CompressedSize = 0;
                    fileInfo.UncompressedSize = 0;
                    fileInfo.ModifiedTime = DateTime.Now;
                    detailList.Add(fileInfo);
                }
            }           
        }
    }
}
