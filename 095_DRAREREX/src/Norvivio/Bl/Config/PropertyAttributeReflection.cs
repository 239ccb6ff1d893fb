/*
 * Builds the protobuf file descriptor for the PropertyAttribute message family and ties each
 * message in it to its generated C# class and parser. The static constructor turns an embedded
 * base64 text into the serialized descriptor bytes. It hands those bytes to
 * FileDescriptor.FromGeneratedCode together with a tree of GeneratedClrTypeInfo entries, and
 * stores the result. The Descriptor property returns that stored value, and its first read is what
 * starts the construction.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Config {
  /// <summary>Holder for reflection information generated from norvivio/bl/config/PropertyAttribute.proto</summary>
  public static class PropertyAttributeReflection {

    #region Descriptor
    /// <summary>
    /// Reading this property makes the runtime run the static constructor first, so callers get the
    /// descriptor already built. If building fails, the read throws TypeInitializationException,
    /// and so does every later read in the same process.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// The static constructor assigns this once and nothing else in the class changes it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once per application domain, before the first access to any
    /// static member. Later reads of Descriptor therefore share one instance and never repeat the
    /// decoding.
    /// </summary>
    static PropertyAttributeReflection() {
      // The string pieces are joined into one base64 text before decoding, so no piece has to be
      // valid base64 on its own. Convert.FromBase64String throws FormatException if the joined
      // text is malformed, and that failure surfaces through the type initializer.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CitheHhvbnNvZnQvYmwvY29uZmlnL1Byb3BlcnR5QXR0cmlidXRlLnByb3Rv",
            "EhNheHhvbnNvZnQuYmwuY29uZmlnItEFChFQcm9wZXJ0eUF0dHJpYnV0ZRJD",
            "CglmaWxlX3BhdGgYASABKAsyLi5heHhvbnNvZnQuYmwuY29uZmlnLkZpbGVQ",
            "YXRoUHJvcGVydHlBdHRyaWJ1dGVIABJNCg5kaXJlY3RvcnlfcGF0aBgCIAEo",
            "CzIzLmF4eG9uc29mdC5ibC5jb25maWcuRGlyZWN0b3J5UGF0aFByb3BlcnR5",
            "QXR0cmlidXRlSAASVQoSZXh0ZXJuX2VudW1lcmF0aW9uGAMgASgLMjcuYXh4",
            "b25zb2Z0LmJsLmNvbmZpZy5FeHRlcm5FbnVtZXJhdGlvblByb3BlcnR5QXR0",
            "cmlidXRlSAASRwoPZGV2aWNlX3Byb3BlcnR5GAQgASgLMiwuYXh4b25zb2Z0",
            "LmJsLmNvbmZpZy5EZXZpY2VQcm9wZXJ0eUF0dHJpYnV0ZUgAEj4KBnNlY3Jl",
            "dBgFIAEoCzIsLmF4eG9uc29mdC5ibC5jb25maWcuU2VjcmV0UHJvcGVydHlB",
            "dHRyaWJ1dGVIABJaChVhbGxvd19tdWx0aXBsZV92YWx1ZXMYByABKAsyOS5h",
            "eHhvbnNvZnQuYmwuY29uZmlnLkFsbG93TXVsdGlwbGVWYWx1ZXNQcm9wZXJ0",
            "eUF0dHJpYnV0ZUgAEkUKCmNpcGhlcl9rZXkYCCABKAsyLy5heHhvbnNvZnQu",
            "YmwuY29uZmlnLkNpcGhlcktleVByb3BlcnR5QXR0cmlidXRlSAASTAoSanNv",
            "bl9wcm90b19tZXNzYWdlGAkgASgLMi4uYXh4b25zb2Z0LmJsLmNvbmZpZy5K",
            "c29uUHJvdG9NZXNzYWdlQXR0cmlidXRlSAASRAoJcmVmZXJlbmNlGAogASgL",
            "Mi8uYXh4b25zb2Z0LmJsLmNvbmZpZy5SZWZlcmVuY2VQcm9wZXJ0eUF0dHJp",
            "YnV0ZUgAQgsKCWF0dHJpYnV0ZUoECAYQByIbChlGaWxlUGF0aFByb3BlcnR5",
            "QXR0cmlidXRlIiAKHkRpcmVjdG9yeVBhdGhQcm9wZXJ0eUF0dHJpYnV0ZSIy",
            "CiJFeHRlcm5FbnVtZXJhdGlvblByb3BlcnR5QXR0cmlidXRlEgwKBG5hbWUY",
            "ASABKAkiGQoXRGV2aWNlUHJvcGVydHlBdHRyaWJ1dGUiGQoXU2VjcmV0UHJv",
            "cGVydHlBdHRyaWJ1dGUiJgokQWxsb3dNdWx0aXBsZVZhbHVlc1Byb3BlcnR5",
            "QXR0cmlidXRlIkgKGkNpcGhlcktleVByb3BlcnR5QXR0cmlidXRlEhIKCnNp",
            "emVfYnl0ZXMYASABKAUSFgoOYWxnb3JpdGhtX25hbWUYAiABKAkiMQoZSnNv",
            "blByb3RvTWVzc2FnZUF0dHJpYnV0ZRIUCgxtZXNzYWdlX25hbWUYASABKAki",
            "xAIKGlJlZmVyZW5jZVByb3BlcnR5QXR0cmlidXRlElAKC2NvbnN0cmFpbnRz",
            "GAEgASgLMjsuYXh4b25zb2Z0LmJsLmNvbmZpZy5SZWZlcmVuY2VQcm9wZXJ0",
            "eUF0dHJpYnV0ZS5Db25zdHJhaW50cxrTAQoLQ29uc3RyYWludHMSGwoTc2Nv",
            "cGVfaW50ZXJuYWxfdHlwZRgBIAEoCRJYCg5jcml0ZXJpYV90eXBlcxgCIAMo",
            "CzJALmF4eG9uc29mdC5ibC5jb25maWcuUmVmZXJlbmNlUHJvcGVydHlBdHRy",
            "aWJ1dGUuQ29uc3RyYWludHMuVHlwZRpNCgRUeXBlEhcKDWNyaXRlcmlhX3R5",
            "cGUYASABKAlIABIgChZjcml0ZXJpYV9pbnRlcm5hbF90eXBlGAIgASgJSABC",
            "CgoIY3JpdGVyaWFCI1ohYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQvYmwvY29u",
            "ZmlnYgZwcm90bzM="));
      // The empty FileDescriptor array means the descriptor depends on no other descriptor file.
      // In the root GeneratedClrTypeInfo, the first two nulls mean the file has no enums or
      // extensions of its own. Each entry in the array is matched by position to a message in the
      // serialized descriptor, so reordering entries would pair descriptors with the wrong
      // classes. Inside an entry, the property-name array maps the message's fields, in order, to
      // C# properties. For example, CipherKeyPropertyAttribute gets SizeBytes and AlgorithmName.
      // The oneof array names the oneof groups, such as "Attribute" on PropertyAttribute and
      // "Criteria" on the innermost Type. The last argument nests child entries, which is how
      // ReferencePropertyAttribute carries Constraints, and Constraints carries Type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.PropertyAttribute), global::Norvivio.Bl.Config.PropertyAttribute.Parser, new[]{ "FilePath", "DirectoryPath", "ExternEnumeration", "DeviceProperty", "Secret", "AllowMultipleValues", "CipherKey", "JsonProtoMessage", "Reference" }, new[]{ "Attribute" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.FilePathPropertyAttribute), global::Norvivio.Bl.Config.FilePathPropertyAttribute.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.DirectoryPathPropertyAttribute), global::Norvivio.Bl.Config.DirectoryPathPropertyAttribute.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ExternEnumerationPropertyAttribute), global::Norvivio.Bl.Config.ExternEnumerationPropertyAttribute.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.DevicePropertyAttribute), global::Norvivio.Bl.Config.DevicePropertyAttribute.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SecretPropertyAttribute), global::Norvivio.Bl.Config.SecretPropertyAttribute.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.AllowMultipleValuesPropertyAttribute), global::Norvivio.Bl.Config.AllowMultipleValuesPropertyAttribute.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.CipherKeyPropertyAttribute), global::Norvivio.Bl.Config.CipherKeyPropertyAttribute.Parser, new[]{ "SizeBytes", "AlgorithmName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.JsonProtoMessageAttribute), global::Norvivio.Bl.Config.JsonProtoMessageAttribute.Parser, new[]{ "MessageName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ReferencePropertyAttribute), global::Norvivio.Bl.Config.ReferencePropertyAttribute.Parser, new[]{ "Constraints" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ReferencePropertyAttribute.Types.Constraints), global::Norvivio.Bl.Config.ReferencePropertyAttribute.Types.Constraints.Parser, new[]{ "ScopeInternalType", "CriteriaTypes" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ReferencePropertyAttribute.Types.Constraints.Types.Type), global::Norvivio.Bl.Config.ReferencePropertyAttribute.Types.Constraints.Types.Type.Parser, new[]{ "CriteriaType", "CriteriaInternalType" }, new[]{ "Criteria" }, null, null, null)})})
          }));
    }
    #endregion

  }
}


#endregion Designer generated code
