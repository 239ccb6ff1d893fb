#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Settings {

  /// <summary>Holder for reflection information generated from norvivio/bl/settings/ExportSettings.proto</summary>
  public static partial class ExportSettingsReflection {
    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/settings/ExportSettings.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The CLR runs the static constructor before this getter's first use, so callers never see
      // the field unset. If the constructor throws, every access fails with
      // TypeInitializationException.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, in the static constructor; nothing else writes it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Touching ExportReflection.Descriptor here also initializes that class first, so the
    /// dependency descriptor exists before this one is built.
    /// </summary>
    static ExportSettingsReflection() {
      // The Concat pieces form a single Base64 text of the serialized descriptor. Malformed text
      // makes FromBase64String throw FormatException, which surfaces as a type initialization
      // failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CipheHhvbnNvZnQvYmwvc2V0dGluZ3MvRXhwb3J0U2V0dGluZ3MucHJvdG8S",
            "FWF4eG9uc29mdC5ibC5zZXR0aW5ncxoiYXh4b25zb2Z0L2JsL21tZXhwb3J0",
            "L0V4cG9ydC5wcm90byKmAgoORXhwb3J0U2V0dGluZ3MSNQoHb3B0aW9ucxgB",
            "IAEoCzIkLmF4eG9uc29mdC5ibC5zZXR0aW5ncy5FeHBvcnRPcHRpb25zEjcK",
            "DnBkZl9iYWNrZ3JvdW5kGAIgASgLMh8uYXh4b25zb2Z0LmJsLnNldHRpbmdz",
            "LkZpbGVEYXRhEjgKD3dhdGVybWFya19pbWFnZRgDIAEoCzIfLmF4eG9uc29m",
            "dC5ibC5zZXR0aW5ncy5GaWxlRGF0YRIyCglmb250X2ZpbGUYBCABKAsyHy5h",
            "eHhvbnNvZnQuYmwuc2V0dGluZ3MuRmlsZURhdGESNgoNcGRmX2ZvbnRfZmls",
            "ZRgFIAEoCzIfLmF4eG9uc29mdC5ibC5zZXR0aW5ncy5GaWxlRGF0YSK1CgoN",
            "RXhwb3J0T3B0aW9ucxIbChNtYXhfZmlsZV9zaXplX2J5dGVzGAEgASgEEkQK",
            "EXZpZGVvX2ZpbGVfZm9ybWF0GAIgASgOMikuYXh4b25zb2Z0LmJsLm1tZXhw",
            "b3J0LlN0cmVhbVR5cGUuRUZvcm1hdBJGChFpbWFnZV9maWxlX2Zvcm1hdBgD",
            "IAEoDjIrLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5TbmFwc2hvdFR5cGUuRUZv",
            "cm1hdBI3Cgt2aWRlb19jb2RlYxgEIAEoDjIiLmF4eG9uc29mdC5ibC5tbWV4",
            "cG9ydC5FVmlkZW9Db2RlYxI3CgthdWRpb19jb2RlYxgFIAEoDjIiLmF4eG9u",
            "c29mdC5ibC5tbWV4cG9ydC5FQXVkaW9Db2RlYxI2Cg12aWRlb19xdWFsaXR5",
            "GAYgASgOMh8uYXh4b25zb2Z0LmJsLm1tZXhwb3J0LkVRdWFsaXR5EjYKDWF1",
            "ZGlvX3F1YWxpdHkYByABKA4yHy5heHhvbnNvZnQuYmwubW1leHBvcnQuRVF1",
            "YWxpdHkSPQoNdmlkZW9fZGVuc2l0eRgIIAEoDjImLmF4eG9uc29mdC5ibC5t",
            "bWV4cG9ydC5FRnJhbWVGcmVxdWVuY3kSNAoKdGltZV9sYXBzZRgJIAEoCzIg",
            "LmF4eG9uc29mdC5ibC5tbWV4cG9ydC5UaW1lTGFwc2USFgoOYnVybl9zdWJ0",
            "aXRsZXMYCiABKAgSOAoPd2F0ZXJtYXJrX3BsYWNlGAsgASgLMh8uYXh4b25z",
            "b2Z0LmJsLm1tZXhwb3J0LlZpZXdBcmVhEhkKEXdhdGVybWFya19vcGFjaXR5",
            "GAwgASgCEjUKCnBkZl9sYXlvdXQYDSABKA4yIS5heHhvbnNvZnQuYmwubW1l",
            "eHBvcnQuRVBkZkxheW91dBI7ChJwZGZfc25hcHNob3RfcGxhY2UYDiABKAsy",
            "Hy5heHhvbnNvZnQuYmwubW1leHBvcnQuVmlld0FyZWESOgoRcGRmX2NvbW1l",
            "bnRfcGxhY2UYDyABKAsyHy5heHhvbnNvZnQuYmwubW1leHBvcnQuVmlld0Fy",
            "ZWESPAoTcGRmX3RpbWVzdGFtcF9wbGFjZRgQIAEoCzIfLmF4eG9uc29mdC5i",
            "bC5tbWV4cG9ydC5WaWV3QXJlYRIRCglmb250X2ZhY2UYESABKAkSEgoKZm9u",
            "dF9pbmRleBgSIAEoBRIRCglmb250X3NpemUYEyABKAISEgoKZm9udF9zdHls",
            "ZRgUIAEoBRI0Cgp0ZXh0X2NvbG9yGBUgASgLMiAuYXh4b25zb2Z0LmJsLm1t",
            "ZXhwb3J0LkNvbG9ySW5mbxIVCg1wZGZfZm9udF9mYWNlGBYgASgJEhYKDnBk",
            "Zl9mb250X2luZGV4GBcgASgFEhUKDXBkZl9mb250X3NpemUYGCABKAISFgoO",
            "cGRmX2ZvbnRfc3R5bGUYGSABKAUSOAoOcGRmX3RleHRfY29sb3IYGiABKAsy",
            "IC5heHhvbnNvZnQuYmwubW1leHBvcnQuQ29sb3JJbmZvEjoKDXN1YnRpdGxl",
            "X2Nhc3QYGyABKAsyIy5heHhvbnNvZnQuYmwubW1leHBvcnQuU3VidGl0bGVJ",
            "bmZvEjMKCnRleHRfcGxhY2UYHCABKAsyHy5heHhvbnNvZnQuYmwubW1leHBv",
            "cnQuVmlld0FyZWESOgoQdGV4dF9wbGFjZV9jb2xvchgdIAEoCzIgLmF4eG9u",
            "c29mdC5ibC5tbWV4cG9ydC5Db2xvckluZm8iGAoIRmlsZURhdGESDAoEYm9k",
            "eRgBIAEoDEIlWiNiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9zZXR0aW5n",
            "c2IGcHJvdG8z"));
      // The dependency array must cover the files the serialized descriptor imports. The
      // GeneratedClrTypeInfo entries must follow the order in which the messages are declared in
      // that descriptor: ExportSettings, ExportOptions, FileData. Each name array maps field by
      // field, in declaration order, onto C# property names, so ExportOptions lists 29 names and
      // FileData lists 1. Renaming or reordering a property without matching this list breaks
      // reflection lookups. The outer nulls mean the file registers no top-level enums or
      // extensions. The per-message nulls mean no oneofs, nested types or nested enums.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Mmexport.ExportReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.ExportSettings), global::Norvivio.Bl.Settings.ExportSettings.Parser, new[]{ "Options", "PdfBackground", "WatermarkImage", "FontFile", "PdfFontFile" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.ExportOptions), global::Norvivio.Bl.Settings.ExportOptions.Parser, new[]{ "MaxFileSizeBytes", "VideoFileFormat", "ImageFileFormat", "VideoCodec", "AudioCodec", "VideoQuality", "AudioQuality", "VideoDensity", "TimeLapse", "BurnSubtitles", "WatermarkPlace", "WatermarkOpacity", "PdfLayout", "PdfSnapshotPlace", "PdfCommentPlace", "PdfTimestampPlace", "FontFace", "FontIndex", "FontSize", "FontStyle", "TextColor", "PdfFontFace", "PdfFontIndex", "PdfFontSize", "PdfFontStyle", "PdfTextColor", "SubtitleCast", "TextPlace", "TextPlaceColor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Settings.FileData), global::Norvivio.Bl.Settings.FileData.Parser, new[]{ "Body" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
