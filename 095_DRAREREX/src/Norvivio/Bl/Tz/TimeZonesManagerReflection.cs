/*
 * Builds and exposes the protobuf schema for the time zone, interval and NTP message types of this
 * namespace. A static constructor decodes an embedded base64 blob into descriptor bytes. It links
 * those bytes to the descriptors of the Google API annotations and the Duration well-known type,
 * then registers each generated C# message class with its parser and property names. Message
 * classes and reflection-based protobuf code reach the schema through the Descriptor property. The
 * language runs the static constructor before any static member is touched, so the field is
 * assigned before any read of Descriptor can return.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Tz {

  /// <summary>Holder for reflection information generated from norvivio/bl/tz/TimeZonesManager.proto</summary>
  public static partial class TimeZonesManagerReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/tz/TimeZonesManager.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Just returns the cached field and does no lazy work. Initialization order is handled by
      // the static constructor: a failure there surfaces here as a TypeInitializationException
      // rather than as a null.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this. It is not marked readonly, so keeping it that way
    /// depends on no other code writing to it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, before the first access to any static member of this
    /// class. If decoding or descriptor construction throws, every later access to the class throws
    /// TypeInitializationException.
    /// </summary>
    static TimeZonesManagerReflection() {
      // The fragments are joined with nothing between them, so the split exists only for line
      // length and the bytes are the same as one long string. Editing any fragment corrupts the
      // serialized descriptor, and an invalid base64 character makes FromBase64String throw
      // FormatException. Any schema change should come from regenerating this file rather than
      // editing the text.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiZheHhvbnNvZnQvYmwvdHovVGltZVpvbmVzTWFuYWdlci5wcm90bxIPYXh4",
            "b25zb2Z0LmJsLnR6Ghxnb29nbGUvYXBpL2Fubm90YXRpb25zLnByb3RvGh5n",
            "b29nbGUvcHJvdG9idWYvZHVyYXRpb24ucHJvdG8imQEKDFRaU3RhcnRQb2lu",
            "dBIMCgR5ZWFyGAEgASgFEg0KBW1vbnRoGAIgASgFEhQKDGRheV9vZl9tb250",
            "aBgDIAEoBRITCgtkYXlfb2Zfd2VlaxgEIAEoBRIMCgRob3VyGAUgASgFEg4K",
            "Bm1pbnV0ZRgGIAEoBRIOCgZzZWNvbmQYByABKAUSEwoLbWlsbGlzZWNvbmQY",
            "CCABKAUidgoKVFpJbnRlcnZhbBIKCgJpZBgBIAEoCRIsCgVzdGFydBgCIAEo",
            "CzIdLmF4eG9uc29mdC5ibC50ei5UWlN0YXJ0UG9pbnQSFgoObGVuZ3RoX3Nl",
            "Y29uZHMYAyABKA0SFgoOcGVyaW9kX3NlY29uZHMYBCABKA0iVAoIVGltZVpv",
            "bmUSCgoCaWQYASABKAkSDAoEbmFtZRgCIAEoCRIuCglpbnRlcnZhbHMYAyAD",
            "KAsyGy5heHhvbnNvZnQuYmwudHouVFpJbnRlcnZhbCKOAQoUTGlzdFRpbWVa",
            "b25lc1JlcXVlc3QSPQoEdmlldxgBIAEoDjIvLmF4eG9uc29mdC5ibC50ei5M",
            "aXN0VGltZVpvbmVzUmVxdWVzdC5FVmlld01vZGUiNwoJRVZpZXdNb2RlEhYK",
            "ElZJRVdfTU9ERV9TVFJJUFBFRBAAEhIKDlZJRVdfTU9ERV9GVUxMEAEiQQoV",
            "TGlzdFRpbWVab25lc1Jlc3BvbnNlEigKBWl0ZW1zGAEgAygLMhkuYXh4b25z",
            "b2Z0LmJsLnR6LlRpbWVab25lIiwKGEJhdGNoR2V0VGltZVpvbmVzUmVxdWVz",
            "dBIQCgh6b25lX2lkcxgBIAMoCSJeChlCYXRjaEdldFRpbWVab25lc1Jlc3Bv",
            "bnNlEigKBWl0ZW1zGAEgAygLMhkuYXh4b25zb2Z0LmJsLnR6LlRpbWVab25l",
            "EhcKD25vdF9mb3VuZF96b25lcxgCIAMoCSKOAwoWQ2hhbmdlVGltZVpvbmVz",
            "UmVxdWVzdBIVCg1yZW1vdmVkX3pvbmVzGAEgAygJEhkKEXJlbW92ZWRfaW50",
            "ZXJ2YWxzGAIgAygJEjEKDm1vZGlmaWVkX3pvbmVzGAMgAygLMhkuYXh4b25z",
            "b2Z0LmJsLnR6LlRpbWVab25lEjcKEm1vZGlmaWVkX2ludGVydmFscxgEIAMo",
            "CzIbLmF4eG9uc29mdC5ibC50ei5UWkludGVydmFsEi4KC2FkZGVkX3pvbmVz",
            "GAUgAygLMhkuYXh4b25zb2Z0LmJsLnR6LlRpbWVab25lElEKD2FkZGVkX2lu",
            "dGVydmFscxgGIAMoCzI4LmF4eG9uc29mdC5ibC50ei5DaGFuZ2VUaW1lWm9u",
            "ZXNSZXF1ZXN0Lk5ld0ludGVydmFsRW50cnkaUwoQTmV3SW50ZXJ2YWxFbnRy",
            "eRITCgt0aW1lem9uZV9pZBgBIAEoCRIqCgV2YWx1ZRgCIAEoCzIbLmF4eG9u",
            "c29mdC5ibC50ei5UWkludGVydmFsIhkKF0NoYW5nZVRpbWVab25lc1Jlc3Bv",
            "bnNlIhAKDkxpc3ROVFBSZXF1ZXN0ImAKA05UUBIPCgdudHBfdXJsGAEgASgJ",
            "EhcKD3N5bmNfaXBfZGV2aWNlcxgCIAEoCBIvCgxyZWZyZXNoX3JhdGUYAyAB",
            "KAsyGS5nb29nbGUucHJvdG9idWYuRHVyYXRpb24iNAoPTGlzdE5UUFJlc3Bv",
            "bnNlEiEKA250cBgBIAEoCzIULmF4eG9uc29mdC5ibC50ei5OVFAiMgoNU2V0",
            "TlRQUmVxdWVzdBIhCgNudHAYASABKAsyFC5heHhvbnNvZnQuYmwudHouTlRQ",
            "IhAKDlNldE5UUFJlc3BvbnNlMoIFCg9UaW1lWm9uZU1hbmFnZXISdgoNTGlz",
            "dFRpbWVab25lcxIlLmF4eG9uc29mdC5ibC50ei5MaXN0VGltZVpvbmVzUmVx",
            "dWVzdBomLmF4eG9uc29mdC5ibC50ei5MaXN0VGltZVpvbmVzUmVzcG9uc2Ui",
            "FoLT5JMCEBIOL3YxL3RpbWVfem9uZXMShwEKDUJhdGNoR2V0Wm9uZXMSKS5h",
            "eHhvbnNvZnQuYmwudHouQmF0Y2hHZXRUaW1lWm9uZXNSZXF1ZXN0GiouYXh4",
            "b25zb2Z0LmJsLnR6LkJhdGNoR2V0VGltZVpvbmVzUmVzcG9uc2UiH4LT5JMC",
            "GRIXL3YxL3RpbWVfem9uZXM6YmF0Y2hHZXQShgEKD0NoYW5nZVRpbWVab25l",
            "cxInLmF4eG9uc29mdC5ibC50ei5DaGFuZ2VUaW1lWm9uZXNSZXF1ZXN0Gigu",
            "YXh4b25zb2Z0LmJsLnR6LkNoYW5nZVRpbWVab25lc1Jlc3BvbnNlIiCC0+ST",
            "AhoiFS92MS90aW1lX3pvbmVzOmNoYW5nZToBKhJtCgZHZXROVFASHy5heHhv",
            "bnNvZnQuYmwudHouTGlzdE5UUFJlcXVlc3QaIC5heHhvbnNvZnQuYmwudHou",
            "TGlzdE5UUFJlc3BvbnNlIiCC0+STAhoSGC92MS90aW1lX3N5bmMvbnRwX3Nl",
            "cnZlchJ1CgZTZXROVFASHi5heHhvbnNvZnQuYmwudHouU2V0TlRQUmVxdWVz",
            "dBofLmF4eG9uc29mdC5ibC50ei5TZXROVFBSZXNwb25zZSIqgtPkkwIkIh8v",
            "djEvdGltZV9zeW5jL250cF9zZXJ2ZXI6dXBkYXRlOgEqQh9aHWJpdGJ1Y2tl",
            "dC5vcmcvQXh4b25zb2Z0L2JsL3R6YgZwcm90bzM="));
      // The dependency array supplies the descriptors the schema imports, so referenced types such
      // as Duration resolve. In the outer type info, the two nulls mean no file-level enums and no
      // extensions. Each inner entry pairs a C# class and its parser with the message at the same
      // position in the descriptor, so entry order must follow the schema's message order. Each
      // string array gives the C# property names for that message's fields in field order;
      // accessors are found by these names through reflection. A null array marks a message with
      // no fields, as for ChangeTimeZonesResponse, ListNTPRequest and SetNTPResponse.
      // ListTimeZonesRequest declares its nested EViewMode enum in the nested-enum slot.
      // ChangeTimeZonesRequest declares NewIntervalEntry as a nested message with its own parser
      // and two properties, TimezoneId and Value.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.TZStartPoint), global::Norvivio.Bl.Tz.TZStartPoint.Parser, new[]{ "Year", "Month", "DayOfMonth", "DayOfWeek", "Hour", "Minute", "Second", "Millisecond" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.TZInterval), global::Norvivio.Bl.Tz.TZInterval.Parser, new[]{ "Id", "Start", "LengthSeconds", "PeriodSeconds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.TimeZone), global::Norvivio.Bl.Tz.TimeZone.Parser, new[]{ "Id", "Name", "Intervals" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ListTimeZonesRequest), global::Norvivio.Bl.Tz.ListTimeZonesRequest.Parser, new[]{ "View" }, null, new[]{ typeof(global::Norvivio.Bl.Tz.ListTimeZonesRequest.Types.EViewMode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ListTimeZonesResponse), global::Norvivio.Bl.Tz.ListTimeZonesResponse.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.BatchGetTimeZonesRequest), global::Norvivio.Bl.Tz.BatchGetTimeZonesRequest.Parser, new[]{ "ZoneIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.BatchGetTimeZonesResponse), global::Norvivio.Bl.Tz.BatchGetTimeZonesResponse.Parser, new[]{ "Items", "NotFoundZones" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ChangeTimeZonesRequest), global::Norvivio.Bl.Tz.ChangeTimeZonesRequest.Parser, new[]{ "RemovedZones", "RemovedIntervals", "ModifiedZones", "ModifiedIntervals", "AddedZones", "AddedIntervals" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ChangeTimeZonesRequest.Types.NewIntervalEntry), global::Norvivio.Bl.Tz.ChangeTimeZonesRequest.Types.NewIntervalEntry.Parser, new[]{ "TimezoneId", "Value" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ChangeTimeZonesResponse), global::Norvivio.Bl.Tz.ChangeTimeZonesResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ListNTPRequest), global::Norvivio.Bl.Tz.ListNTPRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.NTP), global::Norvivio.Bl.Tz.NTP.Parser, new[]{ "NtpUrl", "SyncIpDevices", "RefreshRate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.ListNTPResponse), global::Norvivio.Bl.Tz.ListNTPResponse.Parser, new[]{ "Ntp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.SetNTPRequest), global::Norvivio.Bl.Tz.SetNTPRequest.Parser, new[]{ "Ntp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Tz.SetNTPResponse), global::Norvivio.Bl.Tz.SetNTPResponse.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
