/*
 * Builds the reflection descriptor for the OSDSettings message once, in a static constructor, from
 * an embedded serialized file descriptor. It links that descriptor to the Primitives, KeyWords and
 * Font descriptors it depends on. It also binds the OSDSettings class and its parser to the
 * properties Position, Opacity, Font and KeyWords.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Primitive {

  /// <summary>Holder for reflection information generated from Norvivio/bl/primitive/OSDSettings.proto</summary>
  public static class OSDSettingsReflection {

    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs before the first access to Descriptor. Reading each dependency's Descriptor property
    /// here runs that file's own initializer first.
    /// </summary>
    static OSDSettingsReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CihheHhvbnNvZnQvYmwvcHJpbWl0aXZlL09TRFNldHRpbmdzLnByb3RvEhZh",
            "eHhvbnNvZnQuYmwucHJpbWl0aXZlGidheHhvbnNvZnQvYmwvcHJpbWl0aXZl",
            "L1ByaW1pdGl2ZXMucHJvdG8aJWF4eG9uc29mdC9ibC9wcmltaXRpdmUvS2V5",
            "V29yZHMucHJvdG8aIWF4eG9uc29mdC9ibC9wcmltaXRpdmUvRm9udC5wcm90",
            "byK0AQoLT1NEU2V0dGluZ3MSMwoIcG9zaXRpb24YASABKAsyIS5heHhvbnNv",
            "ZnQuYmwucHJpbWl0aXZlLlJlY3RhbmdsZRIPCgdvcGFjaXR5GAIgASgBEioK",
            "BGZvbnQYAyABKAsyHC5heHhvbnNvZnQuYmwucHJpbWl0aXZlLkZvbnQSMwoJ",
            "a2V5X3dvcmRzGAQgASgLMiAuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5LZXlX",
            "b3Jkc0ImWiRiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9wcmltaXRpdmVi",
            "BnByb3RvMw=="));
      // The dependency array and the property-name list are matched against the imports and
      // message fields declared in the serialized data, so their order matters.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Norvivio.Bl.Primitive.KeyWordsReflection.Descriptor, global::Norvivio.Bl.Primitive.FontReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.OSDSettings), global::Norvivio.Bl.Primitive.OSDSettings.Parser, new[]{ "Position", "Opacity", "Font", "KeyWords" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
