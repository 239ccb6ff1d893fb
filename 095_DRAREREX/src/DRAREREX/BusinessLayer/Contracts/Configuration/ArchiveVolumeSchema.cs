/*
 * Wraps a volume schema string as a value type that converts implicitly to and from string and
 * compares case-insensitively, so schemas can be tested against plain literals. Five named schemas
 * are predefined. IsLocal groups local with file, and IsSmbShare groups remote with smb, so a
 * schema built from "SMB" counts as an SMB share.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public readonly struct ArchiveVolumeSchema
        : IEquatable<ArchiveVolumeSchema>
    {
        public static readonly ArchiveVolumeSchema Undefined = "undefined";
        public static readonly ArchiveVolumeSchema Local = "local";
        public static readonly ArchiveVolumeSchema Remote = "remote";
        public static readonly ArchiveVolumeSchema File = "file";
        public static readonly ArchiveVolumeSchema Samba = "smb";

        private readonly string _value;
        private readonly int _hashCode;

        public bool IsUndefined => this == Undefined;
        public bool IsLocal => this == Local || this == File;
        public bool IsSmbShare => this == Remote || this == Samba;

        private ArchiveVolumeSchema(string value)
        {
            // A null input is stored as an empty string, so _value is non-null for equality,
            // hashing and the string conversion.
            _value = value ?? "";
            // The hash is taken from the lowercased text, so case variants such as "Local" and
            // "local", which Equals treats as equal, get the same hash.
            _hashCode = _value.ToLower().GetHashCode();
        }

        public static implicit operator ArchiveVolumeSchema(string value) => new ArchiveVolumeSchema(value);
        public static implicit operator string(ArchiveVolumeSchema value) => value._value;

        public static bool operator ==(ArchiveVolumeSchema left, ArchiveVolumeSchema right) => left.Equals(right);
        public static bool operator !=(ArchiveVolumeSchema left, ArchiveVolumeSchema right) => !left.Equals(right);

        public bool Equals(ArchiveVolumeSchema other)
        {
            return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            switch (obj)
            {
                case null:
                    return false;

                case string _:
                    // A string is converted to a schema first, so File.Equals("FILE") is true.
                    return Equals((ArchiveVolumeSchema)((string)obj));
            }

            return obj is ArchiveVolumeSchema _ && Equals((ArchiveVolumeSchema)obj);
        }

        public override int GetHashCode() => _hashCode;
        public override string ToString() => _value;
    }
}
