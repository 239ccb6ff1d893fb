/*
 * Builds, once per process, the protobuf file descriptor for the heatmap messages and exposes it
 * through Descriptor. The static constructor turns a Base64 text into serialized descriptor bytes
 * and hands them, with five dependency descriptors, to FileDescriptor.FromGeneratedCode. That call
 * links one top-level enum, EResultType, and eleven message classes to the descriptor, each with
 * its parser and the C# property names for its fields. The runtime runs the constructor before the
 * first read of Descriptor, so message classes that look up their own descriptor through this
 * class need no setup call.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Heatmap {

  /// <summary>Holder for reflection information generated from norvivio/bl/heatmap/HeatMap.proto</summary>
  public static class HeatMapReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/heatmap/HeatMap.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor has already run when this getter executes, so the value is set. If
      // that constructor threw, every later access throws TypeInitializationException instead of
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and shared by every heatmap message type that
    /// resolves its descriptor through this class.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this constructor at most once, even when several threads reach Descriptor at
    /// the same time, so the descriptor is built only once.
    /// </summary>
    static HeatMapReflection() {
      // The string pieces are joined and then Base64-decoded as a whole, so a piece may end
      // partway through an encoded group. A malformed string makes FromBase64String throw
      // FormatException, which then surfaces as a type-initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJheHhvbnNvZnQvYmwvaGVhdG1hcC9IZWF0TWFwLnByb3RvEhRheHhvbnNv",
            "ZnQuYmwuaGVhdG1hcBocZ29vZ2xlL2FwaS9hbm5vdGF0aW9ucy5wcm90bxon",
            "YXh4b25zb2Z0L2JsL3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvGiZheHhv",
            "bnNvZnQvYmwvZXZlbnRzL0V2ZW50SGlzdG9yeS5wcm90bxodYXh4b25zb2Z0",
            "L2JsL3ZtZGEvUXVlcnkucHJvdG8aHGF4eG9uc29mdC9ibC92bWRhL1ZNREEu",
            "cHJvdG8ipgIKE0J1aWxkSGVhdG1hcFJlcXVlc3QSFAoMYWNjZXNzX3BvaW50",
            "GAEgASgJEhEKCWNhbWVyYV9JRBgCIAEoCRIbChNkdF9wb3NpeF9zdGFydF90",
            "aW1lGAMgASgJEhkKEWR0X3Bvc2l4X2VuZF90aW1lGAQgASgJEg0KBXF1ZXJ5",
            "GAUgASgJEjIKCW1hc2tfc2l6ZRgGIAEoCzIfLmF4eG9uc29mdC5ibC5wcmlt",
            "aXRpdmUuU2l6ZUludBI2CgtyZXN1bHRfdHlwZRgHIAEoDjIhLmF4eG9uc29m",
            "dC5ibC5oZWF0bWFwLkVSZXN1bHRUeXBlEjMKCmltYWdlX3NpemUYCCABKAsy",
            "Hy5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlNpemVJbnQiSwoUQnVpbGRIZWF0",
            "bWFwUmVzcG9uc2USDgoGcmVzdWx0GAEgASgIEg8KB2hlYXRtYXAYAiADKA0S",
            "EgoKaW1hZ2VfZGF0YRgDIAEoDCK3AgoZQnVpbGRFdmVudHNIZWF0bWFwUmVx",
            "dWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSFQoNZHRfc3RhcnRfdGltZRgC",
            "IAEoCRITCgtkdF9lbmRfdGltZRgDIAEoCRI3CgdmaWx0ZXJzGAQgASgLMiYu",
            "YXh4b25zb2Z0LmJsLmV2ZW50cy5TZWFyY2hGaWx0ZXJBcnJheRIyCgltYXNr",
            "X3NpemUYBSABKAsyHy5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlNpemVJbnQS",
            "NgoLcmVzdWx0X3R5cGUYBiABKA4yIS5heHhvbnNvZnQuYmwuaGVhdG1hcC5F",
            "UmVzdWx0VHlwZRIzCgppbWFnZV9zaXplGAcgASgLMh8uYXh4b25zb2Z0LmJs",
            "LnByaW1pdGl2ZS5TaXplSW50IlEKGkJ1aWxkRXZlbnRzSGVhdG1hcFJlc3Bv",
            "bnNlEg4KBnJlc3VsdBgBIAEoCBIPCgdoZWF0bWFwGAIgAygNEhIKCmltYWdl",
            "X2RhdGEYAyABKAwiMQoKRGF0YVNvdXJjZRIUCgxhY2Nlc3NfcG9pbnQYASAB",
            "KAkSDQoFcXVlcnkYAiABKAkiSQoPRGF0YVNvdXJjZUFycmF5EjYKDGRhdGFf",
            "c291cmNlcxgBIAMoCzIgLmF4eG9uc29mdC5ibC5oZWF0bWFwLkRhdGFTb3Vy",
            "Y2UikQMKGEJ1aWxkRmxvb3JIZWF0bWFwUmVxdWVzdBIQCghtYXBfZ3VpZBgB",
            "IAEoCRIUCgxhY2Nlc3NfcG9pbnQYAiABKAkSFQoNZHRfc3RhcnRfdGltZRgD",
            "IAEoCRITCgtkdF9lbmRfdGltZRgEIAEoCRIyCgltYXNrX3NpemUYBSABKAsy",
            "Hy5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlNpemVJbnQSNgoLcmVzdWx0X3R5",
            "cGUYBiABKA4yIS5heHhvbnNvZnQuYmwuaGVhdG1hcC5FUmVzdWx0VHlwZRIz",
            "CgppbWFnZV9zaXplGAcgASgLMh8uYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5T",
            "aXplSW50EjkKB2ZpbHRlcnMYDyABKAsyJi5heHhvbnNvZnQuYmwuZXZlbnRz",
            "LlNlYXJjaEZpbHRlckFycmF5SAASPQoMZGF0YV9zb3VyY2VzGBAgASgLMiUu",
            "YXh4b25zb2Z0LmJsLmhlYXRtYXAuRGF0YVNvdXJjZUFycmF5SABCBgoEZGF0",
            "YSJQChlCdWlsZEZsb29ySGVhdG1hcFJlc3BvbnNlEg4KBnJlc3VsdBgBIAEo",
            "CBIPCgdoZWF0bWFwGAIgAygNEhIKCmltYWdlX2RhdGEYAyABKAwidgoaRXhl",
            "Y3V0ZUhlYXRtYXBRdWVyeVJlcXVlc3QSEQoJY2FtZXJhX0lEGAEgASgJEhsK",
            "E2R0X3Bvc2l4X3N0YXJ0X3RpbWUYAiABKAkSGQoRZHRfcG9zaXhfZW5kX3Rp",
            "bWUYAyABKAkSDQoFcXVlcnkYBCABKAkioAEKH0V4ZWN1dGVIZWF0bWFwUXVl",
            "cnlUeXBlZFJlcXVlc3QSEQoJY2FtZXJhX0lEGAEgASgJEhsKE2R0X3Bvc2l4",
            "X3N0YXJ0X3RpbWUYAiABKAkSGQoRZHRfcG9zaXhfZW5kX3RpbWUYAyABKAkS",
            "MgoFcXVlcnkYBCABKAsyIy5heHhvbnNvZnQuYmwudm1kYS5RdWVyeURlc2Ny",
            "aXB0aW9uIoABChtFeGVjdXRlSGVhdG1hcFF1ZXJ5UmVzcG9uc2USLgoJaW50",
            "ZXJ2YWxzGAEgAygLMhsuYXh4b25zb2Z0LmJsLnZtZGEuSW50ZXJ2YWwSEAoI",
            "cHJvZ3Jlc3MYAiABKAkSDwoHaGVhdG1hcBgDIAMoDRIOCgZvcmlnaW4YBCAB",
            "KAkqUAoLRVJlc3VsdFR5cGUSFAoQUkVTVUxUX1RZUEVfREFUQRAAEhUKEVJF",
            "U1VMVF9UWVBFX0lNQUdFEAESFAoQUkVTVUxUX1RZUEVfRlVMTBACMtcFCg5I",
            "ZWF0TWFwU2VydmljZRKDAQoMQnVpbGRIZWF0bWFwEikuYXh4b25zb2Z0LmJs",
            "LmhlYXRtYXAuQnVpbGRIZWF0bWFwUmVxdWVzdBoqLmF4eG9uc29mdC5ibC5o",
            "ZWF0bWFwLkJ1aWxkSGVhdG1hcFJlc3BvbnNlIhyC0+STAhYiES92MS9oZWF0",
            "bWFwOmJ1aWxkOgEqEpwBChJCdWlsZEV2ZW50c0hlYXRtYXASLy5heHhvbnNv",
            "ZnQuYmwuaGVhdG1hcC5CdWlsZEV2ZW50c0hlYXRtYXBSZXF1ZXN0GjAuYXh4",
            "b25zb2Z0LmJsLmhlYXRtYXAuQnVpbGRFdmVudHNIZWF0bWFwUmVzcG9uc2Ui",
            "I4LT5JMCHSIYL3YxL2V2ZW50cy1oZWF0bWFwOmJ1aWxkOgEqEpgBChFCdWls",
            "ZEZsb29ySGVhdG1hcBIuLmF4eG9uc29mdC5ibC5oZWF0bWFwLkJ1aWxkRmxv",
            "b3JIZWF0bWFwUmVxdWVzdBovLmF4eG9uc29mdC5ibC5oZWF0bWFwLkJ1aWxk",
            "Rmxvb3JIZWF0bWFwUmVzcG9uc2UiIoLT5JMCHCIXL3YxL2Zsb29yLWhlYXRt",
            "YXA6YnVpbGQ6ASoSfAoTRXhlY3V0ZUhlYXRtYXBRdWVyeRIwLmF4eG9uc29m",
            "dC5ibC5oZWF0bWFwLkV4ZWN1dGVIZWF0bWFwUXVlcnlSZXF1ZXN0GjEuYXh4",
            "b25zb2Z0LmJsLmhlYXRtYXAuRXhlY3V0ZUhlYXRtYXBRdWVyeVJlc3BvbnNl",
            "MAEShgEKGEV4ZWN1dGVIZWF0bWFwUXVlcnlUeXBlZBI1LmF4eG9uc29mdC5i",
            "bC5oZWF0bWFwLkV4ZWN1dGVIZWF0bWFwUXVlcnlUeXBlZFJlcXVlc3QaMS5h",
            "eHhvbnNvZnQuYmwuaGVhdG1hcC5FeGVjdXRlSGVhdG1hcFF1ZXJ5UmVzcG9u",
            "c2UwAUIkWiJiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9oZWF0bWFwYgZw",
            "cm90bzM="));
      // Reading each dependency's Descriptor property runs that class's static constructor first,
      // so imported descriptors exist before this one is linked. The library matches these
      // dependencies against the imports recorded in the bytes. In the type info, the first array
      // registers EResultType and the null means no extensions. Message entries pair with the
      // descriptor's messages by position, so inserting or reordering one shifts every
      // MessageTypes[i] lookup. Each entry gives the type, its parser and its field property names
      // in field order. Only BuildFloorHeatmapRequest declares a oneof, exposed under the property
      // name Data.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Norvivio.Bl.Events.EventHistoryReflection.Descriptor, global::Norvivio.Bl.Vmda.QueryReflection.Descriptor, global::Norvivio.Bl.Vmda.VMDAReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Heatmap.EResultType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.BuildHeatmapRequest), global::Norvivio.Bl.Heatmap.BuildHeatmapRequest.Parser, new[]{ "AccessPoint", "CameraID", "DtPosixStartTime", "DtPosixEndTime", "Query", "MaskSize", "ResultType", "ImageSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.BuildHeatmapResponse), global::Norvivio.Bl.Heatmap.BuildHeatmapResponse.Parser, new[]{ "Result", "Heatmap", "ImageData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.BuildEventsHeatmapRequest), global::Norvivio.Bl.Heatmap.BuildEventsHeatmapRequest.Parser, new[]{ "AccessPoint", "DtStartTime", "DtEndTime", "Filters", "MaskSize", "ResultType", "ImageSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.BuildEventsHeatmapResponse), global::Norvivio.Bl.Heatmap.BuildEventsHeatmapResponse.Parser, new[]{ "Result", "Heatmap", "ImageData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.DataSource), global::Norvivio.Bl.Heatmap.DataSource.Parser, new[]{ "AccessPoint", "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.DataSourceArray), global::Norvivio.Bl.Heatmap.DataSourceArray.Parser, new[]{ "DataSources" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.BuildFloorHeatmapRequest), global::Norvivio.Bl.Heatmap.BuildFloorHeatmapRequest.Parser, new[]{ "MapGuid", "AccessPoint", "DtStartTime", "DtEndTime", "MaskSize", "ResultType", "ImageSize", "Filters", "DataSources" }, new[]{ "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.BuildFloorHeatmapResponse), global::Norvivio.Bl.Heatmap.BuildFloorHeatmapResponse.Parser, new[]{ "Result", "Heatmap", "ImageData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.ExecuteHeatmapQueryRequest), global::Norvivio.Bl.Heatmap.ExecuteHeatmapQueryRequest.Parser, new[]{ "CameraID", "DtPosixStartTime", "DtPosixEndTime", "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.ExecuteHeatmapQueryTypedRequest), global::Norvivio.Bl.Heatmap.ExecuteHeatmapQueryTypedRequest.Parser, new[]{ "CameraID", "DtPosixStartTime", "DtPosixEndTime", "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Heatmap.ExecuteHeatmapQueryResponse), global::Norvivio.Bl.Heatmap.ExecuteHeatmapQueryResponse.Parser, new[]{ "Intervals", "Progress", "Heatmap", "Origin" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
