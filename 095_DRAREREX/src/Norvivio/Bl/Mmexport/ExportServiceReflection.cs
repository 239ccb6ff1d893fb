/*
 * Builds the protobuf file descriptor for the export service's messages and enum, once per
 * process, and exposes it through the static Descriptor property. The static constructor joins an
 * embedded base64 text, decodes it into serialized descriptor bytes, and passes those bytes to
 * FileDescriptor.FromGeneratedCode. Along with the bytes it passes the descriptor of the one file
 * it depends on (ExportReflection.Descriptor) and a table linking each message to its CLR type,
 * parser and property names. The generated message classes and any reflection-based tooling then
 * read field and type metadata from this shared, read-only descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Mmexport {

  /// <summary>Holder for reflection information generated from norvivio/bl/mmexport/ExportService.proto</summary>
  public static partial class ExportServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/mmexport/ExportService.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor, which the CLR runs before the first
      // access, so callers never see it unset after a successful initialization. If that
      // constructor throws, for example on bad base64 or a table that does not match the
      // descriptor, each later access fails with a TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and read only through Descriptor; it holds one
    /// descriptor shared by the whole process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once per process and makes any other thread that reaches the class wait
    /// until it finishes. That makes building the descriptor thread-safe without explicit locking.
    /// </summary>
    static ExportServiceReflection() {
      // The pieces are joined with string.Concat before decoding, so only the full joined text has
      // to be valid base64. Convert.FromBase64String throws a FormatException if it is not, and
      // that failure surfaces through the static constructor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CilheHhvbnNvZnQvYmwvbW1leHBvcnQvRXhwb3J0U2VydmljZS5wcm90bxIV",
            "YXh4b25zb2Z0LmJsLm1tZXhwb3J0GiJheHhvbnNvZnQvYmwvbW1leHBvcnQv",
            "RXhwb3J0LnByb3RvIkYKB1Nlc3Npb24SCgoCaWQYASABKAkSLwoHb3B0aW9u",
            "cxgCIAEoCzIeLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5PcHRpb25zIrMBCgZS",
            "ZXN1bHQSMQoFZmlsZXMYASADKAsyIi5heHhvbnNvZnQuYmwubW1leHBvcnQu",
            "UmVzdWx0LkZpbGUSEQoJc3VjY2VlZGVkGAIgASgIGmMKBEZpbGUSDAoEcGF0",
            "aBgBIAEoCRIMCgRzaXplGAIgASgEEhUKDW1pbl90aW1lc3RhbXAYAyABKAkS",
            "FQoNbWF4X3RpbWVzdGFtcBgEIAEoCRIRCgltaW1lX3R5cGUYBSABKAkiggEK",
            "BVN0YXRlEiwKBXN0YXRlGAEgASgOMh0uYXh4b25zb2Z0LmJsLm1tZXhwb3J0",
            "LkVTdGF0ZRIcChRsYXN0X2ZyYW1lX3RpbWVzdGFtcBgCIAEoCRItCgZyZXN1",
            "bHQYAyABKAsyHS5heHhvbnNvZnQuYmwubW1leHBvcnQuUmVzdWx0IjwKE0xp",
            "c3RTZXNzaW9uc1JlcXVlc3QSEgoKcGFnZV90b2tlbhgBIAEoCRIRCglwYWdl",
            "X3NpemUYAiABKAUi5wEKFExpc3RTZXNzaW9uc1Jlc3BvbnNlEkkKCHNlc3Np",
            "b25zGAEgAygLMjcuYXh4b25zb2Z0LmJsLm1tZXhwb3J0Lkxpc3RTZXNzaW9u",
            "c1Jlc3BvbnNlLlNlc3Npb25JbmZvEhcKD25leHRfcGFnZV90b2tlbhgCIAEo",
            "CRprCgtTZXNzaW9uSW5mbxIvCgdzZXNzaW9uGAEgASgLMh4uYXh4b25zb2Z0",
            "LmJsLm1tZXhwb3J0LlNlc3Npb24SKwoFc3RhdGUYAiABKAsyHC5heHhvbnNv",
            "ZnQuYmwubW1leHBvcnQuU3RhdGUiTgoTU3RhcnRTZXNzaW9uUmVxdWVzdBI3",
            "Cg9zZXNzaW9uX29wdGlvbnMYAiABKAsyHi5heHhvbnNvZnQuYmwubW1leHBv",
            "cnQuT3B0aW9ucyIyChRTdGFydFNlc3Npb25SZXNwb25zZRIaChJzdGFydGVk",
            "X3Nlc3Npb25faWQYASABKAkiLAoWR2V0U2Vzc2lvblN0YXRlUmVxdWVzdBIS",
            "CgpzZXNzaW9uX2lkGAEgASgJIk4KF0dldFNlc3Npb25TdGF0ZVJlc3BvbnNl",
            "EjMKDXNlc3Npb25fc3RhdGUYASABKAsyHC5heHhvbnNvZnQuYmwubW1leHBv",
            "cnQuU3RhdGUiKAoSU3RvcFNlc3Npb25SZXF1ZXN0EhIKCnNlc3Npb25faWQY",
            "ASABKAkiSgoTU3RvcFNlc3Npb25SZXNwb25zZRIzCg1zZXNzaW9uX3N0YXRl",
            "GAEgASgLMhwuYXh4b25zb2Z0LmJsLm1tZXhwb3J0LlN0YXRlIisKFURlc3Ry",
            "b3lTZXNzaW9uUmVxdWVzdBISCgpzZXNzaW9uX2lkGAEgASgJIhgKFkRlc3Ry",
            "b3lTZXNzaW9uUmVzcG9uc2UicwoTRG93bmxvYWRGaWxlUmVxdWVzdBISCgpz",
            "ZXNzaW9uX2lkGAEgASgJEhEKCWZpbGVfcGF0aBgCIAEoCRIVCg1jaHVua19z",
            "aXplX2tiGAMgASgEEh4KFnN0YXJ0X2Zyb21fY2h1bmtfaW5kZXgYBCABKAQi",
            "KAoJRmlsZUNodW5rEg0KBWluZGV4GAEgASgEEgwKBGRhdGEYAiABKAwqQwoG",
            "RVN0YXRlEgoKBlNfTk9ORRAAEg0KCVNfUlVOTklORxABEg8KC1NfQ09NUExF",
            "VEVEEAISDQoJU19SRU1PVkVEEAMyigUKDUV4cG9ydFNlcnZpY2USaQoMTGlz",
            "dFNlc3Npb25zEiouYXh4b25zb2Z0LmJsLm1tZXhwb3J0Lkxpc3RTZXNzaW9u",
            "c1JlcXVlc3QaKy5heHhvbnNvZnQuYmwubW1leHBvcnQuTGlzdFNlc3Npb25z",
            "UmVzcG9uc2UwARJnCgxTdGFydFNlc3Npb24SKi5heHhvbnNvZnQuYmwubW1l",
            "eHBvcnQuU3RhcnRTZXNzaW9uUmVxdWVzdBorLmF4eG9uc29mdC5ibC5tbWV4",
            "cG9ydC5TdGFydFNlc3Npb25SZXNwb25zZRJwCg9HZXRTZXNzaW9uU3RhdGUS",
            "LS5heHhvbnNvZnQuYmwubW1leHBvcnQuR2V0U2Vzc2lvblN0YXRlUmVxdWVz",
            "dBouLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5HZXRTZXNzaW9uU3RhdGVSZXNw",
            "b25zZRJkCgtTdG9wU2Vzc2lvbhIpLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5T",
            "dG9wU2Vzc2lvblJlcXVlc3QaKi5heHhvbnNvZnQuYmwubW1leHBvcnQuU3Rv",
            "cFNlc3Npb25SZXNwb25zZRJtCg5EZXN0cm95U2Vzc2lvbhIsLmF4eG9uc29m",
            "dC5ibC5tbWV4cG9ydC5EZXN0cm95U2Vzc2lvblJlcXVlc3QaLS5heHhvbnNv",
            "ZnQuYmwubW1leHBvcnQuRGVzdHJveVNlc3Npb25SZXNwb25zZRJeCgxEb3du",
            "bG9hZEZpbGUSKi5heHhvbnNvZnQuYmwubW1leHBvcnQuRG93bmxvYWRGaWxl",
            "UmVxdWVzdBogLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5GaWxlQ2h1bmswAUIl",
            "WiNiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9tbWV4cG9ydGIGcHJvdG8z"));
      // FromGeneratedCode checks the decoded bytes against the dependency array and the type
      // table, so both must follow the order the serialized descriptor declares. The first
      // GeneratedClrTypeInfo argument lists the one enum, EState, and the null means no
      // extensions. Fifteen top-level message entries follow, and each name array lists properties
      // in field order. For example, Result names two properties, Files and Succeeded, and also
      // carries a nested table for Result.Types.File with five properties. ListSessionsResponse
      // nests SessionInfo in the same way. State's first property is State_ because a C# member
      // cannot share the name of its enclosing type. DestroySessionResponse passes null for its
      // names because it has no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Mmexport.ExportReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Mmexport.EState), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.Session), global::Norvivio.Bl.Mmexport.Session.Parser, new[]{ "Id", "Options" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.Result), global::Norvivio.Bl.Mmexport.Result.Parser, new[]{ "Files", "Succeeded" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.Result.Types.File), global::Norvivio.Bl.Mmexport.Result.Types.File.Parser, new[]{ "Path", "Size", "MinTimestamp", "MaxTimestamp", "MimeType" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.State), global::Norvivio.Bl.Mmexport.State.Parser, new[]{ "State_", "LastFrameTimestamp", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ListSessionsRequest), global::Norvivio.Bl.Mmexport.ListSessionsRequest.Parser, new[]{ "PageToken", "PageSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ListSessionsResponse), global::Norvivio.Bl.Mmexport.ListSessionsResponse.Parser, new[]{ "Sessions", "NextPageToken" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ListSessionsResponse.Types.SessionInfo), global::Norvivio.Bl.Mmexport.ListSessionsResponse.Types.SessionInfo.Parser, new[]{ "Session", "State" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.StartSessionRequest), global::Norvivio.Bl.Mmexport.StartSessionRequest.Parser, new[]{ "SessionOptions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.StartSessionResponse), global::Norvivio.Bl.Mmexport.StartSessionResponse.Parser, new[]{ "StartedSessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.GetSessionStateRequest), global::Norvivio.Bl.Mmexport.GetSessionStateRequest.Parser, new[]{ "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.GetSessionStateResponse), global::Norvivio.Bl.Mmexport.GetSessionStateResponse.Parser, new[]{ "SessionState" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.StopSessionRequest), global::Norvivio.Bl.Mmexport.StopSessionRequest.Parser, new[]{ "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.StopSessionResponse), global::Norvivio.Bl.Mmexport.StopSessionResponse.Parser, new[]{ "SessionState" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.DestroySessionRequest), global::Norvivio.Bl.Mmexport.DestroySessionRequest.Parser, new[]{ "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.DestroySessionResponse), global::Norvivio.Bl.Mmexport.DestroySessionResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.DownloadFileRequest), global::Norvivio.Bl.Mmexport.DownloadFileRequest.Parser, new[]{ "SessionId", "FilePath", "ChunkSizeKb", "StartFromChunkIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.FileChunk), global::Norvivio.Bl.Mmexport.FileChunk.Parser, new[]{ "Index", "Data" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
