// Stand-in for Axiom.Core.ResourceGroupManager of the Axiom 3D engine: resource locations by group, listed through
// the archives of their types (see Axiom.FileSystem.ArchiveManager). Locations of a type with no archive factory
// list nothing.
using System.Collections.Generic;
using Axiom.FileSystem;

namespace Axiom.Core
{
    public class ResourceGroupManager
    {
        private readonly Dictionary<string, List<KeyValuePair<string, string>>> _locations =
            new Dictionary<string, List<KeyValuePair<string, string>>>();

        public static ResourceGroupManager Instance { get; } = new ResourceGroupManager();

        public void AddResourceLocation(string name, string locType, string group, bool recursive, bool readOnly)
        {
            if (!_locations.TryGetValue(group, out var locations))
                _locations[group] = locations = new List<KeyValuePair<string, string>>();
            locations.Add(new KeyValuePair<string, string>(name, locType));
        }

        /// <summary>
        /// Reads the material scripts (*.material) of every group's locations into MaterialManager.
        /// </summary>
        public void InitializeAllResourceGroups()
        {
            foreach (var group in _locations)
                foreach (var location in group.Value)
                {
                    var archive = ArchiveManager.Instance.Load(location.Key, location.Value);
                    if (archive == null)
                        continue;
                    foreach (var script in archive.Find("*.material", true))
                        using (var stream = archive.Open(script, true))
                            Axiom.Graphics.MaterialScript.Parse(stream, group.Key);
                }
        }

        /// <summary>
        /// Opens the named resource from the locations of the group (of any group without one).
        /// </summary>
        public System.IO.Stream OpenResource(string resourceName, string groupName = null)
        {
            foreach (var group in _locations)
            {
                if (groupName != null && group.Key != groupName)
                    continue;
                foreach (var location in group.Value)
                {
                    var archive = ArchiveManager.Instance.Load(location.Key, location.Value);
                    if (archive != null && archive.Exists(resourceName))
                        return archive.Open(resourceName, true);
                }
            }
            throw new System.IO.FileNotFoundException("Cannot locate resource " + resourceName + " in resource group " + groupName + ".");
        }

        public FileInfoList ListResourceFileInfo(string groupName)
        {
            var result = new FileInfoList();
            if (!_locations.TryGetValue(groupName, out var locations))
                return result;
            foreach (var location in locations)
            {
                var archive = ArchiveManager.Instance.Load(location.Key, location.Value);
                if (archive != null)
                    result.AddRange(archive.ListFileInfo(true));
            }
            return result;
        }
    }
}
