/*
 * Builds, once per process, the protobuf file descriptor for the GlobalRestrictions and
 * PersonalDataRestrictions messages and exposes it through Descriptor. The static constructor
 * decodes an embedded base64 descriptor, links it to the protobuf wrapper types it depends on, and
 * binds each message to its CLR type, parser and property names, so Descriptor is ready before any
 * caller can read it.
 */
#pragma warning disable 1591
#pragma warning disable 8321

#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  /// <summary>Holder for reflection information generated from norvivio/bl/security/GlobalRestrictions.proto</summary>
  public static class GlobalRestrictionsReflection {
    #region Descriptor
    /// <summary>
    /// Set only by the static constructor and never reassigned afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// The runtime runs this once, before the first member access, so every reader sees the same
    /// descriptor instance.
    /// </summary>
    static GlobalRestrictionsReflection() {
      // The chunks are joined before decoding; changing any chunk corrupts the serialized
      // descriptor and FromGeneratedCode would then fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci5heHhvbnNvZnQvYmwvc2VjdXJpdHkvR2xvYmFsUmVzdHJpY3Rpb25zLnBy",
            "b3RvEhVheHhvbnNvZnQuYmwuc2VjdXJpdHkaHmdvb2dsZS9wcm90b2J1Zi93",
            "cmFwcGVycy5wcm90byKmAgoSR2xvYmFsUmVzdHJpY3Rpb25zEj8KG2ZvcmNl",
            "X3VzZXJuYW1lX3dhdGVybWFya2luZxgBIAEoCzIaLmdvb2dsZS5wcm90b2J1",
            "Zi5Cb29sVmFsdWUSRgoNcGVyc29uYWxfZGF0YRgCIAEoCzIvLmF4eG9uc29m",
            "dC5ibC5zZWN1cml0eS5QZXJzb25hbERhdGFSZXN0cmljdGlvbnMSSQolcHJv",
            "aGliaXRfY2xpZW50X3NwZWNpYWxfb3B0aW9uc19zZXR1cBgDIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSPAoYcHJvaGliaXRfcGFzc3dvcmRf",
            "Y2hhbmdlGAQgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZSKjAgoY",
            "UGVyc29uYWxEYXRhUmVzdHJpY3Rpb25zEj0KGXByb2hpYml0X2ZhY2VfcmVj",
            "b2duaXRpb24YASABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEkYK",
            "InByb2hpYml0X2xpY2Vuc2VfcGxhdGVfcmVjb2duaXRpb24YAiABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuQm9vbFZhbHVlEj4KGnByb2hpYml0X3NpbWlsYXJp",
            "dHlfc2VhcmNoGAMgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRJA",
            "Chxwcm9oaWJpdF92ZWhpY2xlX3JlY29nbml0aW9uGAQgASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLkJvb2xWYWx1ZUIlWiNiaXRidWNrZXQub3JnL0F4eG9uc29m",
            "dC9ibC9zZWN1cml0eWIGcHJvdG8z"));
      // Property-name arrays are matched to message fields by position, so their order must follow
      // the field order in the descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.GlobalRestrictions), global::Norvivio.Bl.Security.GlobalRestrictions.Parser, new[]{ "ForceUsernameWatermarking", "PersonalData", "ProhibitClientSpecialOptionsSetup", "ProhibitPasswordChange" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Security.PersonalDataRestrictions), global::Norvivio.Bl.Security.PersonalDataRestrictions.Parser, new[]{ "ProhibitFaceRecognition", "ProhibitLicensePlateRecognition", "ProhibitSimilaritySearch", "ProhibitVehicleRecognition" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
