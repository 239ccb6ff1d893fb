// Stand-in for the Windows Installer database classes (Microsoft.Deployment.WindowsInstaller), which wrap msi.dll,
// absent here. A Database reads the package's summary information stream straight from the compound file that
// holds it; nothing else of the package is read. A missing file, or one that is no compound file with that stream,
// throws, as opening it with Windows Installer does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Database
    {
        public Database(string filePath)
        {
            SummaryInfo = new SummaryInfo(ReadStream(File.ReadAllBytes(filePath), "\u0005SummaryInformation"));
        }

        public SummaryInfo SummaryInfo { get; private set; }

        /// <summary>
        /// One stream of a compound file: the header names the sectors of the allocation table and of the
        /// directory; a stream below the cutoff size lies in the mini stream, in 64-byte sectors.
        /// </summary>
        private static byte[] ReadStream(byte[] file, string name)
        {
            if (file.Length < 512 || BitConverter.ToUInt64(file, 0) != 0xE11AB1A1E011CFD0)
                throw new InvalidDataException("Not a Windows Installer package.");
            int sectorSize = 1 << BitConverter.ToUInt16(file, 0x1E);
            int miniSectorSize = 1 << BitConverter.ToUInt16(file, 0x20);
            var fat = new List<uint>();
            for (int i = 0; i < 109; i++)
                AddTableSector(file, BitConverter.ToUInt32(file, 0x4C + 4 * i), sectorSize, fat);
            for (uint difat = BitConverter.ToUInt32(file, 0x44); difat < 0xFFFFFFFA; difat = BitConverter.ToUInt32(file, (int)(difat + 1) * sectorSize + sectorSize - 4))
                for (int i = 0; i < sectorSize / 4 - 1; i++)
                    AddTableSector(file, BitConverter.ToUInt32(file, (int)(difat + 1) * sectorSize + 4 * i), sectorSize, fat);

            byte[] directory = ReadChain(file, BitConverter.ToUInt32(file, 0x30), fat, sectorSize, sectorSize);
            for (int entry = 0; entry + 128 <= directory.Length; entry += 128)
            {
                int nameLength = Math.Max(BitConverter.ToUInt16(directory, entry + 0x40) - 2, 0);
                if (directory[entry + 0x42] != 2 || Encoding.Unicode.GetString(directory, entry, nameLength) != name)
                    continue;
                uint start = BitConverter.ToUInt32(directory, entry + 0x74);
                int size = (int)BitConverter.ToUInt32(directory, entry + 0x78);
                byte[] data;
                if (size < BitConverter.ToUInt32(file, 0x38))
                {
                    byte[] miniStream = ReadChain(file, BitConverter.ToUInt32(directory, 0x74), fat, sectorSize, sectorSize);
                    byte[] miniFatBytes = ReadChain(file, BitConverter.ToUInt32(file, 0x3C), fat, sectorSize, sectorSize);
                    var miniFat = new List<uint>();
                    for (int i = 0; i + 4 <= miniFatBytes.Length; i += 4)
                        miniFat.Add(BitConverter.ToUInt32(miniFatBytes, i));
                    data = ReadChain(miniStream, start, miniFat, miniSectorSize, 0);
                }
                else
                    data = ReadChain(file, start, fat, sectorSize, sectorSize);
                Array.Resize(ref data, size);
                return data;
            }
            throw new InvalidDataException("The package has no summary information.");
        }

        private static void AddTableSector(byte[] file, uint sector, int sectorSize, List<uint> table)
        {
            if (sector >= 0xFFFFFFFA)
                return;
            for (int i = 0; i < sectorSize; i += 4)
                table.Add(BitConverter.ToUInt32(file, (int)(sector + 1) * sectorSize + i));
        }

        /// <summary>The sectors of one chain, joined; a sector's place is firstOffset + sector * sectorSize.</summary>
        private static byte[] ReadChain(byte[] source, uint sector, List<uint> table, int sectorSize, int firstOffset)
        {
            var data = new MemoryStream();
            for (int count = 0; sector < 0xFFFFFFFA && sector < table.Count && count < table.Count; sector = table[(int)sector], count++)
                data.Write(source, firstOffset + (int)sector * sectorSize, sectorSize);
            return data.ToArray();
        }
    }

    /// <summary>
    /// The summary information property set of a package (Subject, CreateTime); a property the package lacks
    /// reads as an empty string or DateTime.MinValue.
    /// </summary>
    public class SummaryInfo
    {
        private const int CodePageId = 1, SubjectId = 3, CreateTimeId = 12;
        private readonly Dictionary<int, int> _offsets = new Dictionary<int, int>();
        private readonly byte[] _set;

        internal SummaryInfo(byte[] propertySet)
        {
            _set = propertySet;
            // The header (28 bytes) and the section's format id (16) come before the section's offset.
            int section = BitConverter.ToInt32(propertySet, 44);
            int count = BitConverter.ToInt32(propertySet, section + 4);
            for (int i = 0; i < count; i++)
                _offsets[BitConverter.ToInt32(propertySet, section + 8 + 8 * i)] = section + BitConverter.ToInt32(propertySet, section + 12 + 8 * i);
        }

        public string Subject
        {
            get
            {
                int at;
                if (!_offsets.TryGetValue(SubjectId, out at))
                    return string.Empty;
                int codePage = _offsets.ContainsKey(CodePageId) ? BitConverter.ToUInt16(_set, _offsets[CodePageId] + 4) : 1252;
                return Encoding.GetEncoding(codePage).GetString(_set, at + 8, BitConverter.ToInt32(_set, at + 4)).TrimEnd('\0');
            }
        }

        /// <summary>Stored as the time of day where the package was built, so it is read without a time zone.</summary>
        public DateTime CreateTime
        {
            get
            {
                int at;
                return _offsets.TryGetValue(CreateTimeId, out at) ? DateTime.FromFileTimeUtc(BitConverter.ToInt64(_set, at + 4)) : DateTime.MinValue;
            }
        }
    }
}
