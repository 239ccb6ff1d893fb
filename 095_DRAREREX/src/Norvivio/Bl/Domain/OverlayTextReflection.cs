/*
 * Builds, once per process, the protobuf file descriptor for the overlay text messages and exposes
 * it through a static property. The static constructor decodes embedded bytes, links them to the
 * descriptors of two dependency files, and registers the CLR types and parsers for OverlayText and
 * OverlayTextSettings.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Domain {
  /// <summary>Holder for reflection information generated from norvivio/bl/domain/OverlayText.proto</summary>
  public static class OverlayTextReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/domain/OverlayText.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this runs the static constructor first, so the field is set before it is returned.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first use of the class; if decoding or linking throws, the type stays
    /// unusable for the rest of the process.
    /// </summary>
    static OverlayTextReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiVheHhvbnNvZnQvYmwvZG9tYWluL092ZXJsYXlUZXh0LnByb3RvEhNheHhv",
            "bnNvZnQuYmwuZG9tYWluGidheHhvbnNvZnQvYmwvcHJpbWl0aXZlL1ByaW1p",
            "dGl2ZXMucHJvdG8aImF4eG9uc29mdC9ibC9wcmltaXRpdmUvQ29sb3IucHJv",
            "dG8ifwoLT3ZlcmxheVRleHQSDAoEdGV4dBgBIAEoCRI0CglyZWN0YW5nbGUY",
            "AiABKAsyIS5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlJlY3RhbmdsZRIsCgVj",
            "b2xvchgDIAEoCzIdLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuQ29sb3IiRgoT",
            "T3ZlcmxheVRleHRTZXR0aW5ncxIvCgV0ZXh0cxgBIAMoCzIgLmF4eG9uc29m",
            "dC5ibC5kb21haW4uT3ZlcmxheVRleHRCI1ohYml0YnVja2V0Lm9yZy9BeHhv",
            "bnNvZnQvYmwvZG9tYWluYgZwcm90bzM="));
      // Reading the dependency descriptors here builds those files first. Each name list maps, in
      // order, to its message's fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Norvivio.Bl.Primitive.ColorReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Domain.OverlayText), global::Norvivio.Bl.Domain.OverlayText.Parser, new[]{ "Text", "Rectangle", "Color" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Domain.OverlayTextSettings), global::Norvivio.Bl.Domain.OverlayTextSettings.Parser, new[]{ "Texts" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
