#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Primitive {

  /// <summary>Holder for reflection information generated from Primitives.proto</summary> 
  public static class PrimitivesReflection {
    #region Descriptor
    /// <summary>File descriptor for Primitives.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime guarantees the static constructor has finished before this getter first runs,
      // so it never sees an unbuilt descriptor and every call returns the same instance. If
      // construction threw, each access raises TypeInitializationException rather than returning
      // null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once, inside the static constructor, and never reassigned, so all readers share one
    /// process-wide instance. It needs no lock because type initialization already serializes that
    /// single write.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, the first time any member of this class is used. Reading
    /// TimestampReflection.Descriptor in the argument list first forces that class's own
    /// initialization, so the imported Timestamp descriptor exists before this file's descriptor
    /// refers to it. A malformed Base64 string gives a FormatException, and a schema that does not
    /// match the supplied type info makes FromGeneratedCode throw. Either failure is wrapped in
    /// TypeInitializationException and leaves this type unusable for the rest of the process. Any
    /// change to the schema therefore means replacing the blob and the type table together.
    /// </summary>
    static PrimitivesReflection() {
      // FromGeneratedCode takes the schema bytes, then the descriptors of imported files (here
      // only Timestamp), then a root GeneratedClrTypeInfo. That root lists the top-level enums
      // (NormalDirection alone), null for extensions, and one entry per top-level message. Entries
      // are matched to schema messages by position, so inserting or reordering one shifts every
      // later mapping onto the wrong message. Within an entry, the property-name array must follow
      // the message's field order. For example, Rectangle's five names X, Y, W, H and Index pair
      // with its five fields in turn. Names such as Mask_ and Rectangle_ end in an underscore
      // because a C# member may not share its enclosing type's name.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(global::System.Convert.FromBase64String(
          "CidheHhvbnNvZnQvYmwvcHJpbWl0aXZlL1ByaW1pdGl2ZXMucHJvdG8SFmF4" +
          "eG9uc29mdC5ibC5wcmltaXRpdmUaH2dvb2dsZS9wcm90b2J1Zi90aW1lc3Rh" +
          "bXAucHJvdG8iHQoFUG9pbnQSCQoBeBgBIAEoARIJCgF5GAIgASgBIkcKBkNp" +
          "cmNsZRItCgZjZW50ZXIYASABKAsyHS5heHhvbnNvZnQuYmwucHJpbWl0aXZl" +
          "LlBvaW50Eg4KBnJhZGl1cxgCIAEoASI5CgdDaXJjbGVzEi4KBmNpcmNsZRgB" +
          "IAMoCzIeLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuQ2lyY2xlIkYKCVJlY3Rh" +
          "bmdsZRIJCgF4GAEgASgBEgkKAXkYAiABKAESCQoBdxgDIAEoARIJCgFoGAQg" +
          "ASgBEg0KBWluZGV4GAUgASgFIlAKB0VsbGlwc2USLQoGY2VudGVyGAEgASgL" +
          "Mh0uYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Qb2ludBIKCgJ4chgCIAEoARIK" +
          "CgJ5chgDIAEoASIlCgRTaXplEg4KBmhlaWdodBgBIAEoARINCgV3aWR0aBgC" +
          "IAEoASIoCgdTaXplSW50Eg4KBmhlaWdodBgBIAEoBRINCgV3aWR0aBgCIAEo" +
          "BSIxCglUaW1lUmFuZ2USEgoKYmVnaW5fdGltZRgBIAEoCRIQCghlbmRfdGlt" +
          "ZRgCIAEoCSJrCgtUaW1lUmFuZ2VUUxIuCgpiZWdpbl90aW1lGAEgASgLMhou" +
          "Z29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIsCghlbmRfdGltZRgCIAEoCzIa" +
          "Lmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAiMwoETWFzaxINCgV3aWR0aBgB" +
          "IAEoDRIOCgZoZWlnaHQYAiABKA0SDAoEbWFzaxgDIAMoDSKFAQoIUG9seWxp" +
          "bmUSLQoGcG9pbnRzGAEgAygLMh0uYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Q" +
          "b2ludBIOCgZjbG9zZWQYAiABKAgSOgoJZGlyZWN0aW9uGAMgASgOMicuYXh4" +
          "b25zb2Z0LmJsLnByaW1pdGl2ZS5Ob3JtYWxEaXJlY3Rpb24iYQoLTGluZVNl" +
          "Z21lbnQSKAoBYRgBIAEoCzIdLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUG9p" +
          "bnQSKAoBYhgCIAEoCzIdLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUG9pbnQi" +
          "OAoTVmVydGljYWxMaW5lU2VnbWVudBIJCgF4GAEgASgBEgoKAnkxGAIgASgB" +
          "EgoKAnkyGAMgASgBIjsKCkxpbmVTdHJpbmcSLQoGcG9pbnRzGAEgAygLMh0u" +
          "YXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Qb2ludCKIAQoUTGluZVN0cmluZ1dp" +
          "dGhOb3JtYWwSLQoGcG9pbnRzGAEgAygLMh0uYXh4b25zb2Z0LmJsLnByaW1p" +
          "dGl2ZS5Qb2ludBJBChBub3JtYWxfZGlyZWN0aW9uGAogASgOMicuYXh4b25z" +
          "b2Z0LmJsLnByaW1pdGl2ZS5Ob3JtYWxEaXJlY3Rpb24iPgoNU2ltcGxlUG9s" +
          "eWdvbhItCgZwb2ludHMYASADKAsyHS5heHhvbnNvZnQuYmwucHJpbWl0aXZl" +
          "LlBvaW50IqQBCgtQcml2YWN5TWFzaxI6CgR0eXBlGAIgASgOMiwuYXh4b25z" +
          "b2Z0LmJsLnByaW1pdGl2ZS5Qcml2YWN5TWFzay5NYXNrVHlwZRI0CgV2YWx1" +
          "ZRgDIAEoCzIlLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuU2ltcGxlUG9seWdv" +
          "biIjCghNYXNrVHlwZRILCgdEZWZhdWx0EAASCgoGTW9zYWljEAEiiwEKF1Np" +
          "bXBsZVBvbHlnb25XaXRoTm9ybWFsEi0KBnBvaW50cxgBIAMoCzIdLmF4eG9u" +
          "c29mdC5ibC5wcmltaXRpdmUuUG9pbnQSQQoQbm9ybWFsX2RpcmVjdGlvbhgK" +
          "IAEoDjInLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuTm9ybWFsRGlyZWN0aW9u" +
          "Io0BCgxSZWxhdGVkWm9uZXMSPQoTZmlyc3RfcG9seWxpbmVfem9uZRgBIAEo" +
          "CzIgLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUG9seWxpbmUSPgoUc2Vjb25k" +
          "X3BvbHlsaW5lX3pvbmUYAiABKAsyIC5heHhvbnNvZnQuYmwucHJpbWl0aXZl" +
          "LlBvbHlsaW5lIjMKBlNlY3RvchITCgtzdGFydF9hbmdsZRgBIAEoARIUCgxm" +
          "aW5pc2hfYW5nbGUYAiABKAEiqwEKEVNlY3RvcmVkUmVjdGFuZ2xlEjQKCXJl" +
          "Y3RhbmdsZRgBIAEoCzIhLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUmVjdGFu" +
          "Z2xlEi8KB3NlY3RvcjEYAiABKAsyHi5heHhvbnNvZnQuYmwucHJpbWl0aXZl" +
          "LlNlY3RvchIvCgdzZWN0b3IyGAMgASgLMh4uYXh4b25zb2Z0LmJsLnByaW1p" +
          "dGl2ZS5TZWN0b3IiOgoISHN2Q29sb3ISCwoDaHVlGAEgASgBEhIKCnNhdHVy" +
          "YXRpb24YAiABKAESDQoFdmFsdWUYAyABKAEi/QEKDUhzdkNvbG9yUmFuZ2US" +
          "PQoDaHVlGAEgASgLMjAuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Ic3ZDb2xv" +
          "clJhbmdlLlZhbHVlUmFuZ2USRAoKc2F0dXJhdGlvbhgCIAEoCzIwLmF4eG9u" +
          "c29mdC5ibC5wcmltaXRpdmUuSHN2Q29sb3JSYW5nZS5WYWx1ZVJhbmdlEj8K" +
          "BXZhbHVlGAMgASgLMjAuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Ic3ZDb2xv" +
          "clJhbmdlLlZhbHVlUmFuZ2UaJgoKVmFsdWVSYW5nZRILCgNtaW4YASABKAES" +
          "CwoDbWF4GAIgASgBIqEJCghHZW9tZXRyeRIMCgRndWlkGAEgASgJEg0KBWFs" +
          "cGhhGAIgASgFEj0KBHR5cGUYAyABKA4yLy5heHhvbnNvZnQuYmwucHJpbWl0" +
          "aXZlLkdlb21ldHJ5LkVQcmltaXRpdmVUeXBlEjoKCXJlY3RhbmdsZRgLIAEo" +
          "CzIhLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUmVjdGFuZ2xlQgIYAUgAEkEK" +
          "CnJlY3RhbmdsZXMYECABKAsyKy5heHhvbnNvZnQuYmwucHJpbWl0aXZlLkdl" +
          "b21ldHJ5LlJlY3RhbmdsZXNIABJFCg5yZWN0YW5nbGVfbWFzaxgMIAEoCzIr" +
          "LmF4eG9uc29mdC5ibC5wcmltaXRpdmUuR2VvbWV0cnkuUmVjdGFuZ2xlc0gA" +
          "EjIKBXBvaW50GA0gASgLMh0uYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Qb2lu" +
          "dEICGAFIABI2CgdlbGxpcHNlGA4gASgLMh8uYXh4b25zb2Z0LmJsLnByaW1p" +
          "dGl2ZS5FbGxpcHNlQgIYAUgAEj0KCGVsbGlwc2VzGBEgASgLMikuYXh4b25z" +
          "b2Z0LmJsLnByaW1pdGl2ZS5HZW9tZXRyeS5FbGxpcHNlc0gAEkEKDGVsbGlw" +
          "c2VfbWFzaxgPIAEoCzIpLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuR2VvbWV0" +
          "cnkuRWxsaXBzZXNIABI5CgZwb2ludHMYEiABKAsyJy5heHhvbnNvZnQuYmwu" +
          "cHJpbWl0aXZlLkdlb21ldHJ5LlBvaW50c0gAGlQKCVJlY3RhbmdsZRIRCgl0" +
          "aW1lc3RhbXAYASABKAkSNAoJcmVjdGFuZ2xlGAIgASgLMiEuYXh4b25zb2Z0" +
          "LmJsLnByaW1pdGl2ZS5SZWN0YW5nbGUaTAoKUmVjdGFuZ2xlcxI+CgpyZWN0" +
          "YW5nbGVzGAEgAygLMiouYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5HZW9tZXRy" +
          "eS5SZWN0YW5nbGUaTgoHRWxsaXBzZRIRCgl0aW1lc3RhbXAYASABKAkSMAoH" +
          "ZWxsaXBzZRgCIAEoCzIfLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuRWxsaXBz" +
          "ZRpGCghFbGxpcHNlcxI6CghlbGxpcHNlcxgBIAMoCzIoLmF4eG9uc29mdC5i" +
          "bC5wcmltaXRpdmUuR2VvbWV0cnkuRWxsaXBzZRpICgVQb2ludBIRCgl0aW1l" +
          "c3RhbXAYASABKAkSLAoFcG9pbnQYAiABKAsyHS5heHhvbnNvZnQuYmwucHJp" +
          "bWl0aXZlLlBvaW50GkAKBlBvaW50cxI2CgZwb2ludHMYASADKAsyJi5heHhv" +
          "bnNvZnQuYmwucHJpbWl0aXZlLkdlb21ldHJ5LlBvaW50InkKDkVQcmltaXRp" +
          "dmVUeXBlEgsKB1BUX05PTkUQABIQCgxQVF9SRUNUQU5HTEUQARIVChFQVF9S" +
          "RUNUQU5HTEVfTUFTSxACEgwKCFBUX1BPSU5UEAMSDgoKUFRfRUxMSVBTRRAE" +
          "EhMKD1BUX0VMTElQU0VfTUFTSxAFQgcKBXZhbHVlIjIKC0dlb1Bvc2l0aW9u" +
          "EhAKCGxhdGl0dWRlGAEgASgCEhEKCWxvbmdpdHVkZRgCIAEoAiKdAQoLVGVt" +
          "cGVyYXR1cmUSDQoFdmFsdWUYASABKAESQgoEdW5pdBgCIAEoDjI0LmF4eG9u" +
          "c29mdC5ibC5wcmltaXRpdmUuVGVtcGVyYXR1cmUuRVRlbXBlcmF0dXJlVW5p" +
          "dCI7ChBFVGVtcGVyYXR1cmVVbml0EgsKB0NFTFNJVVMQABIOCgpGQUhSRU5I" +
          "RUlUEAESCgoGS0VMVklOEAIiKgoHUG9pbnQzZBIJCgF4GAEgASgBEgkKAXkY" +
          "AiABKAESCQoBehgDIAEoASJPCgxQb2x5bGluZURhdGESLwoGcG9pbnRzGAEg" +
          "AygLMh8uYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5Qb2ludDNkEg4KBmNsb3Nl" +
          "ZBgCIAEoCCJXCg9DYWxpYnJhdGlvbkluZm8SRAoSY2FsaWJyYXRpb25fcG9p" +
          "bnRzGAEgAygLMiguYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5DYWxpYnJhdGlv" +
          "blBvaW50InwKEENhbGlicmF0aW9uUG9pbnQSMwoJcHR6X3BvaW50GAEgASgL" +
          "MiAuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5QdHpQb2ludBIzCgxkZWNhcnRf" +
          "cG9pbnQYAiABKAsyHS5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlBvaW50IkEK" +
          "CFB0elBvaW50EgsKA3BhbhgBIAEoBRIMCgR0aWx0GAIgASgFEgwKBHpvb20Y" +
          "AyABKAUSDAoEbWFzaxgEIAEoBSIcCgpTdHJpbmdMaXN0Eg4KBnZhbHVlcxgB" +
          "IAMoCSo5Cg9Ob3JtYWxEaXJlY3Rpb24SCAoETGVmdBAAEgkKBVJpZ2h0EAES" +
          "EQoNQmlkaXJlY3Rpb25hbBACQiZaJGJpdGJ1Y2tldC5vcmcvQXh4b25zb2Z0" +
          "L2JsL3ByaW1pdGl2ZWIGcHJvdG8z"), new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Primitive.NormalDirection), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Point), global::Norvivio.Bl.Primitive.Point.Parser, new[]{ "X", "Y" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Circle), global::Norvivio.Bl.Primitive.Circle.Parser, new[]{ "Center", "Radius" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Circles), global::Norvivio.Bl.Primitive.Circles.Parser, new[]{ "Circle" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Rectangle), global::Norvivio.Bl.Primitive.Rectangle.Parser, new[]{ "X", "Y", "W", "H", "Index" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Ellipse), global::Norvivio.Bl.Primitive.Ellipse.Parser, new[]{ "Center", "Xr", "Yr" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Size), global::Norvivio.Bl.Primitive.Size.Parser, new[]{ "Height", "Width" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.SizeInt), global::Norvivio.Bl.Primitive.SizeInt.Parser, new[]{ "Height", "Width" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.TimeRange), global::Norvivio.Bl.Primitive.TimeRange.Parser, new[]{ "BeginTime", "EndTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.TimeRangeTS), global::Norvivio.Bl.Primitive.TimeRangeTS.Parser, new[]{ "BeginTime", "EndTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Mask), global::Norvivio.Bl.Primitive.Mask.Parser, new[]{ "Width", "Height", "Mask_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Polyline), global::Norvivio.Bl.Primitive.Polyline.Parser, new[]{ "Points", "Closed", "Direction" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.LineSegment), global::Norvivio.Bl.Primitive.LineSegment.Parser, new[]{ "A", "B" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.VerticalLineSegment), global::Norvivio.Bl.Primitive.VerticalLineSegment.Parser, new[]{ "X", "Y1", "Y2" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.LineString), global::Norvivio.Bl.Primitive.LineString.Parser, new[]{ "Points" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.LineStringWithNormal), global::Norvivio.Bl.Primitive.LineStringWithNormal.Parser, new[]{ "Points", "NormalDirection" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.SimplePolygon), global::Norvivio.Bl.Primitive.SimplePolygon.Parser, new[]{ "Points" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.PrivacyMask), global::Norvivio.Bl.Primitive.PrivacyMask.Parser, new[]{ "Type", "Value" }, null, new[]{ typeof(global::Norvivio.Bl.Primitive.PrivacyMask.Types.MaskType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.SimplePolygonWithNormal), global::Norvivio.Bl.Primitive.SimplePolygonWithNormal.Parser, new[]{ "Points", "NormalDirection" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.RelatedZones), global::Norvivio.Bl.Primitive.RelatedZones.Parser, new[]{ "FirstPolylineZone", "SecondPolylineZone" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Sector), global::Norvivio.Bl.Primitive.Sector.Parser, new[]{ "StartAngle", "FinishAngle" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.SectoredRectangle), global::Norvivio.Bl.Primitive.SectoredRectangle.Parser, new[]{ "Rectangle", "Sector1", "Sector2" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.HsvColor), global::Norvivio.Bl.Primitive.HsvColor.Parser, new[]{ "Hue", "Saturation", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.HsvColorRange), global::Norvivio.Bl.Primitive.HsvColorRange.Parser, new[]{ "Hue", "Saturation", "Value" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.HsvColorRange.Types.ValueRange), global::Norvivio.Bl.Primitive.HsvColorRange.Types.ValueRange.Parser, new[]{ "Min", "Max" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry), global::Norvivio.Bl.Primitive.Geometry.Parser, new[]{ "Guid", "Alpha", "Type", "Rectangle", "Rectangles", "RectangleMask", "Point", "Ellipse", "Ellipses", "EllipseMask", "Points" }, new[]{ "Value" }, new[]{ typeof(global::Norvivio.Bl.Primitive.Geometry.Types.EPrimitiveType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry.Types.Rectangle), global::Norvivio.Bl.Primitive.Geometry.Types.Rectangle.Parser, new[]{ "Timestamp", "Rectangle_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry.Types.Rectangles), global::Norvivio.Bl.Primitive.Geometry.Types.Rectangles.Parser, new[]{ "Rectangles_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry.Types.Ellipse), global::Norvivio.Bl.Primitive.Geometry.Types.Ellipse.Parser, new[]{ "Timestamp", "Ellipse_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry.Types.Ellipses), global::Norvivio.Bl.Primitive.Geometry.Types.Ellipses.Parser, new[]{ "Ellipses_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry.Types.Point), global::Norvivio.Bl.Primitive.Geometry.Types.Point.Parser, new[]{ "Timestamp", "Point_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Geometry.Types.Points), global::Norvivio.Bl.Primitive.Geometry.Types.Points.Parser, new[]{ "Points_" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.GeoPosition), global::Norvivio.Bl.Primitive.GeoPosition.Parser, new[]{ "Latitude", "Longitude" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Temperature), global::Norvivio.Bl.Primitive.Temperature.Parser, new[]{ "Value", "Unit" }, null, new[]{ typeof(global::Norvivio.Bl.Primitive.Temperature.Types.ETemperatureUnit) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.Point3d), global::Norvivio.Bl.Primitive.Point3d.Parser, new[]{ "X", "Y", "Z" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.PolylineData), global::Norvivio.Bl.Primitive.PolylineData.Parser, new[]{ "Points", "Closed" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.CalibrationInfo), global::Norvivio.Bl.Primitive.CalibrationInfo.Parser, new[]{ "CalibrationPoints" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.CalibrationPoint), global::Norvivio.Bl.Primitive.CalibrationPoint.Parser, new[]{ "PtzPoint", "DecartPoint" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.PtzPoint), global::Norvivio.Bl.Primitive.PtzPoint.Parser, new[]{ "Pan", "Tilt", "Zoom", "Mask" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Primitive.StringList), global::Norvivio.Bl.Primitive.StringList.Parser, new[]{ "Values" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
