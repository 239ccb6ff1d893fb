/*
 * Builds the protobuf file descriptor for the audit messages once per process and exposes it
 * through a static property. The static constructor joins an embedded base64 text, decodes it to
 * bytes and passes those bytes to FromGeneratedCode. Along with them it passes the descriptor of
 * the Google API annotations file it depends on, and a table that links each generated message
 * class to its parser and its C# property names. The first read of Descriptor, or of any other
 * static member, makes the runtime run that constructor, so the descriptor is built before
 * anything can use it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Audit {

  /// <summary>Holder for reflection information generated from norvivio/bl/audit/Audit.proto</summary>
  public static class AuditReflection {
    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/audit/Audit.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before this getter first returns, so callers see
      // the built descriptor. If that constructor threw, every later access raises
      // TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards, so one shared
    /// descriptor instance serves every reader.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once per application domain. Every step below must succeed for
    /// the class to be usable at all.
    /// </summary>
    static AuditReflection() {
      // The pieces are joined into one string before decoding because base64 must be decoded as a
      // whole text. Convert.FromBase64String throws FormatException on malformed text. Changing
      // any piece changes the bytes that FromGeneratedCode parses, so the text should only be
      // regenerated, never hand-edited.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5heHhvbnNvZnQvYmwvYXVkaXQvQXVkaXQucHJvdG8SEmF4eG9uc29mdC5i",
            "bC5hdWRpdBocZ29vZ2xlL2FwaS9hbm5vdGF0aW9ucy5wcm90byIVChNBdWRp",
            "dENsaWVudFJlc3BvbnNlIloKIUluamVjdENsaWVudEFwcE9wdGlvbkV2ZW50",
            "UmVxdWVzdBINCgVncm91cBgBIAEoCRIPCgdzZXR0aW5nGAIgASgJEhUKDXNl",
            "dHRpbmdfdmFsdWUYAyABKAkiSQogSW5qZWN0QXJjaGl2ZVZpZXdpbmdFdmVu",
            "dFJlcXVlc3QSEQoJY2FtZXJhX2FwGAEgASgJEhIKCmFyY2hpdmVfYXAYAiAB",
            "KAkiNAofSW5qZWN0Q2FtZXJhVmlld2luZ0V2ZW50UmVxdWVzdBIRCgljYW1l",
            "cmFfYXAYASABKAkiQAoiSW5qZWN0TmdwSm91cm5hbEV4cG9ydEV2ZW50UmVx",
            "dWVzdBINCgVzdGFydBgBIAEoCRILCgNlbmQYAiABKAkiMQocSW5qZWN0UHR6",
            "Q29udHJvbEV2ZW50UmVxdWVzdBIRCgljYW1lcmFfYXAYASABKAkiXwoaSW5q",
            "ZWN0TU1FeHBvcnRFdmVudFJlcXVlc3QSEQoJZGV2aWNlX2FwGAEgASgJEhIK",
            "CmFyY2hpdmVfYXAYAiABKAkSGgoSZXhwb3J0ZWRfZmlsZV9uYW1lGAMgASgJ",
            "ImoKG0luamVjdFVzZXJTZXR1cEV2ZW50UmVxdWVzdBIUCgxjaGFuZ2VkX3Vz",
            "ZXIYASABKAkSDQoFZ3JvdXAYAiABKAkSDwoHc2V0dGluZxgDIAEoCRIVCg1z",
            "ZXR0aW5nX3ZhbHVlGAQgASgJImoKG0luamVjdFJvbGVTZXR1cEV2ZW50UmVx",
            "dWVzdBIUCgxjaGFuZ2VkX3JvbGUYASABKAkSDQoFZ3JvdXAYAiABKAkSDwoH",
            "c2V0dGluZxgDIAEoCRIVCg1zZXR0aW5nX3ZhbHVlGAQgASgJImIKG0luamVj",
            "dExkYXBTZXR1cEV2ZW50UmVxdWVzdBIMCgRsZGFwGAEgASgJEg0KBWdyb3Vw",
            "GAIgASgJEg8KB3NldHRpbmcYAyABKAkSFQoNc2V0dGluZ192YWx1ZRgEIAEo",
            "CTLkCwoSQXVkaXRFdmVudEluamVjdG9yEq0BChpJbmplY3RDbGllbnRBcHBP",
            "cHRpb25FdmVudBI1LmF4eG9uc29mdC5ibC5hdWRpdC5JbmplY3RDbGllbnRB",
            "cHBPcHRpb25FdmVudFJlcXVlc3QaJy5heHhvbnNvZnQuYmwuYXVkaXQuQXVk",
            "aXRDbGllbnRSZXNwb25zZSIvgtPkkwIpIiQvdjEvYXVkaXQvaW5qZWN0Q2xp",
            "ZW50QXBwT3B0aW9uRXZlbnQ6ASoSqgEKGUluamVjdEFyY2hpdmVWaWV3aW5n",
            "RXZlbnQSNC5heHhvbnNvZnQuYmwuYXVkaXQuSW5qZWN0QXJjaGl2ZVZpZXdp",
            "bmdFdmVudFJlcXVlc3QaJy5heHhvbnNvZnQuYmwuYXVkaXQuQXVkaXRDbGll",
            "bnRSZXNwb25zZSIugtPkkwIoIiMvdjEvYXVkaXQvaW5qZWN0QXJjaGl2ZVZp",
            "ZXdpbmdFdmVudDoBKhKnAQoYSW5qZWN0Q2FtZXJhVmlld2luZ0V2ZW50EjMu",
            "YXh4b25zb2Z0LmJsLmF1ZGl0LkluamVjdENhbWVyYVZpZXdpbmdFdmVudFJl",
            "cXVlc3QaJy5heHhvbnNvZnQuYmwuYXVkaXQuQXVkaXRDbGllbnRSZXNwb25z",
            "ZSItgtPkkwInIiIvdjEvYXVkaXQvaW5qZWN0Q2FtZXJhVmlld2luZ0V2ZW50",
            "OgEqErABChtJbmplY3ROZ3BKb3VybmFsRXhwb3J0RXZlbnQSNi5heHhvbnNv",
            "ZnQuYmwuYXVkaXQuSW5qZWN0TmdwSm91cm5hbEV4cG9ydEV2ZW50UmVxdWVz",
            "dBonLmF4eG9uc29mdC5ibC5hdWRpdC5BdWRpdENsaWVudFJlc3BvbnNlIjCC",
            "0+STAioiJS92MS9hdWRpdC9pbmplY3ROZ3BKb3VybmFsRXhwb3J0RXZlbnQ6",
            "ASoSngEKFUluamVjdFB0ekNvbnRyb2xFdmVudBIwLmF4eG9uc29mdC5ibC5h",
            "dWRpdC5JbmplY3RQdHpDb250cm9sRXZlbnRSZXF1ZXN0GicuYXh4b25zb2Z0",
            "LmJsLmF1ZGl0LkF1ZGl0Q2xpZW50UmVzcG9uc2UiKoLT5JMCJCIfL3YxL2F1",
            "ZGl0L2luamVjdFB0ekNvbnRyb2xFdmVudDoBKhKYAQoTSW5qZWN0TU1FeHBv",
            "cnRFdmVudBIuLmF4eG9uc29mdC5ibC5hdWRpdC5JbmplY3RNTUV4cG9ydEV2",
            "ZW50UmVxdWVzdBonLmF4eG9uc29mdC5ibC5hdWRpdC5BdWRpdENsaWVudFJl",
            "c3BvbnNlIiiC0+STAiIiHS92MS9hdWRpdC9pbmplY3RNTUV4cG9ydEV2ZW50",
            "OgEqEpsBChRJbmplY3RVc2VyU2V0dXBFdmVudBIvLmF4eG9uc29mdC5ibC5h",
            "dWRpdC5JbmplY3RVc2VyU2V0dXBFdmVudFJlcXVlc3QaJy5heHhvbnNvZnQu",
            "YmwuYXVkaXQuQXVkaXRDbGllbnRSZXNwb25zZSIpgtPkkwIjIh4vdjEvYXVk",
            "aXQvaW5qZWN0VXNlclNldHVwRXZlbnQ6ASoSmwEKFEluamVjdFJvbGVTZXR1",
            "cEV2ZW50Ei8uYXh4b25zb2Z0LmJsLmF1ZGl0LkluamVjdFJvbGVTZXR1cEV2",
            "ZW50UmVxdWVzdBonLmF4eG9uc29mdC5ibC5hdWRpdC5BdWRpdENsaWVudFJl",
            "c3BvbnNlIimC0+STAiMiHi92MS9hdWRpdC9pbmplY3RSb2xlU2V0dXBFdmVu",
            "dDoBKhKbAQoUSW5qZWN0TGRhcFNldHVwRXZlbnQSLy5heHhvbnNvZnQuYmwu",
            "YXVkaXQuSW5qZWN0TGRhcFNldHVwRXZlbnRSZXF1ZXN0GicuYXh4b25zb2Z0",
            "LmJsLmF1ZGl0LkF1ZGl0Q2xpZW50UmVzcG9uc2UiKYLT5JMCIyIeL3YxL2F1",
            "ZGl0L2luamVjdExkYXBTZXR1cEV2ZW50OgEqQiJaIGJpdGJ1Y2tldC5vcmcv",
            "QXh4b25zb2Z0L2JsL2F1ZGl0YgZwcm90bzM="));
      // FromGeneratedCode parses the bytes and resolves the listed dependency, which is the
      // annotations descriptor. Reading that dependency here forces its own static setup to run
      // first. In the outer GeneratedClrTypeInfo, the two nulls mean the file declares no enums
      // and no extensions. The inner array must list the messages in the same order the descriptor
      // declares them. In each entry, the property-name array pairs with that message's fields by
      // position. For example, InjectUserSetupEventRequest gives ChangedUser, Group, Setting and
      // SettingValue for its four fields in order. AuditClientResponse passes null because it has
      // no fields. The trailing nulls stand for no oneofs, nested enums, extensions or nested
      // messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.AuditClientResponse), global::Norvivio.Bl.Audit.AuditClientResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectClientAppOptionEventRequest), global::Norvivio.Bl.Audit.InjectClientAppOptionEventRequest.Parser, new[]{ "Group", "Setting", "SettingValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectArchiveViewingEventRequest), global::Norvivio.Bl.Audit.InjectArchiveViewingEventRequest.Parser, new[]{ "CameraAp", "ArchiveAp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectCameraViewingEventRequest), global::Norvivio.Bl.Audit.InjectCameraViewingEventRequest.Parser, new[]{ "CameraAp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectNgpJournalExportEventRequest), global::Norvivio.Bl.Audit.InjectNgpJournalExportEventRequest.Parser, new[]{ "Start", "End" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectPtzControlEventRequest), global::Norvivio.Bl.Audit.InjectPtzControlEventRequest.Parser, new[]{ "CameraAp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectMMExportEventRequest), global::Norvivio.Bl.Audit.InjectMMExportEventRequest.Parser, new[]{ "DeviceAp", "ArchiveAp", "ExportedFileName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectUserSetupEventRequest), global::Norvivio.Bl.Audit.InjectUserSetupEventRequest.Parser, new[]{ "ChangedUser", "Group", "Setting", "SettingValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectRoleSetupEventRequest), global::Norvivio.Bl.Audit.InjectRoleSetupEventRequest.Parser, new[]{ "ChangedRole", "Group", "Setting", "SettingValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Audit.InjectLdapSetupEventRequest), global::Norvivio.Bl.Audit.InjectLdapSetupEventRequest.Parser, new[]{ "Ldap", "Group", "Setting", "SettingValue" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
