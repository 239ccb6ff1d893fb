#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Config {

  /// <summary>Holder for reflection information generated from Norvivio/bl/config/SharedKeyValueStorage.proto</summary>
  public static class SharedKeyValueStorageReflection {

    #region Descriptor
    /// <summary>File descriptor for Norvivio/bl/config/SharedKeyValueStorage.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Every caller gets the same descriptor instance, because the backing field is assigned only
      // once, during type initialization.
      get { return descriptor; }
    }
    /// <summary>
    /// The static constructor is the only writer, so the value stays fixed after initialization and
    /// needs no locking to read.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// If decoding or building the descriptor throws here, the runtime rethrows it as a
    /// TypeInitializationException. The class then stays unusable for the rest of the process, and
    /// any later access to Descriptor fails the same way.
    /// </summary>
    static SharedKeyValueStorageReflection() {
      // The serialized descriptor is stored as Base64 split across several string literals. Concat
      // joins them into one string before FromBase64String turns it into bytes. A damaged or
      // truncated chunk makes decoding throw a FormatException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci9heHhvbnNvZnQvYmwvY29uZmlnL1NoYXJlZEtleVZhbHVlU3RvcmFnZS5w",
            "cm90bxITYXh4b25zb2Z0LmJsLmNvbmZpZyI+Cg5TaGFyZWRLVlJlY29yZBIL",
            "CgNrZXkYASABKAkSEAoIcmV2aXNpb24YAiABKAkSDQoFdmFsdWUYAyABKAwi",
            "MwoSU2hhcmVkS1ZSZWNvcmRJbmZvEgsKA2tleRgBIAEoCRIQCghyZXZpc2lv",
            "bhgCIAEoCSJcChJMaXN0UmVjb3Jkc1JlcXVlc3QSDgoGcHJlZml4GAEgASgJ",
            "EjYKBHZpZXcYAiABKA4yKC5heHhvbnNvZnQuYmwuY29uZmlnLkVTaGFyZWRL",
            "VlJlY29yZFZpZXciSQoTTGlzdFJlY29yZHNSZXNwb25zZRIyCgVpdGVtcxgB",
            "IAMoCzIjLmF4eG9uc29mdC5ibC5jb25maWcuU2hhcmVkS1ZSZWNvcmQimAEK",
            "FkJhdGNoR2V0UmVjb3Jkc1JlcXVlc3QSDgoGcHJlZml4GAEgASgJEjYKBHZp",
            "ZXcYAiABKA4yKC5heHhvbnNvZnQuYmwuY29uZmlnLkVTaGFyZWRLVlJlY29y",
            "ZFZpZXcSNgoFaXRlbXMYAyADKAsyJy5heHhvbnNvZnQuYmwuY29uZmlnLlNo",
            "YXJlZEtWUmVjb3JkSW5mbyJNChdCYXRjaEdldFJlY29yZHNSZXNwb25zZRIy",
            "CgVpdGVtcxgBIAMoCzIjLmF4eG9uc29mdC5ibC5jb25maWcuU2hhcmVkS1ZS",
            "ZWNvcmQikwEKFVNoYXJlZEtWQ29tbWl0UmVxdWVzdBIOCgZwcmVmaXgYASAB",
            "KAkSMAoDc2V0GAIgAygLMiMuYXh4b25zb2Z0LmJsLmNvbmZpZy5TaGFyZWRL",
            "VlJlY29yZBI4CgdyZW1vdmVkGAMgAygLMicuYXh4b25zb2Z0LmJsLmNvbmZp",
            "Zy5TaGFyZWRLVlJlY29yZEluZm8ixAEKFlNoYXJlZEtWQ29tbWl0UmVzcG9u",
            "c2USSgoKZXJyb3JfY29kZRgBIAEoDjI2LmF4eG9uc29mdC5ibC5jb25maWcu",
            "U2hhcmVkS1ZDb21taXRSZXNwb25zZS5FRXJyb3JDb2RlEjgKB3VwZGF0ZWQY",
            "AiADKAsyJy5heHhvbnNvZnQuYmwuY29uZmlnLlNoYXJlZEtWUmVjb3JkSW5m",
            "byIkCgpFRXJyb3JDb2RlEgcKA0VPSxAAEg0KCUVDb25mbGljdBABIrABChdH",
            "ZXRSZWNvcmRzU3RyZWFtUmVxdWVzdBIOCgZwcmVmaXgYASABKAkSNgoEdmll",
            "dxgCIAEoDjIoLmF4eG9uc29mdC5ibC5jb25maWcuRVNoYXJlZEtWUmVjb3Jk",
            "VmlldxI2CgVpdGVtcxgDIAMoCzInLmF4eG9uc29mdC5ibC5jb25maWcuU2hh",
            "cmVkS1ZSZWNvcmRJbmZvEhUKDWNodW5rX3NpemVfa2IYBCABKAQilAEKGEdl",
            "dFJlY29yZHNTdHJlYW1SZXNwb25zZRI1CgRpbmZvGAEgASgLMicuYXh4b25z",
            "b2Z0LmJsLmNvbmZpZy5TaGFyZWRLVlJlY29yZEluZm8SGAoQdG90YWxfc2l6",
            "ZV9ieXRlcxgCIAEoBBITCgtjaHVua19pbmRleBgDIAEoBBISCgpjaHVua19k",
            "YXRhGAQgASgMKjkKE0VTaGFyZWRLVlJlY29yZFZpZXcSDgoKRVNIS1ZfRlVM",
            "TBAAEhIKDkVTSEtWX1NUUklQUEVEEAEyygMKFlNoYXJlZEtWU3RvcmFnZVNl",
            "cnZpY2USZQoLTGlzdFJlY29yZHMSJy5heHhvbnNvZnQuYmwuY29uZmlnLkxp",
            "c3RSZWNvcmRzUmVxdWVzdBooLmF4eG9uc29mdC5ibC5jb25maWcuTGlzdFJl",
            "Y29yZHNSZXNwb25zZSIDiAIBEnEKD0JhdGNoR2V0UmVjb3JkcxIrLmF4eG9u",
            "c29mdC5ibC5jb25maWcuQmF0Y2hHZXRSZWNvcmRzUmVxdWVzdBosLmF4eG9u",
            "c29mdC5ibC5jb25maWcuQmF0Y2hHZXRSZWNvcmRzUmVzcG9uc2UiA4gCARJh",
            "CgZDb21taXQSKi5heHhvbnNvZnQuYmwuY29uZmlnLlNoYXJlZEtWQ29tbWl0",
            "UmVxdWVzdBorLmF4eG9uc29mdC5ibC5jb25maWcuU2hhcmVkS1ZDb21taXRS",
            "ZXNwb25zZRJzChBHZXRSZWNvcmRzU3RyZWFtEiwuYXh4b25zb2Z0LmJsLmNv",
            "bmZpZy5HZXRSZWNvcmRzU3RyZWFtUmVxdWVzdBotLmF4eG9uc29mdC5ibC5j",
            "b25maWcuR2V0UmVjb3Jkc1N0cmVhbVJlc3BvbnNlIgAwAUIjWiFiaXRidWNr",
            "ZXQub3JnL0F4eG9uc29mdC9ibC9jb25maWdiBnByb3RvMw=="));
      // The empty dependency array means the schema imports no other proto files. The type info
      // first lists one top-level enum, ESharedKVRecordView, then ten message types, each paired
      // with its Parser and property names and matched by position to the messages in the
      // descriptor. Of these, only SharedKVCommitResponse declares a nested enum, EErrorCode. Each
      // name array lines up with that message's fields in order; for example,
      // GetRecordsStreamRequest maps Prefix, View, Items and ChunkSizeKb. Reordering entries would
      // bind types or properties to the wrong definitions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Config.ESharedKVRecordView), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SharedKVRecord), global::Norvivio.Bl.Config.SharedKVRecord.Parser, new[]{ "Key", "Revision", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SharedKVRecordInfo), global::Norvivio.Bl.Config.SharedKVRecordInfo.Parser, new[]{ "Key", "Revision" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListRecordsRequest), global::Norvivio.Bl.Config.ListRecordsRequest.Parser, new[]{ "Prefix", "View" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListRecordsResponse), global::Norvivio.Bl.Config.ListRecordsResponse.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetRecordsRequest), global::Norvivio.Bl.Config.BatchGetRecordsRequest.Parser, new[]{ "Prefix", "View", "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetRecordsResponse), global::Norvivio.Bl.Config.BatchGetRecordsResponse.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SharedKVCommitRequest), global::Norvivio.Bl.Config.SharedKVCommitRequest.Parser, new[]{ "Prefix", "Set", "Removed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SharedKVCommitResponse), global::Norvivio.Bl.Config.SharedKVCommitResponse.Parser, new[]{ "ErrorCode", "Updated" }, null, new[]{ typeof(global::Norvivio.Bl.Config.SharedKVCommitResponse.Types.EErrorCode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.GetRecordsStreamRequest), global::Norvivio.Bl.Config.GetRecordsStreamRequest.Parser, new[]{ "Prefix", "View", "Items", "ChunkSizeKb" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.GetRecordsStreamResponse), global::Norvivio.Bl.Config.GetRecordsStreamResponse.Parser, new[]{ "Info", "TotalSizeBytes", "ChunkIndex", "ChunkData" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
