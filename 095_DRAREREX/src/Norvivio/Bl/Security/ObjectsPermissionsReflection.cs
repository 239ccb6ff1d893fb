/*
 * Builds the protobuf file descriptor for the ObjectsPermissions message and eight enum types once
 * per process, and exposes it through a static property. A static constructor decodes an embedded
 * base64 text into bytes and passes them to FileDescriptor.FromGeneratedCode together with the
 * matching CLR types. This lets the protobuf runtime link each descriptor entry to its generated
 * C# type. Reading Descriptor makes the runtime run that constructor first, so the value is in
 * place before any caller reads it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Security {

  /// <summary>Holder for reflection information generated from norvivio/bl/security/ObjectsPermissions.proto</summary>
  public static class ObjectsPermissionsReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/security/ObjectsPermissions.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns whatever the static constructor stored. C# runs that constructor before this
      // getter's first use, so a caller never sees an unset value. If construction threw, every
      // access raises TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// The field is not readonly, but the static constructor below is the only code shown that
    /// writes it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this static constructor at most once per application domain and blocks
    /// other threads until it finishes. The descriptor is therefore built a single time even when
    /// several threads touch the class at once.
    /// </summary>
    static ObjectsPermissionsReflection() {
      // The many string pieces are joined first and then decoded as one base64 text, so only the
      // joined result has to be valid base64. Changing any piece on its own shifts the decoded
      // bytes. That makes the descriptor unreadable, and the failure would surface on the first
      // touch of this class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci5heHhvbnNvZnQvYmwvc2VjdXJpdHkvT2JqZWN0c1Blcm1pc3Npb25zLnBy",
            "b3RvEhVheHhvbnNvZnQuYmwuc2VjdXJpdHkiiQoKEk9iamVjdHNQZXJtaXNz",
            "aW9ucxJSCg1jYW1lcmFfYWNjZXNzGAEgAygLMjsuYXh4b25zb2Z0LmJsLnNl",
            "Y3VyaXR5Lk9iamVjdHNQZXJtaXNzaW9ucy5DYW1lcmFBY2Nlc3NFbnRyeRJa",
            "ChFtaWNyb3Bob25lX2FjY2VzcxgCIAMoCzI/LmF4eG9uc29mdC5ibC5zZWN1",
            "cml0eS5PYmplY3RzUGVybWlzc2lvbnMuTWljcm9waG9uZUFjY2Vzc0VudHJ5",
            "ElwKEnRlbGVtZXRyeV9wcmlvcml0eRgDIAMoCzJALmF4eG9uc29mdC5ibC5z",
            "ZWN1cml0eS5PYmplY3RzUGVybWlzc2lvbnMuVGVsZW1ldHJ5UHJpb3JpdHlF",
            "bnRyeRJUCg5hcmNoaXZlX2FjY2VzcxgEIAMoCzI8LmF4eG9uc29mdC5ibC5z",
            "ZWN1cml0eS5PYmplY3RzUGVybWlzc2lvbnMuQXJjaGl2ZUFjY2Vzc0VudHJ5",
            "Ek4KC2FjZmFfYWNjZXNzGAYgAygLMjkuYXh4b25zb2Z0LmJsLnNlY3VyaXR5",
            "Lk9iamVjdHNQZXJtaXNzaW9ucy5BY2ZhQWNjZXNzRW50cnkSWAoQdmlkZW93",
            "YWxsX2FjY2VzcxgFIAMoCzI+LmF4eG9uc29mdC5ibC5zZWN1cml0eS5PYmpl",
            "Y3RzUGVybWlzc2lvbnMuVmlkZW93YWxsQWNjZXNzRW50cnkSUgoNcGx1Z2lu",
            "X2FjY2VzcxgHIAMoCzI7LmF4eG9uc29mdC5ibC5zZWN1cml0eS5PYmplY3Rz",
            "UGVybWlzc2lvbnMuUGx1Z2luQWNjZXNzRW50cnkaWQoRQ2FtZXJhQWNjZXNz",
            "RW50cnkSCwoDa2V5GAEgASgJEjMKBXZhbHVlGAIgASgOMiQuYXh4b25zb2Z0",
            "LmJsLnNlY3VyaXR5LkVDYW1lcmFBY2Nlc3M6AjgBGmEKFU1pY3JvcGhvbmVB",
            "Y2Nlc3NFbnRyeRILCgNrZXkYASABKAkSNwoFdmFsdWUYAiABKA4yKC5heHhv",
            "bnNvZnQuYmwuc2VjdXJpdHkuRU1pY3JvcGhvbmVBY2Nlc3M6AjgBGmMKFlRl",
            "bGVtZXRyeVByaW9yaXR5RW50cnkSCwoDa2V5GAEgASgJEjgKBXZhbHVlGAIg",
            "ASgOMikuYXh4b25zb2Z0LmJsLnNlY3VyaXR5LkVUZWxlbWV0cnlQcmlvcml0",
            "eToCOAEaWwoSQXJjaGl2ZUFjY2Vzc0VudHJ5EgsKA2tleRgBIAEoCRI0CgV2",
            "YWx1ZRgCIAEoDjIlLmF4eG9uc29mdC5ibC5zZWN1cml0eS5FQXJjaGl2ZUFj",
            "Y2VzczoCOAEaVQoPQWNmYUFjY2Vzc0VudHJ5EgsKA2tleRgBIAEoCRIxCgV2",
            "YWx1ZRgCIAEoDjIiLmF4eG9uc29mdC5ibC5zZWN1cml0eS5FQWNmYUFjY2Vz",
            "czoCOAEaXwoUVmlkZW93YWxsQWNjZXNzRW50cnkSCwoDa2V5GAEgASgJEjYK",
            "BXZhbHVlGAIgASgOMicuYXh4b25zb2Z0LmJsLnNlY3VyaXR5LkVWaWRlb3dh",
            "bGxBY2Nlc3M6AjgBGlkKEVBsdWdpbkFjY2Vzc0VudHJ5EgsKA2tleRgBIAEo",
            "CRIzCgV2YWx1ZRgCIAEoDjIkLmF4eG9uc29mdC5ibC5zZWN1cml0eS5FUGx1",
            "Z2luQWNjZXNzOgI4ASqSAgoNRUNhbWVyYUFjY2VzcxIdChlDQU1FUkFfQUND",
            "RVNTX1VOU1BFQ0lGSUVEEAASGAoUQ0FNRVJBX0FDQ0VTU19GT1JCSUQQChIe",
            "ChpDQU1FUkFfQUNDRVNTX09OTFlfQVJDSElWRRAPEioKJkNBTUVSQV9BQ0NF",
            "U1NfTU9OSVRPUklOR19PTl9QUk9URUNUSU9OEBQSHAoYQ0FNRVJBX0FDQ0VT",
            "U19NT05JVE9SSU5HEB4SGQoVQ0FNRVJBX0FDQ0VTU19BUkNISVZFECgSKwon",
            "Q0FNRVJBX0FDQ0VTU19NT05JVE9SSU5HX0FSQ0hJVkVfTUFOQUdFEDISFgoS",
            "Q0FNRVJBX0FDQ0VTU19GVUxMEDwqkgEKEUVNaWNyb3Bob25lQWNjZXNzEiEK",
            "HU1JQ1JPUEhPTkVfQUNDRVNTX1VOU1BFQ0lGSUVEEAASHAoYTUlDUk9QSE9O",
            "RV9BQ0NFU1NfRk9SQklEEAoSIAocTUlDUk9QSE9ORV9BQ0NFU1NfTU9OSVRP",
            "UklORxAUEhoKFk1JQ1JPUEhPTkVfQUNDRVNTX0ZVTEwQHir2AQoSRVRlbGVt",
            "ZXRyeVByaW9yaXR5EiIKHlRFTEVNRVRSWV9QUklPUklUWV9VTlNQRUNJRklF",
            "RBAAEh4KGlRFTEVNRVRSWV9QUklPUklUWV9ISUdIRVNUEGQSHAoXVEVMRU1F",
            "VFJZX1BSSU9SSVRZX0hJR0gQyAESHgoZVEVMRU1FVFJZX1BSSU9SSVRZX05P",
            "Uk1BTBCsAhIbChZURUxFTUVUUllfUFJJT1JJVFlfTE9XEJADEh4KGVRFTEVN",
            "RVRSWV9QUklPUklUWV9MT1dFU1QQ9AMSIQocVEVMRU1FVFJZX1BSSU9SSVRZ",
            "X05PX0FDQ0VTUxDoBypkCg5FQXJjaGl2ZUFjY2VzcxIeChpBUkNISVZFX0FD",
            "Q0VTU19VTlNQRUNJRklFRBAAEhkKFUFSQ0hJVkVfQUNDRVNTX0ZPUkJJRBAK",
            "EhcKE0FSQ0hJVkVfQUNDRVNTX0ZVTEwQFCqcAQoLRUFjZmFBY2Nlc3MSGwoX",
            "QUNGQV9BQ0NFU1NfVU5TUEVDSUZJRUQQABIWChJBQ0ZBX0FDQ0VTU19GT1JC",
            "SUQQChIUChBBQ0ZBX0FDQ0VTU19WSUVXEBQSGwoXQUNGQV9BQ0NFU1NfVklF",
            "V19NQU5BR0UQHhIlCiFBQ0ZBX0FDQ0VTU19WSUVXX01BTkFHRV9DT05GSUdV",
            "UkUQKCpsChBFVmlkZW93YWxsQWNjZXNzEiAKHFZJREVPV0FMTF9BQ0NFU1Nf",
            "VU5TUEVDSUZJRUQQABIbChdWSURFT1dBTExfQUNDRVNTX0ZPUkJJRBAKEhkK",
            "FVZJREVPV0FMTF9BQ0NFU1NfRlVMTBAUKnkKDUVQbHVnaW5BY2Nlc3MSHQoZ",
            "UExVR0lOX0FDQ0VTU19VTlNQRUNJRklFRBAAEhgKFFBMVUdJTl9BQ0NFU1Nf",
            "Rk9SQklEEAoSFgoSUExVR0lOX0FDQ0VTU19SRUFEEBQSFwoTUExVR0lOX0FD",
            "Q0VTU19XUklURRAeKmEKDUVNYWNyb3NBY2Nlc3MSHQoZTUFDUk9TX0FDQ0VT",
            "U19VTlNQRUNJRklFRBAAEhgKFE1BQ1JPU19BQ0NFU1NfRk9SQklEEAoSFwoS",
            "TUFDUk9TX0FDQ0VTU19GVUxMEOgHQiVaI2JpdGJ1Y2tldC5vcmcvQXh4b25z",
            "b2Z0L2JsL3NlY3VyaXR5YgZwcm90bzM="));
      // The empty array declares that this descriptor depends on no other proto file. The first
      // type array lists the eight enums in an order the runtime pairs with the enums in the
      // decoded descriptor. The null after it means there are no extensions. The single message
      // entry ties ObjectsPermissions to its Parser and to seven property names, which are paired
      // with the message's fields in order. Its seven trailing nulls stand for nested types that
      // have no generated class. Reordering or dropping any of these entries breaks that pairing.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Security.ECameraAccess), typeof(global::Norvivio.Bl.Security.EMicrophoneAccess), typeof(global::Norvivio.Bl.Security.ETelemetryPriority), typeof(global::Norvivio.Bl.Security.EArchiveAccess), typeof(global::Norvivio.Bl.Security.EAcfaAccess), typeof(global::Norvivio.Bl.Security.EVideowallAccess), typeof(global::Norvivio.Bl.Security.EPluginAccess), typeof(global::Norvivio.Bl.Security.EMacrosAccess), }, null, new pbr::GeneratedClrTypeInfo[] {
              new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.ObjectsPermissions), global::Norvivio.Bl.Security.ObjectsPermissions.Parser, new[]{ "CameraAccess", "MicrophoneAccess", "TelemetryPriority", "ArchiveAccess", "AcfaAccess", "VideowallAccess", "PluginAccess" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, null, null, null, null, })
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
