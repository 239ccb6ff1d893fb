/*
 * Builds the protobuf file descriptor for the Capabilities, Range and Limits messages once, in the
 * static constructor, and exposes it through Descriptor. Base64 chunks are joined and decoded,
 * then linked to each message's CLR type, parser and property names.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Ptz {

  /// <summary>Holder for reflection information generated from norvivio/bl/ptz/TelemetryHelper.proto</summary>
  public static class TelemetryHelperReflection {
    #region Descriptor
    private static pbr::FileDescriptor descriptor;
    /// <summary>File descriptor for norvivio/bl/ptz/TelemetryHelper.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor runs before this getter is first reached, so callers get the built
      // descriptor.
      get { return descriptor; }
    }

    /// <summary>
    /// Runs once per process; malformed data surfaces as a TypeInitializationException on first use
    /// of the class.
    /// </summary>
    static TelemetryHelperReflection() {
      // The chunks are joined before decoding, so where the text is split carries no meaning.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiZheHhvbnNvZnQvYmwvcHR6L1RlbGVtZXRyeUhlbHBlci5wcm90bxIQYXh4",
            "b25zb2Z0LmJsLnB0eiJgCgxDYXBhYmlsaXRpZXMSEwoLaXNfcmVsYXRpdmUY",
            "ASABKAgSFQoNaXNfY29udGludW91cxgCIAEoCBITCgtpc19hYnNvbHV0ZRgD",
            "IAEoCBIPCgdpc19hdXRvGAQgASgIIiEKBVJhbmdlEgsKA21pbhgBIAEoBRIL",
            "CgNtYXgYAiABKAUinwEKBkxpbWl0cxIuCg1yZWxhdGl2ZV9zdGVwGAEgASgL",
            "MhcuYXh4b25zb2Z0LmJsLnB0ei5SYW5nZRIxChBjb250aW51b3VzX3NwZWVk",
            "GAIgASgLMhcuYXh4b25zb2Z0LmJsLnB0ei5SYW5nZRIyChFhYnNvbHV0ZV9w",
            "b3NpdGlvbhgDIAEoCzIXLmF4eG9uc29mdC5ibC5wdHouUmFuZ2VCIFoeYml0",
            "YnVja2V0Lm9yZy9BeHhvbnNvZnQvYmwvcHR6YgZwcm90bzM="));
      // The empty array means no imported files. Entries are matched by position, so their order
      // and the property-name order must follow the descriptor's messages and fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.Capabilities), global::Norvivio.Bl.Ptz.Capabilities.Parser, new[]{ "IsRelative", "IsContinuous", "IsAbsolute", "IsAuto" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.Range), global::Norvivio.Bl.Ptz.Range.Parser, new[]{ "Min", "Max" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.Limits), global::Norvivio.Bl.Ptz.Limits.Parser, new[]{ "RelativeStep", "ContinuousSpeed", "AbsolutePosition" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
