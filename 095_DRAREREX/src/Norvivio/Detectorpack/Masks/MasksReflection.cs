/*
 * Builds and holds the protobuf reflection descriptor for the masks schema so that generated
 * message types and reflection-based code can inspect fields at runtime. The static constructor
 * turns an embedded base64 string into descriptor bytes. It then passes those bytes to
 * FileDescriptor.FromGeneratedCode together with a tree that binds each schema message to its CLR
 * type, parser, property names and oneof names. MaskVariant carries nine nested types, and
 * MasksBatch sits beside it at the top level. Descriptor is then readable for the rest of the
 * process.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Detectorpack.Masks {

  /// <summary>Holder for reflection information generated from norvivio/detectorpack/masks/Masks.proto</summary>
  public static class MasksReflection {

    #region Descriptor
    /// <summary>
    /// Assigned only in the static constructor, which the runtime runs before any static member is
    /// first used, so callers never see it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Shared, process-wide descriptor; every read returns the same instance built once at type
    /// initialization.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Runs once per AppDomain; if building the descriptor throws, the failure surfaces as a
    /// TypeInitializationException on every later use of this class.
    /// </summary>
    static MasksReflection() {
      // The concatenated chunks form one base64 payload of serialized descriptor bytes; the chunks
      // must be kept exactly as they are, since altering any character changes or breaks the
      // decoded schema.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CihheHhvbnNvZnQvZGV0ZWN0b3JwYWNrL21hc2tzL01hc2tzLnByb3RvEhxh",
            "eHhvbnNvZnQuZGV0ZWN0b3JwYWNrLm1hc2tzIugFCgtNYXNrVmFyaWFudBIR",
            "Cgl0aW1lc3RhbXAYASABKAQSUQoMb2JqZWN0X2NvdW50GAIgASgLMjkuYXh4",
            "b25zb2Z0LmRldGVjdG9ycGFjay5tYXNrcy5NYXNrVmFyaWFudC5PYmplY3RD",
            "b3VudE1hc2tIABJGCgZiaW5hcnkYAyABKAsyNC5heHhvbnNvZnQuZGV0ZWN0",
            "b3JwYWNrLm1hc2tzLk1hc2tWYXJpYW50LkJpbmFyeU1hc2tIABJECgVjb2xv",
            "chgEIAEoCzIzLmF4eG9uc29mdC5kZXRlY3RvcnBhY2subWFza3MuTWFza1Zh",
            "cmlhbnQuQ29sb3JNYXNrSAAaGQoIQml0QXJyYXkSDQoFYXJyYXkYASABKAwa",
            "GgoJQnl0ZUFycmF5Eg0KBWFycmF5GAEgASgMGhsKCkludDY0QXJyYXkSDQoF",
            "YXJyYXkYASADKAMaHAoLVWludDY0QXJyYXkSDQoFYXJyYXkYASADKAQaGwoK",
            "RmxvYXRBcnJheRINCgVhcnJheRgBIAMoAhocCgtEb3VibGVBcnJheRINCgVh",
            "cnJheRgBIAMoARogCg9PYmplY3RDb3VudE1hc2sSDQoFdmFsdWUYASABKAQa",
            "bQoKQmluYXJ5TWFzaxINCgV3aWR0aBgBIAEoBBIOCgZoZWlnaHQYAiABKAQS",
            "QAoEYml0cxgDIAEoCzIyLmF4eG9uc29mdC5kZXRlY3RvcnBhY2subWFza3Mu",
            "TWFza1ZhcmlhbnQuQml0QXJyYXkamwEKCUNvbG9yTWFzaxINCgV3aWR0aBgB",
            "IAEoBBIOCgZoZWlnaHQYAiABKAQSQAoDcmdiGAMgASgLMjMuYXh4b25zb2Z0",
            "LmRldGVjdG9ycGFjay5tYXNrcy5NYXNrVmFyaWFudC5CeXRlQXJyYXkSDwoH",
            "aXNfZ3JpZBgEIAEoCBISCgVhbHBoYRgFIAEoBEgAiAEBQggKBl9hbHBoYUIJ",
            "Cgd2YXJpYW50IkYKCk1hc2tzQmF0Y2gSOAoFbWFza3MYAiADKAsyKS5heHhv",
            "bnNvZnQuZGV0ZWN0b3JwYWNrLm1hc2tzLk1hc2tWYXJpYW50YgZwcm90bzM="));
      // The empty dependency array means the schema resolves without any other descriptor files.
      // The two leading nulls give no file-level enums or extensions. Each name array must match
      // the generated property names in order. MaskVariant names Variant as a oneof over
      // ObjectCount, Binary and Color, and ColorMask lists Alpha both as a property and as a oneof
      // name.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant), global::Norvivio.Detectorpack.Masks.MaskVariant.Parser, new[]{ "Timestamp", "ObjectCount", "Binary", "Color" }, new[]{ "Variant" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.BitArray), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.BitArray.Parser, new[]{ "Array" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.ByteArray), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.ByteArray.Parser, new[]{ "Array" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.Int64Array), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.Int64Array.Parser, new[]{ "Array" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.Uint64Array), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.Uint64Array.Parser, new[]{ "Array" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.FloatArray), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.FloatArray.Parser, new[]{ "Array" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.DoubleArray), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.DoubleArray.Parser, new[]{ "Array" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.ObjectCountMask), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.ObjectCountMask.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.BinaryMask), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.BinaryMask.Parser, new[]{ "Width", "Height", "Bits" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MaskVariant.Types.ColorMask), global::Norvivio.Detectorpack.Masks.MaskVariant.Types.ColorMask.Parser, new[]{ "Width", "Height", "Rgb", "IsGrid", "Alpha" }, new[]{ "Alpha" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Detectorpack.Masks.MasksBatch), global::Norvivio.Detectorpack.Masks.MasksBatch.Parser, new[]{ "Masks" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
