#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Config {

  /// <summary>Holder for reflection information generated from norvivio/bl/config/FileSystemBrowser.proto</summary>
  public static class FileSystemBrowserReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/config/FileSystemBrowser.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The C# runtime runs the static constructor before this getter first executes, so callers
      // never see the field unset.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor writes this field, and it does so once.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once and thread-safely, before any static member of the class is first
    /// used, so the parsing cost is paid on first access. If it throws, the type stays unusable for
    /// the rest of the process and every later access raises TypeInitializationException.
    /// </summary>
    static FileSystemBrowserReflection() {
      // string.Concat joins the literal pieces into one Base64 string, so the split only keeps the
      // lines short. FromBase64String throws FormatException if the joined text is not valid
      // Base64, and that failure escapes the static constructor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CitheHhvbnNvZnQvYmwvY29uZmlnL0ZpbGVTeXN0ZW1Ccm93c2VyLnByb3Rv",
            "EhNheHhvbnNvZnQuYmwuY29uZmlnGhxnb29nbGUvYXBpL2Fubm90YXRpb25z",
            "LnByb3RvIpwBCghGaWxlSW5mbxIMCgRwYXRoGAEgASgJEgwKBG5hbWUYAiAB",
            "KAkSLAoEdHlwZRgDIAEoDjIeLmF4eG9uc29mdC5ibC5jb25maWcuRUZpbGVU",
            "eXBlEjIKBXBlcm1zGAQgASgOMiMuYXh4b25zb2Z0LmJsLmNvbmZpZy5FRlNQ",
            "ZXJtaXNzaW9ucxISCgpzaXplX2J5dGVzGAUgASgEIjcKCVNwYWNlSW5mbxIW",
            "Cg5jYXBhY2l0eV9ieXRlcxgBIAEoBBISCgpmcmVlX2J5dGVzGAIgASgEIpoB",
            "CgdGU0Vycm9yEjIKBnN0YXR1cxgBIAEoDjIiLmF4eG9uc29mdC5ibC5jb25m",
            "aWcuRlNFcnJvci5FQ29kZRIPCgdtZXNzYWdlGAIgASgJIkoKBUVDb2RlEgYK",
            "Ak9LEAASDQoJTk9UX0ZPVU5EEAESFQoRUEVSTUlTU0lPTlNfRVJST1IQAhIT",
            "Cg9OT1RfQV9ESVJFQ1RPUlkQCiIxCgtDcmVkZW50aWFscxIQCgh1c2VybmFt",
            "ZRgBIAEoCRIQCghwYXNzd29yZBgCIAEoCSLZAQoUTGlzdERpcmVjdG9yeVJl",
            "cXVlc3QSEQoJbm9kZV9uYW1lGAEgASgJEgwKBHBhdGgYAiABKAkSNQoLY3Jl",
            "ZGVudGlhbHMYByABKAsyIC5heHhvbnNvZnQuYmwuY29uZmlnLkNyZWRlbnRp",
            "YWxzEiwKBHR5cGUYAyABKA4yHi5heHhvbnNvZnQuYmwuY29uZmlnLkVGaWxl",
            "VHlwZRIUCgxuYW1lX3BhdHRlcm4YBCABKAkSEQoJcGFnZV9zaXplGAUgASgF",
            "EhIKCnBhZ2VfdG9rZW4YBiABKAkijQEKFUxpc3REaXJlY3RvcnlSZXNwb25z",
            "ZRIuCgdlbnRyaWVzGAEgAygLMh0uYXh4b25zb2Z0LmJsLmNvbmZpZy5GaWxl",
            "SW5mbxIXCg9uZXh0X3BhZ2VfdG9rZW4YAiABKAkSKwoFZXJyb3IYDyABKAsy",
            "HC5heHhvbnNvZnQuYmwuY29uZmlnLkZTRXJyb3IibAoSR2V0RmlsZUluZm9S",
            "ZXF1ZXN0EhEKCW5vZGVfbmFtZRgBIAEoCRIMCgRwYXRoGAIgASgJEjUKC2Ny",
            "ZWRlbnRpYWxzGAMgASgLMiAuYXh4b25zb2Z0LmJsLmNvbmZpZy5DcmVkZW50",
            "aWFscyKJAQoTR2V0RmlsZUluZm9SZXNwb25zZRIwCglmaWxlX2luZm8YASAB",
            "KAsyHS5heHhvbnNvZnQuYmwuY29uZmlnLkZpbGVJbmZvEhMKC3BhcmVudF9w",
            "YXRoGAIgASgJEisKBWVycm9yGA8gASgLMhwuYXh4b25zb2Z0LmJsLmNvbmZp",
            "Zy5GU0Vycm9yImkKD0dldFNwYWNlUmVxdWVzdBIRCglub2RlX25hbWUYASAB",
            "KAkSDAoEcGF0aBgCIAEoCRI1CgtjcmVkZW50aWFscxgDIAEoCzIgLmF4eG9u",
            "c29mdC5ibC5jb25maWcuQ3JlZGVudGlhbHMicwoQR2V0U3BhY2VSZXNwb25z",
            "ZRIyCgpzcGFjZV9pbmZvGAEgASgLMh4uYXh4b25zb2Z0LmJsLmNvbmZpZy5T",
            "cGFjZUluZm8SKwoFZXJyb3IYDyABKAsyHC5heHhvbnNvZnQuYmwuY29uZmln",
            "LkZTRXJyb3IqWQoJRUZpbGVUeXBlEhkKFUZJTEVfVFlQRV9VTlNQRUNJRklF",
            "RBAAEhAKDFJFR1VMQVJfRklMRRABEg0KCURJUkVDVE9SWRACEhAKDEJMT0NL",
            "X0RFVklDRRADKj8KDkVGU1Blcm1pc3Npb25zEggKBE5PTkUQABIICgRSRUFE",
            "EAESCQoFV1JJVEUQAhIOCgpSRUFEX1dSSVRFEAMy9gIKEUZpbGVTeXN0ZW1C",
            "cm93c2VyEnsKDUxpc3REaXJlY3RvcnkSKS5heHhvbnNvZnQuYmwuY29uZmln",
            "Lkxpc3REaXJlY3RvcnlSZXF1ZXN0GiouYXh4b25zb2Z0LmJsLmNvbmZpZy5M",
            "aXN0RGlyZWN0b3J5UmVzcG9uc2UiE4LT5JMCDRILL3YxL2ZzL2xpc3QSdQoL",
            "R2V0RmlsZUluZm8SJy5heHhvbnNvZnQuYmwuY29uZmlnLkdldEZpbGVJbmZv",
            "UmVxdWVzdBooLmF4eG9uc29mdC5ibC5jb25maWcuR2V0RmlsZUluZm9SZXNw",
            "b25zZSITgtPkkwINEgsvdjEvZnMvZmlsZRJtCghHZXRTcGFjZRIkLmF4eG9u",
            "c29mdC5ibC5jb25maWcuR2V0U3BhY2VSZXF1ZXN0GiUuYXh4b25zb2Z0LmJs",
            "LmNvbmZpZy5HZXRTcGFjZVJlc3BvbnNlIhSC0+STAg4SDC92MS9mcy9zcGFj",
            "ZUIjWiFiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9jb25maWdiBnByb3Rv",
            "Mw=="));
      // The dependency array lists the annotations descriptor, which this schema imports, and
      // reading its Descriptor runs that class's own static initialization first. The type-info
      // argument names the two top-level enums, then null for extensions, then ten message
      // entries. Each entry pairs a CLR type with its static Parser and its property names in
      // field order, for example Path, Name, Type, Perms and SizeBytes for FileInfo. FSError alone
      // also registers its nested ECode enum. These entries must stay in the same order as the
      // messages in the descriptor bytes.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Config.EFileType), typeof(global::Norvivio.Bl.Config.EFSPermissions), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.FileInfo), global::Norvivio.Bl.Config.FileInfo.Parser, new[]{ "Path", "Name", "Type", "Perms", "SizeBytes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SpaceInfo), global::Norvivio.Bl.Config.SpaceInfo.Parser, new[]{ "CapacityBytes", "FreeBytes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.FSError), global::Norvivio.Bl.Config.FSError.Parser, new[]{ "Status", "Message" }, null, new[]{ typeof(global::Norvivio.Bl.Config.FSError.Types.ECode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.Credentials), global::Norvivio.Bl.Config.Credentials.Parser, new[]{ "Username", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListDirectoryRequest), global::Norvivio.Bl.Config.ListDirectoryRequest.Parser, new[]{ "NodeName", "Path", "Credentials", "Type", "NamePattern", "PageSize", "PageToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListDirectoryResponse), global::Norvivio.Bl.Config.ListDirectoryResponse.Parser, new[]{ "Entries", "NextPageToken", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.GetFileInfoRequest), global::Norvivio.Bl.Config.GetFileInfoRequest.Parser, new[]{ "NodeName", "Path", "Credentials" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.GetFileInfoResponse), global::Norvivio.Bl.Config.GetFileInfoResponse.Parser, new[]{ "FileInfo", "ParentPath", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.GetSpaceRequest), global::Norvivio.Bl.Config.GetSpaceRequest.Parser, new[]{ "NodeName", "Path", "Credentials" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.GetSpaceResponse), global::Norvivio.Bl.Config.GetSpaceResponse.Parser, new[]{ "SpaceInfo", "Error" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
