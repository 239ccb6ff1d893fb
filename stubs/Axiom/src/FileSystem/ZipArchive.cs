// Stand-in for Axiom.FileSystem.ZipArchive and ZipArchiveFactory of the Axiom 3D engine: the built-in "ZipFile"
// archive type, a zip of resources. Only the form 042's render engine names is read: "Assembly.dll|Resource.zip", a
// zip embedded as a manifest resource of a loaded assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Axiom.FileSystem
{
    public class ZipArchive : Archive
    {
        private System.IO.Compression.ZipArchive _zip;

        public ZipArchive(string name, string archType) : base(name, archType)
        {
        }

        public override bool IsCaseSensitive => false;

        public override void Load()
        {
            if (_zip != null)
                return;
            var parts = Name.Split('|');
            var assemblyName = Path.GetFileNameWithoutExtension(parts[0]);
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == assemblyName);
            var stream = assembly.GetManifestResourceStream(parts[1])
                ?? throw new FileNotFoundException("No resource " + parts[1] + " in " + parts[0] + ".");
            _zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read);
        }

        public override void Unload()
        {
            _zip?.Dispose();
            _zip = null;
        }

        protected override void dispose(bool disposeManagedResources)
        {
            Unload();
            base.dispose(disposeManagedResources);
        }

        private System.IO.Compression.ZipArchiveEntry entry(string fileName) =>
            _zip.Entries.FirstOrDefault(e => string.Equals(e.FullName, fileName.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The file's bytes in memory (a zip entry's stream can't seek).
        /// </summary>
        public override Stream Open(string fileName, bool readOnly)
        {
            var memory = new MemoryStream();
            using (var stream = entry(fileName).Open())
                stream.CopyTo(memory);
            memory.Position = 0;
            return memory;
        }

        public override bool Exists(string fileName) => entry(fileName) != null;

        public override List<string> List(bool recursive) => Find("*", recursive);

        public override FileInfoList ListFileInfo(bool recursive) => FindFileInfo("*", recursive);

        public override List<string> Find(string pattern, bool recursive) =>
            FindFileInfo(pattern, recursive).Select(info => info.Filename).ToList();

        public override FileInfoList FindFileInfo(string pattern, bool recursive)
        {
            var regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
            var result = new FileInfoList();
            foreach (var e in _zip.Entries.Where(e => e.Name.Length > 0 && regex.IsMatch(recursive ? e.Name : e.FullName)))
                result.Add(new FileInfo
                {
                    Archive = this,
                    Filename = e.FullName,
                    Basename = e.Name,
                    Path = e.FullName.Substring(0, e.FullName.Length - e.Name.Length),
                    CompressedSize = e.CompressedLength,
                    UncompressedSize = e.Length,
                    ModifiedTime = e.LastWriteTime.DateTime
                });
            return result;
        }
    }

    public class ZipArchiveFactory : ArchiveFactory
    {
        public override string Type => "ZipFile";

        public override Archive CreateInstance(string name) => new ZipArchive(name, Type);

        public override void DestroyInstance(ref Archive obj)
        {
            obj.Dispose();
            obj = null;
        }
    }
}
