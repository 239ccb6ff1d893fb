/*
 * Case-insensitive wrapper for storage schema names such as file or s3. Strings convert to it and
 * back implicitly, null becomes an empty value, and equality, hashing and both operators ignore
 * letter case.
 */
using System;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public struct ObjectStorageSchema : IEquatable<ObjectStorageSchema>
  {
    private readonly string _value;
    private readonly int _hashCode;

    public static readonly ObjectStorageSchema File = "file";
    public static readonly ObjectStorageSchema Smb = "smb";
    public static readonly ObjectStorageSchema Azure = "azure";
    public static readonly ObjectStorageSchema S3 = "s3";
    private ObjectStorageSchema(string value)
    {
      _value = value ?? "";
      // The hash comes from the lowered text, so values that OrdinalIgnoreCase treats as equal,
      // such as S3 and s3, hash alike.
      _hashCode = _value.ToLower().GetHashCode();
    }

    public static implicit operator ObjectStorageSchema(string value)
    {
      return new ObjectStorageSchema(value);
    }

    public static implicit operator string(ObjectStorageSchema value)
    {
      return value._value;
    }

    public static bool operator ==(ObjectStorageSchema left, ObjectStorageSchema right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(ObjectStorageSchema left, ObjectStorageSchema right)
    {
      return !left.Equals(right);
    }

    #region IEquatable impl

    public bool Equals(ObjectStorageSchema other) =>
      string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase);

    public override bool Equals(object obj)
    {
      if (obj == null) return false;

      // A plain string is accepted as well, so Smb.Equals("SMB") returns true.
      if (obj is string stringValue) return Equals((ObjectStorageSchema)stringValue);

      if (obj is ObjectStorageSchema objectStorageSchema) return Equals(objectStorageSchema);

      return false;
    }

    public override int GetHashCode() => _hashCode;

    #endregion

    public override string ToString() => _value;
  }
}
