#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Metadata {

  /// <summary>Holder for reflection information generated from norvivio/bl/metadata/MetadataService.proto</summary>
  public static class MetadataServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/metadata/MetadataService.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before this getter executes, so callers see the
      // finished descriptor. If construction threw, every later access raises
      // TypeInitializationException rather than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once, in the static constructor, and never reassigned afterwards, so all readers
    /// share one descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The order of work here matters: the bytes must be decoded before FromGeneratedCode can parse
    /// them. Reading the dependency Descriptor properties as arguments also triggers those classes'
    /// own static constructors first, so their descriptors exist when this one is linked.
    /// </summary>
    static MetadataServiceReflection() {
      // The literal pieces are joined with string.Concat into one base64 string before decoding,
      // because the split is only for line length. Convert.FromBase64String throws FormatException
      // if the joined text is not valid base64, and that failure would surface as a
      // type-initialization error.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CitheHhvbnNvZnQvYmwvbWV0YWRhdGEvTWV0YWRhdGFTZXJ2aWNlLnByb3Rv",
            "EhVheHhvbnNvZnQuYmwubWV0YWRhdGEaJ2F4eG9uc29mdC9ibC9wcmltaXRp",
            "dmUvUHJpbWl0aXZlcy5wcm90bxoeYXh4b25zb2Z0L2JsL21lZGlhL01lZGlh",
            "LnByb3RvIqkECghUcmFja2xldBIKCgJpZBgBIAEoBRIxCgVzdGF0ZRgCIAEo",
            "DjIiLmF4eG9uc29mdC5ibC5tZXRhZGF0YS5PYmplY3RTdGF0ZRI0CglyZWN0",
            "YW5nbGUYAyABKAsyIS5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlJlY3Rhbmds",
            "ZRI1Cg5sb2dpY2FsX2NlbnRlchgEIAEoCzIdLmF4eG9uc29mdC5ibC5wcmlt",
            "aXRpdmUuUG9pbnQSLwoFY29sb3IYBSABKAsyIC5heHhvbnNvZnQuYmwucHJp",
            "bWl0aXZlLkhzdkNvbG9yEi8KBHR5cGUYBiABKA4yIS5heHhvbnNvZnQuYmwu",
            "bWV0YWRhdGEuT2JqZWN0VHlwZRJACghiZWhhdmlvchgHIAEoDjIuLmF4eG9u",
            "c29mdC5ibC5tZXRhZGF0YS5UcmFja2xldC5PYmplY3RCZWhhdmlvchI4Cgt0",
            "ZW1wZXJhdHVyZRgIIAEoCzIjLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuVGVt",
            "cGVyYXR1cmUikgEKDk9iamVjdEJlaGF2aW9yEh8KG09CSkVDVF9CRUhBVklP",
            "Ul9VTlNQRUNJRklFRBAAEhEKDU1PVklOR19PQkpFQ1QQARIUChBBQkFORE9O",
            "RURfT0JKRUNUEAISGgoWQUJBTkRPTkVEX1RBS0VOX09CSkVDVBADEhoKFkFC",
            "QU5ET05FRF9HSVZFTl9PQkpFQ1QQBCI/CglUcmFja2xldHMSMgoJdHJhY2ts",
            "ZXRzGAEgAygLMh8uYXh4b25zb2Z0LmJsLm1ldGFkYXRhLlRyYWNrbGV0IkoK",
            "CE1hcFBvaW50Eg4KBm1hcF9pZBgBIAEoCRIuCgVwb2ludBgCIAEoCzIfLmF4",
            "eG9uc29mdC5ibC5wcmltaXRpdmUuUG9pbnQzZCJoCg9DYW1lcmFGcmFtZUFy",
            "ZWESLwoEYXJlYRgBIAEoCzIhLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUmVj",
            "dGFuZ2xlEhEKCXRpbWVzdGFtcBgCIAEoCRIRCgljYW1lcmFfaWQYAyABKAki",
            "zgUKDkdsb2JhbFRyYWNrbGV0EgwKBGd1aWQYASABKAkSPgoHcHJvZmlsZRgH",
            "IAEoCzItLmF4eG9uc29mdC5ibC5tZXRhZGF0YS5HbG9iYWxUcmFja2xldC5Q",
            "cm9maWxlEkUKBXN0YXRlGAIgASgOMjYuYXh4b25zb2Z0LmJsLm1ldGFkYXRh",
            "Lkdsb2JhbFRyYWNrbGV0Lkdsb2JhbFRyYWNrU3RhdGUSLwoEdHlwZRgDIAEo",
            "DjIhLmF4eG9uc29mdC5ibC5tZXRhZGF0YS5PYmplY3RUeXBlEjkKEG9uX21h",
            "cF9wb3NpdGlvbnMYBCADKAsyHy5heHhvbnNvZnQuYmwubWV0YWRhdGEuTWFw",
            "UG9pbnQSMwoKdmVsb2NpdGllcxgFIAMoCzIfLmF4eG9uc29mdC5ibC5tZXRh",
            "ZGF0YS5NYXBQb2ludBJDChNvbl9jYW1lcmFfcG9zaXRpb25zGAYgAygLMiYu",
            "YXh4b25zb2Z0LmJsLm1ldGFkYXRhLkNhbWVyYUZyYW1lQXJlYRqCAQoHUHJv",
            "ZmlsZRIKCgJpZBgBIAEoCRIWCg5kZXRlY3Rpb25fdGltZRgCIAEoCRIYChBk",
            "ZXRlY3Rpb25fY2FtZXJhGAMgASgJEjkKDmRldGVjdGlvbl9yZWN0GAQgASgL",
            "MiEuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5SZWN0YW5nbGUiuwEKEEdsb2Jh",
            "bFRyYWNrU3RhdGUSGAoUR1RfU1RBVEVfVU5TUEVDSUZJRUQQABIVChFHVF9T",
            "VEFURV9BUFBFQVJFRBABEhMKD0dUX1NUQVRFX05PUk1BTBACEhcKE0dUX1NU",
            "QVRFX1JFQ09HTklaRUQQAxIYChRHVF9TVEFURV9ESVNBUFBFQVJFRBAEEhcK",
            "E0dUX1NUQVRFX1RFUk1JTkFURUQQBRIVChBHVF9TVEFURV9VTktOT1dOEOgH",
            "IksKD0dsb2JhbFRyYWNrbGV0cxI4Cgl0cmFja2xldHMYASADKAsyJS5heHhv",
            "bnNvZnQuYmwubWV0YWRhdGEuR2xvYmFsVHJhY2tsZXQipgEKDk1ldGFkYXRh",
            "U2FtcGxlEhEKCXRpbWVzdGFtcBgBIAEoCRI1Cgl0cmFja2xldHMYAiABKAsy",
            "IC5heHhvbnNvZnQuYmwubWV0YWRhdGEuVHJhY2tsZXRzSAASQgoQZ2xvYmFs",
            "X3RyYWNrbGV0cxgDIAEoCzImLmF4eG9uc29mdC5ibC5tZXRhZGF0YS5HbG9i",
            "YWxUcmFja2xldHNIAEIGCgRkYXRhIu4BChRQdWxsTWV0YWRhdGFSZXNwb25z",
            "ZRI3CgZzYW1wbGUYASABKAsyJS5heHhvbnNvZnQuYmwubWV0YWRhdGEuTWV0",
            "YWRhdGFTYW1wbGVIABJKCgloZWFydGJlYXQYAiABKAsyNS5heHhvbnNvZnQu",
            "YmwubWV0YWRhdGEuUHVsbE1ldGFkYXRhUmVzcG9uc2UuSGVhcnRCZWF0SAAS",
            "PAoNY29uZmlnX3VwZGF0ZRgQIAEoCzIjLmF4eG9uc29mdC5ibC5tZXRhZGF0",
            "YS5TdHJlYW1Db25maWdIABoLCglIZWFydEJlYXRCBgoEZGF0YSJ5ChNQdWxs",
            "TWV0YWRhdGFSZXF1ZXN0Eg0KBWNvdW50GAEgASgNEjEKCGVuZHBvaW50GAIg",
            "ASgLMh8uYXh4b25zb2Z0LmJsLm1lZGlhLkVuZHBvaW50UmVmEiAKGHByb3Bv",
            "c2VkX2NoYW5uZWxfaWRsZV9tcxgQIAEoBSIrCgxTdHJlYW1Db25maWcSGwoT",
            "bWF4X2NoYW5uZWxfaWRsZV9tcxgBIAEoBSp9CgtPYmplY3RTdGF0ZRIcChhP",
            "QkpFQ1RfU1RBVEVfVU5TUEVDSUZJRUQQABIZChVPQkpFQ1RfU1RBVEVfQVBQ",
            "RUFSRUQQARIXChNPQkpFQ1RfU1RBVEVfTk9STUFMEAISHAoYT0JKRUNUX1NU",
            "QVRFX0RJU0FQUEVBUkVEEAMq9QEKCk9iamVjdFR5cGUSGwoXT0JKRUNUX1RZ",
            "UEVfVU5TUEVDSUZJRUQQABIVChFPQkpFQ1RfVFlQRV9IVU1BThABEh8KG09C",
            "SkVDVF9UWVBFX0dST1VQX09GX0hVTUFOUxACEhcKE09CSkVDVF9UWVBFX1ZF",
            "SElDTEUQAxIUChBPQkpFQ1RfVFlQRV9GQUNFEAUSFgoST0JKRUNUX1RZUEVf",
            "QU5JTUFMEAYSGQoVT0JKRUNUX1RZUEVfUk9CT1RfRE9HEAcSFQoRT0JKRUNU",
            "X1RZUEVfQ0hJTEQQERITCg9PQkpFQ1RfVFlQRV9DQVQQEiIECAQQBDJ+Cg9N",
            "ZXRhZGF0YVNlcnZpY2USawoMUHVsbE1ldGFkYXRhEiouYXh4b25zb2Z0LmJs",
            "Lm1ldGFkYXRhLlB1bGxNZXRhZGF0YVJlcXVlc3QaKy5heHhvbnNvZnQuYmwu",
            "bWV0YWRhdGEuUHVsbE1ldGFkYXRhUmVzcG9uc2UoATABQiVaI2JpdGJ1Y2tl",
            "dC5vcmcvQXh4b25zb2Z0L2JsL21ldGFkYXRhYgZwcm90bzM="));
      // FromGeneratedCode parses the serialized descriptor and resolves its references against the
      // two dependency descriptors passed alongside. The top-level enums ObjectState and
      // ObjectType come first. Each following entry pairs a message type with its static Parser,
      // its property names in field order, any oneof names, its nested enums and its nested
      // messages. The library matches these entries by position to the messages in the serialized
      // data, so reordering them would attach parsers and names to the wrong messages. "Data" is
      // the oneof for both MetadataSample (Tracklets or GlobalTracklets) and PullMetadataResponse
      // (Sample, Heartbeat or ConfigUpdate). The Tracklets message names its property Tracklets_
      // because C# forbids a member named like its enclosing type, while GlobalTracklets can use
      // plain Tracklets. HeartBeat gets null property names because it declares no fields.
      // GlobalTracklet nests the GlobalTrackState enum and the Profile message, and Tracklet nests
      // ObjectBehavior.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Norvivio.Bl.Media.MediaReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Metadata.ObjectState), typeof(global::Norvivio.Bl.Metadata.ObjectType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.Tracklet), global::Norvivio.Bl.Metadata.Tracklet.Parser, new[]{ "Id", "State", "Rectangle", "LogicalCenter", "Color", "Type", "Behavior", "Temperature" }, null, new[]{ typeof(global::Norvivio.Bl.Metadata.Tracklet.Types.ObjectBehavior) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.Tracklets), global::Norvivio.Bl.Metadata.Tracklets.Parser, new[]{ "Tracklets_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.MapPoint), global::Norvivio.Bl.Metadata.MapPoint.Parser, new[]{ "MapId", "Point" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.CameraFrameArea), global::Norvivio.Bl.Metadata.CameraFrameArea.Parser, new[]{ "Area", "Timestamp", "CameraId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.GlobalTracklet), global::Norvivio.Bl.Metadata.GlobalTracklet.Parser, new[]{ "Guid", "Profile", "State", "Type", "OnMapPositions", "Velocities", "OnCameraPositions" }, null, new[]{ typeof(global::Norvivio.Bl.Metadata.GlobalTracklet.Types.GlobalTrackState) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.GlobalTracklet.Types.Profile), global::Norvivio.Bl.Metadata.GlobalTracklet.Types.Profile.Parser, new[]{ "Id", "DetectionTime", "DetectionCamera", "DetectionRect" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.GlobalTracklets), global::Norvivio.Bl.Metadata.GlobalTracklets.Parser, new[]{ "Tracklets" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.MetadataSample), global::Norvivio.Bl.Metadata.MetadataSample.Parser, new[]{ "Timestamp", "Tracklets", "GlobalTracklets" }, new[]{ "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.PullMetadataResponse), global::Norvivio.Bl.Metadata.PullMetadataResponse.Parser, new[]{ "Sample", "Heartbeat", "ConfigUpdate" }, new[]{ "Data" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.PullMetadataResponse.Types.HeartBeat), global::Norvivio.Bl.Metadata.PullMetadataResponse.Types.HeartBeat.Parser, null, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.PullMetadataRequest), global::Norvivio.Bl.Metadata.PullMetadataRequest.Parser, new[]{ "Count", "Endpoint", "ProposedChannelIdleMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Metadata.StreamConfig), global::Norvivio.Bl.Metadata.StreamConfig.Parser, new[]{ "MaxChannelIdleMs" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
