/*
 * Builds the protobuf file descriptor for the export-settings-changed message once, in the static
 * constructor, and exposes it through a read-only property so reflection and parsing code can look
 * up that message's fields and CLR type.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Settings {

  /// <summary>Holder for reflection information generated from norvivio/bl/settings/ExportSettingsChanged.proto</summary>
  public static class ExportSettingsChangedReflection {
    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/settings/ExportSettingsChanged.proto</summary>
    #pragma warning restore 1591
    private static pbr::FileDescriptor descriptor;
    #pragma warning disable 1591

    /// <summary>
    /// Reading this property first runs the static constructor, so the descriptor it returns has
    /// already been built; the private backing field is not assigned anywhere else.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion

    #region Static constructor
    static ExportSettingsChangedReflection() {
      // The concatenated Base64 text decodes to the serialized descriptor bytes. The FieldMask
      // descriptor is supplied as the one dependency so references to that well-known type can
      // resolve. The type info binds ExportSettingsChanged and its parser to the property names
      // Etag and Changes, in field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(
          global::System.Convert.FromBase64String(
              string.Concat(
                "CjFheHhvbnNvZnQvYmwvc2V0dGluZ3MvRXhwb3J0U2V0dGluZ3NDaGFuZ2Vk",
                "LnByb3RvEhVheHhvbnNvZnQuYmwuc2V0dGluZ3MaIGdvb2dsZS9wcm90b2J1",
                "Zi9maWVsZF9tYXNrLnByb3RvIlIKFUV4cG9ydFNldHRpbmdzQ2hhbmdlZBIM",
                "CgRldGFnGAEgASgJEisKB2NoYW5nZXMYAiABKAsyGi5nb29nbGUucHJvdG9i",
                "dWYuRmllbGRNYXNrQiVaI2JpdGJ1Y2tldC5vcmcvQXh4b25zb2Z0L2JsL3Nl",
                "dHRpbmdzYgZwcm90bzM=")),
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.FieldMaskReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.ExportSettingsChanged), global::Norvivio.Bl.Settings.ExportSettingsChanged.Parser, new[]{ "Etag", "Changes" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
