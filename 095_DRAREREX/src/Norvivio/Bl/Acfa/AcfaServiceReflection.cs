#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Acfa {

  /// <summary>Holder for reflection information generated from Norvivio/bl/acfa/AcfaService.proto</summary>
  public static partial class AcfaServiceReflection {
    #region Descriptor
    /// <summary>File descriptor for Norvivio/bl/acfa/AcfaService.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor has already run by the time this getter executes, so a successful
      // start never yields null. If the constructor threw, for example on malformed Base64 or
      // mismatched dependencies, every later access to this class raises
      // TypeInitializationException rather than retrying.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor below and read only through Descriptor. Nothing in
    /// this class assigns it again, so all callers share one descriptor instance for the life of
    /// the application domain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once, before the first access to any static member, and blocks
    /// other threads until it finishes, so no locking is needed. The order of steps matters: the
    /// bytes must be decoded before FromGeneratedCode can parse them.
    /// </summary>
    static AcfaServiceReflection() {
      // string.Concat joins the chunks in the order written, so editing, reordering or dropping
      // any chunk changes the serialized descriptor. Bad Base64 makes FromBase64String throw a
      // FormatException. Bytes that decode but are not a valid descriptor fail in the next step.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiNheHhvbnNvZnQvYmwvYWNmYS9BY2ZhU2VydmljZS5wcm90bxIRYXh4b25z",
            "b2Z0LmJsLmFjZmEaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxoX",
            "Z29vZ2xlL3JwYy9zdGF0dXMucHJvdG8itgIKD1JhbmdlQ29uc3RyYWludBIR",
            "CgdtaW5faW50GAEgASgFSAASFAoKbWluX2RvdWJsZRgCIAEoAUgAEhMKCW1p",
            "bl9pbnQ2NBgDIAEoA0gAEhQKCm1pbl91aW50NjQYBCABKARIABIRCgdtYXhf",
            "aW50GAogASgFSAESFAoKbWF4X2RvdWJsZRgLIAEoAUgBEhMKCW1heF9pbnQ2",
            "NBgMIAEoA0gBEhQKCm1heF91aW50NjQYDSABKARIARIVCgtkZWZhdWx0X2lu",
            "dBgUIAEoBUgCEhgKDmRlZmF1bHRfZG91YmxlGBUgASgBSAISFwoNZGVmYXVs",
            "dF9pbnQ2NBgWIAEoA0gCEhgKDmRlZmF1bHRfdWludDY0GBcgASgESAJCBQoD",
            "bWluQgUKA21heEIJCgdkZWZhdWx0IlQKF1Byb3BlcnR5RGVzY3JpcHRvckdy",
            "b3VwEjkKCnByb3BlcnRpZXMYASADKAsyJS5heHhvbnNvZnQuYmwuYWNmYS5Q",
            "cm9wZXJ0eURlc2NyaXB0b3Ii/QIKGkVudW1lcmF0aW9uQ29uc3RyYWludHNJ",
            "dGVtEgwKBG5hbWUYASABKAkSFgoMdmFsdWVfc3RyaW5nGBQgASgJSAASFQoL",
            "dmFsdWVfaW50MzIYFSABKAVIABIWCgx2YWx1ZV9kb3VibGUYFiABKAFIABIU",
            "Cgp2YWx1ZV9ib29sGBcgASgISAASFQoLdmFsdWVfaW50NjQYGCABKANIABIW",
            "Cgx2YWx1ZV91aW50NjQYGSABKARIABJKChR2YWx1ZV9wcm9wZXJ0eV9ncm91",
            "cBgaIAEoCzIqLmF4eG9uc29mdC5ibC5hY2ZhLlByb3BlcnR5RGVzY3JpcHRv",
            "ckdyb3VwSAASNQoGdHJhaXRzGAIgAygLMiUuYXh4b25zb2Z0LmJsLmFjZmEu",
            "UHJvcGVydHlEZXNjcmlwdG9yEjkKCnByb3BlcnRpZXMYMiADKAsyJS5heHhv",
            "bnNvZnQuYmwuYWNmYS5Qcm9wZXJ0eURlc2NyaXB0b3JCBwoFdmFsdWUixQIK",
            "FkVudW1lcmF0aW9uQ29uc3RyYWludHMSPAoFaXRlbXMYASADKAsyLS5heHhv",
            "bnNvZnQuYmwuYWNmYS5FbnVtZXJhdGlvbkNvbnN0cmFpbnRzSXRlbRIYCg5k",
            "ZWZhdWx0X3N0cmluZxgUIAEoCUgAEhcKDWRlZmF1bHRfaW50MzIYFSABKAVI",
            "ABIYCg5kZWZhdWx0X2RvdWJsZRgWIAEoAUgAEhYKDGRlZmF1bHRfYm9vbBgX",
            "IAEoCEgAEhcKDWRlZmF1bHRfaW50NjQYGCABKANIABIYCg5kZWZhdWx0X3Vp",
            "bnQ2NBgZIAEoBEgAEkoKFHZhbHVlX3Byb3BlcnR5X2dyb3VwGBogASgLMiou",
            "YXh4b25zb2Z0LmJsLmFjZmEuUHJvcGVydHlEZXNjcmlwdG9yR3JvdXBIAEIJ",
            "CgdkZWZhdWx0IroEChJQcm9wZXJ0eURlc2NyaXB0b3ISCgoCaWQYASABKAkS",
            "DAoEbmFtZRgCIAEoCRITCgtkZXNjcmlwdGlvbhgFIAEoCRIQCghjYXRlZ29y",
            "eRgIIAEoCRIMCgR0eXBlGAMgASgJEhAKCHJlYWRvbmx5GAQgASgIEhAKCGlu",
            "dGVybmFsGAYgASgIEjMKDWRpc3BsYXlfdmFsdWUYByABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuU3RyaW5nVmFsdWUSFgoMdmFsdWVfc3RyaW5nGBQgASgJSAAS",
            "FQoLdmFsdWVfaW50MzIYFSABKAVIABIWCgx2YWx1ZV9kb3VibGUYFiABKAFI",
            "ABIUCgp2YWx1ZV9ib29sGBcgASgISAASFQoLdmFsdWVfaW50NjQYHCABKANI",
            "ABIWCgx2YWx1ZV91aW50NjQYHSABKARIABJGChB2YWx1ZV9wcm9wZXJ0aWVz",
            "GDEgASgLMiouYXh4b25zb2Z0LmJsLmFjZmEuUHJvcGVydHlEZXNjcmlwdG9y",
            "R3JvdXBIABI+ChByYW5nZV9jb25zdHJhaW50GDIgASgLMiIuYXh4b25zb2Z0",
            "LmJsLmFjZmEuUmFuZ2VDb25zdHJhaW50SAESRAoPZW51bV9jb25zdHJhaW50",
            "GDMgASgLMikuYXh4b25zb2Z0LmJsLmFjZmEuRW51bWVyYXRpb25Db25zdHJh",
            "aW50c0gBQgcKBXZhbHVlQg0KC2NvbnN0cmFpbnRzSgQIGBAcSgQIHhAoIm4K",
            "F0xpc3RVbml0c0FjdGlvbnNSZXF1ZXN0Ej4KBWl0ZW1zGAEgAygLMi8uYXh4",
            "b25zb2Z0LmJsLmFjZmEuTGlzdFVuaXRzQWN0aW9uc1JlcXVlc3QuVW5pdBoT",
            "CgRVbml0EgsKA3VpZBgBIAEoCSKPAQoGQWN0aW9uEgoKAmlkGAEgASgJEgwK",
            "BG5hbWUYAiABKAkSNAoFaW5wdXQYAyADKAsyJS5heHhvbnNvZnQuYmwuYWNm",
            "YS5Qcm9wZXJ0eURlc2NyaXB0b3ISNQoGb3V0cHV0GAQgAygLMiUuYXh4b25z",
            "b2Z0LmJsLmFjZmEuUHJvcGVydHlEZXNjcmlwdG9yIqgBChhMaXN0VW5pdHNB",
            "Y3Rpb25zUmVzcG9uc2USRQoFaXRlbXMYASADKAsyNi5heHhvbnNvZnQuYmwu",
            "YWNmYS5MaXN0VW5pdHNBY3Rpb25zUmVzcG9uc2UuVW5pdEFjdGlvbhpFCgpV",
            "bml0QWN0aW9uEgsKA3VpZBgBIAEoCRIqCgdhY3Rpb25zGAIgAygLMhkuYXh4",
            "b25zb2Z0LmJsLmFjZmEuQWN0aW9uInwKHkxpc3RVbml0c1Zpc3VhbGl6YXRp",
            "b25zUmVxdWVzdBJFCgVpdGVtcxgBIAMoCzI2LmF4eG9uc29mdC5ibC5hY2Zh",
            "Lkxpc3RVbml0c1Zpc3VhbGl6YXRpb25zUmVxdWVzdC5Vbml0GhMKBFVuaXQS",
            "CwoDdWlkGAEgASgJIiEKBEljb24SCgoCaWQYASABKAkSDQoFaW1hZ2UYAiAB",
            "KAkiMwoJSWNvbkdyb3VwEiYKBWl0ZW1zGAEgAygLMhcuYXh4b25zb2Z0LmJs",
            "LmFjZmEuSWNvbiJBCgRMaW5lEgoKAmlkGAEgASgJEg0KBWNvbG9yGAIgASgJ",
            "Eg0KBXdpZHRoGAMgASgJEg8KB3BhdHRlcm4YBCABKAkiMwoJTGluZUdyb3Vw",
            "EiYKBWl0ZW1zGAEgAygLMhcuYXh4b25zb2Z0LmJsLmFjZmEuTGluZSIyCgRB",
            "cmVhEgoKAmlkGAEgASgJEg0KBWNvbG9yGAIgASgJEg8KB3BhdHRlcm4YAyAB",
            "KAkiMwoJQXJlYUdyb3VwEiYKBWl0ZW1zGAEgAygLMhcuYXh4b25zb2Z0LmJs",
            "LmFjZmEuQXJlYSISCgRUZXh0EgoKAmlkGAEgASgJIhoKCVRleHRHcm91cBIN",
            "CgVpdGVtcxgBIAMoCSLuAQoNVmlzdWFsaXphdGlvbhIKCgJpZBgBIAEoCRIM",
            "CgRuYW1lGAIgASgJEi0KBWljb25zGAogASgLMhwuYXh4b25zb2Z0LmJsLmFj",
            "ZmEuSWNvbkdyb3VwSAASLQoFbGluZXMYCyABKAsyHC5heHhvbnNvZnQuYmwu",
            "YWNmYS5MaW5lR3JvdXBIABItCgVhcmVhcxgMIAEoCzIcLmF4eG9uc29mdC5i",
            "bC5hY2ZhLkFyZWFHcm91cEgAEi0KBXRleHRzGA0gASgLMhwuYXh4b25zb2Z0",
            "LmJsLmFjZmEuVGV4dEdyb3VwSABCBwoFdmFsdWUi1AEKH0xpc3RVbml0c1Zp",
            "c3VhbGl6YXRpb25zUmVzcG9uc2USVAoFaXRlbXMYASADKAsyRS5heHhvbnNv",
            "ZnQuYmwuYWNmYS5MaXN0VW5pdHNWaXN1YWxpemF0aW9uc1Jlc3BvbnNlLlVu",
            "aXRWaXN1YWxpemF0aW9ucxpbChJVbml0VmlzdWFsaXphdGlvbnMSCwoDdWlk",
            "GAEgASgJEjgKDnZpc3VhbGl6YXRpb25zGAIgAygLMiAuYXh4b25zb2Z0LmJs",
            "LmFjZmEuVmlzdWFsaXphdGlvbiJsChZMaXN0VW5pdHNFdmVudHNSZXF1ZXN0",
            "Ej0KBWl0ZW1zGAEgAygLMi4uYXh4b25zb2Z0LmJsLmFjZmEuTGlzdFVuaXRz",
            "RXZlbnRzUmVxdWVzdC5Vbml0GhMKBFVuaXQSCwoDdWlkGAEgASgJIlgKBUV2",
            "ZW50EgoKAmlkGAEgASgJEgwKBG5hbWUYAiABKAkSNQoGcGFyYW1zGAQgAygL",
            "MiUuYXh4b25zb2Z0LmJsLmFjZmEuUHJvcGVydHlEZXNjcmlwdG9yIqQBChdM",
            "aXN0VW5pdHNFdmVudHNSZXNwb25zZRJECgVpdGVtcxgBIAMoCzI1LmF4eG9u",
            "c29mdC5ibC5hY2ZhLkxpc3RVbml0c0V2ZW50c1Jlc3BvbnNlLlVuaXRFdmVu",
            "dHMaQwoKVW5pdEV2ZW50cxILCgN1aWQYASABKAkSKAoGZXZlbnRzGAIgAygL",
            "MhguYXh4b25zb2Z0LmJsLmFjZmEuRXZlbnQi3AEKFkxpc3RVbml0c1N0YXRl",
            "c1JlcXVlc3QSPQoFaXRlbXMYASADKAsyLi5heHhvbnNvZnQuYmwuYWNmYS5M",
            "aXN0VW5pdHNTdGF0ZXNSZXF1ZXN0LlVuaXQaWAoEVW5pdBILCgN1aWQYASAB",
            "KAkSQwoEbW9kZRgCIAEoDjI1LmF4eG9uc29mdC5ibC5hY2ZhLkxpc3RVbml0",
            "c1N0YXRlc1JlcXVlc3QuRVN0YXRlc01vZGUiKQoLRVN0YXRlc01vZGUSCgoG",
            "U01fQUxMEAASDgoKU01fQ1VSUkVOVBABIp8BCgVTdGF0ZRIKCgJpZBgBIAEo",
            "CRIMCgRuYW1lGAIgASgJEjEKBHR5cGUYAyABKA4yIy5heHhvbnNvZnQuYmwu",
            "YWNmYS5TdGF0ZS5FU3RhdGVUeXBlIkkKCkVTdGF0ZVR5cGUSDQoJU1RfTk9S",
            "TUFMEAASDgoKU1RfV0FSTklORxABEgwKCFNUX0FMQVJNEAISDgoKU1RfRkFJ",
            "TFVSRRADIqQBChdMaXN0VW5pdHNTdGF0ZXNSZXNwb25zZRJECgVpdGVtcxgB",
            "IAMoCzI1LmF4eG9uc29mdC5ibC5hY2ZhLkxpc3RVbml0c1N0YXRlc1Jlc3Bv",
            "bnNlLlVuaXRTdGF0ZXMaQwoKVW5pdFN0YXRlcxILCgN1aWQYASABKAkSKAoG",
            "c3RhdGVzGAIgAygLMhguYXh4b25zb2Z0LmJsLmFjZmEuU3RhdGUiMgoMVW5p",
            "dFR5cGVJbmZvEgwKBG5hbWUYASABKAkSFAoMZGlzcGxheV9uYW1lGAIgASgJ",
            "IiUKFExpc3RVbml0VHlwZXNSZXF1ZXN0Eg0KBW5vZGVzGAEgAygJIuYBChVM",
            "aXN0VW5pdFR5cGVzUmVzcG9uc2USLgoFaXRlbXMYASADKAsyHy5heHhvbnNv",
            "ZnQuYmwuYWNmYS5Vbml0VHlwZUluZm8SUwoRdW5hdmFpbGFibGVfbm9kZXMY",
            "AiADKAsyOC5heHhvbnNvZnQuYmwuYWNmYS5MaXN0VW5pdFR5cGVzUmVzcG9u",
            "c2UuVW5hdmFpbGFibGVOb2RlGkgKD1VuYXZhaWxhYmxlTm9kZRIMCgRub2Rl",
            "GAEgASgJEicKC3JwY19mYWlsdXJlGAIgASgLMhIuZ29vZ2xlLnJwYy5TdGF0",
            "dXMiagoUUGVyZm9ybUFjdGlvblJlcXVlc3QSCwoDdWlkGAEgASgJEgoKAmlk",
            "GAIgASgJEjkKCnByb3BlcnRpZXMYAyADKAsyJS5heHhvbnNvZnQuYmwuYWNm",
            "YS5Qcm9wZXJ0eURlc2NyaXB0b3IiaQoVUGVyZm9ybUFjdGlvblJlc3BvbnNl",
            "EhUKDWVycm9yX21lc3NhZ2UYASABKAkSOQoKcHJvcGVydGllcxgCIAMoCzIl",
            "LmF4eG9uc29mdC5ibC5hY2ZhLlByb3BlcnR5RGVzY3JpcHRvciIzChNEb3du",
            "bG9hZERhdGFSZXF1ZXN0EgsKA3VpZBgBIAEoCRIPCgdkYXRhX2lkGAIgAygJ",
            "IjUKFERvd25sb2FkRGF0YVJlc3BvbnNlEgwKBGRhdGEYASABKAwSDwoHZGF0",
            "YV9pZBgCIAEoCTKEBgoLQWNmYVNlcnZpY2USbQoQTGlzdFVuaXRzQWN0aW9u",
            "cxIqLmF4eG9uc29mdC5ibC5hY2ZhLkxpc3RVbml0c0FjdGlvbnNSZXF1ZXN0",
            "GisuYXh4b25zb2Z0LmJsLmFjZmEuTGlzdFVuaXRzQWN0aW9uc1Jlc3BvbnNl",
            "MAESggEKF0xpc3RVbml0c1Zpc3VhbGl6YXRpb25zEjEuYXh4b25zb2Z0LmJs",
            "LmFjZmEuTGlzdFVuaXRzVmlzdWFsaXphdGlvbnNSZXF1ZXN0GjIuYXh4b25z",
            "b2Z0LmJsLmFjZmEuTGlzdFVuaXRzVmlzdWFsaXphdGlvbnNSZXNwb25zZTAB",
            "EmoKD0xpc3RVbml0c0V2ZW50cxIpLmF4eG9uc29mdC5ibC5hY2ZhLkxpc3RV",
            "bml0c0V2ZW50c1JlcXVlc3QaKi5heHhvbnNvZnQuYmwuYWNmYS5MaXN0VW5p",
            "dHNFdmVudHNSZXNwb25zZTABEmoKD0xpc3RVbml0c1N0YXRlcxIpLmF4eG9u",
            "c29mdC5ibC5hY2ZhLkxpc3RVbml0c1N0YXRlc1JlcXVlc3QaKi5heHhvbnNv",
            "ZnQuYmwuYWNmYS5MaXN0VW5pdHNTdGF0ZXNSZXNwb25zZTABEmIKDUxpc3RV",
            "bml0VHlwZXMSJy5heHhvbnNvZnQuYmwuYWNmYS5MaXN0VW5pdFR5cGVzUmVx",
            "dWVzdBooLmF4eG9uc29mdC5ibC5hY2ZhLkxpc3RVbml0VHlwZXNSZXNwb25z",
            "ZRJiCg1QZXJmb3JtQWN0aW9uEicuYXh4b25zb2Z0LmJsLmFjZmEuUGVyZm9y",
            "bUFjdGlvblJlcXVlc3QaKC5heHhvbnNvZnQuYmwuYWNmYS5QZXJmb3JtQWN0",
            "aW9uUmVzcG9uc2USYQoMRG93bmxvYWREYXRhEiYuYXh4b25zb2Z0LmJsLmFj",
            "ZmEuRG93bmxvYWREYXRhUmVxdWVzdBonLmF4eG9uc29mdC5ibC5hY2ZhLkRv",
            "d25sb2FkRGF0YVJlc3BvbnNlMAFCIVofYml0YnVja2V0Lm9yZy9BeHhvbnNv",
            "ZnQvYmwvYWNmYWIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Rpc.StatusReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.RangeConstraint), global::Norvivio.Bl.Acfa.RangeConstraint.Parser, new[]{ "MinInt", "MinDouble", "MinInt64", "MinUint64", "MaxInt", "MaxDouble", "MaxInt64", "MaxUint64", "DefaultInt", "DefaultDouble", "DefaultInt64", "DefaultUint64" }, new[]{ "Min", "Max", "Default" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.PropertyDescriptorGroup), global::Norvivio.Bl.Acfa.PropertyDescriptorGroup.Parser, new[]{ "Properties" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.EnumerationConstraintsItem), global::Norvivio.Bl.Acfa.EnumerationConstraintsItem.Parser, new[]{ "Name", "ValueString", "ValueInt32", "ValueDouble", "ValueBool", "ValueInt64", "ValueUint64", "ValuePropertyGroup", "Traits", "Properties" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.EnumerationConstraints), global::Norvivio.Bl.Acfa.EnumerationConstraints.Parser, new[]{ "Items", "DefaultString", "DefaultInt32", "DefaultDouble", "DefaultBool", "DefaultInt64", "DefaultUint64", "ValuePropertyGroup" }, new[]{ "Default" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.PropertyDescriptor), global::Norvivio.Bl.Acfa.PropertyDescriptor.Parser, new[]{ "Id", "Name", "Description", "Category", "Type", "Readonly", "Internal", "DisplayValue", "ValueString", "ValueInt32", "ValueDouble", "ValueBool", "ValueInt64", "ValueUint64", "ValueProperties", "RangeConstraint", "EnumConstraint" }, new[]{ "Value", "Constraints" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsActionsRequest), global::Norvivio.Bl.Acfa.ListUnitsActionsRequest.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsActionsRequest.Types.Unit), global::Norvivio.Bl.Acfa.ListUnitsActionsRequest.Types.Unit.Parser, new[]{ "Uid" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Action), global::Norvivio.Bl.Acfa.Action.Parser, new[]{ "Id", "Name", "Input", "Output" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsActionsResponse), global::Norvivio.Bl.Acfa.ListUnitsActionsResponse.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsActionsResponse.Types.UnitAction), global::Norvivio.Bl.Acfa.ListUnitsActionsResponse.Types.UnitAction.Parser, new[]{ "Uid", "Actions" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsVisualizationsRequest), global::Norvivio.Bl.Acfa.ListUnitsVisualizationsRequest.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsVisualizationsRequest.Types.Unit), global::Norvivio.Bl.Acfa.ListUnitsVisualizationsRequest.Types.Unit.Parser, new[]{ "Uid" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Icon), global::Norvivio.Bl.Acfa.Icon.Parser, new[]{ "Id", "Image" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.IconGroup), global::Norvivio.Bl.Acfa.IconGroup.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Line), global::Norvivio.Bl.Acfa.Line.Parser, new[]{ "Id", "Color", "Width", "Pattern" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.LineGroup), global::Norvivio.Bl.Acfa.LineGroup.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Area), global::Norvivio.Bl.Acfa.Area.Parser, new[]{ "Id", "Color", "Pattern" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.AreaGroup), global::Norvivio.Bl.Acfa.AreaGroup.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Text), global::Norvivio.Bl.Acfa.Text.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.TextGroup), global::Norvivio.Bl.Acfa.TextGroup.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Visualization), global::Norvivio.Bl.Acfa.Visualization.Parser, new[]{ "Id", "Name", "Icons", "Lines", "Areas", "Texts" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsVisualizationsResponse), global::Norvivio.Bl.Acfa.ListUnitsVisualizationsResponse.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsVisualizationsResponse.Types.UnitVisualizations), global::Norvivio.Bl.Acfa.ListUnitsVisualizationsResponse.Types.UnitVisualizations.Parser, new[]{ "Uid", "Visualizations" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsEventsRequest), global::Norvivio.Bl.Acfa.ListUnitsEventsRequest.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsEventsRequest.Types.Unit), global::Norvivio.Bl.Acfa.ListUnitsEventsRequest.Types.Unit.Parser, new[]{ "Uid" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.Event), global::Norvivio.Bl.Acfa.Event.Parser, new[]{ "Id", "Name", "Params" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsEventsResponse), global::Norvivio.Bl.Acfa.ListUnitsEventsResponse.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsEventsResponse.Types.UnitEvents), global::Norvivio.Bl.Acfa.ListUnitsEventsResponse.Types.UnitEvents.Parser, new[]{ "Uid", "Events" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsStatesRequest), global::Norvivio.Bl.Acfa.ListUnitsStatesRequest.Parser, new[]{ "Items" }, null, new[]{ typeof(global::Norvivio.Bl.Acfa.ListUnitsStatesRequest.Types.EStatesMode) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsStatesRequest.Types.Unit), global::Norvivio.Bl.Acfa.ListUnitsStatesRequest.Types.Unit.Parser, new[]{ "Uid", "Mode" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.State), global::Norvivio.Bl.Acfa.State.Parser, new[]{ "Id", "Name", "Type" }, null, new[]{ typeof(global::Norvivio.Bl.Acfa.State.Types.EStateType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsStatesResponse), global::Norvivio.Bl.Acfa.ListUnitsStatesResponse.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitsStatesResponse.Types.UnitStates), global::Norvivio.Bl.Acfa.ListUnitsStatesResponse.Types.UnitStates.Parser, new[]{ "Uid", "States" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.UnitTypeInfo), global::Norvivio.Bl.Acfa.UnitTypeInfo.Parser, new[]{ "Name", "DisplayName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitTypesRequest), global::Norvivio.Bl.Acfa.ListUnitTypesRequest.Parser, new[]{ "Nodes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitTypesResponse), global::Norvivio.Bl.Acfa.ListUnitTypesResponse.Parser, new[]{ "Items", "UnavailableNodes" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.ListUnitTypesResponse.Types.UnavailableNode), global::Norvivio.Bl.Acfa.ListUnitTypesResponse.Types.UnavailableNode.Parser, new[]{ "Node", "RpcFailure" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.PerformActionRequest), global::Norvivio.Bl.Acfa.PerformActionRequest.Parser, new[]{ "Uid", "Id", "Properties" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.PerformActionResponse), global::Norvivio.Bl.Acfa.PerformActionResponse.Parser, new[]{ "ErrorMessage", "Properties" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.DownloadDataRequest), global::Norvivio.Bl.Acfa.DownloadDataRequest.Parser, new[]{ "Uid", "DataId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Acfa.DownloadDataResponse), global::Norvivio.Bl.Acfa.DownloadDataResponse.Parser, new[]{ "Data", "DataId" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
