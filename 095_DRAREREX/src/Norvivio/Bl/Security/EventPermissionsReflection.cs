/*
 * Builds the protobuf file descriptor for the event-permission messages and exposes it through a
 * static property. The static constructor decodes an embedded base64 descriptor and links it to
 * the descriptors for object and global permissions. It then registers the CLR types
 * ObjectPermission and EventPermissions with their parsers and property names. The runtime runs
 * that constructor before the first access to Descriptor, so readers get an already-built
 * descriptor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Security {

  /// <summary>Holder for reflection information generated from norvivio/bl/security/EventPermissions.proto</summary>
  public static class EventPermissionsReflection {
    #region Descriptor
    /// <summary>
    /// Assigned once, by the static constructor, and never changed afterward.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor {
      // Never null here, because the type initializer has already finished.
      get { return descriptor; }
    }
    #endregion
    
    #region Static fields and methods
    static EventPermissionsReflection() {
      // The concatenated text is one base64 payload holding the serialized file descriptor; a
      // single bad character would make FromBase64String throw during type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CixheHhvbnNvZnQvYmwvc2VjdXJpdHkvRXZlbnRQZXJtaXNzaW9ucy5wcm90",
            "bxIVYXh4b25zb2Z0LmJsLnNlY3VyaXR5Gi5heHhvbnNvZnQvYmwvc2VjdXJp",
            "dHkvT2JqZWN0c1Blcm1pc3Npb25zLnByb3RvGi1heHhvbnNvZnQvYmwvc2Vj",
            "dXJpdHkvR2xvYmFsUGVybWlzc2lvbnMucHJvdG8ivwMKEE9iamVjdFBlcm1p",
            "c3Npb24SFAoMYWNjZXNzX3BvaW50GAEgASgJEj0KDWNhbWVyYV9hY2Nlc3MY",
            "AiABKA4yJC5heHhvbnNvZnQuYmwuc2VjdXJpdHkuRUNhbWVyYUFjY2Vzc0gA",
            "EkUKEW1pY3JvcGhvbmVfYWNjZXNzGAMgASgOMiguYXh4b25zb2Z0LmJsLnNl",
            "Y3VyaXR5LkVNaWNyb3Bob25lQWNjZXNzSAASRQoQdGVsZW1ldHJ5X2FjY2Vz",
            "cxgEIAEoDjIpLmF4eG9uc29mdC5ibC5zZWN1cml0eS5FVGVsZW1ldHJ5UHJp",
            "b3JpdHlIABI/Cg5hcmNoaXZlX2FjY2VzcxgFIAEoDjIlLmF4eG9uc29mdC5i",
            "bC5zZWN1cml0eS5FQXJjaGl2ZUFjY2Vzc0gAEjkKC2FjZmFfYWNjZXNzGAcg",
            "ASgOMiIuYXh4b25zb2Z0LmJsLnNlY3VyaXR5LkVBY2ZhQWNjZXNzSAASQwoQ",
            "dmlkZW93YWxsX2FjY2VzcxgGIAEoDjInLmF4eG9uc29mdC5ibC5zZWN1cml0",
            "eS5FVmlkZW93YWxsQWNjZXNzSABCBwoFdmFsdWUirwEKEEV2ZW50UGVybWlz",
            "c2lvbnMSTAobcmVxdWlyZWRfb2JqZWN0X3Blcm1pc3Npb25zGAEgAygLMicu",
            "YXh4b25zb2Z0LmJsLnNlY3VyaXR5Lk9iamVjdFBlcm1pc3Npb24STQobcmVx",
            "dWlyZWRfZ2xvYmFsX3Blcm1pc3Npb25zGAIgASgLMiguYXh4b25zb2Z0LmJs",
            "LnNlY3VyaXR5Lkdsb2JhbFBlcm1pc3Npb25zQiVaI2JpdGJ1Y2tldC5vcmcv",
            "QXh4b25zb2Z0L2JsL3NlY3VyaXR5YgZwcm90bzM="));
      // Reading the dependency descriptors runs their initializers first, so cross-file type
      // references resolve. Property names are matched to fields by position, and
      // ObjectPermission's seven fields share one oneof exposed as Value.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Security.ObjectsPermissionsReflection.Descriptor, global::Norvivio.Bl.Security.GlobalPermissionsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.ObjectPermission), global::Norvivio.Bl.Security.ObjectPermission.Parser, new[]{ "AccessPoint", "CameraAccess", "MicrophoneAccess", "TelemetryAccess", "ArchiveAccess", "AcfaAccess", "VideowallAccess" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.EventPermissions), global::Norvivio.Bl.Security.EventPermissions.Parser, new[]{ "RequiredObjectPermissions", "RequiredGlobalPermissions" }, null, null, null, null)
          }));
    }
    #endregion
    
  }
}

#endregion Designer generated code
