#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.License {

  /// <summary>Holder for reflection information generated from norvivio/bl/license/LicenseService.proto</summary>
  public static partial class LicenseServiceReflection {
    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/license/LicenseService.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the instance built by the static constructor. C# runs that constructor before any
      // static member is first used, so callers never see the field unset. If construction threw,
      // every access raises TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and never reassigned afterwards, so every reader of
    /// Descriptor gets the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, under the runtime's type-initialization lock, so concurrent first reads of
    /// Descriptor all wait for a single build. The steps are ordered. The Base64 text is decoded
    /// first. The dependency descriptors are then read while building the array passed to
    /// FromGeneratedCode, which forces their own static constructors to finish before linking. A
    /// malformed blob makes this constructor throw and leaves the class unusable from then on.
    /// </summary>
    static LicenseServiceReflection() {
      // The chunks are joined with string.Concat into one Base64 string before decoding, so the
      // split only affects layout. Convert.FromBase64String throws FormatException if the joined
      // text has invalid characters or a bad length. The resulting bytes are the serialized schema
      // descriptor and are handed unchanged to FromGeneratedCode.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CilheHhvbnNvZnQvYmwvbGljZW5zZS9MaWNlbnNlU2VydmljZS5wcm90bxIU",
            "YXh4b25zb2Z0LmJsLmxpY2Vuc2UaIWF4eG9uc29mdC9ibC9saWNlbnNlL1N0",
            "YXR1cy5wcm90bxocZ29vZ2xlL2FwaS9hbm5vdGF0aW9ucy5wcm90bxoXZ29v",
            "Z2xlL3JwYy9zdGF0dXMucHJvdG8aH2dvb2dsZS9wcm90b2J1Zi90aW1lc3Rh",
            "bXAucHJvdG8iFAoETm9kZRIMCgRuYW1lGAEgASgJIi4KB05vZGVSZWYSDAoE",
            "bmFtZRgBIAEoCRIVCg1mcmllbmRseV9uYW1lGAIgASgJImgKC1Jlc3RyaWN0",
            "aW9uEjoKB2ZlYXR1cmUYASABKA4yKS5heHhvbnNvZnQuYmwubGljZW5zZS5M",
            "aWNlbnNlZEZlYXR1cmVUeXBlEg4KBnZlbmRvchgCIAEoCRINCgVjb3VudBgD",
            "IAEoBSJLCgxSZXN0cmljdGlvbnMSNwoMcmVzdHJpY3Rpb25zGAEgAygLMiEu",
            "YXh4b25zb2Z0LmJsLmxpY2Vuc2UuUmVzdHJpY3Rpb246AhgBIpEBCgtWYWxp",
            "ZFBlcmlvZBIuCgpzaW5jZV90aW1lGAMgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LlRpbWVzdGFtcBItCgl0aWxsX3RpbWUYBCABKAsyGi5nb29nbGUucHJvdG9i",
            "dWYuVGltZXN0YW1wEhEKBXNpbmNlGAEgASgJQgIYARIQCgR0aWxsGAIgASgJ",
            "QgIYASITChFMaWNlbnNlS2V5UmVxdWVzdCIZChNSZXN0cmljdGlvbnNSZXF1",
            "ZXN0OgIYASIqChtEaXN0cmlidXRlTGljZW5zZUtleVJlcXVlc3QSCwoDa2V5",
            "GAEgASgJIhcKFURyb3BMaWNlbnNlS2V5UmVxdWVzdCJDChlJc1Bvc3NpYmxl",
            "VG9MYXVuY2hSZXF1ZXN0EhQKDHNlcnZpY2VfbmFtZRgBIAEoCRIQCghxdWFu",
            "dGl0eRgCIAEoDSIXChVMaWNlbnNlS2V5SW5mb1JlcXVlc3QiKQoSTGljZW5z",
            "ZUtleVJlc3BvbnNlEhMKC2xpY2Vuc2Vfa2V5GAEgASgJIpgBChRSZXN0cmlj",
            "dGlvbnNSZXNwb25zZRI4CgxyZXN0cmljdGlvbnMYASABKAsyIi5heHhvbnNv",
            "ZnQuYmwubGljZW5zZS5SZXN0cmljdGlvbnMSQgoWYXZhaWxhYmxlX3Jlc3Ry",
            "aWN0aW9ucxgCIAEoCzIiLmF4eG9uc29mdC5ibC5saWNlbnNlLlJlc3RyaWN0",
            "aW9uczoCGAEiiwEKDUF0dHJpYnV0ZXNNYXASRwoKYXR0cmlidXRlcxgBIAMo",
            "CzIzLmF4eG9uc29mdC5ibC5saWNlbnNlLkF0dHJpYnV0ZXNNYXAuQXR0cmli",
            "dXRlc0VudHJ5GjEKD0F0dHJpYnV0ZXNFbnRyeRILCgNrZXkYASABKAkSDQoF",
            "dmFsdWUYAiABKAk6AjgBIiwKCkNvbnN0cmFpbnQSDwoHZmVhdHVyZRgBIAEo",
            "CRINCgVjb3VudBgCIAEoBSJECgtDb25zdHJhaW50cxI1Cgtjb25zdHJhaW50",
            "cxgBIAMoCzIgLmF4eG9uc29mdC5ibC5saWNlbnNlLkNvbnN0cmFpbnQiKwoJ",
            "TGVhc2VJbmZvEg8KB2ZlYXR1cmUYASABKAkSDQoFY291bnQYAiABKAUiQgoK",
            "TGVhc2VzSW5mbxI0CgtsZWFzZXNfaW5mbxgBIAMoCzIfLmF4eG9uc29mdC5i",
            "bC5saWNlbnNlLkxlYXNlSW5mbyIeChxHZXRHbG9iYWxSZXN0cmljdGlvbnNS",
            "ZXF1ZXN0IlcKHUdldEdsb2JhbFJlc3RyaWN0aW9uc1Jlc3BvbnNlEjYKC2Nv",
            "bnN0cmFpbnRzGAEgASgLMiEuYXh4b25zb2Z0LmJsLmxpY2Vuc2UuQ29uc3Ry",
            "YWludHMiRwoaR2V0Tm9kZVJlc3RyaWN0aW9uc1JlcXVlc3QSKQoFbm9kZXMY",
            "ASADKAsyGi5heHhvbnNvZnQuYmwubGljZW5zZS5Ob2RlIngKEE5vZGVSZXN0",
            "cmljdGlvbnMSMgoIYWNxdWlyZWQYASABKAsyIC5heHhvbnNvZnQuYmwubGlj",
            "ZW5zZS5MZWFzZXNJbmZvEjAKBXRvdGFsGAMgASgLMiEuYXh4b25zb2Z0LmJs",
            "LmxpY2Vuc2UuQ29uc3RyYWludHMixQEKG0dldE5vZGVSZXN0cmljdGlvbnNS",
            "ZXNwb25zZRIvCghub2RlX3JlZhgBIAEoCzIdLmF4eG9uc29mdC5ibC5saWNl",
            "bnNlLk5vZGVSZWYSPgoMcmVzdHJpY3Rpb25zGAIgASgLMiYuYXh4b25zb2Z0",
            "LmJsLmxpY2Vuc2UuTm9kZVJlc3RyaWN0aW9uc0gAEikKC3JwY19mYWlsdXJl",
            "GAMgASgLMhIuZ29vZ2xlLnJwYy5TdGF0dXNIAEIKCghyZXNwb25zZSJgChxE",
            "aXN0cmlidXRlTGljZW5zZUtleVJlc3BvbnNlEhMKC2Rpc3RyaWJ1dGVkGAEg",
            "ASgIEisKBWVycm9yGAIgASgLMhwuYXh4b25zb2Z0LmJsLmxpY2Vuc2UuU3Rh",
            "dHVzIlYKFkRyb3BMaWNlbnNlS2V5UmVzcG9uc2USDwoHZHJvcHBlZBgBIAEo",
            "CBIrCgVlcnJvchgCIAEoCzIcLmF4eG9uc29mdC5ibC5saWNlbnNlLlN0YXR1",
            "cyJeChpJc1Bvc3NpYmxlVG9MYXVuY2hSZXNwb25zZRITCgtpc19wb3NzaWJs",
            "ZRgBIAEoCBIrCgVlcnJvchgCIAEoCzIcLmF4eG9uc29mdC5ibC5saWNlbnNl",
            "LlN0YXR1cyLzAwoWTGljZW5zZUtleUluZm9SZXNwb25zZRIVCg1zZXJpYWxf",
            "bnVtYmVyGAEgASgJEgwKBHR5cGUYBiABKAUSGwoTaXNfbGljZW5zZV9leHBp",
            "cmluZxgDIAEoCBI9Cglsc19zdGF0dXMYBCABKA4yKi5heHhvbnNvZnQuYmwu",
            "bGljZW5zZS5MaWNlbnNlU2VydmljZVN0YXR1cxI3Cgx2YWxpZF9wZXJpb2QY",
            "BSABKAsyIS5heHhvbnNvZnQuYmwubGljZW5zZS5WYWxpZFBlcmlvZBJkChRj",
            "b25zdHJhaW50QXR0cmlidXRlcxgIIAMoCzJGLmF4eG9uc29mdC5ibC5saWNl",
            "bnNlLkxpY2Vuc2VLZXlJbmZvUmVzcG9uc2UuQ29uc3RyYWludEF0dHJpYnV0",
            "ZXNFbnRyeRIrCgVlcnJvchgHIAEoCzIcLmF4eG9uc29mdC5ibC5saWNlbnNl",
            "LlN0YXR1cxIYCgxwcm9kdWN0X3R5cGUYAiABKAVCAhgBEhAKCG9lbV9uYW1l",
            "GAkgASgJGmAKGUNvbnN0cmFpbnRBdHRyaWJ1dGVzRW50cnkSCwoDa2V5GAEg",
            "ASgJEjIKBXZhbHVlGAIgASgLMiMuYXh4b25zb2Z0LmJsLmxpY2Vuc2UuQXR0",
            "cmlidXRlc01hcDoCOAEiIAoeR2V0RG9tYWluTGljZW5zZUtleUluZm9SZXF1",
            "ZXN0IpACCh9HZXREb21haW5MaWNlbnNlS2V5SW5mb1Jlc3BvbnNlElUKCXJl",
            "c3BvbnNlcxgBIAMoCzJCLmF4eG9uc29mdC5ibC5saWNlbnNlLkdldERvbWFp",
            "bkxpY2Vuc2VLZXlJbmZvUmVzcG9uc2UuTm9kZVJlc3BvbnNlGpUBCgxOb2Rl",
            "UmVzcG9uc2USDAoEbm9kZRgBIAEoCRJACghrZXlfaW5mbxgCIAEoCzIsLmF4",
            "eG9uc29mdC5ibC5saWNlbnNlLkxpY2Vuc2VLZXlJbmZvUmVzcG9uc2VIABIp",
            "CgtycGNfZmFpbHVyZRgDIAEoCzISLmdvb2dsZS5ycGMuU3RhdHVzSABCCgoI",
            "cmVzcG9uc2UiygQKHENyZWF0ZUxpY2Vuc2VEb2N1bWVudFJlcXVlc3QSDQoF",
            "bm9kZXMYASADKAkSYwoRYXNzaWduX2F0dHJpYnV0ZXMYAiADKAsySC5heHhv",
            "bnNvZnQuYmwubGljZW5zZS5DcmVhdGVMaWNlbnNlRG9jdW1lbnRSZXF1ZXN0",
            "LkFzc2lnbkF0dHJpYnV0ZXNFbnRyeRI9ChJnbG9iYWxfY29uc3RyYWludHMY",
            "BSADKAsyIS5heHhvbnNvZnQuYmwubGljZW5zZS5SZXN0cmljdGlvbhJhChBu",
            "b2RlX2NvbnN0cmFpbnRzGAYgAygLMkcuYXh4b25zb2Z0LmJsLmxpY2Vuc2Uu",
            "Q3JlYXRlTGljZW5zZURvY3VtZW50UmVxdWVzdC5Ob2RlQ29uc3RyYWludHNF",
            "bnRyeRJJCgZmb3JtYXQYAyABKA4yOS5heHhvbnNvZnQuYmwubGljZW5zZS5D",
            "cmVhdGVMaWNlbnNlRG9jdW1lbnRSZXF1ZXN0LkZvcm1hdBIVCg1jaHVua19z",
            "aXplX2tiGAQgASgEGjcKFUFzc2lnbkF0dHJpYnV0ZXNFbnRyeRILCgNrZXkY",
            "ASABKAkSDQoFdmFsdWUYAiABKAk6AjgBGloKFE5vZGVDb25zdHJhaW50c0Vu",
            "dHJ5EgsKA2tleRgBIAEoCRIxCgV2YWx1ZRgCIAEoCzIiLmF4eG9uc29mdC5i",
            "bC5saWNlbnNlLlJlc3RyaWN0aW9uczoCOAEiHQoGRm9ybWF0EgoKBkJBU0U2",
            "NBAAEgcKA1hNTBABImIKHUNyZWF0ZUxpY2Vuc2VEb2N1bWVudFJlc3BvbnNl",
            "EhgKEHRvdGFsX3NpemVfYnl0ZXMYASABKAQSEwoLY2h1bmtfaW5kZXgYAiAB",
            "KAQSEgoKY2h1bmtfZGF0YRgDIAEoDCIUChJHZXRIb3N0SW5mb1JlcXVlc3Qi",
            "NQoTR2V0SG9zdEluZm9SZXNwb25zZRIOCgZvc25hbWUYASABKAkSDgoGaHdp",
            "bmZvGAIgASgJKskBChRMaWNlbnNlU2VydmljZVN0YXR1cxIOCgpMU19Vbmtu",
            "b3duEAASCQoFTFNfT0sQARIMCghMU19Ob0tleRACEhEKDUxTX0ludmFsaWRL",
            "ZXkQAxIVChFMU19NaXNtYXRjaGluZ0tleRAEEg4KCkxTX0V4cGlyZWQQBRIT",
            "Cg9MU19EZW1vSW5hY3RpdmUQBhISCg5MU19EZW1vRXhwaXJlZBAHEhEKDUxT",
            "X0RlbW9BY3RpdmUQCBISCg5MU19VbmF2YWlsYWJsZRAJKtQFChNMaWNlbnNl",
            "ZEZlYXR1cmVUeXBlEhUKEU11bHRpbWVkaWFTdG9yYWdlEAASGwoXTXVsdGlt",
            "ZWRpYVN0b3JhZ2VfU3BhY2UQARIPCgtEZXZpY2VJcGludBACEg8KC0Rldmlj",
            "ZU5WUjE2EAMSDQoJRGV2aWNlTlZSEBsSDAoITnZyTG9naWMQBBIgChxGYWNl",
            "UmVjb2duaXplckNoYW5uZWxCaW5kaW5nEAUSDwoLRmFjZVRyYWNrZXIQBhIP",
            "CgtMUFJEZXRlY3RvchAHEhEKDU9iamVjdFRyYWNrZXIQCBISCg5UYWdBbmRU",
            "cmFja1BybxAJEhYKElZtZGFDaGFubmVsQmluZGluZxAKEhsKF1ZtZGFDaGFu",
            "bmVsQmluZGluZ0xpZ2h0EAsSDwoLVGV4dENoYW5uZWwQDBIUChBPZmZsaW5l",
            "QW5hbHl0aWNzEA0SEAoMRmlyZURldGVjdG9yEA4SEQoNU21va2VEZXRlY3Rv",
            "chAPEhAKDEZhY2VSZWFsdGltZRAQEg8KC0xQUlJlYWx0aW1lEBESEQoNUGVv",
            "cGxlQ291bnRlchASEhEKDVF1ZXVlRGV0ZWN0b3IQExIZChVOZXVyb0ZlYXR1",
            "cmVFeHRyYWN0b3IQFBIQCgxQb3NlRGV0ZWN0b3IQFRIWChJXYXRlckxldmVs",
            "RGV0ZWN0b3IQFhIPCgtQUEVEZXRlY3RvchAXEggKBEFDRkEQHBIMCghBQ0ZB",
            "QXJlYRAdEhIKDkFDRkFDb250cm9sbGVyEB4SDQoJQUNGQUZlbmNlEBoSEQoN",
            "QUNGQUdyb3VwQXJlYRAfEgwKCEFDRkFMb2NrECASDAoIQUNGQUxvb3AQIRIO",
            "CgpBQ0ZBUmVhZGVyEBgSDQoJQUNGQVJlbGF5ECISDgoKQUNGQVNlbnNvchAZ",
            "EiIKHVVOS05PV05fTElDRU5TRURfRkVBVFVSRV9UWVBFEI9OGgIYATLVDAoO",
            "TGljZW5zZVNlcnZpY2USdAoKTGljZW5zZUtleRInLmF4eG9uc29mdC5ibC5s",
            "aWNlbnNlLkxpY2Vuc2VLZXlSZXF1ZXN0GiguYXh4b25zb2Z0LmJsLmxpY2Vu",
            "c2UuTGljZW5zZUtleVJlc3BvbnNlIhOC0+STAg0SCy92MS9saWNlbnNlEooB",
            "CgxSZXN0cmljdGlvbnMSKS5heHhvbnNvZnQuYmwubGljZW5zZS5SZXN0cmlj",
            "dGlvbnNSZXF1ZXN0GiouYXh4b25zb2Z0LmJsLmxpY2Vuc2UuUmVzdHJpY3Rp",
            "b25zUmVzcG9uc2UiI4gCAYLT5JMCGhIYL3YxL2xpY2Vuc2UvcmVzdHJpY3Rp",
            "b25zEqgBChVHZXRHbG9iYWxSZXN0cmljdGlvbnMSMi5heHhvbnNvZnQuYmwu",
            "bGljZW5zZS5HZXRHbG9iYWxSZXN0cmljdGlvbnNSZXF1ZXN0GjMuYXh4b25z",
            "b2Z0LmJsLmxpY2Vuc2UuR2V0R2xvYmFsUmVzdHJpY3Rpb25zUmVzcG9uc2Ui",
            "JoLT5JMCIBIeL3YxL2xpY2Vuc2UvZ2xvYmFsUmVzdHJpY3Rpb25zEqIBChNH",
            "ZXROb2RlUmVzdHJpY3Rpb25zEjAuYXh4b25zb2Z0LmJsLmxpY2Vuc2UuR2V0",
            "Tm9kZVJlc3RyaWN0aW9uc1JlcXVlc3QaMS5heHhvbnNvZnQuYmwubGljZW5z",
            "ZS5HZXROb2RlUmVzdHJpY3Rpb25zUmVzcG9uc2UiJILT5JMCHhIcL3YxL2xp",
            "Y2Vuc2Uvbm9kZVJlc3RyaWN0aW9uczABEqABChREaXN0cmlidXRlTGljZW5z",
            "ZUtleRIxLmF4eG9uc29mdC5ibC5saWNlbnNlLkRpc3RyaWJ1dGVMaWNlbnNl",
            "S2V5UmVxdWVzdBoyLmF4eG9uc29mdC5ibC5saWNlbnNlLkRpc3RyaWJ1dGVM",
            "aWNlbnNlS2V5UmVzcG9uc2UiIYLT5JMCGyIWL3YxL2xpY2Vuc2U6ZGlzdHJp",
            "YnV0ZToBKhKIAQoORHJvcExpY2Vuc2VLZXkSKy5heHhvbnNvZnQuYmwubGlj",
            "ZW5zZS5Ecm9wTGljZW5zZUtleVJlcXVlc3QaLC5heHhvbnNvZnQuYmwubGlj",
            "ZW5zZS5Ecm9wTGljZW5zZUtleVJlc3BvbnNlIhuC0+STAhUiEC92MS9saWNl",
            "bnNlOmRyb3A6ASoSpwEKEklzUG9zc2libGVUb0xhdW5jaBIvLmF4eG9uc29m",
            "dC5ibC5saWNlbnNlLklzUG9zc2libGVUb0xhdW5jaFJlcXVlc3QaMC5heHhv",
            "bnNvZnQuYmwubGljZW5zZS5Jc1Bvc3NpYmxlVG9MYXVuY2hSZXNwb25zZSIu",
            "gtPkkwIoIiMvdjEvbGljZW5zZTp2ZXJpZnlMYXVuY2hQb3NzaWJpbGl0eToB",
            "KhKFAQoOTGljZW5zZUtleUluZm8SKy5heHhvbnNvZnQuYmwubGljZW5zZS5M",
            "aWNlbnNlS2V5SW5mb1JlcXVlc3QaLC5heHhvbnNvZnQuYmwubGljZW5zZS5M",
            "aWNlbnNlS2V5SW5mb1Jlc3BvbnNlIhiC0+STAhISEC92MS9saWNlbnNlOmlu",
            "Zm8SogEKF0dldERvbWFpbkxpY2Vuc2VLZXlJbmZvEjQuYXh4b25zb2Z0LmJs",
            "LmxpY2Vuc2UuR2V0RG9tYWluTGljZW5zZUtleUluZm9SZXF1ZXN0GjUuYXh4",
            "b25zb2Z0LmJsLmxpY2Vuc2UuR2V0RG9tYWluTGljZW5zZUtleUluZm9SZXNw",
            "b25zZSIagtPkkwIUEhIvdjEvbGljZW5zZS9kb21haW4ShAEKFUNyZWF0ZUxp",
            "Y2Vuc2VEb2N1bWVudBIyLmF4eG9uc29mdC5ibC5saWNlbnNlLkNyZWF0ZUxp",
            "Y2Vuc2VEb2N1bWVudFJlcXVlc3QaMy5heHhvbnNvZnQuYmwubGljZW5zZS5D",
            "cmVhdGVMaWNlbnNlRG9jdW1lbnRSZXNwb25zZSIAMAESZAoLR2V0SG9zdElu",
            "Zm8SKC5heHhvbnNvZnQuYmwubGljZW5zZS5HZXRIb3N0SW5mb1JlcXVlc3Qa",
            "KS5heHhvbnNvZnQuYmwubGljZW5zZS5HZXRIb3N0SW5mb1Jlc3BvbnNlIgBC",
            "JFoiYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQvYmwvbGljZW5zZWIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes, resolves the schema's imports against this array, and
      // binds C# types by position. The outer info takes the two top-level enums, no extensions,
      // and 33 message entries in schema order. Each entry gives the type, its parser, property
      // names matched in turn to the schema's fields, oneof names, nested enums and nested infos.
      // A null name list marks a fieldless message, as for the seven request types such as
      // GetHostInfoRequest. A null nested item is a nested type with no C# class. Names such as
      // Restrictions_ must equal the C# property exactly, since accessors are found by that name.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.License.StatusReflection.Descriptor, global::Google.Api.AnnotationsReflection.Descriptor, global::Google.Rpc.StatusReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.License.LicenseServiceStatus), typeof(global::Norvivio.Bl.License.LicensedFeatureType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.Node), global::Norvivio.Bl.License.Node.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.NodeRef), global::Norvivio.Bl.License.NodeRef.Parser, new[]{ "Name", "FriendlyName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.Restriction), global::Norvivio.Bl.License.Restriction.Parser, new[]{ "Feature", "Vendor", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.Restrictions), global::Norvivio.Bl.License.Restrictions.Parser, new[]{ "Restrictions_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.ValidPeriod), global::Norvivio.Bl.License.ValidPeriod.Parser, new[]{ "SinceTime", "TillTime", "Since", "Till" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.LicenseKeyRequest), global::Norvivio.Bl.License.LicenseKeyRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.RestrictionsRequest), global::Norvivio.Bl.License.RestrictionsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.DistributeLicenseKeyRequest), global::Norvivio.Bl.License.DistributeLicenseKeyRequest.Parser, new[]{ "Key" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.DropLicenseKeyRequest), global::Norvivio.Bl.License.DropLicenseKeyRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.IsPossibleToLaunchRequest), global::Norvivio.Bl.License.IsPossibleToLaunchRequest.Parser, new[]{ "ServiceName", "Quantity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.LicenseKeyInfoRequest), global::Norvivio.Bl.License.LicenseKeyInfoRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.LicenseKeyResponse), global::Norvivio.Bl.License.LicenseKeyResponse.Parser, new[]{ "LicenseKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.RestrictionsResponse), global::Norvivio.Bl.License.RestrictionsResponse.Parser, new[]{ "Restrictions", "AvailableRestrictions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.AttributesMap), global::Norvivio.Bl.License.AttributesMap.Parser, new[]{ "Attributes" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.Constraint), global::Norvivio.Bl.License.Constraint.Parser, new[]{ "Feature", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.Constraints), global::Norvivio.Bl.License.Constraints.Parser, new[]{ "Constraints_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.LeaseInfo), global::Norvivio.Bl.License.LeaseInfo.Parser, new[]{ "Feature", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.LeasesInfo), global::Norvivio.Bl.License.LeasesInfo.Parser, new[]{ "LeasesInfo_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetGlobalRestrictionsRequest), global::Norvivio.Bl.License.GetGlobalRestrictionsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetGlobalRestrictionsResponse), global::Norvivio.Bl.License.GetGlobalRestrictionsResponse.Parser, new[]{ "Constraints" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetNodeRestrictionsRequest), global::Norvivio.Bl.License.GetNodeRestrictionsRequest.Parser, new[]{ "Nodes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.NodeRestrictions), global::Norvivio.Bl.License.NodeRestrictions.Parser, new[]{ "Acquired", "Total" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetNodeRestrictionsResponse), global::Norvivio.Bl.License.GetNodeRestrictionsResponse.Parser, new[]{ "NodeRef", "Restrictions", "RpcFailure" }, new[]{ "Response" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.DistributeLicenseKeyResponse), global::Norvivio.Bl.License.DistributeLicenseKeyResponse.Parser, new[]{ "Distributed", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.DropLicenseKeyResponse), global::Norvivio.Bl.License.DropLicenseKeyResponse.Parser, new[]{ "Dropped", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.IsPossibleToLaunchResponse), global::Norvivio.Bl.License.IsPossibleToLaunchResponse.Parser, new[]{ "IsPossible", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.LicenseKeyInfoResponse), global::Norvivio.Bl.License.LicenseKeyInfoResponse.Parser, new[]{ "SerialNumber", "Type", "IsLicenseExpiring", "LsStatus", "ValidPeriod", "ConstraintAttributes", "Error", "ProductType", "OemName" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetDomainLicenseKeyInfoRequest), global::Norvivio.Bl.License.GetDomainLicenseKeyInfoRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetDomainLicenseKeyInfoResponse), global::Norvivio.Bl.License.GetDomainLicenseKeyInfoResponse.Parser, new[]{ "Responses" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetDomainLicenseKeyInfoResponse.Types.NodeResponse), global::Norvivio.Bl.License.GetDomainLicenseKeyInfoResponse.Types.NodeResponse.Parser, new[]{ "Node", "KeyInfo", "RpcFailure" }, new[]{ "Response" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.CreateLicenseDocumentRequest), global::Norvivio.Bl.License.CreateLicenseDocumentRequest.Parser, new[]{ "Nodes", "AssignAttributes", "GlobalConstraints", "NodeConstraints", "Format", "ChunkSizeKb" }, null, new[]{ typeof(global::Norvivio.Bl.License.CreateLicenseDocumentRequest.Types.Format) }, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.CreateLicenseDocumentResponse), global::Norvivio.Bl.License.CreateLicenseDocumentResponse.Parser, new[]{ "TotalSizeBytes", "ChunkIndex", "ChunkData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetHostInfoRequest), global::Norvivio.Bl.License.GetHostInfoRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.License.GetHostInfoResponse), global::Norvivio.Bl.License.GetHostInfoResponse.Parser, new[]{ "Osname", "Hwinfo" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
