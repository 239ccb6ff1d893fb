// Stand-in for Axiom.FileSystem.Archive, ArchiveFactory, ArchiveManager, FileInfo and FileInfoList of the Axiom 3D
// engine: an archive lists and opens the files of one resource location; the manager makes archives through the
// factory registered for their type (zip archives built in, see ZipArchive.cs).
using System;
using System.Collections.Generic;
using System.IO;
using Axiom.Core;

namespace Axiom.FileSystem
{
    public abstract class Archive : DisposableObject
    {
        protected Archive(string name, string archType)
        {
            Name = name;
            Type = archType;
        }

        public string Name { get; }

        public string Type { get; }

        public abstract bool IsCaseSensitive { get; }

        public abstract void Load();

        public abstract void Unload();

        public abstract Stream Open(string filename, bool readOnly);

        public abstract List<string> List(bool recursive);

        public abstract FileInfoList ListFileInfo(bool recursive);

        public abstract List<string> Find(string pattern, bool recursive);

        public abstract FileInfoList FindFileInfo(string pattern, bool recursive);

        public abstract bool Exists(string fileName);
    }

    public struct FileInfo
    {
        public Archive Archive;
        public string Filename;
        public string Path;
        public string Basename;
        public long CompressedSize;
        public long UncompressedSize;
        public DateTime ModifiedTime;
    }

    public class FileInfoList : List<FileInfo>
    {
    }

    public abstract class ArchiveFactory
    {
        public abstract string Type { get; }

        public abstract Archive CreateInstance(string name);

        public abstract void DestroyInstance(ref Archive obj);
    }

    public class ArchiveManager
    {
        // The engine's built-in zip archives are there from the start.
        private readonly Dictionary<string, ArchiveFactory> _factories = new Dictionary<string, ArchiveFactory>
        {
            ["ZipFile"] = new ZipArchiveFactory()
        };

        public static ArchiveManager Instance { get; } = new ArchiveManager();

        public void AddArchiveFactory(ArchiveFactory factory) => _factories[factory.Type] = factory;

        /// <summary>
        /// Makes and loads the archive of a location; null for a type no factory is registered for.
        /// </summary>
        public Archive Load(string filename, string archiveType)
        {
            if (!_factories.TryGetValue(archiveType, out var factory))
                return null;
            var archive = factory.CreateInstance(filename);
            archive.Load();
            return archive;
        }
    }
}
