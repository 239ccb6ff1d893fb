#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Mmexport {

  /// <summary>Holder for reflection information generated from norvivio/bl/mmexport/Export.proto</summary>
  public static class ExportReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/mmexport/Export.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field filled by the static constructor. The CLR runs that constructor before
      // this getter can execute, so a caller never sees the field unset. If the constructor
      // throws, because the Base64 text is malformed or the library rejects the descriptor, the
      // type is left unusable. Every later read of this property then throws
      // TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Backing store for Descriptor. In the code shown, it is written only by the static
    /// constructor, once per application domain. After that it holds the single shared
    /// FileDescriptor instance that every caller receives. Because nothing else assigns it, all
    /// message types in this namespace that reach their descriptor through this class see the same
    /// object and its shared type tables.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, under the runtime's type-initialization lock, so concurrent first reads of
    /// Descriptor still build the descriptor only once. The two steps must stay in this order: the
    /// bytes are decoded first, and the descriptor is built from them second. While building, the
    /// constructor reads the Descriptor properties of the annotations, Duration and Primitives
    /// reflection classes. That triggers their own static initialization first, so those
    /// descriptors exist before this one links to them. It also touches each message type's Parser
    /// property.
    /// </summary>
    static ExportReflection() {
      // The chunks are concatenated into one Base64 string before decoding. The split into
      // separate literals only keeps each source line short and has no meaning of its own.
      // Convert.FromBase64String throws FormatException on a character outside the Base64 alphabet
      // or a bad total length. Such an exception escapes the static constructor and leaves the
      // class unusable. Editing, reordering or dropping any chunk changes the decoded bytes, and
      // the descriptor the library builds from them no longer matches the CLR types listed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJheHhvbnNvZnQvYmwvbW1leHBvcnQvRXhwb3J0LnByb3RvEhVheHhvbnNv",
            "ZnQuYmwubW1leHBvcnQaHGdvb2dsZS9hcGkvYW5ub3RhdGlvbnMucHJvdG8a",
            "Hmdvb2dsZS9wcm90b2J1Zi9kdXJhdGlvbi5wcm90bxonYXh4b25zb2Z0L2Js",
            "L3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvIkQKCFZpZXdBcmVhEgwKBGxl",
            "ZnQYASABKAISCwoDdG9wGAIgASgCEg0KBXJpZ2h0GAMgASgCEg4KBmJvdHRv",
            "bRgEIAEoAiJZCgtGb2N1c09iamVjdBIMCgRpdGVtGAEgASgJEg0KBWltYWdl",
            "GAIgASgJEi0KBGFyZWEYAyABKAsyHy5heHhvbnNvZnQuYmwubW1leHBvcnQu",
            "Vmlld0FyZWEiRAoJQ29sb3JJbmZvEgsKA3JlZBgBIAEoAhINCgVncmVlbhgC",
            "IAEoAhIMCgRibHVlGAMgASgCEg0KBWFscGhhGAQgASgCIkEKCU1hc2tTcGFj",
            "ZRI0CgVzcGFjZRgBIAMoCzIlLmF4eG9uc29mdC5ibC5wcmltaXRpdmUuU2lt",
            "cGxlUG9seWdvbiK6AgoLRmlzaGV5ZUluZm8SDAoEbGVmdBgBIAEoAhILCgN0",
            "b3AYAiABKAISDQoFcmlnaHQYAyABKAISDgoGYm90dG9tGAQgASgCEgsKA2Zv",
            "dhgFIAEoAhILCgNwYW4YBiABKAISDAoEdGlsdBgHIAEoAhISCgp2aWV3X2Fu",
            "Z2xlGAggASgCEhIKCmRlc3Rfd2lkdGgYCSABKAUSEwoLZGVzdF9oZWlnaHQY",
            "CiABKAUSOQoMY2FtZXJhX3BsYWNlGAsgASgOMiMuYXh4b25zb2Z0LmJsLm1t",
            "ZXhwb3J0LkVDYW1lcmFQbGFjZRITCgtjYW1lcmFfbGVucxgMIAEoCRI8Cgxk",
            "aXNwbGF5X21vZGUYDSABKA4yJi5heHhvbnNvZnQuYmwubW1leHBvcnQuRUZp",
            "c2hleWVEaXNwbGF5IicKCVRpbWVMYXBzZRILCgNmcHMYASABKAISDQoFc3Bl",
            "ZWQYAiABKAIiSwoNRXh0ZXJuYWxGcmFtZRIRCgl0aW1lc3RhbXAYASABKAkS",
            "DQoFaW1hZ2UYAiABKAwSGAoQdHJ5X2Zyb21fYXJjaGl2ZRgDIAEoCCIsCgtU",
            "cmFja0ZpbHRlchINCgVhbGxvdxgCIAEoCBIOCgZ0cmFja3MYAyADKA0iggUK",
            "DVNvdXJjZVNldHRpbmcSNAoJY3JvcF9hcmVhGAEgASgLMh8uYXh4b25zb2Z0",
            "LmJsLm1tZXhwb3J0LlZpZXdBcmVhSAASNgoKbWFza19zcGFjZRgCIAEoCzIg",
            "LmF4eG9uc29mdC5ibC5tbWV4cG9ydC5NYXNrU3BhY2VIABI6CgxmaXNoZXll",
            "X2luZm8YAyABKAsyIi5heHhvbnNvZnQuYmwubW1leHBvcnQuRmlzaGV5ZUlu",
            "Zm9IABI1Cgp0ZXh0X3BsYWNlGAQgASgLMh8uYXh4b25zb2Z0LmJsLm1tZXhw",
            "b3J0LlZpZXdBcmVhSAASNgoKdGV4dF9jb2xvchgFIAEoCzIgLmF4eG9uc29m",
            "dC5ibC5tbWV4cG9ydC5Db2xvckluZm9IABIXCg1tYXNrX2RldGVjdG9yGAYg",
            "ASgJSAASNwoLdHJhY2tfY29sb3IYByABKAsyIC5heHhvbnNvZnQuYmwubW1l",
            "eHBvcnQuQ29sb3JJbmZvSAASPAoQdGV4dF9wbGFjZV9jb2xvchgIIAEoCzIg",
            "LmF4eG9uc29mdC5ibC5tbWV4cG9ydC5Db2xvckluZm9IABJBChN2ZXJ0aWNh",
            "bF90ZXh0X2FsaWduGAkgASgOMiIuYXh4b25zb2Z0LmJsLm1tZXhwb3J0LkVU",
            "ZXh0QWxpZ25WSAASQAoSaG9yaXpvbl90ZXh0X2FsaWduGAogASgOMiIuYXh4",
            "b25zb2Z0LmJsLm1tZXhwb3J0LkVUZXh0QWxpZ25ISAASOAoKcmVzb2x1dGlv",
            "bhgLIAEoDjIiLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5FUmVzb2x1dGlvbkgA",
            "QgkKB3NldHRpbmcipAQKD1NuYXBzaG90U2V0dGluZxI3CgpwZGZfbGF5b3V0",
            "GAEgASgOMiEuYXh4b25zb2Z0LmJsLm1tZXhwb3J0LkVQZGZMYXlvdXRIABI5",
            "Cg5zbmFwc2hvdF9wbGFjZRgCIAEoCzIfLmF4eG9uc29mdC5ibC5tbWV4cG9y",
            "dC5WaWV3QXJlYUgAEjgKDWNvbW1lbnRfcGxhY2UYAyABKAsyHy5heHhvbnNv",
            "ZnQuYmwubW1leHBvcnQuVmlld0FyZWFIABI6Cg90aW1lc3RhbXBfcGxhY2UY",
            "BCABKAsyHy5heHhvbnNvZnQuYmwubW1leHBvcnQuVmlld0FyZWFIABI3Cglm",
            "YWNlX2luZm8YBSABKAsyIi5heHhvbnNvZnQuYmwubW1leHBvcnQuRm9jdXNP",
            "YmplY3RIABI4CgpwbGF0ZV9pbmZvGAYgASgLMiIuYXh4b25zb2Z0LmJsLm1t",
            "ZXhwb3J0LkZvY3VzT2JqZWN0SAASOgoOcGRmX3RleHRfY29sb3IYByABKAsy",
            "IC5heHhvbnNvZnQuYmwubW1leHBvcnQuQ29sb3JJbmZvSAASMwoIcGRmX2Zv",
            "bnQYCCABKAsyHy5heHhvbnNvZnQuYmwubW1leHBvcnQuRm9udEluZm9IABI4",
            "CghzbmFwc2hvdBgJIAEoCzIkLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5FeHRl",
            "cm5hbEZyYW1lSABCCQoHc2V0dGluZyKrAwoNU3RyZWFtU2V0dGluZxI4Cg12",
            "aWRlb19xdWFsaXR5GAEgASgOMh8uYXh4b25zb2Z0LmJsLm1tZXhwb3J0LkVR",
            "dWFsaXR5SAASOQoLdmlkZW9fY29kZWMYAiABKA4yIi5heHhvbnNvZnQuYmwu",
            "bW1leHBvcnQuRVZpZGVvQ29kZWNIABI4Cg1hdWRpb19xdWFsaXR5GAMgASgO",
            "Mh8uYXh4b25zb2Z0LmJsLm1tZXhwb3J0LkVRdWFsaXR5SAASOQoLYXVkaW9f",
            "Y29kZWMYBCABKA4yIi5heHhvbnNvZnQuYmwubW1leHBvcnQuRUF1ZGlvQ29k",
            "ZWNIABJBCg9mcmFtZV9mcmVxdWVuY3kYBSABKA4yJi5heHhvbnNvZnQuYmwu",
            "bW1leHBvcnQuRUZyYW1lRnJlcXVlbmN5SAASNgoKdGltZV9sYXBzZRgGIAEo",
            "CzIgLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5UaW1lTGFwc2VIABISCghwYXNz",
            "d29yZBgHIAEoCUgAEhYKDHJlamVjdF9hdWRpbxgIIAEoCEgAQgkKB3NldHRp",
            "bmcivQMKDFN1YnRpdGxlSW5mbxI8CgdkZXRhaWxzGAEgAygOMisuYXh4b25z",
            "b2Z0LmJsLm1tZXhwb3J0LlN1YnRpdGxlSW5mby5FRW50aXR5EkUKEGNvbW1v",
            "bl9pbmZvX21vZGUYAiABKA4yKy5heHhvbnNvZnQuYmwubW1leHBvcnQuU3Vi",
            "dGl0bGVJbmZvLkVNZXRob2QSRQoQc3RyZWFtX2RhdGFfbW9kZRgDIAEoDjIr",
            "LmF4eG9uc29mdC5ibC5tbWV4cG9ydC5TdWJ0aXRsZUluZm8uRU1ldGhvZBIb",
            "ChNjb21tb25faW5mb19wYXR0ZXJuGAQgASgJIpEBCgdFRW50aXR5EhAKDFNF",
            "X1RJTUVTVEFNUBAAEg4KClNFX0NPTU1FTlQQARIPCgtTRV9CT09LTUFSSxAC",
            "Eg0KCVNFX0FVVEhPUhADEhAKDFNFX0NBTUVSQV9JRBAEEhIKDlNFX0NBTUVS",
            "QV9OQU1FEAUSDwoLU0VfTE9DQVRJT04QBhINCglTRV9TVFJFQU0QByIwCgdF",
            "TWV0aG9kEgsKB1NNX05PTkUQABILCgdTTV9TT0ZUEAESCwoHU01fSEFSRBAC",
            "IjUKCEZvbnRJbmZvEgwKBGZhY2UYASABKAkSDAoEc2l6ZRgCIAEoAhINCgVz",
            "dHlsZRgDIAEoBSK1AwoNQ29tbW9uU2V0dGluZxIRCgdjb21tZW50GAEgASgJ",
            "SAASGgoQdGltZXN0YW1wX2Zvcm1hdBgCIAEoCUgAEjUKCnRleHRfcGxhY2UY",
            "AyABKAsyHy5heHhvbnNvZnQuYmwubW1leHBvcnQuVmlld0FyZWFIABI2Cgp0",
            "ZXh0X2NvbG9yGAQgASgLMiAuYXh4b25zb2Z0LmJsLm1tZXhwb3J0LkNvbG9y",
            "SW5mb0gAEhsKDWJ1cm5fc3VidGl0bGUYBSABKAhCAhgBSAASFAoKYXBwbHlf",
            "bWFzaxgGIAEoCEgAEhUKC2ludmVydF9tYXNrGAcgASgISAASEgoIdGltZXpv",
            "bmUYCCABKAVIABITCglmaWxlX25hbWUYCSABKAlIABI8Cg1zdWJ0aXRsZV9j",
            "YXN0GAogASgLMiMuYXh4b25zb2Z0LmJsLm1tZXhwb3J0LlN1YnRpdGxlSW5m",
            "b0gAEi8KBGZvbnQYCyABKAsyHy5heHhvbnNvZnQuYmwubW1leHBvcnQuRm9u",
            "dEluZm9IABIZCg9oaWdobGlnaHRfYXJlYXMYDCABKAhIAEIJCgdzZXR0aW5n",
            "IuQBCghMaXZlTW9kZRI3Cgdzb3VyY2VzGAEgAygLMiYuYXh4b25zb2Z0LmJs",
            "Lm1tZXhwb3J0LkxpdmVNb2RlLlNvdXJjZRIrCghkdXJhdGlvbhgCIAEoCzIZ",
            "Lmdvb2dsZS5wcm90b2J1Zi5EdXJhdGlvbhIQCghkaXNjcmV0ZRgDIAEoCBpg",
            "CgZTb3VyY2USDgoGb3JpZ2luGAEgASgJEjYKCHNldHRpbmdzGAIgAygLMiQu",
            "YXh4b25zb2Z0LmJsLm1tZXhwb3J0LlNvdXJjZVNldHRpbmcSDgoGdHJhY2tz",
            "GAMgAygJIpsECgtBcmNoaXZlTW9kZRI6Cgdzb3VyY2VzGAEgAygLMikuYXh4",
            "b25zb2Z0LmJsLm1tZXhwb3J0LkFyY2hpdmVNb2RlLlNvdXJjZRIXCg9zdGFy",
            "dF90aW1lc3RhbXAYAiABKAkSFQoNZW5kX3RpbWVzdGFtcBgDIAEoCRI4Cg10",
            "aW1lbGluZV9tYXNrGAQgAygLMiEuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5U",
            "aW1lUmFuZ2USEAoIZGlzY3JldGUYBSABKAga0wIKBlNvdXJjZRIOCgZvcmln",
            "aW4YASABKAkSEAoIc3RvcmFnZXMYAiADKAkSNgoIc2V0dGluZ3MYAyADKAsy",
            "JC5heHhvbnNvZnQuYmwubW1leHBvcnQuU291cmNlU2V0dGluZxI4Cg10aW1l",
            "bGluZV9tYXNrGAQgAygLMiEuYXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5UaW1l",
            "UmFuZ2USDgoGdHJhY2tzGAUgAygJEk4KC21hc2tfZmlsdGVyGAYgAygLMjku",
            "YXh4b25zb2Z0LmJsLm1tZXhwb3J0LkFyY2hpdmVNb2RlLlNvdXJjZS5NYXNr",
            "RmlsdGVyRW50cnkaVQoPTWFza0ZpbHRlckVudHJ5EgsKA2tleRgBIAEoCRIx",
            "CgV2YWx1ZRgCIAEoCzIiLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5UcmFja0Zp",
            "bHRlcjoCOAEisAEKDFNuYXBzaG90VHlwZRI7CgZmb3JtYXQYASABKA4yKy5h",
            "eHhvbnNvZnQuYmwubW1leHBvcnQuU25hcHNob3RUeXBlLkVGb3JtYXQSOAoI",
            "c2V0dGluZ3MYAiADKAsyJi5heHhvbnNvZnQuYmwubW1leHBvcnQuU25hcHNo",
            "b3RTZXR0aW5nIikKB0VGb3JtYXQSCwoHREVGQVVMVBAAEggKBEpQRUcQARIH",
            "CgNQREYQAiK7AQoKU3RyZWFtVHlwZRI5CgZmb3JtYXQYASABKA4yKS5heHhv",
            "bnNvZnQuYmwubW1leHBvcnQuU3RyZWFtVHlwZS5FRm9ybWF0EjYKCHNldHRp",
            "bmdzGAIgAygLMiQuYXh4b25zb2Z0LmJsLm1tZXhwb3J0LlN0cmVhbVNldHRp",
            "bmciOgoHRUZvcm1hdBILCgdERUZBVUxUEAASBwoDTUtWEAESBwoDQVZJEAIS",
            "BwoDRVhFEAMSBwoDTVA0EAQiwAMKB09wdGlvbnMSLwoEbGl2ZRgBIAEoCzIf",
            "LmF4eG9uc29mdC5ibC5tbWV4cG9ydC5MaXZlTW9kZUgAEjUKB2FyY2hpdmUY",
            "AiABKAsyIi5heHhvbnNvZnQuYmwubW1leHBvcnQuQXJjaGl2ZU1vZGVIABI3",
            "CghzbmFwc2hvdBgDIAEoCzIjLmF4eG9uc29mdC5ibC5tbWV4cG9ydC5TbmFw",
            "c2hvdFR5cGVIARIzCgZzdHJlYW0YBCABKAsyIS5heHhvbnNvZnQuYmwubW1l",
            "eHBvcnQuU3RyZWFtVHlwZUgBEjYKCHNldHRpbmdzGAUgAygLMiQuYXh4b25z",
            "b2Z0LmJsLm1tZXhwb3J0LkNvbW1vblNldHRpbmcSFQoNbWF4X2ZpbGVfc2l6",
            "ZRgGIAEoBBIUCgxjbG91ZF9leHBvcnQYByABKAgSJAocc3RvcmVfcmVzdWx0",
            "X2J5X2V4cG9ydF9hZ2VudBgIIAEoCBIaChJleHRlcm5hbF9kaXJlY3RvcnkY",
            "CSABKAkSIQoZZXhwb3J0X2FnZW50X2FjY2Vzc19wb2ludBhkIAEoCUIGCgRt",
            "b2RlQg0KC291dHB1dF90eXBlKjoKDEVDYW1lcmFQbGFjZRIOCgpDUF9DRUlM",
            "SU5HEAASCwoHQ1BfV0FMTBABEg0KCUNQX0dST1VORBACKi8KD0VGaXNoZXll",
            "RGlzcGxheRIKCgZGRF9QVFoQABIQCgxGRF9QRVJJTUVURVIQASovCgpFUGRm",
            "TGF5b3V0Eg8KC1BMX1BPUlRSQUlUEAASEAoMUExfTEFORFNDQVBFEAEqlgEK",
            "CEVRdWFsaXR5EhIKDkNfQkVTVF9RVUFMSVRZEAASEgoOQ19GSU5FX1FVQUxJ",
            "VFkQARISCg5DX0dPT0RfUVVBTElUWRACEgwKCENfTk9STUFMEAMSEAoMQ19T",
            "TUFMTF9TSVpFEAQSDwoLQ19USU5ZX1NJWkUQBRIPCgtDX0JFU1RfU0laRRAG",
            "EgwKCENfTUVESVVNEAcqRgoLRVZpZGVvQ29kZWMSDgoKVkNfREVGQVVMVBAA",
            "EgwKCFZDX01KUEVHEAESDAoIVkNfTVBFRzQQAhILCgdWQ19IMjY0EAMqNgoL",
            "RUF1ZGlvQ29kZWMSDgoKQUNfREVGQVVMVBAAEgsKB0FDX0c3MTEQARIKCgZB",
            "Q19NUDIQAipOCg9FRnJhbWVGcmVxdWVuY3kSDwoLRkZfT1JJR0lOQUwQABIL",
            "CgdGRl9IQUxGEAESDgoKRkZfUVVBUlRFUhACEg0KCUZGX09DVEFOVBADKjQK",
            "C0VUZXh0QWxpZ25WEgwKCFZfQk9UVE9NEAASDAoIVl9DRU5URVIQARIJCgVW",
            "X1RPUBACKjQKC0VUZXh0QWxpZ25IEgwKCEhfQ0VOVEVSEAASCgoGSF9MRUZU",
            "EAESCwoHSF9SSUdIVBACKrYBCgtFUmVzb2x1dGlvbhIJCgVSXzB4MBAAEg0K",
            "CVJfMzIweDI0MBABEg0KCVJfNDI2eDI0MBACEg0KCVJfNjQweDM2MBADEg0K",
            "CVJfNjQweDQ4MBAEEg0KCVJfODU0eDQ4MBAFEg4KClJfMTAyNHg3NjgQBhIO",
            "CgpSXzEyODB4NzIwEAcSDwoLUl8xOTIweDEwODAQCBIPCgtSXzI1NjB4MTQ0",
            "MBAJEg8KC1JfMzg0MHgyMTYwEApCJVojYml0YnVja2V0Lm9yZy9BeHhvbnNv",
            "ZnQvYmwvbW1leHBvcnRiBnByb3RvMw=="));
      // The arguments are, in order: the decoded bytes, the dependency descriptors, then the type
      // table. The table lists ten top-level enum types, passes null for extensions, and gives
      // nineteen message entries paired with descriptor messages by position, so their order must
      // not change. Each entry carries the type, its parser, its property names in field order,
      // its oneof names and its nested enums and messages. For example, Options lists ten
      // properties and the oneofs Mode and OutputType. The null slot under ArchiveMode.Source
      // marks a nested type with no CLR class.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Mmexport.ECameraPlace), typeof(global::Norvivio.Bl.Mmexport.EFisheyeDisplay), typeof(global::Norvivio.Bl.Mmexport.EPdfLayout), typeof(global::Norvivio.Bl.Mmexport.EQuality), typeof(global::Norvivio.Bl.Mmexport.EVideoCodec), typeof(global::Norvivio.Bl.Mmexport.EAudioCodec), typeof(global::Norvivio.Bl.Mmexport.EFrameFrequency), typeof(global::Norvivio.Bl.Mmexport.ETextAlignV), typeof(global::Norvivio.Bl.Mmexport.ETextAlignH), typeof(global::Norvivio.Bl.Mmexport.EResolution), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ViewArea), global::Norvivio.Bl.Mmexport.ViewArea.Parser, new[]{ "Left", "Top", "Right", "Bottom" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.FocusObject), global::Norvivio.Bl.Mmexport.FocusObject.Parser, new[]{ "Item", "Image", "Area" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ColorInfo), global::Norvivio.Bl.Mmexport.ColorInfo.Parser, new[]{ "Red", "Green", "Blue", "Alpha" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.MaskSpace), global::Norvivio.Bl.Mmexport.MaskSpace.Parser, new[]{ "Space" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.FisheyeInfo), global::Norvivio.Bl.Mmexport.FisheyeInfo.Parser, new[]{ "Left", "Top", "Right", "Bottom", "Fov", "Pan", "Tilt", "ViewAngle", "DestWidth", "DestHeight", "CameraPlace", "CameraLens", "DisplayMode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.TimeLapse), global::Norvivio.Bl.Mmexport.TimeLapse.Parser, new[]{ "Fps", "Speed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ExternalFrame), global::Norvivio.Bl.Mmexport.ExternalFrame.Parser, new[]{ "Timestamp", "Image", "TryFromArchive" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.TrackFilter), global::Norvivio.Bl.Mmexport.TrackFilter.Parser, new[]{ "Allow", "Tracks" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.SourceSetting), global::Norvivio.Bl.Mmexport.SourceSetting.Parser, new[]{ "CropArea", "MaskSpace", "FisheyeInfo", "TextPlace", "TextColor", "MaskDetector", "TrackColor", "TextPlaceColor", "VerticalTextAlign", "HorizonTextAlign", "Resolution" }, new[]{ "Setting" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.SnapshotSetting), global::Norvivio.Bl.Mmexport.SnapshotSetting.Parser, new[]{ "PdfLayout", "SnapshotPlace", "CommentPlace", "TimestampPlace", "FaceInfo", "PlateInfo", "PdfTextColor", "PdfFont", "Snapshot" }, new[]{ "Setting" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.StreamSetting), global::Norvivio.Bl.Mmexport.StreamSetting.Parser, new[]{ "VideoQuality", "VideoCodec", "AudioQuality", "AudioCodec", "FrameFrequency", "TimeLapse", "Password", "RejectAudio" }, new[]{ "Setting" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.SubtitleInfo), global::Norvivio.Bl.Mmexport.SubtitleInfo.Parser, new[]{ "Details", "CommonInfoMode", "StreamDataMode", "CommonInfoPattern" }, null, new[]{ typeof(global::Norvivio.Bl.Mmexport.SubtitleInfo.Types.EEntity), typeof(global::Norvivio.Bl.Mmexport.SubtitleInfo.Types.EMethod) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.FontInfo), global::Norvivio.Bl.Mmexport.FontInfo.Parser, new[]{ "Face", "Size", "Style" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.CommonSetting), global::Norvivio.Bl.Mmexport.CommonSetting.Parser, new[]{ "Comment", "TimestampFormat", "TextPlace", "TextColor", "BurnSubtitle", "ApplyMask", "InvertMask", "Timezone", "FileName", "SubtitleCast", "Font", "HighlightAreas" }, new[]{ "Setting" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.LiveMode), global::Norvivio.Bl.Mmexport.LiveMode.Parser, new[]{ "Sources", "Duration", "Discrete" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.LiveMode.Types.Source), global::Norvivio.Bl.Mmexport.LiveMode.Types.Source.Parser, new[]{ "Origin", "Settings", "Tracks" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ArchiveMode), global::Norvivio.Bl.Mmexport.ArchiveMode.Parser, new[]{ "Sources", "StartTimestamp", "EndTimestamp", "TimelineMask", "Discrete" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.ArchiveMode.Types.Source), global::Norvivio.Bl.Mmexport.ArchiveMode.Types.Source.Parser, new[]{ "Origin", "Storages", "Settings", "TimelineMask", "Tracks", "MaskFilter" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.SnapshotType), global::Norvivio.Bl.Mmexport.SnapshotType.Parser, new[]{ "Format", "Settings" }, null, new[]{ typeof(global::Norvivio.Bl.Mmexport.SnapshotType.Types.EFormat) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.StreamType), global::Norvivio.Bl.Mmexport.StreamType.Parser, new[]{ "Format", "Settings" }, null, new[]{ typeof(global::Norvivio.Bl.Mmexport.StreamType.Types.EFormat) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Mmexport.Options), global::Norvivio.Bl.Mmexport.Options.Parser, new[]{ "Live", "Archive", "Snapshot", "Stream", "Settings", "MaxFileSize", "CloudExport", "StoreResultByExportAgent", "ExternalDirectory", "ExportAgentAccessPoint" }, new[]{ "Mode", "OutputType" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
