/*
 * Builds the protobuf file descriptor for the VMDA messages and service once, and exposes it
 * through a static property. The static constructor decodes an embedded Base64 descriptor and
 * links it against the descriptors of three imported files: Google API annotations, primitives and
 * query. It then binds each of the eight message types to its CLR class, parser and property
 * names. Message classes and reflection-based code read Descriptor, and the runtime runs the
 * static constructor before that first read.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Vmda {

  /// <summary>Holder for reflection information generated from norvivio/bl/vmda/VMDA.proto</summary>
  public static partial class VMDAReflection {
    #region Descriptor
    /// <summary>
    /// Read-only view of the descriptor; its value is fixed once the static constructor has
    /// finished.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

	  /// <summary>
	  /// Runs once, before any static member is first accessed; if decoding or building the
	  /// descriptor throws, every later access to this type raises TypeInitializationException.
	  /// </summary>
	  static VMDAReflection() {
      // The serialized descriptor is split into string chunks that are joined before decoding; the
      // chunks must stay unchanged and in order, because the resulting bytes must parse as one
      // valid descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxheHhvbnNvZnQvYmwvdm1kYS9WTURBLnByb3RvEhFheHhvbnNvZnQuYmwu",
            "dm1kYRocZ29vZ2xlL2FwaS9hbm5vdGF0aW9ucy5wcm90bxonYXh4b25zb2Z0",
            "L2JsL3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvGh1heHhvbnNvZnQvYmwv",
            "dm1kYS9RdWVyeS5wcm90byJBChdFbnVtZXJhdGVTY2hlbWVzUmVxdWVzdBIU",
            "CgxhY2Nlc3NfcG9pbnQYASABKAkSEAoIbGFuZ3VhZ2UYAiABKAkiOgoSQ2Ft",
            "ZXJhQW5kU2NoZW1hSURzEhEKCWNhbWVyYV9JRBgBIAEoCRIRCglzY2hlbWFf",
            "SUQYAiABKAkiUQoYRW51bWVyYXRlU2NoZW1lc1Jlc3BvbnNlEjUKBmNzX0lE",
            "cxgBIAMoCzIlLmF4eG9uc29mdC5ibC52bWRhLkNhbWVyYUFuZFNjaGVtYUlE",
            "cyKqAQoTRXhlY3V0ZVF1ZXJ5UmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASAB",
            "KAkSEQoJY2FtZXJhX0lEGAIgASgJEhEKCXNjaGVtYV9JRBgDIAEoCRIbChNk",
            "dF9wb3NpeF9zdGFydF90aW1lGAQgASgJEhkKEWR0X3Bvc2l4X2VuZF90aW1l",
            "GAUgASgJEg0KBXF1ZXJ5GAYgASgJEhAKCGxhbmd1YWdlGAcgASgJIsIBChhF",
            "eGVjdXRlUXVlcnlUeXBlZFJlcXVlc3QSFAoMYWNjZXNzX3BvaW50GAEgASgJ",
            "EhEKCWNhbWVyYV9JRBgCIAEoCRIRCglzY2hlbWFfSUQYAyABKAkSGwoTZHRf",
            "cG9zaXhfc3RhcnRfdGltZRgEIAEoCRIZChFkdF9wb3NpeF9lbmRfdGltZRgF",
            "IAEoCRIyCgVxdWVyeRgGIAEoCzIjLmF4eG9uc29mdC5ibC52bWRhLlF1ZXJ5",
            "RGVzY3JpcHRpb24iaAoURXhlY3V0ZVF1ZXJ5UmVzcG9uc2USLgoJaW50ZXJ2",
            "YWxzGAEgAygLMhsuYXh4b25zb2Z0LmJsLnZtZGEuSW50ZXJ2YWwSEAoIcHJv",
            "Z3Jlc3MYAiABKAkSDgoGb3JpZ2luGAMgASgJIl0KDkNsZWFudXBSZXF1ZXN0",
            "EhQKDGFjY2Vzc19wb2ludBgBIAEoCRI1CgZjc19JRHMYAiABKAsyJS5heHhv",
            "bnNvZnQuYmwudm1kYS5DYW1lcmFBbmRTY2hlbWFJRHMiIQoPQ2xlYW51cFJl",
            "c3BvbnNlEg4KBnJlc3VsdBgBIAEoCDKhAwoLVk1EQVNlcnZpY2USawoQRW51",
            "bWVyYXRlU2NoZW1lcxIqLmF4eG9uc29mdC5ibC52bWRhLkVudW1lcmF0ZVNj",
            "aGVtZXNSZXF1ZXN0GisuYXh4b25zb2Z0LmJsLnZtZGEuRW51bWVyYXRlU2No",
            "ZW1lc1Jlc3BvbnNlElAKB0NsZWFudXASIS5heHhvbnNvZnQuYmwudm1kYS5D",
            "bGVhbnVwUmVxdWVzdBoiLmF4eG9uc29mdC5ibC52bWRhLkNsZWFudXBSZXNw",
            "b25zZRJmCgxFeGVjdXRlUXVlcnkSJi5heHhvbnNvZnQuYmwudm1kYS5FeGVj",
            "dXRlUXVlcnlSZXF1ZXN0GicuYXh4b25zb2Z0LmJsLnZtZGEuRXhlY3V0ZVF1",
            "ZXJ5UmVzcG9uc2UiA4gCATABEmsKEUV4ZWN1dGVRdWVyeVR5cGVkEisuYXh4",
            "b25zb2Z0LmJsLnZtZGEuRXhlY3V0ZVF1ZXJ5VHlwZWRSZXF1ZXN0GicuYXh4",
            "b25zb2Z0LmJsLnZtZGEuRXhlY3V0ZVF1ZXJ5UmVzcG9uc2UwAUIhWh9iaXRi",
            "dWNrZXQub3JnL0F4eG9uc29mdC9ibC92bWRhYgZwcm90bzM="));
      // Reading each dependency's Descriptor property runs that class's own initialization first,
      // so imported message types resolve when this file is linked. The outer nulls mean the file
      // has no top-level enums or extensions. Each inner entry pairs a message class with its
      // parser and the C# property names of its fields in field order; for example,
      // ExecuteQueryRequest lists seven. The entries must appear in the same order as the messages
      // in the descriptor. Their trailing nulls leave out oneofs and nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Norvivio.Bl.Vmda.QueryReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.EnumerateSchemesRequest), global::Norvivio.Bl.Vmda.EnumerateSchemesRequest.Parser, new[]{ "AccessPoint", "Language" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.CameraAndSchemaIDs), global::Norvivio.Bl.Vmda.CameraAndSchemaIDs.Parser, new[]{ "CameraID", "SchemaID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.EnumerateSchemesResponse), global::Norvivio.Bl.Vmda.EnumerateSchemesResponse.Parser, new[]{ "CsIDs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.ExecuteQueryRequest), global::Norvivio.Bl.Vmda.ExecuteQueryRequest.Parser, new[]{ "AccessPoint", "CameraID", "SchemaID", "DtPosixStartTime", "DtPosixEndTime", "Query", "Language" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.ExecuteQueryTypedRequest), global::Norvivio.Bl.Vmda.ExecuteQueryTypedRequest.Parser, new[]{ "AccessPoint", "CameraID", "SchemaID", "DtPosixStartTime", "DtPosixEndTime", "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.ExecuteQueryResponse), global::Norvivio.Bl.Vmda.ExecuteQueryResponse.Parser, new[]{ "Intervals", "Progress", "Origin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.CleanupRequest), global::Norvivio.Bl.Vmda.CleanupRequest.Parser, new[]{ "AccessPoint", "CsIDs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Vmda.CleanupResponse), global::Norvivio.Bl.Vmda.CleanupResponse.Parser, new[]{ "Result" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
