#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Security {

  public static class ObjectPermissionsInfoReflection {

    #region Descriptor
    /// <summary>
    /// Assigned only once, in the static constructor. Because static initialization finishes before
    /// any static member can be read, callers going through Descriptor never see it null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// Decoding must come before FromGeneratedCode, since the byte array is its input. Reading
    /// ObjectsPermissionsReflection.Descriptor as an argument runs that class's static
    /// initialization first. If any step throws, the CLR wraps it in a TypeInitializationException,
    /// and every later access to this class fails the same way.
    /// </summary>
    static ObjectPermissionsInfoReflection() {
      // The string pieces are joined and then decoded as one base64 block, so editing any single
      // piece changes the descriptor bytes. Convert.FromBase64String throws FormatException on
      // malformed input. The decoded bytes must describe the messages, fields and oneof named in
      // the type list below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjFheHhvbnNvZnQvYmwvc2VjdXJpdHkvT2JqZWN0UGVybWlzc2lvbnNJbmZv",
            "LnByb3RvEhVheHhvbnNvZnQuYmwuc2VjdXJpdHkaLmF4eG9uc29mdC9ibC9z",
            "ZWN1cml0eS9PYmplY3RzUGVybWlzc2lvbnMucHJvdG8iUAoRQ2FtZXJhUGVy",
            "bWlzc2lvbnMSOwoNY2FtZXJhX2FjY2VzcxgBIAEoDjIkLmF4eG9uc29mdC5i",
            "bC5zZWN1cml0eS5FQ2FtZXJhQWNjZXNzIlwKFU1pY3JvcGhvbmVQZXJtaXNz",
            "aW9ucxJDChFtaWNyb3Bob25lX2FjY2VzcxgBIAEoDjIoLmF4eG9uc29mdC5i",
            "bC5zZWN1cml0eS5FTWljcm9waG9uZUFjY2VzcyJdChRUZWxlbWV0cnlQZXJt",
            "aXNzaW9ucxJFChJ0ZWxlbWV0cnlfcHJpb3JpdHkYASABKA4yKS5heHhvbnNv",
            "ZnQuYmwuc2VjdXJpdHkuRVRlbGVtZXRyeVByaW9yaXR5IlMKEkFyY2hpdmVQ",
            "ZXJtaXNzaW9ucxI9Cg5hcmNoaXZlX2FjY2VzcxgBIAEoDjIlLmF4eG9uc29m",
            "dC5ibC5zZWN1cml0eS5FQXJjaGl2ZUFjY2VzcyJKCg9BY2ZhUGVybWlzc2lv",
            "bnMSNwoLYWNmYV9hY2Nlc3MYASABKA4yIi5heHhvbnNvZnQuYmwuc2VjdXJp",
            "dHkuRUFjZmFBY2Nlc3MiWQoUVmlkZW9XYWxsUGVybWlzc2lvbnMSQQoQdmlk",
            "ZW93YWxsX2FjY2VzcxgBIAEoDjInLmF4eG9uc29mdC5ibC5zZWN1cml0eS5F",
            "VmlkZW93YWxsQWNjZXNzIlAKEVBsdWdpblBlcm1pc3Npb25zEjsKDXBsdWdp",
            "bl9hY2Nlc3MYASABKA4yJC5heHhvbnNvZnQuYmwuc2VjdXJpdHkuRVBsdWdp",
            "bkFjY2VzcyKYBQoVT2JqZWN0UGVybWlzc2lvbnNJbmZvEhQKDGFjY2Vzc19w",
            "b2ludBgBIAEoCRIUCgxkaXNwbGF5X25hbWUYAiABKAkSEgoKZGlzcGxheV9p",
            "ZBgDIAEoCRIUCgxoYXNfY2hpbGRyZW4YBCABKAgSEQoJaW5oZXJpdGVkGAUg",
            "ASgIEkYKEmNhbWVyYV9wZXJtaXNzaW9ucxgKIAEoCzIoLmF4eG9uc29mdC5i",
            "bC5zZWN1cml0eS5DYW1lcmFQZXJtaXNzaW9uc0gAEk4KFm1pY3JvcGhvbmVf",
            "cGVybWlzc2lvbnMYCyABKAsyLC5heHhvbnNvZnQuYmwuc2VjdXJpdHkuTWlj",
            "cm9waG9uZVBlcm1pc3Npb25zSAASTAoVdGVsZW1ldHJ5X3Blcm1pc3Npb25z",
            "GAwgASgLMisuYXh4b25zb2Z0LmJsLnNlY3VyaXR5LlRlbGVtZXRyeVBlcm1p",
            "c3Npb25zSAASSAoTYXJjaGl2ZV9wZXJtaXNzaW9ucxgNIAEoCzIpLmF4eG9u",
            "c29mdC5ibC5zZWN1cml0eS5BcmNoaXZlUGVybWlzc2lvbnNIABJCChBhY2Zh",
            "X3Blcm1pc3Npb25zGA8gASgLMiYuYXh4b25zb2Z0LmJsLnNlY3VyaXR5LkFj",
            "ZmFQZXJtaXNzaW9uc0gAEkwKFXZpZGVvd2FsbF9wZXJtaXNzaW9ucxgOIAEo",
            "CzIrLmF4eG9uc29mdC5ibC5zZWN1cml0eS5WaWRlb1dhbGxQZXJtaXNzaW9u",
            "c0gAEkYKEnBsdWdpbl9wZXJtaXNzaW9ucxgQIAEoCzIoLmF4eG9uc29mdC5i",
            "bC5zZWN1cml0eS5QbHVnaW5QZXJtaXNzaW9uc0gAQgwKCnBlcm1pc3Npb25C",
            "JVojYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQvYmwvc2VjdXJpdHliBnByb3Rv",
            "Mw=="));
      // The two leading nulls mean this file registers no top-level enums or extensions. Message
      // entries are matched to the descriptor's messages by position, and property names are
      // matched to fields in declaration order, so reordering entries breaks the binding. Seven
      // entries carry one property each. The last has twelve properties plus the oneof
      // "Permission", which is why its fourth argument is non-null while the others pass null.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Security.ObjectsPermissionsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.CameraPermissions), global::Norvivio.Bl.Security.CameraPermissions.Parser, new[]{ "CameraAccess" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.MicrophonePermissions), global::Norvivio.Bl.Security.MicrophonePermissions.Parser, new[]{ "MicrophoneAccess" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.TelemetryPermissions), global::Norvivio.Bl.Security.TelemetryPermissions.Parser, new[]{ "TelemetryPriority" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.ArchivePermissions), global::Norvivio.Bl.Security.ArchivePermissions.Parser, new[]{ "ArchiveAccess" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.AcfaPermissions), global::Norvivio.Bl.Security.AcfaPermissions.Parser, new[]{ "AcfaAccess" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.VideoWallPermissions), global::Norvivio.Bl.Security.VideoWallPermissions.Parser, new[]{ "VideowallAccess" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.PluginPermissions), global::Norvivio.Bl.Security.PluginPermissions.Parser, new[]{ "PluginAccess" }, null, null, null, null),
        new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.ObjectPermissionsInfo), global::Norvivio.Bl.Security.ObjectPermissionsInfo.Parser, new[]{ "AccessPoint", "DisplayName", "DisplayId", "HasChildren", "Inherited", "CameraPermissions", "MicrophonePermissions", "TelemetryPermissions", "ArchivePermissions", "AcfaPermissions", "VideowallPermissions", "PluginPermissions" }, new[]{ "Permission" }, null, null, null)
      }));
    }
    #endregion

  }
}

#endregion Designer generated code
