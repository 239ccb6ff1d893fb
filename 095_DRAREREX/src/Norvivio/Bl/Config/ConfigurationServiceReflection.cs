#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Config {

  /// <summary>Holder for reflection information generated from norvivio/bl/config/ConfigurationService.proto</summary>
  public static class ConfigurationServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for norvivio/bl/config/ConfigurationService.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the value cached by the static constructor, with no work of its own. Because the
      // getter is a static member, the first read anywhere in the process is what triggers the
      // static constructor. If that constructor threw, the runtime raises
      // TypeInitializationException on this read and on every later one, rather than returning
      // null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, in the static constructor, and never written again. Every caller
    /// therefore shares one FileDescriptor instance. Identity comparisons between descriptors
    /// obtained through this class hold across the whole process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this type initializer at most once per application domain, before the first
    /// access to a static member. It holds other threads back until the initializer finishes, so no
    /// caller can see Descriptor half-built. Dependency descriptors are read as arguments inside
    /// the initializer. That forces their own static constructors to run first, so the imported
    /// types already exist when this file's descriptor cross-links its fields to them.
    /// </summary>
    static ConfigurationServiceReflection() {
      // The Base64 literal is split into many short string pieces, and string.Concat joins them
      // back into one string before decoding. The places where the pieces break have no meaning
      // for the result. Only the joined text counts. The decoded bytes are the serialized
      // descriptor that FromGeneratedCode parses. If any character is lost or altered,
      // Convert.FromBase64String throws FormatException, or the parse step fails. Either failure
      // happens inside the type initializer, so the whole class becomes unusable.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci5heHhvbnNvZnQvYmwvY29uZmlnL0NvbmZpZ3VyYXRpb25TZXJ2aWNlLnBy",
            "b3RvEhNheHhvbnNvZnQuYmwuY29uZmlnGiJheHhvbnNvZnQvYmwvY29uZmln",
            "L1Byb3BlcnR5LnByb3RvGixheHhvbnNvZnQvYmwvY29uZmlnL1Byb3BlcnR5",
            "RGVzY3JpcHRvci5wcm90bxo0YXh4b25zb2Z0L2JsL2NvbmZpZy9Qcm9wZXJ0",
            "eUNhdGVnb3J5RGVzY3JpcHRvci5wcm90bxocZ29vZ2xlL2FwaS9hbm5vdGF0",
            "aW9ucy5wcm90byIyCg5SZXNldE9wZXJhdGlvbhIKCgJpZBgBIAEoCRIUCgxk",
            "aXNwbGF5X25hbWUYAiABKAkimgYKDlVuaXREZXNjcmlwdG9yEgsKA3VpZBgB",
            "IAEoCRISCgpkaXNwbGF5X2lkGAIgASgJEgwKBHR5cGUYAyABKAkSFAoMZGlz",
            "cGxheV9uYW1lGAQgASgJEhQKDGFjY2Vzc19wb2ludBgFIAEoCRI7Cgpwcm9w",
            "ZXJ0aWVzGAYgAygLMicuYXh4b25zb2Z0LmJsLmNvbmZpZy5Qcm9wZXJ0eURl",
            "c2NyaXB0b3ISSgoRcHJvcGVydHlfY2F0ZWdvcnkYFCABKAsyLy5heHhvbnNv",
            "ZnQuYmwuY29uZmlnLlByb3BlcnR5Q2F0ZWdvcnlEZXNjcmlwdG9yEjcKBnRy",
            "YWl0cxgQIAMoCzInLmF4eG9uc29mdC5ibC5jb25maWcuUHJvcGVydHlEZXNj",
            "cmlwdG9yEj0KEHJlc2V0X29wZXJhdGlvbnMYEyADKAsyIy5heHhvbnNvZnQu",
            "YmwuY29uZmlnLlJlc2V0T3BlcmF0aW9uEjIKBXVuaXRzGAcgAygLMiMuYXh4",
            "b25zb2Z0LmJsLmNvbmZpZy5Vbml0RGVzY3JpcHRvchI0CgdmYWN0b3J5GAgg",
            "AygLMiMuYXh4b25zb2Z0LmJsLmNvbmZpZy5Vbml0RGVzY3JpcHRvchJBChBk",
            "ZXN0cnVjdGlvbl9hcmdzGAkgAygLMicuYXh4b25zb2Z0LmJsLmNvbmZpZy5Q",
            "cm9wZXJ0eURlc2NyaXB0b3ISFAoMZGlzY292ZXJhYmxlGAogASgIEjAKBnN0",
            "YXR1cxgLIAEoDjIgLmF4eG9uc29mdC5ibC5jb25maWcuRVVuaXRTdGF0dXMS",
            "EAoIc3RyaXBwZWQYDCABKAgSPgoNb3BhcXVlX3BhcmFtcxgNIAMoCzInLmF4",
            "eG9uc29mdC5ibC5jb25maWcuUHJvcGVydHlEZXNjcmlwdG9yEhoKEmFzc2ln",
            "bmVkX3RlbXBsYXRlcxgOIAMoCRIfChdoYXNfdW5hcHBsaWVkX3RlbXBsYXRl",
            "cxgPIAEoCBITCgtjb25maWdfbmFtZRgRIAEoCRITCgtjb25maWdfZXRhZxgS",
            "IAEoCSLQAQoEVW5pdBILCgN1aWQYASABKAkSDAoEdHlwZRgCIAEoCRIxCgpw",
            "cm9wZXJ0aWVzGAMgAygLMh0uYXh4b25zb2Z0LmJsLmNvbmZpZy5Qcm9wZXJ0",
            "eRIoCgV1bml0cxgEIAMoCzIZLmF4eG9uc29mdC5ibC5jb25maWcuVW5pdBI0",
            "Cg1vcGFxdWVfcGFyYW1zGAUgAygLMh0uYXh4b25zb2Z0LmJsLmNvbmZpZy5Q",
            "cm9wZXJ0eRIaChJhc3NpZ25lZF90ZW1wbGF0ZXMYBiADKAkiOwoQTGlzdFVu",
            "aXRzUmVxdWVzdBIRCgl1bml0X3VpZHMYASADKAkSFAoMZGlzcGxheV9tb2Rl",
            "GAMgASgFIk0KHkxpc3RVbml0c0J5QWNjZXNzUG9pbnRzUmVxdWVzdBIVCg1h",
            "Y2Nlc3NfcG9pbnRzGAEgAygJEhQKDGRpc3BsYXlfbW9kZRgDIAEoBSJXChZM",
            "aXN0VW5pdHNTdHJlYW1SZXF1ZXN0EhEKCXVuaXRfdWlkcxgBIAMoCRIUCgxw",
            "b3J0aW9uX3NpemUYAiABKAUSFAoMZGlzcGxheV9tb2RlGAMgASgFIuECChFM",
            "aXN0VW5pdHNSZXNwb25zZRIyCgV1bml0cxgBIAMoCzIjLmF4eG9uc29mdC5i",
            "bC5jb25maWcuVW5pdERlc2NyaXB0b3ISGwoTdW5yZWFjaGFibGVfb2JqZWN0",
            "cxgCIAMoCRIZChFub3RfZm91bmRfb2JqZWN0cxgDIAMoCRIRCgltb3JlX2Rh",
            "dGEYBCABKAgSYgoXZXh0ZXJuX2VudW1fY29uc3RyYWludHMYBSADKAsyQS5h",
            "eHhvbnNvZnQuYmwuY29uZmlnLkxpc3RVbml0c1Jlc3BvbnNlLkV4dGVybkVu",
            "dW1Db25zdHJhaW50c0VudHJ5GmkKGkV4dGVybkVudW1Db25zdHJhaW50c0Vu",
            "dHJ5EgsKA2tleRgBIAEoCRI6CgV2YWx1ZRgCIAEoCzIrLmF4eG9uc29mdC5i",
            "bC5jb25maWcuRW51bWVyYXRpb25Db25zdHJhaW50czoCOAEiaQokTGlzdFVu",
            "aXRzQnlBY2Nlc3NQb2ludHNTdHJlYW1SZXF1ZXN0EhUKDWFjY2Vzc19wb2lu",
            "dHMYASADKAkSFAoMcG9ydGlvbl9zaXplGAIgASgFEhQKDGRpc3BsYXlfbW9k",
            "ZRgDIAEoBSIuCglSZXNldFVuaXQSCwoDdWlkGAEgASgJEhQKDG9wZXJhdGlv",
            "bl9pZBgCIAEoCSLlAQoTQ2hhbmdlQ29uZmlnUmVxdWVzdBIoCgVhZGRlZBgB",
            "IAMoCzIZLmF4eG9uc29mdC5ibC5jb25maWcuVW5pdBIXCg9mb3JjZV9hZGRf",
            "dW5pdHMYBSABKAgSKgoHY2hhbmdlZBgCIAMoCzIZLmF4eG9uc29mdC5ibC5j",
            "b25maWcuVW5pdBIqCgdyZW1vdmVkGAMgAygLMhkuYXh4b25zb2Z0LmJsLmNv",
            "bmZpZy5Vbml0EjMKC3Jlc2V0X3VuaXRzGAQgAygLMh4uYXh4b25zb2Z0LmJs",
            "LmNvbmZpZy5SZXNldFVuaXQifgoUQ2hhbmdlQ29uZmlnUmVzcG9uc2USKQoG",
            "ZmFpbGVkGAEgAygLMhkuYXh4b25zb2Z0LmJsLmNvbmZpZy5Vbml0Eg0KBWFk",
            "ZGVkGAIgAygJEhQKDGFkZGVkX21hY3JvcxgDIAMoCRIWCg5yZW1vdmVkX21h",
            "Y3JvcxgEIAMoCSJNCghUZW1wbGF0ZRIKCgJpZBgBIAEoCRIMCgRuYW1lGAIg",
            "ASgJEicKBHVuaXQYAyABKAsyGS5heHhvbnNvZnQuYmwuY29uZmlnLlVuaXQi",
            "SwoOVGFnZ2VkVGVtcGxhdGUSKwoEYm9keRgBIAEoCzIdLmF4eG9uc29mdC5i",
            "bC5jb25maWcuVGVtcGxhdGUSDAoEZXRhZxgCIAEoCSKSAQoUTGlzdFRlbXBs",
            "YXRlc1JlcXVlc3QSQQoEdmlldxgBIAEoDjIzLmF4eG9uc29mdC5ibC5jb25m",
            "aWcuTGlzdFRlbXBsYXRlc1JlcXVlc3QuRVZpZXdNb2RlIjcKCUVWaWV3TW9k",
            "ZRIWChJWSUVXX01PREVfU1RSSVBQRUQQABISCg5WSUVXX01PREVfRlVMTBAB",
            "IksKFUxpc3RUZW1wbGF0ZXNSZXNwb25zZRIyCgVpdGVtcxgBIAMoCzIjLmF4",
            "eG9uc29mdC5ibC5jb25maWcuVGFnZ2VkVGVtcGxhdGUikAEKFkNoYW5nZVRl",
            "bXBsYXRlc1JlcXVlc3QSLgoHY3JlYXRlZBgBIAMoCzIdLmF4eG9uc29mdC5i",
            "bC5jb25maWcuVGVtcGxhdGUSNQoIbW9kaWZpZWQYAiADKAsyIy5heHhvbnNv",
            "ZnQuYmwuY29uZmlnLlRhZ2dlZFRlbXBsYXRlEg8KB3JlbW92ZWQYAyADKAki",
            "GQoXQ2hhbmdlVGVtcGxhdGVzUmVzcG9uc2UiOwoSVGVtcGxhdGVBc3NpZ25t",
            "ZW50Eg8KB3VuaXRfaWQYASABKAkSFAoMdGVtcGxhdGVfaWRzGAIgAygJIlcK",
            "HVNldFRlbXBsYXRlQXNzaWdubWVudHNSZXF1ZXN0EjYKBWl0ZW1zGAEgAygL",
            "MicuYXh4b25zb2Z0LmJsLmNvbmZpZy5UZW1wbGF0ZUFzc2lnbm1lbnQiMAoe",
            "U2V0VGVtcGxhdGVBc3NpZ25tZW50c1Jlc3BvbnNlEg4KBmZhaWxlZBgBIAMo",
            "CSKFAQoYQmF0Y2hHZXRUZW1wbGF0ZXNSZXF1ZXN0EkQKBWl0ZW1zGAEgAygL",
            "MjUuYXh4b25zb2Z0LmJsLmNvbmZpZy5CYXRjaEdldFRlbXBsYXRlc1JlcXVl",
            "c3QuTG9jYXRvchojCgdMb2NhdG9yEgoKAmlkGAEgASgJEgwKBGV0YWcYAiAB",
            "KAkiYgoZQmF0Y2hHZXRUZW1wbGF0ZXNSZXNwb25zZRIyCgVpdGVtcxgBIAMo",
            "CzIjLmF4eG9uc29mdC5ibC5jb25maWcuVGFnZ2VkVGVtcGxhdGUSEQoJbm90",
            "X2ZvdW5kGAIgAygJIlkKEFJlcXVlc3RlZEZhY3RvcnkSEQoJdW5pdF90eXBl",
            "GAEgASgJEhIKCnBhcmVudF91aWQYAiABKAkSHgoWaWdub3JlX3Bvc3NpYmxl",
            "X2xpbWl0cxgDIAEoCCJUChhCYXRjaEdldEZhY3Rvcmllc1JlcXVlc3QSOAoJ",
            "ZmFjdG9yaWVzGAEgAygLMiUuYXh4b25zb2Z0LmJsLmNvbmZpZy5SZXF1ZXN0",
            "ZWRGYWN0b3J5ItgCChlCYXRjaEdldEZhY3Rvcmllc1Jlc3BvbnNlEkIKBWl0",
            "ZW1zGAEgAygLMjMuYXh4b25zb2Z0LmJsLmNvbmZpZy5CYXRjaEdldEZhY3Rv",
            "cmllc1Jlc3BvbnNlLkl0ZW0a9gEKBEl0ZW0SOAoJcmVxdWVzdGVkGAEgASgL",
            "MiUuYXh4b25zb2Z0LmJsLmNvbmZpZy5SZXF1ZXN0ZWRGYWN0b3J5EksKBnN0",
            "YXR1cxgCIAEoDjI7LmF4eG9uc29mdC5ibC5jb25maWcuQmF0Y2hHZXRGYWN0",
            "b3JpZXNSZXNwb25zZS5JdGVtLkVTdGF0dXMSNAoHZmFjdG9yeRgDIAEoCzIj",
            "LmF4eG9uc29mdC5ibC5jb25maWcuVW5pdERlc2NyaXB0b3IiMQoHRVN0YXR1",
            "cxIGCgJPSxAAEg0KCU5PVF9GT1VORBABEg8KC1VOUkVBQ0hBQkxFEAIi3gEK",
            "F0xpc3RTaW1pbGFyVW5pdHNSZXF1ZXN0EgsKA3VpZBgBIAEoCRIRCglub2Rl",
            "X25hbWUYAiABKAkSEQoJcGFnZV9zaXplGAMgASgFEhIKCnBhZ2VfdG9rZW4Y",
            "BCABKAkSTQoLc2VhcmNoX21vZGUYBSABKA4yOC5heHhvbnNvZnQuYmwuY29u",
            "ZmlnLkxpc3RTaW1pbGFyVW5pdHNSZXF1ZXN0LkVTZWFyY2hNb2RlIi0KC0VT",
            "ZWFyY2hNb2RlEgwKCFNUQU5EQVJEEAASEAoMQllfVU5JVF9UWVBFEAEihAEK",
            "C1NpbWlsYXJVbml0EgsKA3VpZBgBIAEoCRIMCgR0eXBlGAIgASgJEhQKDGRp",
            "c3BsYXlfbmFtZRgDIAEoCRISCgpkaXNwbGF5X2lkGAQgASgJEjAKBnBhcmVu",
            "dBgFIAEoCzIgLmF4eG9uc29mdC5ibC5jb25maWcuU2ltaWxhclVuaXQibAoY",
            "TGlzdFNpbWlsYXJVbml0c1Jlc3BvbnNlEjcKDXNpbWlsYXJfdW5pdHMYASAD",
            "KAsyIC5heHhvbnNvZnQuYmwuY29uZmlnLlNpbWlsYXJVbml0EhcKD25leHRf",
            "cGFnZV90b2tlbhgCIAEoCSpcCgtFVW5pdFN0YXR1cxIbChdVTklUX1NUQVRV",
            "U19VTlNQRUNJRklFRBAAEhYKElVOSVRfU1RBVFVTX0FDVElWRRABEhgKFFVO",
            "SVRfU1RBVFVTX0lOQUNUSVZFEAIqgAEKEEVVbml0RGlzcGxheU1vZGUSCwoH",
            "Vk1fRlVMTBAAEhYKElZNX1dJVEhfUFJPUEVSVElFUxABEhsKF1ZNX1dJVEhf",
            "UFJPUEVSVFlfUkFOR0VTEAISFQoRVk1fV0lUSF9TVUJfVU5JVFMQBBITCg9W",
            "TV9XSVRIX0ZBQ1RPUlkQCDLSDQoUQ29uZmlndXJhdGlvblNlcnZpY2USeQoJ",
            "TGlzdFVuaXRzEiUuYXh4b25zb2Z0LmJsLmNvbmZpZy5MaXN0VW5pdHNSZXF1",
            "ZXN0GiYuYXh4b25zb2Z0LmJsLmNvbmZpZy5MaXN0VW5pdHNSZXNwb25zZSId",
            "gtPkkwIXEhUvdjEvY29uZmlndXJhdG9yL2xpc3QSaAoPTGlzdFVuaXRzU3Ry",
            "ZWFtEisuYXh4b25zb2Z0LmJsLmNvbmZpZy5MaXN0VW5pdHNTdHJlYW1SZXF1",
            "ZXN0GiYuYXh4b25zb2Z0LmJsLmNvbmZpZy5MaXN0VW5pdHNSZXNwb25zZTAB",
            "EpQBChdMaXN0VW5pdHNCeUFjY2Vzc1BvaW50cxIzLmF4eG9uc29mdC5ibC5j",
            "b25maWcuTGlzdFVuaXRzQnlBY2Nlc3NQb2ludHNSZXF1ZXN0GiYuYXh4b25z",
            "b2Z0LmJsLmNvbmZpZy5MaXN0VW5pdHNSZXNwb25zZSIcgtPkkwIWEhQvdjEv",
            "Y29uZmlndXJhdG9yL2dldBKEAQodTGlzdFVuaXRzQnlBY2Nlc3NQb2ludHNT",
            "dHJlYW0SOS5heHhvbnNvZnQuYmwuY29uZmlnLkxpc3RVbml0c0J5QWNjZXNz",
            "UG9pbnRzU3RyZWFtUmVxdWVzdBomLmF4eG9uc29mdC5ibC5jb25maWcuTGlz",
            "dFVuaXRzUmVzcG9uc2UwARKHAQoMQ2hhbmdlQ29uZmlnEiguYXh4b25zb2Z0",
            "LmJsLmNvbmZpZy5DaGFuZ2VDb25maWdSZXF1ZXN0GikuYXh4b25zb2Z0LmJs",
            "LmNvbmZpZy5DaGFuZ2VDb25maWdSZXNwb25zZSIigtPkkwIcIhcvdjEvY29u",
            "ZmlndXJhdG9yOmNoYW5nZToBKhJrChJDaGFuZ2VDb25maWdTdHJlYW0SKC5h",
            "eHhvbnNvZnQuYmwuY29uZmlnLkNoYW5nZUNvbmZpZ1JlcXVlc3QaKS5heHhv",
            "bnNvZnQuYmwuY29uZmlnLkNoYW5nZUNvbmZpZ1Jlc3BvbnNlMAESigEKDUxp",
            "c3RUZW1wbGF0ZXMSKS5heHhvbnNvZnQuYmwuY29uZmlnLkxpc3RUZW1wbGF0",
            "ZXNSZXF1ZXN0GiouYXh4b25zb2Z0LmJsLmNvbmZpZy5MaXN0VGVtcGxhdGVz",
            "UmVzcG9uc2UiIoLT5JMCHBIaL3YxL2NvbmZpZ3VyYXRvci90ZW1wbGF0ZXMS",
            "mgEKD0NoYW5nZVRlbXBsYXRlcxIrLmF4eG9uc29mdC5ibC5jb25maWcuQ2hh",
            "bmdlVGVtcGxhdGVzUmVxdWVzdBosLmF4eG9uc29mdC5ibC5jb25maWcuQ2hh",
            "bmdlVGVtcGxhdGVzUmVzcG9uc2UiLILT5JMCJiIhL3YxL2NvbmZpZ3VyYXRv",
            "ci90ZW1wbGF0ZXM6Y2hhbmdlOgEqEqoBChZTZXRUZW1wbGF0ZUFzc2lnbm1l",
            "bnRzEjIuYXh4b25zb2Z0LmJsLmNvbmZpZy5TZXRUZW1wbGF0ZUFzc2lnbm1l",
            "bnRzUmVxdWVzdBozLmF4eG9uc29mdC5ibC5jb25maWcuU2V0VGVtcGxhdGVB",
            "c3NpZ25tZW50c1Jlc3BvbnNlIieC0+STAiEiHC92MS9jb25maWd1cmF0b3Iv",
            "YXNzaWdubWVudHM6ASoSogEKEUJhdGNoR2V0VGVtcGxhdGVzEi0uYXh4b25z",
            "b2Z0LmJsLmNvbmZpZy5CYXRjaEdldFRlbXBsYXRlc1JlcXVlc3QaLi5heHhv",
            "bnNvZnQuYmwuY29uZmlnLkJhdGNoR2V0VGVtcGxhdGVzUmVzcG9uc2UiLoLT",
            "5JMCKCIjL3YxL2NvbmZpZ3VyYXRvci90ZW1wbGF0ZXM6YmF0Y2hHZXQ6ASoS",
            "ogEKEUJhdGNoR2V0RmFjdG9yaWVzEi0uYXh4b25zb2Z0LmJsLmNvbmZpZy5C",
            "YXRjaEdldEZhY3Rvcmllc1JlcXVlc3QaLi5heHhvbnNvZnQuYmwuY29uZmln",
            "LkJhdGNoR2V0RmFjdG9yaWVzUmVzcG9uc2UiLoLT5JMCKCIjL3YxL2NvbmZp",
            "Z3VyYXRvci9mYWN0b3JpZXM6YmF0Y2hHZXQ6ASoSngEKEExpc3RTaW1pbGFy",
            "VW5pdHMSLC5heHhvbnNvZnQuYmwuY29uZmlnLkxpc3RTaW1pbGFyVW5pdHNS",
            "ZXF1ZXN0Gi0uYXh4b25zb2Z0LmJsLmNvbmZpZy5MaXN0U2ltaWxhclVuaXRz",
            "UmVzcG9uc2UiLYLT5JMCJyIiL3YxL2NvbmZpZ3VyYXRvci91bml0czpsaXN0",
            "U2ltaWxhcjoBKkIjWiFiaXRidWNrZXQub3JnL0F4eG9uc29mdC9ibC9jb25m",
            "aWdiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Config.PropertyReflection.Descriptor, global::Norvivio.Bl.Config.PropertyDescriptorReflection.Descriptor, global::Norvivio.Bl.Config.PropertyCategoryDescriptorReflection.Descriptor, global::Google.Api.AnnotationsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Config.EUnitStatus), typeof(global::Norvivio.Bl.Config.EUnitDisplayMode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ResetOperation), global::Norvivio.Bl.Config.ResetOperation.Parser, new[]{ "Id", "DisplayName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.UnitDescriptor), global::Norvivio.Bl.Config.UnitDescriptor.Parser, new[]{ "Uid", "DisplayId", "Type", "DisplayName", "AccessPoint", "Properties", "PropertyCategory", "Traits", "ResetOperations", "Units", "Factory", "DestructionArgs", "Discoverable", "Status", "Stripped", "OpaqueParams", "AssignedTemplates", "HasUnappliedTemplates", "ConfigName", "ConfigEtag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.Unit), global::Norvivio.Bl.Config.Unit.Parser, new[]{ "Uid", "Type", "Properties", "Units", "OpaqueParams", "AssignedTemplates" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListUnitsRequest), global::Norvivio.Bl.Config.ListUnitsRequest.Parser, new[]{ "UnitUids", "DisplayMode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListUnitsByAccessPointsRequest), global::Norvivio.Bl.Config.ListUnitsByAccessPointsRequest.Parser, new[]{ "AccessPoints", "DisplayMode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListUnitsStreamRequest), global::Norvivio.Bl.Config.ListUnitsStreamRequest.Parser, new[]{ "UnitUids", "PortionSize", "DisplayMode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListUnitsResponse), global::Norvivio.Bl.Config.ListUnitsResponse.Parser, new[]{ "Units", "UnreachableObjects", "NotFoundObjects", "MoreData", "ExternEnumConstraints" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListUnitsByAccessPointsStreamRequest), global::Norvivio.Bl.Config.ListUnitsByAccessPointsStreamRequest.Parser, new[]{ "AccessPoints", "PortionSize", "DisplayMode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ResetUnit), global::Norvivio.Bl.Config.ResetUnit.Parser, new[]{ "Uid", "OperationId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ChangeConfigRequest), global::Norvivio.Bl.Config.ChangeConfigRequest.Parser, new[]{ "Added", "ForceAddUnits", "Changed", "Removed", "ResetUnits" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ChangeConfigResponse), global::Norvivio.Bl.Config.ChangeConfigResponse.Parser, new[]{ "Failed", "Added", "AddedMacros", "RemovedMacros" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.Template), global::Norvivio.Bl.Config.Template.Parser, new[]{ "Id", "Name", "Unit" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.TaggedTemplate), global::Norvivio.Bl.Config.TaggedTemplate.Parser, new[]{ "Body", "Etag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListTemplatesRequest), global::Norvivio.Bl.Config.ListTemplatesRequest.Parser, new[]{ "View" }, null, new[]{ typeof(global::Norvivio.Bl.Config.ListTemplatesRequest.Types.EViewMode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListTemplatesResponse), global::Norvivio.Bl.Config.ListTemplatesResponse.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ChangeTemplatesRequest), global::Norvivio.Bl.Config.ChangeTemplatesRequest.Parser, new[]{ "Created", "Modified", "Removed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ChangeTemplatesResponse), global::Norvivio.Bl.Config.ChangeTemplatesResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.TemplateAssignment), global::Norvivio.Bl.Config.TemplateAssignment.Parser, new[]{ "UnitId", "TemplateIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SetTemplateAssignmentsRequest), global::Norvivio.Bl.Config.SetTemplateAssignmentsRequest.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SetTemplateAssignmentsResponse), global::Norvivio.Bl.Config.SetTemplateAssignmentsResponse.Parser, new[]{ "Failed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetTemplatesRequest), global::Norvivio.Bl.Config.BatchGetTemplatesRequest.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetTemplatesRequest.Types.Locator), global::Norvivio.Bl.Config.BatchGetTemplatesRequest.Types.Locator.Parser, new[]{ "Id", "Etag" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetTemplatesResponse), global::Norvivio.Bl.Config.BatchGetTemplatesResponse.Parser, new[]{ "Items", "NotFound" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.RequestedFactory), global::Norvivio.Bl.Config.RequestedFactory.Parser, new[]{ "UnitType", "ParentUid", "IgnorePossibleLimits" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetFactoriesRequest), global::Norvivio.Bl.Config.BatchGetFactoriesRequest.Parser, new[]{ "Factories" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetFactoriesResponse), global::Norvivio.Bl.Config.BatchGetFactoriesResponse.Parser, new[]{ "Items" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.BatchGetFactoriesResponse.Types.Item), global::Norvivio.Bl.Config.BatchGetFactoriesResponse.Types.Item.Parser, new[]{ "Requested", "Status", "Factory" }, null, new[]{ typeof(global::Norvivio.Bl.Config.BatchGetFactoriesResponse.Types.Item.Types.EStatus) }, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListSimilarUnitsRequest), global::Norvivio.Bl.Config.ListSimilarUnitsRequest.Parser, new[]{ "Uid", "NodeName", "PageSize", "PageToken", "SearchMode" }, null, new[]{ typeof(global::Norvivio.Bl.Config.ListSimilarUnitsRequest.Types.ESearchMode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.SimilarUnit), global::Norvivio.Bl.Config.SimilarUnit.Parser, new[]{ "Uid", "Type", "DisplayName", "DisplayId", "Parent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.ListSimilarUnitsResponse), global::Norvivio.Bl.Config.ListSimilarUnitsResponse.Parser, new[]{ "SimilarUnits", "NextPageToken" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
