#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using wkt = global::Google.Protobuf.WellKnownTypes;

namespace Norvivio.Bl.Ptz {

  /// <summary>Holder for reflection information generated from norvivio/bl/ptz/Telemetry.proto</summary>
  public static class TelemetryReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/ptz/Telemetry.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before the first access to any static member, so
      // this getter never returns a half-built descriptor. If that constructor throws, every later
      // read of Descriptor throws TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once, in the static constructor, and never reassigned afterwards. All callers
    /// therefore share one FileDescriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before Descriptor is first read, and the runtime serializes concurrent first
    /// accesses. The steps must stay in this order: decode the bytes, then build the descriptor
    /// from them. Reading each dependency's Descriptor inside the call below also forces those
    /// reflection classes to initialize before this one finishes.
    /// </summary>
    static TelemetryReflection() {
      // The adjacent literals form one constant expression, so the language joins them into a
      // single string at compile time. Convert.FromBase64String turns that string into the
      // serialized descriptor bytes. If the text were malformed, it would throw FormatException
      // here, and that exception would reach callers wrapped in TypeInitializationException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "CiBheHhvbnNvZnQvYmwvcHR6L1RlbGVtZXRyeS5wcm90bxIQYXh4b25zb2Z0" +
          "LmJsLnB0ehocZ29vZ2xlL2FwaS9hbm5vdGF0aW9ucy5wcm90bxobZ29vZ2xl" +
          "L3Byb3RvYnVmL2VtcHR5LnByb3RvGh9nb29nbGUvcHJvdG9idWYvdGltZXN0" +
          "YW1wLnByb3RvGiZheHhvbnNvZnQvYmwvcHR6L1RlbGVtZXRyeUhlbHBlci5w" +
          "cm90bxonYXh4b25zb2Z0L2JsL3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3Rv" +
          "IogBCgtNb3ZlUmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKc2Vz" +
          "c2lvbl9pZBgCIAEoBRIsCgRtb2RlGAMgASgLMh4uYXh4b25zb2Z0LmJsLnB0" +
          "ei5DYXBhYmlsaXRpZXMSDwoHdmFsX3BhbhgEIAEoARIQCgh2YWxfdGlsdBgF" +
          "IAEoASI+ChZVc2VyU2Vzc2lvbkluZm9ybWF0aW9uEhEKCXVzZXJfbmFtZRgB" +
          "IAEoCRIRCglob3N0X25hbWUYAiABKAkiQAoVQWNxdWlyZVNlc3Npb25SZXF1" +
          "ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCRIRCglob3N0X25hbWUYAiABKAki" +
          "2AEKFkFjcXVpcmVTZXNzaW9uUmVzcG9uc2USEgoKc2Vzc2lvbl9pZBgBIAEo" +
          "BRJDChF1c2VyX3Nlc3Npb25faW5mbxgCIAEoCzIoLmF4eG9uc29mdC5ibC5w" +
          "dHouVXNlclNlc3Npb25JbmZvcm1hdGlvbhIwCgplcnJvcl9jb2RlGAMgASgO" +
          "MhwuYXh4b25zb2Z0LmJsLnB0ei5FRXJyb3JDb2RlEjMKD2V4cGlyYXRpb25f" +
          "dGltZRgEIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAiOgoOU2Vz" +
          "c2lvblJlcXVlc3QSFAoMYWNjZXNzX3BvaW50GAEgASgJEhIKCnNlc3Npb25f" +
          "aWQYAiABKAUiWAoRS2VlcEFsaXZlUmVzcG9uc2USDgoGcmVzdWx0GAEgASgI" +
          "EjMKD2V4cGlyYXRpb25fdGltZRgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5U" +
          "aW1lc3RhbXAiMQoZSXNTZXNzaW9uQXZhaWxhYmxlUmVxdWVzdBIUCgxhY2Nl" +
          "c3NfcG9pbnQYASABKAkidwoaSXNTZXNzaW9uQXZhaWxhYmxlUmVzcG9uc2US" +
          "FAoMaXNfYXZhaWxhYmxlGAEgASgIEkMKEXVzZXJfc2Vzc2lvbl9pbmZvGAIg" +
          "ASgLMiguYXh4b25zb2Z0LmJsLnB0ei5Vc2VyU2Vzc2lvbkluZm9ybWF0aW9u" +
          "InYKDUNvbW1vblJlcXVlc3QSFAoMYWNjZXNzX3BvaW50GAEgASgJEhIKCnNl" +
          "c3Npb25faWQYAiABKAUSLAoEbW9kZRgDIAEoCzIeLmF4eG9uc29mdC5ibC5w" +
          "dHouQ2FwYWJpbGl0aWVzEg0KBXZhbHVlGAQgASgBIjUKCVNlc3Npb25JRBIU" +
          "CgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKc2Vzc2lvbl9pZBgCIAEoBSJJChBB" +
          "YnNvbHV0ZVBvc2l0aW9uEgsKA3BhbhgBIAEoBRIMCgR0aWx0GAIgASgFEgwK" +
          "BHpvb20YAyABKAUSDAoEbWFzaxgEIAEoBSJTChpBYnNvbHV0ZVBvc2l0aW9u" +
          "Tm9ybWFsaXplZBILCgNwYW4YASABKAESDAoEdGlsdBgCIAEoARIMCgR6b29t" +
          "GAMgASgBEgwKBG1hc2sYBCABKAUifgoTQWJzb2x1dGVNb3ZlUmVxdWVzdBIU" +
          "CgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKc2Vzc2lvbl9pZBgCIAEoBRI9ChFh" +
          "YnNvbHV0ZV9wb3NpdGlvbhgDIAEoCzIiLmF4eG9uc29mdC5ibC5wdHouQWJz" +
          "b2x1dGVQb3NpdGlvbiKSAQodQWJzb2x1dGVNb3ZlTm9ybWFsaXplZFJlcXVl" +
          "c3QSFAoMYWNjZXNzX3BvaW50GAEgASgJEhIKCnNlc3Npb25faWQYAiABKAUS" +
          "RwoRYWJzb2x1dGVfcG9zaXRpb24YAyABKAsyLC5heHhvbnNvZnQuYmwucHR6" +
          "LkFic29sdXRlUG9zaXRpb25Ob3JtYWxpemVkIjUKHUdldFBvc2l0aW9uSW5m" +
          "b3JtYXRpb25SZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCSKRAQoeR2V0" +
          "UG9zaXRpb25JbmZvcm1hdGlvblJlc3BvbnNlEj0KEWFic29sdXRlX3Bvc2l0" +
          "aW9uGAEgASgLMiIuYXh4b25zb2Z0LmJsLnB0ei5BYnNvbHV0ZVBvc2l0aW9u" +
          "EjAKCmVycm9yX2NvZGUYAiABKA4yHC5heHhvbnNvZnQuYmwucHR6LkVFcnJv" +
          "ckNvZGUicwooR2V0UG9zaXRpb25JbmZvcm1hdGlvbk5vcm1hbGl6ZWRSZXNw" +
          "b25zZRJHChFhYnNvbHV0ZV9wb3NpdGlvbhgBIAEoCzIsLmF4eG9uc29mdC5i" +
          "bC5wdHouQWJzb2x1dGVQb3NpdGlvbk5vcm1hbGl6ZWQiXQoQU2V0UHJlc2V0" +
          "UmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKc2Vzc2lvbl9pZBgC" +
          "IAEoBRIQCghwb3NpdGlvbhgDIAEoBRINCgVsYWJlbBgEIAEoCSJFChFTZXRQ" +
          "cmVzZXRSZXNwb25zZRIwCgplcnJvcl9jb2RlGAEgASgOMhwuYXh4b25zb2Z0" +
          "LmJsLnB0ei5FRXJyb3JDb2RlImoKEFBvaW50TW92ZVJlcXVlc3QSFAoMYWNj" +
          "ZXNzX3BvaW50GAEgASgJEhIKCnNlc3Npb25faWQYAiABKAUSLAoFcG9pbnQY" +
          "AyABKAsyHS5heHhvbnNvZnQuYmwucHJpbWl0aXZlLlBvaW50InEKD0FyZWFa" +
          "b29tUmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKc2Vzc2lvbl9p" +
          "ZBgCIAEoBRI0CglyZWN0YW5nbGUYAyABKAsyIS5heHhvbnNvZnQuYmwucHJp" +
          "bWl0aXZlLlJlY3RhbmdsZSLKAQoYUHJlc2V0Q29sbGVjdGlvblJlc3BvbnNl" +
          "EjEKC3ByZXNldF9pbmZvGAEgAygLMhwuYXh4b25zb2Z0LmJsLnB0ei5QcmVz" +
          "ZXRJbmZvEkkKCmVycm9yX2NvZGUYAiABKA4yNS5heHhvbnNvZnQuYmwucHR6" +
          "LlByZXNldENvbGxlY3Rpb25SZXNwb25zZS5FRXJyb3JDb2RlIjAKCkVFcnJv" +
          "ckNvZGUSDAoITm90RXJyb3IQABIUChBYRGV2aWNlQnVzeUVycm9yEAEidAoG" +
          "UHJlc2V0Eg0KBWxhYmVsGAEgASgJEhcKD3NhdmVkX29uX2RldmljZRgCIAEo" +
          "CBIUCgxhYnNvbHV0ZV9wYW4YAyABKAUSFQoNYWJzb2x1dGVfdGlsdBgEIAEo" +
          "BRIVCg1hYnNvbHV0ZV96b29tGAUgASgFIi0KFUdldFByZXNldHNJbmZvUmVx" +
          "dWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkiagoWQ29uZmlndXJlUHJlc2V0" +
          "UmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEAoIcG9zaXRpb24YAiAB" +
          "KAUSKAoGcHJlc2V0GAMgASgLMhguYXh4b25zb2Z0LmJsLnB0ei5QcmVzZXQi" +
          "XAoPR29QcmVzZXRSZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCRISCgpz" +
          "ZXNzaW9uX2lkGAIgASgFEhAKCHBvc2l0aW9uGAMgASgFEg0KBXNwZWVkGAQg" +
          "ASgBIlEKE1JlbW92ZVByZXNldFJlcXVlc3QSFAoMYWNjZXNzX3BvaW50GAEg" +
          "ASgJEhIKCnNlc3Npb25faWQYAiABKAUSEAoIcG9zaXRpb24YAyABKAUiNQod" +
          "R2V0QXV4aWxpYXJ5T3BlcmF0aW9uc1JlcXVlc3QSFAoMYWNjZXNzX3BvaW50" +
          "GAEgASgJIjQKHkdldEF1eGlsaWFyeU9wZXJhdGlvbnNSZXNwb25zZRISCgpv" +
          "cGVyYXRpb25zGAEgAygJIl8KIFBlcmZvcm1BdXhpbGlhcnlPcGVyYXRpb25S" +
          "ZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCRISCgpzZXNzaW9uX2lkGAIg" +
          "ASgFEhEKCW9wZXJhdGlvbhgDIAEoCSIjCiFQZXJmb3JtQXV4aWxpYXJ5T3Bl" +
          "cmF0aW9uUmVzcG9uc2UiJwoPR2V0VG91cnNSZXF1ZXN0EhQKDGFjY2Vzc19w" +
          "b2ludBgBIAEoCSLyAgoQR2V0VG91cnNSZXNwb25zZRJBCgplcnJvcl9jb2Rl" +
          "GAEgASgOMi0uYXh4b25zb2Z0LmJsLnB0ei5HZXRUb3Vyc1Jlc3BvbnNlLkVF" +
          "cnJvckNvZGUSNgoFdG91cnMYAiADKAsyJy5heHhvbnNvZnQuYmwucHR6Lkdl" +
          "dFRvdXJzUmVzcG9uc2UuVG91chpSCgRUb3VyEgwKBG5hbWUYASABKAkSPAoF" +
          "c3RhdGUYAiABKA4yLS5heHhvbnNvZnQuYmwucHR6LkdldFRvdXJzUmVzcG9u" +
          "c2UuRVRvdXJTdGF0ZSIwCgpFRXJyb3JDb2RlEgwKCE5vdEVycm9yEAASFAoQ" +
          "WERldmljZUJ1c3lFcnJvchABIl0KCkVUb3VyU3RhdGUSGgoWVE9VUl9TVEFU" +
          "RV9VTlNQRUNJRklFRBAAEgkKBUVJZGxlEAESDAoIRVRvdXJpbmcQAhILCgdF" +
          "UGF1c2VkEAMSDQoJRUV4dGVuZGVkEAQiPwoUR2V0VG91clBvaW50c1JlcXVl" +
          "c3QSFAoMYWNjZXNzX3BvaW50GAEgASgJEhEKCXRvdXJfbmFtZRgCIAEoCSKY" +
          "AQoKUHJlc2V0SW5mbxINCgVsYWJlbBgBIAEoCRIQCghwb3NpdGlvbhgCIAEo" +
          "BRIMCgRuYW1lGAMgASgJEhcKD3NhdmVkX29uX2RldmljZRgEIAEoCBIUCgxh" +
          "YnNvbHV0ZV9wYW4YBSABKAUSFQoNYWJzb2x1dGVfdGlsdBgGIAEoBRIVCg1h" +
          "YnNvbHV0ZV96b29tGAcgASgFIkUKEFByZXNldENvbGxlY3Rpb24SMQoLcHJl" +
          "c2V0X2luZm8YASADKAsyHC5heHhvbnNvZnQuYmwucHR6LlByZXNldEluZm8i" +
          "0AEKFUdldFRvdXJQb2ludHNSZXNwb25zZRI9ChFwcmVzZXRfY29sbGVjdGlv" +
          "bhgBIAEoCzIiLmF4eG9uc29mdC5ibC5wdHouUHJlc2V0Q29sbGVjdGlvbhJG" +
          "CgplcnJvcl9jb2RlGAIgASgOMjIuYXh4b25zb2Z0LmJsLnB0ei5HZXRUb3Vy" +
          "UG9pbnRzUmVzcG9uc2UuRUVycm9yQ29kZSIwCgpFRXJyb3JDb2RlEgwKCE5v" +
          "dEVycm9yEAASFAoQWERldmljZUJ1c3lFcnJvchABIk4KD1BsYXlUb3VyUmVx" +
          "dWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKc2Vzc2lvbl9pZBgCIAEo" +
          "BRIRCgl0b3VyX25hbWUYAyABKAkiRAoQUGxheVRvdXJSZXNwb25zZRIwCgpl" +
          "cnJvcl9jb2RlGAEgASgOMhwuYXh4b25zb2Z0LmJsLnB0ei5FRXJyb3JDb2Rl" +
          "Ik4KD1N0b3BUb3VyUmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoK" +
          "c2Vzc2lvbl9pZBgCIAEoBRIRCgl0b3VyX25hbWUYAyABKAkiRAoQU3RvcFRv" +
          "dXJSZXNwb25zZRIwCgplcnJvcl9jb2RlGAEgASgOMhwuYXh4b25zb2Z0LmJs" +
          "LnB0ei5FRXJyb3JDb2RlIlMKFFN0YXJ0RmlsbFRvdXJSZXF1ZXN0EhQKDGFj" +
          "Y2Vzc19wb2ludBgBIAEoCRISCgpzZXNzaW9uX2lkGAIgASgFEhEKCXRvdXJf" +
          "bmFtZRgDIAEoCSJJChVTdGFydEZpbGxUb3VyUmVzcG9uc2USMAoKZXJyb3Jf" +
          "Y29kZRgBIAEoDjIcLmF4eG9uc29mdC5ibC5wdHouRUVycm9yQ29kZSJ8ChNT" +
          "ZXRUb3VyUG9pbnRSZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCRISCgpz" +
          "ZXNzaW9uX2lkGAIgASgFEhMKC3ByZXNldF9uYW1lGAMgASgJEhIKCmR3ZWxs" +
          "X3RpbWUYBCABKAUSEgoKbW92ZV9zcGVlZBgFIAEoBSJIChRTZXRUb3VyUG9p" +
          "bnRSZXNwb25zZRIwCgplcnJvcl9jb2RlGAEgASgOMhwuYXh4b25zb2Z0LmJs" +
          "LnB0ei5FRXJyb3JDb2RlIlIKE1N0b3BGaWxsVG91clJlcXVlc3QSFAoMYWNj" +
          "ZXNzX3BvaW50GAEgASgJEhIKCnNlc3Npb25faWQYAiABKAUSEQoJdG91cl9u" +
          "YW1lGAMgASgJIkgKFFN0b3BGaWxsVG91clJlc3BvbnNlEjAKCmVycm9yX2Nv" +
          "ZGUYASABKA4yHC5heHhvbnNvZnQuYmwucHR6LkVFcnJvckNvZGUiUAoRUmVt" +
          "b3ZlVG91clJlcXVlc3QSFAoMYWNjZXNzX3BvaW50GAEgASgJEhIKCnNlc3Np" +
          "b25faWQYAiABKAUSEQoJdG91cl9uYW1lGAMgASgJIkYKElJlbW92ZVRvdXJS" +
          "ZXNwb25zZRIwCgplcnJvcl9jb2RlGAEgASgOMhwuYXh4b25zb2Z0LmJsLnB0" +
          "ei5FRXJyb3JDb2RlKm0KCkVFcnJvckNvZGUSDAoITm90RXJyb3IQABIWChJT" +
          "ZXNzaW9uVW5hdmFpbGFibGUQARIQCgxHZW5lcmFsRXJyb3IQAhIPCgtQcmVz" +
          "ZXRFcnJvchADEhYKElVuc3VwcG9ydGVkQ29tbWFuZBAEMq0WChBUZWxlbWV0" +
          "cnlTZXJ2aWNlEmUKEEFjcXVpcmVTZXNzaW9uSWQSJy5heHhvbnNvZnQuYmwu" +
          "cHR6LkFjcXVpcmVTZXNzaW9uUmVxdWVzdBooLmF4eG9uc29mdC5ibC5wdHou" +
          "QWNxdWlyZVNlc3Npb25SZXNwb25zZRJSCglLZWVwQWxpdmUSIC5heHhvbnNv" +
          "ZnQuYmwucHR6LlNlc3Npb25SZXF1ZXN0GiMuYXh4b25zb2Z0LmJsLnB0ei5L" +
          "ZWVwQWxpdmVSZXNwb25zZRJMChBSZWxlYXNlU2Vzc2lvbklkEiAuYXh4b25z" +
          "b2Z0LmJsLnB0ei5TZXNzaW9uUmVxdWVzdBoWLmdvb2dsZS5wcm90b2J1Zi5F" +
          "bXB0eRJvChJJc1Nlc3Npb25BdmFpbGFibGUSKy5heHhvbnNvZnQuYmwucHR6" +
          "LklzU2Vzc2lvbkF2YWlsYWJsZVJlcXVlc3QaLC5heHhvbnNvZnQuYmwucHR6" +
          "LklzU2Vzc2lvbkF2YWlsYWJsZVJlc3BvbnNlEj0KBE1vdmUSHS5heHhvbnNv" +
          "ZnQuYmwucHR6Lk1vdmVSZXF1ZXN0GhYuZ29vZ2xlLnByb3RvYnVmLkVtcHR5" +
          "Ej8KBFpvb20SHy5heHhvbnNvZnQuYmwucHR6LkNvbW1vblJlcXVlc3QaFi5n" +
          "b29nbGUucHJvdG9idWYuRW1wdHkSQAoFRm9jdXMSHy5heHhvbnNvZnQuYmwu" +
          "cHR6LkNvbW1vblJlcXVlc3QaFi5nb29nbGUucHJvdG9idWYuRW1wdHkSQAoJ" +
          "Rm9jdXNBdXRvEhsuYXh4b25zb2Z0LmJsLnB0ei5TZXNzaW9uSUQaFi5nb29n" +
          "bGUucHJvdG9idWYuRW1wdHkSPwoESXJpcxIfLmF4eG9uc29mdC5ibC5wdHou" +
          "Q29tbW9uUmVxdWVzdBoWLmdvb2dsZS5wcm90b2J1Zi5FbXB0eRI/CghJcmlz" +
          "QXV0bxIbLmF4eG9uc29mdC5ibC5wdHouU2Vzc2lvbklEGhYuZ29vZ2xlLnBy" +
          "b3RvYnVmLkVtcHR5Ek0KDEFic29sdXRlTW92ZRIlLmF4eG9uc29mdC5ibC5w" +
          "dHouQWJzb2x1dGVNb3ZlUmVxdWVzdBoWLmdvb2dsZS5wcm90b2J1Zi5FbXB0" +
          "eRJhChZBYnNvbHV0ZU1vdmVOb3JtYWxpemVkEi8uYXh4b25zb2Z0LmJsLnB0" +
          "ei5BYnNvbHV0ZU1vdmVOb3JtYWxpemVkUmVxdWVzdBoWLmdvb2dsZS5wcm90" +
          "b2J1Zi5FbXB0eRJ7ChZHZXRQb3NpdGlvbkluZm9ybWF0aW9uEi8uYXh4b25z" +
          "b2Z0LmJsLnB0ei5HZXRQb3NpdGlvbkluZm9ybWF0aW9uUmVxdWVzdBowLmF4" +
          "eG9uc29mdC5ibC5wdHouR2V0UG9zaXRpb25JbmZvcm1hdGlvblJlc3BvbnNl" +
          "Eo8BCiBHZXRQb3NpdGlvbkluZm9ybWF0aW9uTm9ybWFsaXplZBIvLmF4eG9u" +
          "c29mdC5ibC5wdHouR2V0UG9zaXRpb25JbmZvcm1hdGlvblJlcXVlc3QaOi5h" +
          "eHhvbnNvZnQuYmwucHR6LkdldFBvc2l0aW9uSW5mb3JtYXRpb25Ob3JtYWxp" +
          "emVkUmVzcG9uc2USRwoJU2V0UHJlc2V0EiIuYXh4b25zb2Z0LmJsLnB0ei5T" +
          "ZXRQcmVzZXRSZXF1ZXN0GhYuZ29vZ2xlLnByb3RvYnVmLkVtcHR5ElUKClNl" +
          "dFByZXNldDISIi5heHhvbnNvZnQuYmwucHR6LlNldFByZXNldFJlcXVlc3Qa" +
          "Iy5heHhvbnNvZnQuYmwucHR6LlNldFByZXNldFJlc3BvbnNlElMKD0NvbmZp" +
          "Z3VyZVByZXNldBIoLmF4eG9uc29mdC5ibC5wdHouQ29uZmlndXJlUHJlc2V0" +
          "UmVxdWVzdBoWLmdvb2dsZS5wcm90b2J1Zi5FbXB0eRJFCghHb1ByZXNldBIh" +
          "LmF4eG9uc29mdC5ibC5wdHouR29QcmVzZXRSZXF1ZXN0GhYuZ29vZ2xlLnBy" +
          "b3RvYnVmLkVtcHR5Ek0KDFJlbW92ZVByZXNldBIlLmF4eG9uc29mdC5ibC5w" +
          "dHouUmVtb3ZlUHJlc2V0UmVxdWVzdBoWLmdvb2dsZS5wcm90b2J1Zi5FbXB0" +
          "eRJHCglQb2ludE1vdmUSIi5heHhvbnNvZnQuYmwucHR6LlBvaW50TW92ZVJl" +
          "cXVlc3QaFi5nb29nbGUucHJvdG9idWYuRW1wdHkSRQoIQXJlYVpvb20SIS5h" +
          "eHhvbnNvZnQuYmwucHR6LkFyZWFab29tUmVxdWVzdBoWLmdvb2dsZS5wcm90" +
          "b2J1Zi5FbXB0eRJlCg5HZXRQcmVzZXRzSW5mbxInLmF4eG9uc29mdC5ibC5w" +
          "dHouR2V0UHJlc2V0c0luZm9SZXF1ZXN0GiouYXh4b25zb2Z0LmJsLnB0ei5Q" +
          "cmVzZXRDb2xsZWN0aW9uUmVzcG9uc2USewoWR2V0QXV4aWxpYXJ5T3BlcmF0" +
          "aW9ucxIvLmF4eG9uc29mdC5ibC5wdHouR2V0QXV4aWxpYXJ5T3BlcmF0aW9u" +
          "c1JlcXVlc3QaMC5heHhvbnNvZnQuYmwucHR6LkdldEF1eGlsaWFyeU9wZXJh" +
          "dGlvbnNSZXNwb25zZRKEAQoZUGVyZm9ybUF1eGlsaWFyeU9wZXJhdGlvbhIy" +
          "LmF4eG9uc29mdC5ibC5wdHouUGVyZm9ybUF1eGlsaWFyeU9wZXJhdGlvblJl" +
          "cXVlc3QaMy5heHhvbnNvZnQuYmwucHR6LlBlcmZvcm1BdXhpbGlhcnlPcGVy" +
          "YXRpb25SZXNwb25zZRJRCghHZXRUb3VycxIhLmF4eG9uc29mdC5ibC5wdHou" +
          "R2V0VG91cnNSZXF1ZXN0GiIuYXh4b25zb2Z0LmJsLnB0ei5HZXRUb3Vyc1Jl" +
          "c3BvbnNlEmAKDUdldFRvdXJQb2ludHMSJi5heHhvbnNvZnQuYmwucHR6Lkdl" +
          "dFRvdXJQb2ludHNSZXF1ZXN0GicuYXh4b25zb2Z0LmJsLnB0ei5HZXRUb3Vy" +
          "UG9pbnRzUmVzcG9uc2USUQoIUGxheVRvdXISIS5heHhvbnNvZnQuYmwucHR6" +
          "LlBsYXlUb3VyUmVxdWVzdBoiLmF4eG9uc29mdC5ibC5wdHouUGxheVRvdXJS" +
          "ZXNwb25zZRJRCghTdG9wVG91chIhLmF4eG9uc29mdC5ibC5wdHouU3RvcFRv" +
          "dXJSZXF1ZXN0GiIuYXh4b25zb2Z0LmJsLnB0ei5TdG9wVG91clJlc3BvbnNl" +
          "EmAKDVN0YXJ0RmlsbFRvdXISJi5heHhvbnNvZnQuYmwucHR6LlN0YXJ0Rmls" +
          "bFRvdXJSZXF1ZXN0GicuYXh4b25zb2Z0LmJsLnB0ei5TdGFydEZpbGxUb3Vy" +
          "UmVzcG9uc2USXQoMU2V0VG91clBvaW50EiUuYXh4b25zb2Z0LmJsLnB0ei5T" +
          "ZXRUb3VyUG9pbnRSZXF1ZXN0GiYuYXh4b25zb2Z0LmJsLnB0ei5TZXRUb3Vy" +
          "UG9pbnRSZXNwb25zZRJdCgxTdG9wRmlsbFRvdXISJS5heHhvbnNvZnQuYmwu" +
          "cHR6LlN0b3BGaWxsVG91clJlcXVlc3QaJi5heHhvbnNvZnQuYmwucHR6LlN0" +
          "b3BGaWxsVG91clJlc3BvbnNlElcKClJlbW92ZVRvdXISIy5heHhvbnNvZnQu" +
          "YmwucHR6LlJlbW92ZVRvdXJSZXF1ZXN0GiQuYXh4b25zb2Z0LmJsLnB0ei5S" +
          "ZW1vdmVUb3VyUmVzcG9uc2VCIFoeYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQv" +
          "YmwvcHR6YgZwcm90bzM=");
      // FromGeneratedCode parses the bytes and resolves type references against the five
      // dependency descriptors passed here. It then pairs each parsed message, by position, with
      // one GeneratedClrTypeInfo entry. Adding, removing or reordering an entry without matching
      // the embedded bytes breaks that pairing. Each entry holds a CLR type, its parser and its
      // property names in field order, for example MoveRequest's five. It also holds nested enums,
      // such as the two on GetToursResponse, and nested messages, such as Tour.
      // PerformAuxiliaryOperationResponse passes null names because it declares no fields. The
      // outer info lists the file-level enum EErrorCode and passes null for extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.EmptyReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Norvivio.Bl.Ptz.TelemetryHelperReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Ptz.EErrorCode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.MoveRequest), global::Norvivio.Bl.Ptz.MoveRequest.Parser, new[]{ "AccessPoint", "SessionId", "Mode", "ValPan", "ValTilt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.UserSessionInformation), global::Norvivio.Bl.Ptz.UserSessionInformation.Parser, new[]{ "UserName", "HostName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AcquireSessionRequest), global::Norvivio.Bl.Ptz.AcquireSessionRequest.Parser, new[]{ "AccessPoint", "HostName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AcquireSessionResponse), global::Norvivio.Bl.Ptz.AcquireSessionResponse.Parser, new[]{ "SessionId", "UserSessionInfo", "ErrorCode", "ExpirationTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SessionRequest), global::Norvivio.Bl.Ptz.SessionRequest.Parser, new[]{ "AccessPoint", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.KeepAliveResponse), global::Norvivio.Bl.Ptz.KeepAliveResponse.Parser, new[]{ "Result", "ExpirationTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.IsSessionAvailableRequest), global::Norvivio.Bl.Ptz.IsSessionAvailableRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.IsSessionAvailableResponse), global::Norvivio.Bl.Ptz.IsSessionAvailableResponse.Parser, new[]{ "IsAvailable", "UserSessionInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.CommonRequest), global::Norvivio.Bl.Ptz.CommonRequest.Parser, new[]{ "AccessPoint", "SessionId", "Mode", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SessionID), global::Norvivio.Bl.Ptz.SessionID.Parser, new[]{ "AccessPoint", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AbsolutePosition), global::Norvivio.Bl.Ptz.AbsolutePosition.Parser, new[]{ "Pan", "Tilt", "Zoom", "Mask" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AbsolutePositionNormalized), global::Norvivio.Bl.Ptz.AbsolutePositionNormalized.Parser, new[]{ "Pan", "Tilt", "Zoom", "Mask" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AbsoluteMoveRequest), global::Norvivio.Bl.Ptz.AbsoluteMoveRequest.Parser, new[]{ "AccessPoint", "SessionId", "AbsolutePosition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AbsoluteMoveNormalizedRequest), global::Norvivio.Bl.Ptz.AbsoluteMoveNormalizedRequest.Parser, new[]{ "AccessPoint", "SessionId", "AbsolutePosition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetPositionInformationRequest), global::Norvivio.Bl.Ptz.GetPositionInformationRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetPositionInformationResponse), global::Norvivio.Bl.Ptz.GetPositionInformationResponse.Parser, new[]{ "AbsolutePosition", "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetPositionInformationNormalizedResponse), global::Norvivio.Bl.Ptz.GetPositionInformationNormalizedResponse.Parser, new[]{ "AbsolutePosition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SetPresetRequest), global::Norvivio.Bl.Ptz.SetPresetRequest.Parser, new[]{ "AccessPoint", "SessionId", "Position", "Label" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SetPresetResponse), global::Norvivio.Bl.Ptz.SetPresetResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PointMoveRequest), global::Norvivio.Bl.Ptz.PointMoveRequest.Parser, new[]{ "AccessPoint", "SessionId", "Point" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.AreaZoomRequest), global::Norvivio.Bl.Ptz.AreaZoomRequest.Parser, new[]{ "AccessPoint", "SessionId", "Rectangle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PresetCollectionResponse), global::Norvivio.Bl.Ptz.PresetCollectionResponse.Parser, new[]{ "PresetInfo", "ErrorCode" }, null, new[]{ typeof(global::Norvivio.Bl.Ptz.PresetCollectionResponse.Types.EErrorCode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.Preset), global::Norvivio.Bl.Ptz.Preset.Parser, new[]{ "Label", "SavedOnDevice", "AbsolutePan", "AbsoluteTilt", "AbsoluteZoom" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetPresetsInfoRequest), global::Norvivio.Bl.Ptz.GetPresetsInfoRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.ConfigurePresetRequest), global::Norvivio.Bl.Ptz.ConfigurePresetRequest.Parser, new[]{ "AccessPoint", "Position", "Preset" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GoPresetRequest), global::Norvivio.Bl.Ptz.GoPresetRequest.Parser, new[]{ "AccessPoint", "SessionId", "Position", "Speed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.RemovePresetRequest), global::Norvivio.Bl.Ptz.RemovePresetRequest.Parser, new[]{ "AccessPoint", "SessionId", "Position" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetAuxiliaryOperationsRequest), global::Norvivio.Bl.Ptz.GetAuxiliaryOperationsRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetAuxiliaryOperationsResponse), global::Norvivio.Bl.Ptz.GetAuxiliaryOperationsResponse.Parser, new[]{ "Operations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PerformAuxiliaryOperationRequest), global::Norvivio.Bl.Ptz.PerformAuxiliaryOperationRequest.Parser, new[]{ "AccessPoint", "SessionId", "Operation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PerformAuxiliaryOperationResponse), global::Norvivio.Bl.Ptz.PerformAuxiliaryOperationResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetToursRequest), global::Norvivio.Bl.Ptz.GetToursRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetToursResponse), global::Norvivio.Bl.Ptz.GetToursResponse.Parser, new[]{ "ErrorCode", "Tours" }, null, new[]{ typeof(global::Norvivio.Bl.Ptz.GetToursResponse.Types.EErrorCode), typeof(global::Norvivio.Bl.Ptz.GetToursResponse.Types.ETourState) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetToursResponse.Types.Tour), global::Norvivio.Bl.Ptz.GetToursResponse.Types.Tour.Parser, new[]{ "Name", "State" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetTourPointsRequest), global::Norvivio.Bl.Ptz.GetTourPointsRequest.Parser, new[]{ "AccessPoint", "TourName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PresetInfo), global::Norvivio.Bl.Ptz.PresetInfo.Parser, new[]{ "Label", "Position", "Name", "SavedOnDevice", "AbsolutePan", "AbsoluteTilt", "AbsoluteZoom" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PresetCollection), global::Norvivio.Bl.Ptz.PresetCollection.Parser, new[]{ "PresetInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.GetTourPointsResponse), global::Norvivio.Bl.Ptz.GetTourPointsResponse.Parser, new[]{ "PresetCollection", "ErrorCode" }, null, new[]{ typeof(global::Norvivio.Bl.Ptz.GetTourPointsResponse.Types.EErrorCode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PlayTourRequest), global::Norvivio.Bl.Ptz.PlayTourRequest.Parser, new[]{ "AccessPoint", "SessionId", "TourName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.PlayTourResponse), global::Norvivio.Bl.Ptz.PlayTourResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.StopTourRequest), global::Norvivio.Bl.Ptz.StopTourRequest.Parser, new[]{ "AccessPoint", "SessionId", "TourName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.StopTourResponse), global::Norvivio.Bl.Ptz.StopTourResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.StartFillTourRequest), global::Norvivio.Bl.Ptz.StartFillTourRequest.Parser, new[]{ "AccessPoint", "SessionId", "TourName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.StartFillTourResponse), global::Norvivio.Bl.Ptz.StartFillTourResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SetTourPointRequest), global::Norvivio.Bl.Ptz.SetTourPointRequest.Parser, new[]{ "AccessPoint", "SessionId", "PresetName", "DwellTime", "MoveSpeed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.SetTourPointResponse), global::Norvivio.Bl.Ptz.SetTourPointResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.StopFillTourRequest), global::Norvivio.Bl.Ptz.StopFillTourRequest.Parser, new[]{ "AccessPoint", "SessionId", "TourName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.StopFillTourResponse), global::Norvivio.Bl.Ptz.StopFillTourResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.RemoveTourRequest), global::Norvivio.Bl.Ptz.RemoveTourRequest.Parser, new[]{ "AccessPoint", "SessionId", "TourName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Ptz.RemoveTourResponse), global::Norvivio.Bl.Ptz.RemoveTourResponse.Parser, new[]{ "ErrorCode" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
