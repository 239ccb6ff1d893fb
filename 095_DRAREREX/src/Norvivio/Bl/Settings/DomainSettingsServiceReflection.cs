#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Settings {

  /// <summary>Holder for reflection information generated from norvivio/bl/settings/DomainSettingsService.proto</summary>
  public static class DomainSettingsServiceReflection {
    #region Descriptor
    /// <summary>
    /// Returns the descriptor built by the static constructor. C# runs that constructor before any
    /// static member is used, so this never sees the field unset. If the constructor throws, this
    /// and every later access to the class throws TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Backing field, assigned only in the static constructor and never written again.
    /// </summary>
    static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this initializer at most once and blocks other threads until it finishes,
    /// so no extra locking is needed. Reading each dependency's Descriptor below runs that class's
    /// own initializer first, so imported schemas are built before this one refers to them.
    /// </summary>
    static DomainSettingsServiceReflection() {
      // string.Concat joins the chunks in the order listed, so reordering or editing any chunk
      // changes the decoded bytes. The split is only for source layout. Convert.FromBase64String
      // throws FormatException if the joined text is not well-formed Base64, for example if its
      // length is not a multiple of four or it holds a character outside the Base64 alphabet.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjFheHhvbnNvZnQvYmwvc2V0dGluZ3MvRG9tYWluU2V0dGluZ3NTZXJ2aWNl",
            "LnByb3RvEhVheHhvbnNvZnQuYmwuc2V0dGluZ3MaL2F4eG9uc29mdC9ibC9z",
            "ZXR0aW5ncy9EYXRhU3RvcmFnZVNldHRpbmdzLnByb3RvGipheHhvbnNvZnQv",
            "Ymwvc2V0dGluZ3MvRXhwb3J0U2V0dGluZ3MucHJvdG8aLGF4eG9uc29mdC9i",
            "bC9zZXR0aW5ncy9Cb29rbWFya1NldHRpbmdzLnByb3RvGiBnb29nbGUvcHJv",
            "dG9idWYvZmllbGRfbWFzay5wcm90bxooYXh4b25zb2Z0L2JsL3NldHRpbmdz",
            "L0dEUFJTZXR0aW5ncy5wcm90byIfCh1HZXREYXRhU3RvcmFnZVNldHRpbmdz",
            "UmVxdWVzdCKeAQogVXBkYXRlRGF0YVN0b3JhZ2VTZXR0aW5nc1JlcXVlc3QS",
            "SQoVZGF0YV9zdG9yYWdlX3NldHRpbmdzGAEgASgLMiouYXh4b25zb2Z0LmJs",
            "LnNldHRpbmdzLkRhdGFTdG9yYWdlU2V0dGluZ3MSLwoLdXBkYXRlX21hc2sY",
            "AiABKAsyGi5nb29nbGUucHJvdG9idWYuRmllbGRNYXNrIkQKGEdldEV4cG9y",
            "dFNldHRpbmdzUmVxdWVzdBIoCgRtYXNrGAEgASgLMhouZ29vZ2xlLnByb3Rv",
            "YnVmLkZpZWxkTWFzayJiChlHZXRFeHBvcnRTZXR0aW5nc1Jlc3BvbnNlEjcK",
            "CHNldHRpbmdzGAEgASgLMiUuYXh4b25zb2Z0LmJsLnNldHRpbmdzLkV4cG9y",
            "dFNldHRpbmdzEgwKBGV0YWcYAiABKAkiQgoWR2V0R0RQUlNldHRpbmdzUmVx",
            "dWVzdBIoCgRtYXNrGAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLkZpZWxkTWFz",
            "ayJeChdHZXRHRFBSU2V0dGluZ3NSZXNwb25zZRI1CghzZXR0aW5ncxgBIAEo",
            "CzIjLmF4eG9uc29mdC5ibC5zZXR0aW5ncy5HRFBSU2V0dGluZ3MSDAoEZXRh",
            "Zxg",
            "CIAEoCSJGChpHZXRCb29rbWFya1NldHRpbmdzUmVxdWVzdBIoCgRtYXNrGAEg",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLkZpZWxkTWFzayJmChtHZXRCb29rbWFy",
            "a1NldHRpbmdzUmVzcG9uc2USOQoIc2V0dGluZ3MYASABKAsyJy5heHhvbnNv",
            "ZnQuYmwuc2V0dGluZ3MuQm9va21hcmtTZXR0aW5ncxIMCgRldGFnGAIgASgJ",
            "Io4BChtVcGRhdGVFeHBvcnRTZXR0aW5nc1JlcXVlc3QSNwoIc2V0dGluZ3MY",
            "ASABKAsyJS5heHhvbnNvZnQuYmwuc2V0dGluZ3MuRXhwb3J0U2V0dGluZ3MS",
            "KAoEbWFzaxgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5GaWVsZE1hc2sSDAoE",
            "ZXRhZxgDIAEoCSIsChxVcGRhdGVFeHBvcnRTZXR0aW5nc1Jlc3BvbnNlEgwK",
            "BGV0YWcYASABKAkiigEKGVVwZGF0ZUdEUFJTZXR0aW5nc1JlcXVlc3QSNQoI",
            "c2V0dGluZ3MYASABKAsyIy5heHhvbnNvZnQuYmwuc2V0dGluZ3MuR0RQUlNl",
            "dHRpbmdzEigKBG1hc2sYAiABKAsyGi5nb29nbGUucHJvdG9idWYuRmllbGRN",
            "YXNrEgwKBGV0YWcYAyABKAkiKgoaVXBkYXRlR0RQUlNldHRpbmdzUmVzcG9u",
            "c2USDAoEZXRhZxgBIAEoCSKSAQodVXBkYXRlQm9va21hcmtTZXR0aW5nc1Jl",
            "cXVlc3QSOQoIc2V0dGluZ3MYASABKAsyJy5heHhvbnNvZnQuYmwuc2V0dGlu",
            "Z3MuQm9va21hcmtTZXR0aW5ncxIoCgRtYXNrGAIgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkZpZWxkTWFzaxIMCgRldGFnGAMgASgJIi4KHlVwZGF0ZUJvb2tt",
            "YXJrU2V0dGluZ3NSZXNwb25zZRIMCgRldGFnGAEgASgJMoIIChVEb21haW5T",
            "ZXR0aW5nc1NlcnZpY2USegoWR2V0RGF0YVN0b3JhZ2VTZXR0aW5ncxI0LmF4",
            "eG9uc29mdC5ibC5zZXR0aW5ncy5HZXREYXRhU3RvcmFnZVNldHRpbmdzUmVx",
            "dWVzdBoqLmF4eG9uc29mdC5ibC5zZXR0aW5ncy5EYXRhU3RvcmFnZVNldHRp",
            "bmdzEoABChlVcGRhdGVEYXRhU3RvcmFnZVNldHRpbmdzEjcuYXh4b25zb2Z0",
            "LmJsLnNldHRpbmdzLlVwZGF0ZURhdGFTdG9yYWdlU2V0dGluZ3NSZXF1ZXN0",
            "GiouYXh4b25zb2Z0LmJsLnNldHRpbmdzLkRhdGFTdG9yYWdlU2V0dGluZ3MS",
            "dgoRR2V0RXhwb3J0U2V0dGluZ3MSLy5heHhvbnNvZnQuYmwuc2V0dGluZ3Mu",
            "R2V0RXhwb3J0U2V0dGluZ3NSZXF1ZXN0GjAuYXh4b25zb2Z0LmJsLnNldHRp",
            "bmdzLkdldEV4cG9ydFNldHRpbmdzUmVzcG9uc2USfwoUVXBkYXRlRXhwb3J0",
            "U2V0dGluZ3MSMi5heHhvbnNvZnQuYmwuc2V0dGluZ3MuVXBkYXRlRXhwb3J0",
            "U2V0dGluZ3NSZXF1ZXN0GjMuYXh4b25zb2Z0LmJsLnNldHRpbmdzLlVwZGF0",
            "ZUV4cG9ydFNldHRpbmdzUmVzcG9uc2UScAoPR2V0R0RQUlNldHRpbmdzEi0u",
            "YXh4b25zb2Z0LmJsLnNldHRpbmdzLkdldEdEUFJTZXR0aW5nc1JlcXVlc3Qa",
            "Li5heHhvbnNvZnQuYmwuc2V0dGluZ3MuR2V0R0RQUlNldHRpbmdzUmVzcG9u",
            "c2USeQoSVXBkYXRlR0RQUlNldHRpbmdzEjAuYXh4b25zb2Z0LmJsLnNldHRp",
            "bmdzLlVwZGF0ZUdEUFJTZXR0aW5nc1JlcXVlc3QaMS5heHhvbnNvZnQuYmwu",
            "c2V0dGluZ3MuVXBkYXRlR0RQUlNldHRpbmdzUmVzcG9uc2USfAoTR2V0Qm9v",
            "a21hcmtTZXR0aW5ncxIxLmF4eG9uc29mdC5ibC5zZXR0aW5ncy5HZXRCb29r",
            "bWFya1NldHRpbmdzUmVxdWVzdBoyLmF4eG9uc29mdC5ibC5zZXR0aW5ncy5H",
            "ZXRCb29rbWFya1NldHRpbmdzUmVzcG9uc2UShQEKFlVwZGF0ZUJvb2ttYXJr",
            "U2V0dGluZ3MSNC5heHhvbnNvZnQuYmwuc2V0dGluZ3MuVXBkYXRlQm9va21h",
            "cmtTZXR0aW5nc1JlcXVlc3QaNS5heHhvbnNvZnQuYmwuc2V0dGluZ3MuVXBk",
            "YXRlQm9va21hcmtTZXR0aW5nc1Jlc3BvbnNlQiVaI2JpdGJ1Y2tldC5vcmcv",
            "QXh4b25zb2Z0L2JsL3NldHRpbmdzYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes as a serialized file descriptor and resolves its type
      // references against the dependency array, which includes the well-known FieldMask schema.
      // The outer GeneratedClrTypeInfo passes null twice, meaning no file-level enums and no
      // extensions. Each inner entry is matched by position to a message in the descriptor, so the
      // list order must follow the schema's message order. Inside an entry, the property-name
      // array lines up with the message's fields in declaration order. For example,
      // UpdateExportSettingsRequest gets Settings, Mask and Etag for its three fields. The first
      // entry passes null names for a message with no fields. The four trailing nulls on every
      // entry mean no oneofs, nested enums, extensions or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Settings.DataStorageSettingsReflection.Descriptor, global::Norvivio.Bl.Settings.ExportSettingsReflection.Descriptor, global::Norvivio.Bl.Settings.BookmarkSettingsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.FieldMaskReflection.Descriptor, global::Norvivio.Bl.Settings.GDPRSettingsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetDataStorageSettingsRequest), global::Norvivio.Bl.Settings.GetDataStorageSettingsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateDataStorageSettingsRequest), global::Norvivio.Bl.Settings.UpdateDataStorageSettingsRequest.Parser, new[]{ "DataStorageSettings", "UpdateMask" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetExportSettingsRequest), global::Norvivio.Bl.Settings.GetExportSettingsRequest.Parser, new[]{ "Mask" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetExportSettingsResponse), global::Norvivio.Bl.Settings.GetExportSettingsResponse.Parser, new[]{ "Settings", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetGDPRSettingsRequest), global::Norvivio.Bl.Settings.GetGDPRSettingsRequest.Parser, new[]{ "Mask" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetGDPRSettingsResponse), global::Norvivio.Bl.Settings.GetGDPRSettingsResponse.Parser, new[]{ "Settings", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetBookmarkSettingsRequest), global::Norvivio.Bl.Settings.GetBookmarkSettingsRequest.Parser, new[]{ "Mask" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.GetBookmarkSettingsResponse), global::Norvivio.Bl.Settings.GetBookmarkSettingsResponse.Parser, new[]{ "Settings", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateExportSettingsRequest), global::Norvivio.Bl.Settings.UpdateExportSettingsRequest.Parser, new[]{ "Settings", "Mask", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateExportSettingsResponse), global::Norvivio.Bl.Settings.UpdateExportSettingsResponse.Parser, new[]{ "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateGDPRSettingsRequest), global::Norvivio.Bl.Settings.UpdateGDPRSettingsRequest.Parser, new[]{ "Settings", "Mask", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateGDPRSettingsResponse), global::Norvivio.Bl.Settings.UpdateGDPRSettingsResponse.Parser, new[]{ "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateBookmarkSettingsRequest), global::Norvivio.Bl.Settings.UpdateBookmarkSettingsRequest.Parser, new[]{ "Settings", "Mask", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.UpdateBookmarkSettingsResponse), global::Norvivio.Bl.Settings.UpdateBookmarkSettingsResponse.Parser, new[]{ "Etag" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
