/*
 * Builds and exposes a protobuf file descriptor for the DataStorageSettingsChanged message. The
 * static constructor decodes an embedded Base64 descriptor and links it against the FieldMask
 * descriptor, binding the message type, its parser and its Etag and Changes properties.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Settings {

  /// <summary>Holder for reflection.</summary>
  public static class DataStorageSettingsChangedReflection {

    #region Descriptor
    /// <summary>
    /// The first access to this property runs the static constructor, so the value it returns is
    /// already assigned.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, before any static member is first used.
    /// </summary>
    static DataStorageSettingsChangedReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjZheHhvbnNvZnQvYmwvc2V0dGluZ3MvRGF0YVN0b3JhZ2VTZXR0aW5nc0No",
            "YW5nZWQucHJvdG8SFWF4eG9uc29mdC5ibC5zZXR0aW5ncxogZ29vZ2xlL3By",
            "b3RvYnVmL2ZpZWxkX21hc2sucHJvdG8iVwoaRGF0YVN0b3JhZ2VTZXR0aW5n",
            "c0NoYW5nZWQSDAoEZXRhZxgBIAEoCRIrCgdjaGFuZ2VzGAIgASgLMhouZ29v",
            "Z2xlLnByb3RvYnVmLkZpZWxkTWFza0IlWiNiaXRidWNrZXQub3JnL0F4eG9u",
            "c29mdC9ibC9zZXR0aW5nc2IGcHJvdG8z"));
      // FieldMaskReflection.Descriptor is passed as a dependency so that references to FieldMask
      // in the decoded descriptor can be resolved.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.FieldMaskReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.DataStorageSettingsChanged), global::Norvivio.Bl.Settings.DataStorageSettingsChanged.Parser, new[]{ "Etag", "Changes" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
