/*
 * Holds a three-part driver version, built from dotted text or from numbers, and orders versions
 * field by field.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    struct DriverVersion : IComparable<DriverVersion>
    {
        public byte Major { get; set; }
        public byte Minor { get; set; }
        public UInt16 Revision { get; set; }

        /// <summary>
        /// Parses "2.10.300" to Major 2, Minor 10, Revision 300; parts after the third are ignored,
        /// while fewer parts or out-of-range values throw.
        /// </summary>
        public DriverVersion(string str)
            : this()
        {
            var parts = str.Split('.');

            Major = byte.Parse(parts[0]);
            Minor = byte.Parse(parts[1]);
            Revision = UInt16.Parse(parts[2]);
        }

        public DriverVersion(byte major, byte minor, UInt16 revision)
            : this()
        {
            Major = major;
            Minor = minor;
            Revision = revision;
        }

        /// <summary>
        /// Major decides first, then Minor, then Revision, so 1.2.9 sorts before 1.3.0.
        /// </summary>
        public int CompareTo(DriverVersion other)
        {
            var res = Major.CompareTo(other.Major);
            if (res != 0)
                return res;

            res = Minor.CompareTo(other.Minor);
            if (res != 0)
                return res;

            return Revision.CompareTo(other.Revision);
        }
    }
}
