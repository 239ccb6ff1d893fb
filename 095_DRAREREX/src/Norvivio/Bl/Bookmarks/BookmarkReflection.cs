#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Bookmarks {

  /// <summary>Holder for reflection information generated from norvivio/bl/bookmarks/Bookmark.proto</summary>
  public static class BookmarkReflection {

    #region Descriptor
    /// <summary>
    /// Because the class has an explicit static constructor, the CLR runs it before this getter's
    /// first use, so a successful read never sees a null descriptor. If the constructor throws,
    /// every access here throws a TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// This field is assigned only inside the static constructor and is never reassigned
    /// afterwards, so all readers share one descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this static constructor exactly once, and it blocks other threads touching the
    /// class until it finishes. That means no locking is needed around building the descriptor.
    /// </summary>
    static BookmarkReflection() {
      // The chunks are joined by string.Concat and decoded as one base64 string. A damaged chunk
      // makes FromBase64String throw a FormatException, which surfaces as a type initialization
      // failure on first access.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiVheHhvbnNvZnQvYmwvYm9va21hcmtzL0Jvb2ttYXJrLnByb3RvEhZheHhv",
            "bnNvZnQuYmwuYm9va21hcmtzGh5nb29nbGUvcHJvdG9idWYvZHVyYXRpb24u",
            "cHJvdG8aH2dvb2dsZS9wcm90b2J1Zi90aW1lc3RhbXAucHJvdG8aJ2F4eG9u",
            "c29mdC9ibC9wcmltaXRpdmUvUHJpbWl0aXZlcy5wcm90byLHBgoIR2VvbWV0",
            "cnkSCgoCaWQYASABKAkSOQoGcG9pbnRzGBQgASgLMicuYXh4b25zb2Z0LmJs",
            "LmJvb2ttYXJrcy5HZW9tZXRyeS5Qb2ludHNIABJBCgpyZWN0YW5nbGVzGBUg",
            "ASgLMisuYXh4b25zb2Z0LmJsLmJvb2ttYXJrcy5HZW9tZXRyeS5SZWN0YW5n",
            "bGVzSAASPQoIZWxsaXBzZXMYFiABKAsyKS5heHhvbnNvZnQuYmwuYm9va21h",
            "cmtzLkdlb21ldHJ5LkVsbGlwc2VzSAAaZAoFUG9pbnQSLQoJdGltZXN0YW1w",
            "GAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIsCgVwb2ludBgC",
            "IAEoCzIdLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuUG9pbnQaQAoGUG9pbnRz",
            "EjYKBnBvaW50cxgBIAMoCzImLmF4eG9uc29mdC5ibC5ib29rbWFya3MuR2Vv",
            "bWV0cnkuUG9pbnQacAoJUmVjdGFuZ2xlEi0KCXRpbWVzdGFtcBgBIAEoCzIa",
            "Lmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASNAoJcmVjdGFuZ2xlGAIgASgL",
            "MiEuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5SZWN0YW5nbGUaTAoKUmVjdGFu",
            "Z2xlcxI+CgpyZWN0YW5nbGVzGAEgAygLMiouYXh4b25zb2Z0LmJsLmJvb2tt",
            "YXJrcy5HZW9tZXRyeS5SZWN0YW5nbGUaagoHRWxsaXBzZRItCgl0aW1lc3Rh",
            "bXAYASABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEjAKB2VsbGlw",
            "c2UYAiABKAsyHy5heHhvbnNvZnQuYmwucHJpbWl0aXZlLkVsbGlwc2UaRgoI",
            "RWxsaXBzZXMSOgoIZWxsaXBzZXMYASADKAsyKC5heHhvbnNvZnQuYmwuYm9v",
            "a21hcmtzLkdlb21ldHJ5LkVsbGlwc2UiTQoORVByaW1pdGl2ZVR5cGUSCwoH",
            "UFRfTk9ORRAAEgwKCFBUX1BPSU5UEAESEAoMUFRfUkVDVEFOR0xFEAISDgoK",
            "UFRfRUxMSVBTRRADQgcKBXZhbHVlImEKDkFyY2hpdmVCaW5kaW5nEhQKDGFj",
            "Y2Vzc19wb2ludBgBIAEoCRI5CgZzdGF0dXMYAiABKA4yKS5heHhvbnNvZnQu",
            "YmwuYm9va21hcmtzLkVQcm90ZWN0aW9uU3RhdHVzIoECChFDYW1lcmFEZXNj",
            "cmlwdGlvbhIbChNjYW1lcmFfYWNjZXNzX3BvaW50GAEgASgJEi4KBGFyZWEY",
            "AiABKAsyIC5heHhvbnNvZnQuYmwuYm9va21hcmtzLkdlb21ldHJ5EjQKCWFy",
            "ZWFfdHlwZRgDIAEoDjIhLmF4eG9uc29mdC5ibC5ib29rbWFya3MuRUFyZWFU",
            "eXBlEjgKCGJpbmRpbmdzGAQgAygLMiYuYXh4b25zb2Z0LmJsLmJvb2ttYXJr",
            "cy5BcmNoaXZlQmluZGluZxIvCgV0cmFjaxgFIAEoCzIgLmF4eG9uc29mdC5i",
            "bC5ib29rbWFya3MuR2VvbWV0cnkiVQoSQ2FtZXJhRGVzY3JpcHRpb25zEj8K",
            "DGRlc2NyaXB0aW9ucxgBIAMoCzIpLmF4eG9uc29mdC5ibC5ib29rbWFya3Mu",
            "Q2FtZXJhRGVzY3JpcHRpb24iNgoIQm91bmRhcnkSCQoBeBgBIAEoARIJCgF5",
            "GAIgASgBEgkKAXcYAyABKAESCQoBaBgEIAEoASKvBAoIQm9va21hcmsSDwoH",
            "bWVzc2FnZRgBIAEoCRIyCghib3VuZGFyeRgCIAEoCzIgLmF4eG9uc29mdC5i",
            "bC5ib29rbWFya3MuQm91bmRhcnkSMgoFcmFuZ2UYAyABKAsyIy5heHhvbnNv",
            "ZnQuYmwucHJpbWl0aXZlLlRpbWVSYW5nZVRTEjcKCnByb3RlY3Rpb24YBCAB",
            "KA4yIy5heHhvbnNvZnQuYmwuYm9va21hcmtzLkVQcm90ZWN0aW9uEjEKDnN0",
            "b3JhZ2VfcGVyaW9kGAUgASgLMhkuZ29vZ2xlLnByb3RvYnVmLkR1cmF0aW9u",
            "Ei8KBmFjY2VzcxgGIAEoDjIfLmF4eG9uc29mdC5ibC5ib29rbWFya3MuRUFj",
            "Y2VzcxJHChNjYW1lcmFfZGVzY3JpcHRpb25zGAcgASgLMiouYXh4b25zb2Z0",
            "LmJsLmJvb2ttYXJrcy5DYW1lcmFEZXNjcmlwdGlvbnMSEgoKY2F0ZWdvcmll",
            "cxgIIAMoCRIKCgJpZBgJIAEoCRIPCgd1c2VyX2lkGAogASgJEi0KCXRpbWVz",
            "dGFtcBgLIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASMQoNZXhw",
            "b3J0ZWRfdGltZRgMIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAS",
            "MQoNY3JlYXRpb25fdGltZRgNIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1l",
            "c3RhbXAqTgoJRUFyZWFUeXBlEhkKFUFSRUFfVFlQRV9VTlNQRUNJRklFRBAA",
            "EhQKEEFSRUFfT0ZfSU5URVJFU1QQARIQCgxQUklWQUNZX01BU0sQAipYChFF",
            "UHJvdGVjdGlvblN0YXR1cxISCg5QU19JTl9QUk9HUkVTUxAAEg4KClBTX0VY",
            "UElSRUQQARIQCgxQU19QUk9URUNURUQQAhINCglQU19GQUlMRUQQAyonCgdF",
            "QWNjZXNzEgoKBlBVQkxJQxAAEhAKDENPTkZJREVOVElBTBABKi8KC0VQcm90",
            "ZWN0aW9uEhEKDU5PVF9QUk9URUNURUQQABINCglQUk9URUNURUQQAUImWiRi",
            "aXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9ib29rbWFya3NiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves their imports against the three dependency
      // descriptors passed here, so those descriptors are initialized first. The type info lists
      // the four top-level enums, then null for extensions, then six messages: Geometry,
      // ArchiveBinding, CameraDescription, CameraDescriptions, Boundary and Bookmark. The library
      // pairs these entries with the schema's declarations by position, so their order must follow
      // the serialized schema. Geometry also carries one oneof exposed as Value, one nested enum
      // and six nested messages. Each property-name array must match the generated properties on
      // its class, or building the accessors fails.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Bookmarks.EAreaType), typeof(global::Norvivio.Bl.Bookmarks.EProtectionStatus), typeof(global::Norvivio.Bl.Bookmarks.EAccess), typeof(global::Norvivio.Bl.Bookmarks.EProtection), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry), global::Norvivio.Bl.Bookmarks.Geometry.Parser, new[]{ "Id", "Points", "Rectangles", "Ellipses" }, new[]{ "Value" }, new[]{ typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.EPrimitiveType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.Point), global::Norvivio.Bl.Bookmarks.Geometry.Types.Point.Parser, new[]{ "Timestamp", "Point_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.Points), global::Norvivio.Bl.Bookmarks.Geometry.Types.Points.Parser, new[]{ "Points_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.Rectangle), global::Norvivio.Bl.Bookmarks.Geometry.Types.Rectangle.Parser, new[]{ "Timestamp", "Rectangle_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.Rectangles), global::Norvivio.Bl.Bookmarks.Geometry.Types.Rectangles.Parser, new[]{ "Rectangles_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.Ellipse), global::Norvivio.Bl.Bookmarks.Geometry.Types.Ellipse.Parser, new[]{ "Timestamp", "Ellipse_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Geometry.Types.Ellipses), global::Norvivio.Bl.Bookmarks.Geometry.Types.Ellipses.Parser, new[]{ "Ellipses_" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.ArchiveBinding), global::Norvivio.Bl.Bookmarks.ArchiveBinding.Parser, new[]{ "AccessPoint", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.CameraDescription), global::Norvivio.Bl.Bookmarks.CameraDescription.Parser, new[]{ "CameraAccessPoint", "Area", "AreaType", "Bindings", "Track" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.CameraDescriptions), global::Norvivio.Bl.Bookmarks.CameraDescriptions.Parser, new[]{ "Descriptions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Boundary), global::Norvivio.Bl.Bookmarks.Boundary.Parser, new[]{ "X", "Y", "W", "H" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Bookmarks.Bookmark), global::Norvivio.Bl.Bookmarks.Bookmark.Parser, new[]{ "Message", "Boundary", "Range", "Protection", "StoragePeriod", "Access", "CameraDescriptions", "Categories", "Id", "UserId", "Timestamp", "ExportedTime", "CreationTime" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
