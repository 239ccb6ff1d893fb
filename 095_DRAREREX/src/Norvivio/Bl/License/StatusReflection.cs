/*
 * Builds and exposes the protobuf file descriptor for the license status schema. The static
 * constructor decodes an embedded Base64 descriptor and binds it to the Code enum and the Status
 * message, whose reflected properties are Code and Message.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.License {

  /// <summary>Holder for reflection information generated from norvivio/bl/license/Status.proto</summary>
  public static class StatusReflection {
    #region Descriptor
    /// <summary>
    /// Assigned only in the static constructor, which the runtime runs before Descriptor is first
    /// read, so the getter never returns an unset value.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    static StatusReflection() {
      // The string pieces are joined before Base64 decoding, so their order matters.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiFheHhvbnNvZnQvYmwvbGljZW5zZS9TdGF0dXMucHJvdG8SFGF4eG9uc29m",
            "dC5ibC5saWNlbnNlIicKBlN0YXR1cxIMCgRjb2RlGAEgASgFEg8KB21lc3Nh",
            "Z2UYAiABKAkqigEKBENvZGUSBgoCT0sQABINCglOT1RfRk9VTkQQARILCgdJ",
            "TlZBTElEEAISDAoITUlTTUFUQ0gQAxIMCghJTkFDVElWRRAEEhIKDkxJTUlU",
            "X0VYQ0VFREVEEAUSEQoNTEVBU0VfRVhQSVJFRBAGEg8KC1VOQVZBSUxBQkxF",
            "EAcSCgoFT1RIRVIQj05CJFoiYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQvYmwv",
            "bGljZW5zZWIGcHJvdG8z"));
      // The empty array means the schema imports no other files; the property names must line up
      // with the message fields in the descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.License.Code), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.Status), global::Norvivio.Bl.License.Status.Parser, new[]{ "Code", "Message" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
