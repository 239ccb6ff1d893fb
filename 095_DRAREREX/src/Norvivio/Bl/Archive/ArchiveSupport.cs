#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Archive {

  /// <summary>Holder for reflection information generated from norvivio/bl/archive/ArchiveSupport.proto</summary>
  public static class ArchiveSupportReflection {

    #region Descriptor
    /// <summary>
    /// Written only by the static constructor, so it is set before any code can read it through
    /// Descriptor; no other member assigns it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Readers never see null here: the runtime runs the static constructor before the first access
    /// to any static member of this class. If that constructor threw, every access raises
    /// TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Plain field read with no locking or lazy logic, since type initialization already runs the
      // constructor once per process.
      get { return descriptor; }
    }
    /// <summary>
    /// Runs at most once, under the runtime's type-initialization lock, so concurrent first readers
    /// wait rather than build two descriptors. Reading the Descriptor property of each dependency
    /// below starts that file's own static constructor first. This keeps the dependency descriptors
    /// ready before this file's descriptor links to them.
    /// </summary>
    static ArchiveSupportReflection() {
      // The string pieces are only line breaks of a single base64 text; string.Concat rejoins them
      // in order before decoding, and changing or reordering a piece corrupts the whole blob.
      // Convert.FromBase64String throws FormatException on malformed input, which would surface as
      // TypeInitializationException on every later use of this class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CilheHhvbnNvZnQvYmwvYXJjaGl2ZS9BcmNoaXZlU3VwcG9ydC5wcm90bxIU",
            "YXh4b25zb2Z0LmJsLmFyY2hpdmUaHGdvb2dsZS9hcGkvYW5ub3RhdGlvbnMu",
            "cHJvdG8aHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxonYXh4b25z",
            "b2Z0L2JsL3ByaW1pdGl2ZS9QcmltaXRpdmVzLnByb3RvGh5heHhvbnNvZnQv",
            "YmwvbWVkaWEvTWVkaWEucHJvdG8aIGF4eG9uc29mdC9ibC9ldmVudHMvRXZl",
            "bnRzLnByb3RvIpcGChZDaGFuZ2VCb29rbWFya3NSZXF1ZXN0EkkKBWFkZGVk",
            "GAEgAygLMjouYXh4b25zb2Z0LmJsLmFyY2hpdmUuQ2hhbmdlQm9va21hcmtz",
            "UmVxdWVzdC5Cb29rbWFya1RvQWRkEk4KB2NoYW5nZWQYAiADKAsyPS5heHhv",
            "bnNvZnQuYmwuYXJjaGl2ZS5DaGFuZ2VCb29rbWFya3NSZXF1ZXN0LkJvb2tt",
            "YXJrVG9DaGFuZ2Ua3QIKEEJvb2ttYXJrSW50ZXJuYWwSEQoJbm9kZV9uYW1l",
            "GAMgASgJEhQKDGlzX3Byb3RlY3RlZBgEIAEoCBI7CgxhY2Nlc3NfbGV2ZWwY",
            "BSABKA4yJS5heHhvbnNvZnQuYmwuZXZlbnRzLkJvb2ttYXJrLkVBY2Nlc3MS",
            "EQoJY2FtZXJhX2FwGAsgASgJEhIKCmFyY2hpdmVfYXAYDCABKAkSEAoIZ3Jv",
            "dXBfaWQYFSABKAkSMwoIYm91bmRhcnkYFiABKAsyIS5heHhvbnNvZnQuYmwu",
            "cHJpbWl0aXZlLlJlY3RhbmdsZRIwCgVyYW5nZRgXIAEoCzIhLmF4eG9uc29m",
            "dC5ibC5wcmltaXRpdmUuVGltZVJhbmdlEjIKCGdlb21ldHJ5GBggASgLMiAu",
            "YXh4b25zb2Z0LmJsLnByaW1pdGl2ZS5HZW9tZXRyeRIPCgdtZXNzYWdlGBkg",
            "ASgJGnsKDUJvb2ttYXJrVG9BZGQSWAoRYm9va21hcmtfaW50ZXJuYWwYASAB",
            "KAsyPS5heHhvbnNvZnQuYmwuYXJjaGl2ZS5DaGFuZ2VCb29rbWFya3NSZXF1",
            "ZXN0LkJvb2ttYXJrSW50ZXJuYWwSEAoIYWxlcnRfaWQYAiABKAkahAEKEEJv",
            "b2ttYXJrVG9DaGFuZ2USWAoRYm9va21hcmtfaW50ZXJuYWwYASABKAsyPS5h",
            "eHhvbnNvZnQuYmwuYXJjaGl2ZS5DaGFuZ2VCb29rbWFya3NSZXF1ZXN0LkJv",
            "b2ttYXJrSW50ZXJuYWwSFgoOYm9va19tYXJrX2d1aWQYAiABKAkiGQoXQ2hh",
            "bmdlQm9va21hcmtzUmVzcG9uc2UiPAoOUmVjSW5mb1JlcXVlc3QSFAoMYWNj",
            "ZXNzX3BvaW50GAEgASgJEhQKDHVwZGF0ZV9jYWNoZRgCIAEoCCLbAQoPUmVj",
            "SW5mb1Jlc3BvbnNlEksKDnJlY29yZGluZ19pbmZvGAEgASgLMjMuYXh4b25z",
            "b2Z0LmJsLmFyY2hpdmUuUmVjSW5mb1Jlc3BvbnNlLlJlY29yZGluZ0luZm8a",
            "ewoNUmVjb3JkaW5nSW5mbxITCgtzeXN0ZW1fc2l6ZRgBIAEoAxIWCg5yZWNv",
            "cmRpbmdfc2l6ZRgCIAEoAxIWCg5yZWNvcmRpbmdfcmF0ZRgDIAEoAxIQCghj",
            "YXBhY2l0eRgEIAEoAxITCgtsYXN0X3VwZGF0ZRgFIAEoAyLpAQobQ3JlYXRl",
            "UmVhZGVyRW5kcG9pbnRSZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgBIAEoCRIS",
            "CgpiZWdpbl90aW1lGAIgASgJEjwKDnN0YXJ0X3Bvc19mbGFnGAMgASgOMiQu",
            "YXh4b25zb2Z0LmJsLmFyY2hpdmUuRVN0YXJ0UG9zaXRpb24SEwoLaXNfcmVh",
            "bHRpbWUYBCABKAgSDAoEbW9kZRgFIAEoBRI/Cghwcmlvcml0eRgGIAEoDjIt",
            "LmF4eG9uc29mdC5ibC5hcmNoaXZlLkVFbmRwb2ludFJlYWRlclByaW9yaXR5",
            "IlEKHENyZWF0ZVJlYWRlckVuZHBvaW50UmVzcG9uc2USMQoIZW5kcG9pbnQY",
            "ASABKAsyHy5heHhvbnNvZnQuYmwubWVkaWEuRW5kcG9pbnRSZWYitAEKC1Nl",
            "ZWtSZXF1ZXN0EjEKCGVuZHBvaW50GAEgASgLMh8uYXh4b25zb2Z0LmJsLm1l",
            "ZGlhLkVuZHBvaW50UmVmEhIKCmJlZ2luX3RpbWUYAiABKAkSPAoOc3RhcnRf",
            "cG9zX2ZsYWcYAyABKA4yJC5heHhvbnNvZnQuYmwuYXJjaGl2ZS5FU3RhcnRQ",
            "b3NpdGlvbhIMCgRtb2RlGAQgASgFEhIKCnNlc3Npb25faWQYBSABKA0iDgoM",
            "U2Vla1Jlc3BvbnNlInMKEUdldEhpc3RvcnlSZXF1ZXN0EhQKDGFjY2Vzc19w",
            "b2ludBgBIAEoCRISCgpiZWdpbl90aW1lGAIgASgJEhAKCGVuZF90aW1lGAMg",
            "ASgJEhEKCW1heF9jb3VudBgEIAEoDRIPCgdtaW5fZ2FwGAUgASgNIowBChJH",
            "ZXRIaXN0b3J5UmVzcG9uc2USRAoJaW50ZXJ2YWxzGAEgAygLMjEuYXh4b25z",
            "b2Z0LmJsLmFyY2hpdmUuR2V0SGlzdG9yeVJlc3BvbnNlLkludGVydmFsGjAK",
            "CEludGVydmFsEhIKCmJlZ2luX3RpbWUYASABKAMSEAoIZW5kX3RpbWUYAiAB",
            "KAMi7QEKEkdldEhpc3RvcnkyUmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASAB",
            "KAkSEgoKYmVnaW5fdGltZRgCIAEoAxIQCghlbmRfdGltZRgDIAEoAxIRCglt",
            "YXhfY291bnQYBCABKA0SEgoKbWluX2dhcF9tcxgFIAEoBBJFCglzY2FuX21v",
            "ZGUYBiABKA4yMi5heHhvbnNvZnQuYmwuYXJjaGl2ZS5HZXRIaXN0b3J5MlJl",
            "cXVlc3QuRVNjYW5Nb2RlIi0KCUVTY2FuTW9kZRIMCghTTV9FWEFDVBAAEhIK",
            "DlNNX0FQUFJPWElNQVRFEAEiggIKE0dldEhpc3RvcnkyUmVzcG9uc2USQQoG",
            "cmVzdWx0GAEgASgOMjEuYXh4b25zb2Z0LmJsLmFyY2hpdmUuR2V0SGlzdG9y",
            "eTJSZXNwb25zZS5FUmVzdWx0EkUKCWludGVydmFscxgCIAMoCzIyLmF4eG9u",
            "c29mdC5ibC5hcmNoaXZlLkdldEhpc3RvcnkyUmVzcG9uc2UuSW50ZXJ2YWwa",
            "MAoISW50ZXJ2YWwSEgoKYmVnaW5fdGltZRgBIAEoAxIQCghlbmRfdGltZRgC",
            "IAEoAyIvCgdFUmVzdWx0EggKBEZVTEwQABILCgdQQVJUSUFMEAESDQoJVFJZ",
            "X0xBVEVSEAMiUAoSR2V0Q2FsZW5kYXJSZXF1ZXN0EhQKDGFjY2Vzc19wb2lu",
            "dBgBIAEoCRISCgpiZWdpbl90aW1lGAIgASgDEhAKCGVuZF90aW1lGAMgASgD",
            "IiMKE0dldENhbGVuZGFyUmVzcG9uc2USDAoEZGF5cxgBIAMoAyJSChRDbGVh",
            "ckludGVydmFsUmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkSEgoKYmVn",
            "aW5fdGltZRgCIAEoCRIQCghlbmRfdGltZRgDIAEoCSIXChVDbGVhckludGVy",
            "dmFsUmVzcG9uc2UiTAoOR2V0U2l6ZVJlcXVlc3QSFAoMYWNjZXNzX3BvaW50",
            "GAEgASgJEhIKCmJlZ2luX3RpbWUYAiABKAkSEAoIZW5kX3RpbWUYAyABKAki",
            "MQoPR2V0U2l6ZVJlc3BvbnNlEgwKBHNpemUYASABKAMSEAoIZHVyYXRpb24Y",
            "AiABKAMiSgoNUmVzaXplUmVxdWVzdBIUCgxhY2Nlc3NfcG9pbnQYASABKAkS",
            "EQoJdm9sdW1lX2lkGAIgASgJEhAKCG5ld19zaXplGAMgASgEIrsBCg5SZXNp",
            "emVSZXNwb25zZRJFCgtzdGF0dXNfY29kZRgCIAEoDjIwLmF4eG9uc29mdC5i",
            "bC5hcmNoaXZlLlJlc2l6ZVJlc3BvbnNlLkVTdGF0dXNDb2RlImIKC0VTdGF0",
            "dXNDb2RlEggKBERPTkUQABIZChVPUEVSQVRJT05fSU5fUFJPR1JFU1MQARIM",
            "CghOT19TUEFDRRACEhEKDU5PVF9TVVBQT1JURUQQAxINCglUUllfTEFURVIQ",
            "BCKeAwoLVm9sdW1lU3RhdGUSNwoFc3RhdGUYASABKA4yKC5heHhvbnNvZnQu",
            "YmwuYXJjaGl2ZS5Wb2x1bWVTdGF0ZS5FU3RhdGUSEAoIcmVhZG9ubHkYBSAB",
            "KAgSLgoIcHJvZ3Jlc3MYBiABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMy",
            "VmFsdWUSEgoKdXNlZF9ieXRlcxgHIAEoBBIWCg5jYXBhY2l0eV9ieXRlcxgI",
            "IAEoBBIUCgxpc19lbmNyeXB0ZWQYCSABKAgSHgoWaXNfdmFsaWRfZW5jcnlw",
            "dGVkX2tleRgKIAEoCBIcChR1c2VkX2J5dGVzX3Byb3RlY3RlZBgLIAEoBCKT",
            "AQoGRVN0YXRlEhUKEVNUQVRFX1VOU1BFQ0lGSUVEEAASCwoHT1BFTklORxAB",
            "Eg4KCkZPUk1BVFRJTkcQAhINCglVTk1PVU5URUQQAxILCgdNT1VOVEVEEAQS",
            "DwoLRVJST1JfU1RBVEUQBRIUChBGSUxFX0VSUk9SX1NUQVRFEAYSEgoOSU5f",
            "TUFJTlRFTkFOQ0UQByJCChZHZXRWb2x1bWVzU3RhdGVSZXF1ZXN0EhQKDGFj",
            "Y2Vzc19wb2ludBgBIAEoCRISCgp2b2x1bWVfaWRzGAIgAygJIpwCChdHZXRW",
            "b2x1bWVzU3RhdGVSZXNwb25zZRJWCg12b2x1bWVzX3N0YXRlGAEgAygLMj8u",
            "YXh4b25zb2Z0LmJsLmFyY2hpdmUuR2V0Vm9sdW1lc1N0YXRlUmVzcG9uc2Uu",
            "Vm9sdW1lc1N0YXRlRW50cnkSGQoRbm90X2ZvdW5kX3ZvbHVtZXMYAiADKAkS",
            "GAoQaXNfZmFpbG92ZXJfbW9kZRgDIAEoCBIcChRpc190ZW1wb3Jhcnlfc3Rv",
            "cmFnZRgEIAEoCBpWChFWb2x1bWVzU3RhdGVFbnRyeRILCgNrZXkYASABKAkS",
            "MAoFdmFsdWUYAiABKAsyIS5heHhvbnNvZnQuYmwuYXJjaGl2ZS5Wb2x1bWVT",
            "dGF0ZToCOAEihgEKFEZvcm1hdFZvbHVtZXNSZXF1ZXN0EhQKDGFjY2Vzc19w",
            "b2ludBgBIAEoCRJCCgd2b2x1bWVzGAIgAygLMjEuYXh4b25zb2Z0LmJsLmFy",
            "Y2hpdmUuRm9ybWF0Vm9sdW1lc1JlcXVlc3QuVm9sdW1lGhQKBlZvbHVtZRIK",
            "CgJpZBgBIAEoCSL7AQoVRm9ybWF0Vm9sdW1lc1Jlc3BvbnNlEkMKB3Jlc3Vs",
            "dHMYASADKAsyMi5heHhvbnNvZnQuYmwuYXJjaGl2ZS5Gb3JtYXRWb2x1bWVz",
            "UmVzcG9uc2UuUmVzdWx0GmkKBlJlc3VsdBIRCgl2b2x1bWVfaWQYASABKAkS",
            "TAoLc3RhdHVzX2NvZGUYAiABKA4yNy5heHhvbnNvZnQuYmwuYXJjaGl2ZS5G",
            "b3JtYXRWb2x1bWVzUmVzcG9uc2UuRVN0YXR1c0NvZGUiMgoLRVN0YXR1c0Nv",
            "ZGUSCAoERE9ORRAAEg0KCU5PVF9GT1VORBABEgoKBkZBSUxFRBACIkYKE0dl",
            "dERpc2tTcGFjZVJlcXVlc3QSHAoUc3RvcmFnZV9hY2Nlc3NfcG9pbnQYASAB",
            "KAkSEQoJdm9sdW1lX2lkGAIgASgJIqsBCg5SZWluZGV4UmVxdWVzdBIUCgxh",
            "Y2Nlc3NfcG9pbnQYASABKAkSEgoKdm9sdW1lX2lkcxgCIAMoCRJMCgxmdWxs",
            "X3JlaW5kZXgYCiABKAsyNC5heHhvbnNvZnQuYmwuYXJjaGl2ZS5SZWluZGV4",
            "UmVxdWVzdC5GdWxsUmVpbmRleFR5cGVIABoRCg9GdWxsUmVpbmRleFR5cGVC",
            "DgoMcmVpbmRleF90eXBlIiwKD1JlaW5kZXhSZXNwb25zZRIZChFmYWlsZWRf",
            "dm9sdW1lX2lkcxgBIAMoCSJAChRDYW5jZWxSZWluZGV4UmVxdWVzdBIUCgxh",
            "Y2Nlc3NfcG9pbnQYASABKAkSEgoKdm9sdW1lX2lkcxgCIAMoCSIXChVDYW5j",
            "ZWxSZWluZGV4UmVzcG9uc2Ui1AIKFEdldERpc2tTcGFjZVJlc3BvbnNlEkMK",
            "BXNwYWNlGAEgASgLMjQuYXh4b25zb2Z0LmJsLmFyY2hpdmUuR2V0RGlza1Nw",
            "YWNlUmVzcG9uc2UuU3BhY2VJbmZvEksKC3N0YXR1c19jb2RlGAIgASgOMjYu",
            "YXh4b25zb2Z0LmJsLmFyY2hpdmUuR2V0RGlza1NwYWNlUmVzcG9uc2UuRVN0",
            "YXR1c0NvZGUaNwoJU3BhY2VJbmZvEhYKDmNhcGFjaXR5X2J5dGVzGAEgASgE",
            "EhIKCmZyZWVfYnl0ZXMYAiABKAQicQoLRVN0YXR1c0NvZGUSBgoCT0sQABIN",
            "CglOT1RfRk9VTkQQARIVChFQRVJNSVNTSU9OU19FUlJPUhACEhEKDU5PVF9T",
            "VVBQT1JURUQQAxINCglUUllfTEFURVIQBBISCg1VTktOT1dOX0VSUk9SEOgH",
            "Ii8KF0dldEFyY2hpdmVUcmFpdHNSZXF1ZXN0EhQKDGFjY2Vzc19wb2ludBgB",
            "IAEoCSJPChhHZXRBcmNoaXZlVHJhaXRzUmVzcG9uc2USMwoGdHJhaXRzGAEg",
            "AygOMiMuYXh4b25zb2Z0LmJsLmFyY2hpdmUuRUFyY2hpdmVUcmFpdCrBAQoO",
            "RVN0YXJ0UG9zaXRpb24SHwobU1RBUlRfUE9TSVRJT05fQVRfS0VZX0ZSQU1F",
            "EAASGgoWU1RBUlRfUE9TSVRJT05fRVhBQ1RMWRABEiEKHVNUQVJUX1BPU0lU",
            "SU9OX09ORV9GUkFNRV9CQUNLEAISJAogU1RBUlRfUE9TSVRJT05fTkVBUkVT",
            "VF9LRVlfRlJBTUUQAxIpCiVTVEFSVF9QT1NJVElPTl9BVF9LRVlfRlJBTUVf",
            "T1JfQVRfRU9TEAQqQQoXRUVuZHBvaW50UmVhZGVyUHJpb3JpdHkSCwoHRVJQ",
            "X0xvdxAAEgsKB0VSUF9NaWQQARIMCghFUlBfSGlnaBACKigKDUVBcmNoaXZl",
            "VHJhaXQSFwoTQVRfUkFORE9NX1JFQ09SRElORxAAMrgRCg5BcmNoaXZlU2Vy",
            "dmljZRKNAQoQR2V0QXJjaGl2ZVRyYWl0cxItLmF4eG9uc29mdC5ibC5hcmNo",
            "aXZlLkdldEFyY2hpdmVUcmFpdHNSZXF1ZXN0Gi4uYXh4b25zb2Z0LmJsLmFy",
            "Y2hpdmUuR2V0QXJjaGl2ZVRyYWl0c1Jlc3BvbnNlIhqC0+STAhQSEi92MS9h",
            "cmNoaXZlL3RyYWl0cxKdAQoPQ2hhbmdlQm9va21hcmtzEiwuYXh4b25zb2Z0",
            "LmJsLmFyY2hpdmUuQ2hhbmdlQm9va21hcmtzUmVxdWVzdBotLmF4eG9uc29m",
            "dC5ibC5hcmNoaXZlLkNoYW5nZUJvb2ttYXJrc1Jlc3BvbnNlIi2C0+STAici",
            "Ii92MS9hcmNoaXZlL2FjdGlvbjptYWtlVXNlckNvbW1lbnQ6ASoSggEKEEdl",
            "dFJlY29yZGluZ0luZm8SJC5heHhvbnNvZnQuYmwuYXJjaGl2ZS5SZWNJbmZv",
            "UmVxdWVzdBolLmF4eG9uc29mdC5ibC5hcmNoaXZlLlJlY0luZm9SZXNwb25z",
            "ZSIhgtPkkwIbEhkvdjEvYXJjaGl2ZS9yZWNvcmRpbmdJbmZvEqsBChRDcmVh",
            "dGVSZWFkZXJFbmRwb2ludBIxLmF4eG9uc29mdC5ibC5hcmNoaXZlLkNyZWF0",
            "ZVJlYWRlckVuZHBvaW50UmVxdWVzdBoyLmF4eG9uc29mdC5ibC5hcmNoaXZl",
            "LkNyZWF0ZVJlYWRlckVuZHBvaW50UmVzcG9uc2UiLILT5JMCJiIhL3YxL2Fy",
            "Y2hpdmUvYWN0aW9uOmNyZWF0ZUVuZHBvaW50OgEqEnwKCkdldEhpc3RvcnkS",
            "Jy5heHhvbnNvZnQuYmwuYXJjaGl2ZS5HZXRIaXN0b3J5UmVxdWVzdBooLmF4",
            "eG9uc29mdC5ibC5hcmNoaXZlLkdldEhpc3RvcnlSZXNwb25zZSIbgtPkkwIV",
            "EhMvdjEvYXJjaGl2ZS9oaXN0b3J5EoABCgtHZXRIaXN0b3J5MhIoLmF4eG9u",
            "c29mdC5ibC5hcmNoaXZlLkdldEhpc3RvcnkyUmVxdWVzdBopLmF4eG9uc29m",
            "dC5ibC5hcmNoaXZlLkdldEhpc3RvcnkyUmVzcG9uc2UiHILT5JMCFhIUL3Yx",
            "L2FyY2hpdmUvaGlzdG9yeTISgAEKC0dldENhbGVuZGFyEiguYXh4b25zb2Z0",
            "LmJsLmFyY2hpdmUuR2V0Q2FsZW5kYXJSZXF1ZXN0GikuYXh4b25zb2Z0LmJs",
            "LmFyY2hpdmUuR2V0Q2FsZW5kYXJSZXNwb25zZSIcgtPkkwIWEhQvdjEvYXJj",
            "aGl2ZS9jYWxlbmRhchJwCgdHZXRTaXplEiQuYXh4b25zb2Z0LmJsLmFyY2hp",
            "dmUuR2V0U2l6ZVJlcXVlc3QaJS5heHhvbnNvZnQuYmwuYXJjaGl2ZS5HZXRT",
            "aXplUmVzcG9uc2UiGILT5JMCEhIQL3YxL2FyY2hpdmUvc2l6ZRJxCgRTZWVr",
            "EiEuYXh4b25zb2Z0LmJsLmFyY2hpdmUuU2Vla1JlcXVlc3QaIi5heHhvbnNv",
            "ZnQuYmwuYXJjaGl2ZS5TZWVrUmVzcG9uc2UiIoLT5JMCHCIXL3YxL2FyY2hp",
            "dmUvYWN0aW9uOnNlZWs6ASoSeQoGUmVzaXplEiMuYXh4b25zb2Z0LmJsLmFy",
            "Y2hpdmUuUmVzaXplUmVxdWVzdBokLmF4eG9uc29mdC5ibC5hcmNoaXZlLlJl",
            "c2l6ZVJlc3BvbnNlIiSC0+STAh4iGS92MS9hcmNoaXZlL2FjdGlvbjpyZXNp",
            "emU6ASoSlQEKDUNsZWFySW50ZXJ2YWwSKi5heHhvbnNvZnQuYmwuYXJjaGl2",
            "ZS5DbGVhckludGVydmFsUmVxdWVzdBorLmF4eG9uc29mdC5ibC5hcmNoaXZl",
            "LkNsZWFySW50ZXJ2YWxSZXNwb25zZSIrgtPkkwIlIiAvdjEvYXJjaGl2ZS9h",
            "Y3Rpb246Y2xlYXJJbnRlcnZhbDoBKhKRAQoPR2V0Vm9sdW1lc1N0YXRlEiwu",
            "YXh4b25zb2Z0LmJsLmFyY2hpdmUuR2V0Vm9sdW1lc1N0YXRlUmVxdWVzdBot",
            "LmF4eG9uc29mdC5ibC5hcmNoaXZlLkdldFZvbHVtZXNTdGF0ZVJlc3BvbnNl",
            "IiGC0+STAhsSGS92MS9hcmNoaXZlL3ZvbHVtZXMvc3RhdGUSjwEKDUZvcm1h",
            "dFZvbHVtZXMSKi5heHhvbnNvZnQuYmwuYXJjaGl2ZS5Gb3JtYXRWb2x1bWVz",
            "UmVxdWVzdBorLmF4eG9uc29mdC5ibC5hcmNoaXZlLkZvcm1hdFZvbHVtZXNS",
            "ZXNwb25zZSIlgtPkkwIfIhovdjEvYXJjaGl2ZS92b2x1bWVzL2Zvcm1hdDoB",
            "KhKMAQoMR2V0RGlza1NwYWNlEikuYXh4b25zb2Z0LmJsLmFyY2hpdmUuR2V0",
            "RGlza1NwYWNlUmVxdWVzdBoqLmF4eG9uc29mdC5ibC5hcmNoaXZlLkdldERp",
            "c2tTcGFjZVJlc3BvbnNlIiWC0+STAh8SHS92MS9hcmNoaXZlL3ZvbHVtZXMv",
            "ZGlza1NwYWNlEnsKB1JlaW5kZXgSJC5heHhvbnNvZnQuYmwuYXJjaGl2ZS5S",
            "ZWluZGV4UmVxdWVzdBolLmF4eG9uc29mdC5ibC5hcmNoaXZlLlJlaW5kZXhS",
            "ZXNwb25zZSIjgtPkkwIdEhsvdjEvYXJjaGl2ZS92b2x1bWVzL3JlaW5kZXgS",
            "lAEKDUNhbmNlbFJlaW5kZXgSKi5heHhvbnNvZnQuYmwuYXJjaGl2ZS5DYW5j",
            "ZWxSZWluZGV4UmVxdWVzdBorLmF4eG9uc29mdC5ibC5hcmNoaXZlLkNhbmNl",
            "bFJlaW5kZXhSZXNwb25zZSIqgtPkkwIkEiIvdjEvYXJjaGl2ZS92b2x1bWVz",
            "L2NhbmNlbF9yZWluZGV4QiRaImJpdGJ1Y2tldC5vcmcvQXh4b25zb2Z0L2Js",
            "L2FyY2hpdmViBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Api.AnnotationsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Norvivio.Bl.Primitive.PrimitivesReflection.Descriptor, global::Norvivio.Bl.Media.MediaReflection.Descriptor, global::Norvivio.Bl.Events.EventsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Archive.EStartPosition), typeof(global::Norvivio.Bl.Archive.EEndpointReaderPriority), typeof(global::Norvivio.Bl.Archive.EArchiveTrait), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ChangeBookmarksRequest), global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Parser, new[]{ "Added", "Changed" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Types.BookmarkInternal), global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Types.BookmarkInternal.Parser, new[]{ "NodeName", "IsProtected", "AccessLevel", "CameraAp", "ArchiveAp", "GroupId", "Boundary", "Range", "Geometry", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Types.BookmarkToAdd), global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Types.BookmarkToAdd.Parser, new[]{ "BookmarkInternal", "AlertId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Types.BookmarkToChange), global::Norvivio.Bl.Archive.ChangeBookmarksRequest.Types.BookmarkToChange.Parser, new[]{ "BookmarkInternal", "BookMarkGuid" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ChangeBookmarksResponse), global::Norvivio.Bl.Archive.ChangeBookmarksResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.RecInfoRequest), global::Norvivio.Bl.Archive.RecInfoRequest.Parser, new[]{ "AccessPoint", "UpdateCache" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.RecInfoResponse), global::Norvivio.Bl.Archive.RecInfoResponse.Parser, new[]{ "RecordingInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.RecInfoResponse.Types.RecordingInfo), global::Norvivio.Bl.Archive.RecInfoResponse.Types.RecordingInfo.Parser, new[]{ "SystemSize", "RecordingSize", "RecordingRate", "Capacity", "LastUpdate" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.CreateReaderEndpointRequest), global::Norvivio.Bl.Archive.CreateReaderEndpointRequest.Parser, new[]{ "AccessPoint", "BeginTime", "StartPosFlag", "IsRealtime", "Mode", "Priority" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.CreateReaderEndpointResponse), global::Norvivio.Bl.Archive.CreateReaderEndpointResponse.Parser, new[]{ "Endpoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.SeekRequest), global::Norvivio.Bl.Archive.SeekRequest.Parser, new[]{ "Endpoint", "BeginTime", "StartPosFlag", "Mode", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.SeekResponse), global::Norvivio.Bl.Archive.SeekResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetHistoryRequest), global::Norvivio.Bl.Archive.GetHistoryRequest.Parser, new[]{ "AccessPoint", "BeginTime", "EndTime", "MaxCount", "MinGap" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetHistoryResponse), global::Norvivio.Bl.Archive.GetHistoryResponse.Parser, new[]{ "Intervals" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetHistoryResponse.Types.Interval), global::Norvivio.Bl.Archive.GetHistoryResponse.Types.Interval.Parser, new[]{ "BeginTime", "EndTime" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetHistory2Request), global::Norvivio.Bl.Archive.GetHistory2Request.Parser, new[]{ "AccessPoint", "BeginTime", "EndTime", "MaxCount", "MinGapMs", "ScanMode" }, null, new[]{ typeof(global::Norvivio.Bl.Archive.GetHistory2Request.Types.EScanMode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetHistory2Response), global::Norvivio.Bl.Archive.GetHistory2Response.Parser, new[]{ "Result", "Intervals" }, null, new[]{ typeof(global::Norvivio.Bl.Archive.GetHistory2Response.Types.EResult) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetHistory2Response.Types.Interval), global::Norvivio.Bl.Archive.GetHistory2Response.Types.Interval.Parser, new[]{ "BeginTime", "EndTime" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetCalendarRequest), global::Norvivio.Bl.Archive.GetCalendarRequest.Parser, new[]{ "AccessPoint", "BeginTime", "EndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetCalendarResponse), global::Norvivio.Bl.Archive.GetCalendarResponse.Parser, new[]{ "Days" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ClearIntervalRequest), global::Norvivio.Bl.Archive.ClearIntervalRequest.Parser, new[]{ "AccessPoint", "BeginTime", "EndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ClearIntervalResponse), global::Norvivio.Bl.Archive.ClearIntervalResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetSizeRequest), global::Norvivio.Bl.Archive.GetSizeRequest.Parser, new[]{ "AccessPoint", "BeginTime", "EndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetSizeResponse), global::Norvivio.Bl.Archive.GetSizeResponse.Parser, new[]{ "Size", "Duration" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ResizeRequest), global::Norvivio.Bl.Archive.ResizeRequest.Parser, new[]{ "AccessPoint", "VolumeId", "NewSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ResizeResponse), global::Norvivio.Bl.Archive.ResizeResponse.Parser, new[]{ "StatusCode" }, null, new[]{ typeof(global::Norvivio.Bl.Archive.ResizeResponse.Types.EStatusCode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.VolumeState), global::Norvivio.Bl.Archive.VolumeState.Parser, new[]{ "State", "Readonly", "Progress", "UsedBytes", "CapacityBytes", "IsEncrypted", "IsValidEncryptedKey", "UsedBytesProtected" }, null, new[]{ typeof(global::Norvivio.Bl.Archive.VolumeState.Types.EState) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetVolumesStateRequest), global::Norvivio.Bl.Archive.GetVolumesStateRequest.Parser, new[]{ "AccessPoint", "VolumeIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetVolumesStateResponse), global::Norvivio.Bl.Archive.GetVolumesStateResponse.Parser, new[]{ "VolumesState", "NotFoundVolumes", "IsFailoverMode", "IsTemporaryStorage" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.FormatVolumesRequest), global::Norvivio.Bl.Archive.FormatVolumesRequest.Parser, new[]{ "AccessPoint", "Volumes" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.FormatVolumesRequest.Types.Volume), global::Norvivio.Bl.Archive.FormatVolumesRequest.Types.Volume.Parser, new[]{ "Id" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.FormatVolumesResponse), global::Norvivio.Bl.Archive.FormatVolumesResponse.Parser, new[]{ "Results" }, null, new[]{ typeof(global::Norvivio.Bl.Archive.FormatVolumesResponse.Types.EStatusCode) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.FormatVolumesResponse.Types.Result), global::Norvivio.Bl.Archive.FormatVolumesResponse.Types.Result.Parser, new[]{ "VolumeId", "StatusCode" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetDiskSpaceRequest), global::Norvivio.Bl.Archive.GetDiskSpaceRequest.Parser, new[]{ "StorageAccessPoint", "VolumeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ReindexRequest), global::Norvivio.Bl.Archive.ReindexRequest.Parser, new[]{ "AccessPoint", "VolumeIds", "FullReindex" }, new[]{ "ReindexType" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ReindexRequest.Types.FullReindexType), global::Norvivio.Bl.Archive.ReindexRequest.Types.FullReindexType.Parser, null, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.ReindexResponse), global::Norvivio.Bl.Archive.ReindexResponse.Parser, new[]{ "FailedVolumeIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.CancelReindexRequest), global::Norvivio.Bl.Archive.CancelReindexRequest.Parser, new[]{ "AccessPoint", "VolumeIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.CancelReindexResponse), global::Norvivio.Bl.Archive.CancelReindexResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetDiskSpaceResponse), global::Norvivio.Bl.Archive.GetDiskSpaceResponse.Parser, new[]{ "Space", "StatusCode" }, null, new[]{ typeof(global::Norvivio.Bl.Archive.GetDiskSpaceResponse.Types.EStatusCode) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetDiskSpaceResponse.Types.SpaceInfo), global::Norvivio.Bl.Archive.GetDiskSpaceResponse.Types.SpaceInfo.Parser, new[]{ "CapacityBytes", "FreeBytes" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetArchiveTraitsRequest), global::Norvivio.Bl.Archive.GetArchiveTraitsRequest.Parser, new[]{ "AccessPoint" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Archive.GetArchiveTraitsResponse), global::Norvivio.Bl.Archive.GetArchiveTraitsResponse.Parser, new[]{ "Traits" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Enums
  /// <summary>
  /// Used by the StartPosFlag field of CreateReaderEndpointRequest and SeekRequest, as the type
  /// entries above show. In proto3 an enum field that is never set reads as its zero value, so a
  /// request that omits the flag carries StartPositionAtKeyFrame. A number outside 0 to 4 that
  /// arrives on the wire is kept as that integer cast to this enum rather than rejected, so a
  /// switch over these names needs a default branch.
  /// </summary>
  public enum EStartPosition {
    /// <summary>
    /// Zero, and so the value a freshly constructed request holds until the flag is assigned.
    /// </summary>
    [pbr::OriginalName("START_POSITION_AT_KEY_FRAME")] StartPositionAtKeyFrame = 0,
    /// <summary>
    /// The OriginalName attribute on each member keeps the descriptor's name for this number, and
    /// Google.Protobuf's JSON formatter and parser use that name rather than the C# member name.
    /// </summary>
    [pbr::OriginalName("START_POSITION_EXACTLY")] StartPositionExactly = 1,
    /// <summary>
    /// Number 2; the wire form carries only the number, so renaming the C# member keeps binary
    /// compatibility, but changing the number does not.
    /// </summary>
    [pbr::OriginalName("START_POSITION_ONE_FRAME_BACK")] StartPositionOneFrameBack = 2,
    /// <summary>
    /// Number 3; the numbers here must stay equal to those in the serialized descriptor, or
    /// reflection and JSON will map names to the wrong values.
    /// </summary>
    [pbr::OriginalName("START_POSITION_NEAREST_KEY_FRAME")] StartPositionNearestKeyFrame = 3,
    /// <summary>
    /// Highest defined value, 4; any larger number from a peer still deserializes and appears here
    /// as a bare integer.
    /// </summary>
    [pbr::OriginalName("START_POSITION_AT_KEY_FRAME_OR_AT_EOS")] StartPositionAtKeyFrameOrAtEos = 4,
  }

  /// <summary>
  /// Type of the Priority field of CreateReaderEndpointRequest. Numbers ascend from 0 to 2, and
  /// since 0 is the proto3 default, a request that leaves Priority unset carries ErpLow.
  /// </summary>
  public enum EEndpointReaderPriority {
    /// <summary>
    /// Default value: both an unset field and an explicit ErpLow serialize the same way, as the
    /// field is left off the wire.
    /// </summary>
    [pbr::OriginalName("ERP_Low")] ErpLow = 0,
    /// <summary>
    /// Number 1; OriginalName keeps the mixed-case descriptor name ERP_Mid for JSON, while the C#
    /// name follows .NET casing.
    /// </summary>
    [pbr::OriginalName("ERP_Mid")] ErpMid = 1,
    /// <summary>
    /// Number 2, the largest defined value; unknown larger numbers are kept as raw integers like
    /// the other enums here.
    /// </summary>
    [pbr::OriginalName("ERP_High")] ErpHigh = 2,
  }

  /// <summary>
  /// Element type of the repeated Traits field of GetArchiveTraitsResponse. Both members below
  /// share the number 0, so on the wire and in comparisons they are the same value, and the only
  /// number this enum defines is 0. Another number in Traits deserializes as a bare integer.
  /// </summary>
  public enum EArchiveTrait {
    /// <summary>
    /// Preferred name for number 0: its OriginalName has the default PreferredAlias of true, so
    /// Google.Protobuf's JSON formatter writes AT_RANDOM_RECORDING for this value. Enum.ToString or
    /// Enum.GetName on 0 may return either of the two member names, so code that must tell them
    /// apart cannot rely on the text.
    /// </summary>
    [pbr::OriginalName("AT_RANDOM_RECORDING")] AtRandomRecording = 0,
    /// <summary>
    /// The name 017's archive proxy gives the one trait, whose presence it reads as random recording supported.
    /// </summary>
    [pbr::OriginalName("AT_RANDOM_RECORDING", PreferredAlias = false)] RandomRecordUnavailable = 0,
  }

  #endregion

}

#endregion Designer generated code
