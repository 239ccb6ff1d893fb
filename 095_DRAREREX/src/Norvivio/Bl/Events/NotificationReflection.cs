#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using wkt = global::Google.Protobuf.WellKnownTypes;
namespace Norvivio.Bl.Events {

  /// <summary>Holder for reflection information generated from norvivio/bl/events/Notification.proto</summary>
  public static partial class NotificationReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/events/Notification.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter is never reached before construction finishes, because the runtime runs the
      // static constructor once before the first access to any static member. If that constructor
      // threw, this access throws TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards, so every reader shares
    /// the same descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs under the runtime's type-initialization lock, so several threads reading Descriptor for
    /// the first time wait for a single build rather than racing. Reading each imported file's
    /// Descriptor inside this constructor triggers that class's own static constructor first, so
    /// the imported descriptors exist before this file's descriptor is linked against them.
    /// </summary>
    static NotificationReflection() {
      // The concatenated chunks form one base64 string, split only to keep source lines short.
      // Editing any character corrupts the serialized descriptor and can make FromBase64String or
      // the later parse throw during type initialization, leaving the whole class unusable.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiZheHhvbnNvZnQvYmwvZXZlbnRzL05vdGlmaWNhdGlvbi5wcm90bxITYXh4",
            "b25zb2Z0LmJsLmV2ZW50cxoZZ29vZ2xlL3Byb3RvYnVmL2FueS5wcm90bxoc",
            "Z29vZ2xlL2FwaS9hbm5vdGF0aW9ucy5wcm90bxosYXh4b25zb2Z0L2JsL3Nl",
            "Y3VyaXR5L0V2ZW50UGVybWlzc2lvbnMucHJvdG8aIGF4eG9uc29mdC9ibC9l",
            "dmVudHMvRXZlbnRzLnByb3RvIhwKDExvY2FsaXphdGlvbhIMCgR0ZXh0GAEg",
            "ASgJIooBCgtFdmVudEZpbHRlchIzCgpldmVudF90eXBlGAEgASgOMh8uYXh4",
            "b25zb2Z0LmJsLmV2ZW50cy5FRXZlbnRUeXBlEg8KB3N1YmplY3QYAiABKAkS",
            "EwoLZG9tYWluX3dpZGUYBCABKAgSIAoYY3VycmVudF9ub2RlX2V2ZW50c19v",
            "bmx5GAMgASgIIpUCCgdEZXRhaWxzEj4KCG9yZGluYXJ5GAEgASgLMiouYXh4",
            "b25zb2Z0LmJsLmV2ZW50cy5EZXRhaWxzLk9yZGluYXJ5RXZlbnRIABI4Cglj",
            "YWNoZWFibGUYAiABKAsyIy5heHhvbnNvZnQuYmwuZXZlbnRzLkNhY2hlYWJs",
            "ZUV2ZW50SAASNgoFcmVuZXcYAyABKAsyJS5heHhvbnNvZnQuYmwuZXZlbnRz",
            "LlJlbmV3Q2FjaGVkRXZlbnRIABI8Cgh3aXRoZHJhdxgEIAEoCzIoLmF4eG9u",
            "c29mdC5ibC5ldmVudHMuV2l0aGRyYXdDYWNoZWRFdmVudEgAGg8KDU9yZGlu",
            "YXJ5RXZlbnRCCQoHc3VidHlwZSLYAgoFRXZlbnQSMwoKZXZlbnRfdHlwZRgB",
            "IAEoDjIfLmF4eG9uc29mdC5ibC5ldmVudHMuRUV2ZW50VHlwZRIPCgdzdWJq",
            "ZWN0GAIgASgJEhIKCmV2ZW50X25hbWUYFCABKAkSIgoEYm9keRgDIAEoCzIU",
            "Lmdvb2dsZS5wcm90b2J1Zi5BbnkSEAoIc3ViamVjdHMYBCADKAkSEAoIZXh0",
            "ZXJuYWwYBSABKAgSNwoMbG9jYWxpemF0aW9uGAsgASgLMiEuYXh4b25zb2Z0",
            "LmJsLmV2ZW50cy5Mb2NhbGl6YXRpb24SRQoUcmVxdWlyZWRfcGVybWlzc2lv",
            "bnMYDCABKAsyJy5heHhvbnNvZnQuYmwuc2VjdXJpdHkuRXZlbnRQZXJtaXNz",
            "aW9ucxItCgdkZXRhaWxzGA8gASgLMhwuYXh4b25zb2Z0LmJsLmV2ZW50cy5E",
            "ZXRhaWxzIjMKBkV2ZW50cxIpCgVpdGVtcxgBIAMoCzIaLmF4eG9uc29mdC5i",
            "bC5ldmVudHMuRXZlbnQiVgoOQ2FjaGVhYmxlRXZlbnQSCwoDdGFnGAEgASgJ",
            "EhUKDWlzX3JldHJhbnNtaXQYAiABKAgSFAoMaXNfdHJhbnNpZW50GAMgASgI",
            "EgoKAmlkGAQgASgJIm8KEFJlbmV3Q2FjaGVkRXZlbnQSCwoDdGFnGAEgASgJ",
            "EhQKDGlzX3RyYW5zaWVudBgCIAEoCBIKCgJpZBgDIAEoCRIsCghvcmlnaW5h",
            "bBgEIAEoCzIaLmF4eG9uc29mdC5ibC5ldmVudHMuRXZlbnQiLgoTV2l0aGRy",
            "YXdDYWNoZWRFdmVudBILCgN0YWcYASABKAkSCgoCaWQYAiABKAkidAoMRXZl",
            "bnRGaWx0ZXJzEjEKB2luY2x1ZGUYASADKAsyIC5heHhvbnNvZnQuYmwuZXZl",
            "bnRzLkV2ZW50RmlsdGVyEjEKB2V4Y2x1ZGUYAiADKAsyIC5heHhvbnNvZnQu",
            "YmwuZXZlbnRzLkV2ZW50RmlsdGVyImAKEVB1bGxFdmVudHNSZXF1ZXN0EhcK",
            "D3N1YnNjcmlwdGlvbl9pZBgBIAEoCRIyCgdmaWx0ZXJzGAIgASgLMiEuYXh4",
            "b25zb2Z0LmJsLmV2ZW50cy5FdmVudEZpbHRlcnMiaAoZVXBkYXRlU3Vic2Ny",
            "aXB0aW9uUmVxdWVzdBIXCg9zdWJzY3JpcHRpb25faWQYASABKAkSMgoHZmls",
            "dGVycxgCIAEoCzIhLmF4eG9uc29mdC5ibC5ldmVudHMuRXZlbnRGaWx0ZXJz",
            "IjgKHURpc2Nvbm5lY3RFdmVudENoYW5uZWxSZXF1ZXN0EhcKD3N1YnNjcmlw",
            "dGlvbl9pZBgBIAEoCSIcChpVcGRhdGVTdWJzY3JpcHRpb25SZXNwb25zZSIg",
            "Ch5EaXNjb25uZWN0RXZlbnRDaGFubmVsUmVzcG9uc2UilQEKG1B1c2hEaWFn",
            "bm9zdGljRXZlbnRzUmVxdWVzdBI5CgZhbGVydHMYASADKAsyKS5heHhvbnNv",
            "ZnQuYmwuZXZlbnRzLkRpYWdub3N0aWNBbGVydEV2ZW50EjsKB2FjdGlvbnMY",
            "AiADKAsyKi5heHhvbnNvZnQuYmwuZXZlbnRzLkRpYWdub3N0aWNBY3Rpb25F",
            "dmVudCIeChxQdXNoRGlhZ25vc3RpY0V2ZW50c1Jlc3BvbnNlMpIFCg5Eb21h",
            "aW5Ob3RpZmllchJ6CgpQdWxsRXZlbnRzEiYuYXh4b25zb2Z0LmJsLmV2ZW50",
            "cy5QdWxsRXZlbnRzUmVxdWVzdBobLmF4eG9uc29mdC5ibC5ldmVudHMuRXZl",
            "bnRzIiWC0+STAh8iGi92MS9ub3RpZmllci9zdWJzY3JpcHRpb25zOgEqMAES",
            "XQoSUHVsbERldGFpbGVkRXZlbnRzEiYuYXh4b25zb2Z0LmJsLmV2ZW50cy5Q",
            "dWxsRXZlbnRzUmVxdWVzdBobLmF4eG9uc29mdC5ibC5ldmVudHMuRXZlbnRz",
            "IgAwARKjAQoSVXBkYXRlU3Vic2NyaXB0aW9uEi4uYXh4b25zb2Z0LmJsLmV2",
            "ZW50cy5VcGRhdGVTdWJzY3JpcHRpb25SZXF1ZXN0Gi8uYXh4b25zb2Z0LmJs",
            "LmV2ZW50cy5VcGRhdGVTdWJzY3JpcHRpb25SZXNwb25zZSIsgtPkkwImIiEv",
            "djEvbm90aWZpZXIvc3Vic2NyaXB0aW9uczp1cGRhdGU6ASoSgQEKFkRpc2Nv",
            "bm5lY3RFdmVudENoYW5uZWwSMi5heHhvbnNvZnQuYmwuZXZlbnRzLkRpc2Nv",
            "bm5lY3RFdmVudENoYW5uZWxSZXF1ZXN0GjMuYXh4b25zb2Z0LmJsLmV2ZW50",
            "cy5EaXNjb25uZWN0RXZlbnRDaGFubmVsUmVzcG9uc2USewoUUHVzaERpYWdu",
            "b3N0aWNFdmVudHMSMC5heHhvbnNvZnQuYmwuZXZlbnRzLlB1c2hEaWFnbm9z",
            "dGljRXZlbnRzUmVxdWVzdBoxLmF4eG9uc29mdC5ibC5ldmVudHMuUHVzaERp",
            "YWdub3N0aWNFdmVudHNSZXNwb25zZUIjWiFiaXRidWNrZXQub3JnL0F4eG9u",
            "c29mdC9ibC9ldmVudHNiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes, resolves references against the four imported file
      // descriptors, and binds messages to the GeneratedClrTypeInfo entries below by position. The
      // entry order must therefore follow the message order in the serialized data, and each name
      // array must list properties in field-declaration order. The leading null, null means no
      // top-level enums or extensions are registered here. Details additionally names its oneof,
      // Subtype, and one nested message, OrdinaryEvent. Entries whose name array is null, such as
      // the empty response messages, declare no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { wkt::AnyReflection.Descriptor, global::Google.Api.AnnotationsReflection.Descriptor, global::Norvivio.Bl.Security.EventPermissionsReflection.Descriptor, global::Norvivio.Bl.Events.EventsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.Localization), global::Norvivio.Bl.Events.Localization.Parser, new[]{ "Text" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.EventFilter), global::Norvivio.Bl.Events.EventFilter.Parser, new[]{ "EventType", "Subject", "DomainWide", "CurrentNodeEventsOnly" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.Details), global::Norvivio.Bl.Events.Details.Parser, new[]{ "Ordinary", "Cacheable", "Renew", "Withdraw" }, new[]{ "Subtype" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.Details.Types.OrdinaryEvent), global::Norvivio.Bl.Events.Details.Types.OrdinaryEvent.Parser, null, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.Event), global::Norvivio.Bl.Events.Event.Parser, new[]{ "EventType", "Subject", "EventName", "Body", "Subjects", "External", "Localization", "RequiredPermissions", "Details" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.Events), global::Norvivio.Bl.Events.Events.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.CacheableEvent), global::Norvivio.Bl.Events.CacheableEvent.Parser, new[]{ "Tag", "IsRetransmit", "IsTransient", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.RenewCachedEvent), global::Norvivio.Bl.Events.RenewCachedEvent.Parser, new[]{ "Tag", "IsTransient", "Id", "Original" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.WithdrawCachedEvent), global::Norvivio.Bl.Events.WithdrawCachedEvent.Parser, new[]{ "Tag", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.EventFilters), global::Norvivio.Bl.Events.EventFilters.Parser, new[]{ "Include", "Exclude" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.PullEventsRequest), global::Norvivio.Bl.Events.PullEventsRequest.Parser, new[]{ "SubscriptionId", "Filters" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.UpdateSubscriptionRequest), global::Norvivio.Bl.Events.UpdateSubscriptionRequest.Parser, new[]{ "SubscriptionId", "Filters" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.DisconnectEventChannelRequest), global::Norvivio.Bl.Events.DisconnectEventChannelRequest.Parser, new[]{ "SubscriptionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.UpdateSubscriptionResponse), global::Norvivio.Bl.Events.UpdateSubscriptionResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.DisconnectEventChannelResponse), global::Norvivio.Bl.Events.DisconnectEventChannelResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.PushDiagnosticEventsRequest), global::Norvivio.Bl.Events.PushDiagnosticEventsRequest.Parser, new[]{ "Alerts", "Actions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Events.PushDiagnosticEventsResponse), global::Norvivio.Bl.Events.PushDiagnosticEventsResponse.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
