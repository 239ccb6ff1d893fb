#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Realtimerecognizer {

  /// <summary>Holder for reflection information generated from Norvivio/bl/realtimeRecognizer/RealtimeRecognizer.proto</summary>
  public static class RealtimeRecognizerReflection {
    #region Descriptor
    /// <summary>File descriptor for Norvivio/bl/realtimeRecognizer/RealtimeRecognizer.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor runs before this getter can execute, so callers always see the
      // fully built descriptor, never null. If that constructor throws, for example on malformed
      // Base64 or a type binding mismatch, every later access raises TypeInitializationException
      // instead of returning a partial result.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, by the static constructor, and only read afterwards through
    /// Descriptor. Because the runtime guarantees a static constructor completes before other
    /// threads can observe the class, no lock is needed around this field even when several message
    /// types are first used concurrently.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once per application domain, on the first access to any static
    /// member of this class. The order matters: the byte array must be fully decoded before
    /// FromGeneratedCode parses it. The dependency descriptor is read inside the same call, which
    /// triggers the events schema's own setup if it has not run yet.
    /// </summary>
    static RealtimeRecognizerReflection() {
      // The literal is split into many short pieces that string.Concat joins back into one Base64
      // text before decoding; the split has no meaning of its own. The resulting bytes are a
      // serialized descriptor that FromGeneratedCode reads. Editing any piece by hand breaks
      // decoding or the descriptor's consistency with the C# types bound below, and either failure
      // surfaces as a type initialization error on first use.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjhheHhvbnNvZnQvYmwvcmVhbHRpbWVSZWNvZ25pemVyL1JlYWx0aW1lUmVj",
            "b2duaXplci5wcm90bxIfYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXpl",
            "chogYXh4b25zb2Z0L2JsL2V2ZW50cy9FdmVudHMucHJvdG8iSwoFSW1hZ2US",
            "CgoCaWQYASABKAkSCwoDcmF3GAIgASgMEgwKBG1vcmUYAyABKAgSGwoTdG90",
            "YWxfcmF3X2RhdGFfc2l6ZRgGIAEoAyJACgZJbWFnZXMSNgoGaW1hZ2VzGAEg",
            "AygLMiYuYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5JbWFnZSLM",
            "AQoIRmFjZU1ldGESCwoDYWdlGAEgASgFElAKBmdlbmRlchgCIAEoDjJALmF4",
            "eG9uc29mdC5ibC5ldmVudHMuRGV0ZWN0b3JFdmVudC5GYWNlUmVjb2duaXRp",
            "b25SZXN1bHQuRUdlbmRlchIRCglmdWxsX25hbWUYAyABKAkSDQoFdGl0bGUY",
            "BCABKAkSEgoKZGVwYXJ0bWVudBgFIAEoCRIPCgdjb21tZW50GAYgASgJEhoK",
            "EmFkZGl0aW9uYWxfY29tbWVudBgHIAEoCSK5AQoIRm9vZE1ldGESRgoJZm9v",
            "ZF90eXBlGAEgASgOMjMuYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXpl",
            "ci5Gb29kTWV0YS5FRm9vZFR5cGUiZQoJRUZvb2RUeXBlEg4KCkZUX1Vua25v",
            "d24QABIMCghGVF9EcmluaxABEg4KCkZUX1N0YXJ0ZXIQAhIMCghGVF9TYWxh",
            "ZBADEg0KCUZUX0VudHJlZRAEEg0KCUZUX0Jha2VyeRAFIrcBCgRNZXRhEgwK",
            "BG5hbWUYASABKAkSEwoLZGVzY3JpcHRpb24YAiABKAkSPgoJZmFjZV9tZXRh",
            "GB4gASgLMikuYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5GYWNl",
            "TWV0YUgAEj4KCWZvb2RfbWV0YRgfIAEoCzIpLmF4eG9uc29mdC5ibC5yZWFs",
            "dGltZXJlY29nbml6ZXIuRm9vZE1ldGFIAEIMCgpleHRyYV9kYXRhIuYBCgRJ",
            "dGVtEgoKAmlkGAEgASgJEjcKBHR5cGUYAyABKA4yKS5heHhvbnNvZnQuYmwu",
            "cmVhbHRpbWVyZWNvZ25pemVyLkRhdGFUeXBlEjoKCWRhdGFfbWV0YRgKIAEo",
            "CzIlLmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIuTWV0YUgAEhUK",
            "C2RhdGFfc3RyaW5nGAsgASgJSAASPgoLZGF0YV9pbWFnZXMYDCABKAsyJy5h",
            "eHhvbnNvZnQuYmwucmVhbHRpbWVyZWNvZ25pemVyLkltYWdlc0gAQgYKBGRh",
            "dGEirAEKBExpc3QSCgoCaWQYASABKAkSDAoEbmFtZRgCIAEoCRITCgtkZXNj",
            "cmlwdGlvbhgDIAEoCRINCgVzY29yZRgEIAEoARIQCghpdGVtX2lkcxgFIAMo",
            "CRIaChJpdGVtX2lkc190b19yZW1vdmUYBiADKAkSOAoEdHlwZRgLIAEoDjIq",
            "LmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIuRUxpc3RUeXBlIrsB",
            "ChJDaGFuZ2VMaXN0c1JlcXVlc3QSOgoLYWRkZWRfbGlzdHMYASADKAsyJS5h",
            "eHhvbnNvZnQuYmwucmVhbHRpbWVyZWNvZ25pemVyLkxpc3QSPAoNY2hhbmdl",
            "ZF9saXN0cxgCIAMoCzIlLmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6",
            "ZXIuTGlzdBIYChByZW1vdmVkX2xpc3RfaWRzGAMgAygJEhEKCW5vZGVfbmFt",
            "ZRgKIAEoCSLSAgoYQ2hhbmdlTGlzdHNTdHJlYW1SZXF1ZXN0Ej4KBnN0YXR1",
            "cxgBIAEoDjIuLmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIuRVBh",
            "Y2tldFN0YXR1cxI7CgphZGRlZF9saXN0GAIgASgLMiUuYXh4b25zb2Z0LmJs",
            "LnJlYWx0aW1lcmVjb2duaXplci5MaXN0SAASPQoMY2hhbmdlZF9saXN0GAMg",
            "ASgLMiUuYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5MaXN0SAAS",
            "WgoNcmVtb3ZlZF9saXN0cxgEIAEoCzJBLmF4eG9uc29mdC5ibC5yZWFsdGlt",
            "ZXJlY29nbml6ZXIuQ2hhbmdlTGlzdHNTdHJlYW1SZXF1ZXN0Lkxpc3RJZHNI",
            "ABoWCgdMaXN0SWRzEgsKA2lkcxgBIAMoCUIGCgRkYXRhIisKE0NoYW5nZUxp",
            "c3RzUmVzcG9uc2USFAoMZmFpbGVkX2xpc3RzGAEgAygJInEKGUNoYW5nZUxp",
            "c3RzU3RyZWFtUmVzcG9uc2USFAoMZmFpbGVkX2xpc3RzGAEgAygJEj4KBnN0",
            "YXR1cxgCIAEoDjIuLmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIu",
            "RVBhY2tldFN0YXR1cyIqCg5SZW1vdmVkSXRlbUlkcxIYChByZW1vdmVkX2l0",
            "ZW1faWRzGAEgAygJIqECChJDaGFuZ2VJdGVtc1JlcXVlc3QSPgoGc3RhdHVz",
            "GAEgASgOMi4uYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5FUGFj",
            "a2V0U3RhdHVzEjsKCmFkZGVkX2l0ZW0YAiABKAsyJS5heHhvbnNvZnQuYmwu",
            "cmVhbHRpbWVyZWNvZ25pemVyLkl0ZW1IABI9CgxjaGFuZ2VkX2l0ZW0YAyAB",
            "KAsyJS5heHhvbnNvZnQuYmwucmVhbHRpbWVyZWNvZ25pemVyLkl0ZW1IABJH",
            "CgxyZW1vdmVkX2l0ZW0YBCABKAsyLy5heHhvbnNvZnQuYmwucmVhbHRpbWVy",
            "ZWNvZ25pemVyLlJlbW92ZWRJdGVtSWRzSABCBgoEZGF0YSKCAQoTQ2hhbmdl",
            "SXRlbXNSZXNwb25zZRI+CgZzdGF0dXMYASABKA4yLi5heHhvbnNvZnQuYmwu",
            "cmVhbHRpbWVyZWNvZ25pemVyLkVQYWNrZXRTdGF0dXMSFAoMZmFpbGVkX2l0",
            "ZW1zGAIgAygJEhUKDWZhaWxlZF9pbWFnZXMYAyADKAkicAoPR2V0TGlzdHNS",
            "ZXF1ZXN0EhAKCGxpc3RfaWRzGAEgAygJEjgKBHR5cGUYAiABKA4yKi5heHhv",
            "bnNvZnQuYmwucmVhbHRpbWVyZWNvZ25pemVyLkVMaXN0VHlwZRIRCglub2Rl",
            "X25hbWUYCiABKAkidAoUR2V0TGlzdFN0cmVhbVJlcXVlc3QSDwoHbGlzdF9p",
            "ZBgBIAEoCRI4CgR0eXBlGAIgASgOMiouYXh4b25zb2Z0LmJsLnJlYWx0aW1l",
            "cmVjb2duaXplci5FTGlzdFR5cGUSEQoJbm9kZV9uYW1lGAogASgJIkgKEEdl",
            "dExpc3RzUmVzcG9uc2USNAoFbGlzdHMYASADKAsyJS5heHhvbnNvZnQuYmwu",
            "cmVhbHRpbWVyZWNvZ25pemVyLkxpc3QijAEKFUdldExpc3RTdHJlYW1SZXNw",
            "b25zZRI+CgZzdGF0dXMYASABKA4yLi5heHhvbnNvZnQuYmwucmVhbHRpbWVy",
            "ZWNvZ25pemVyLkVQYWNrZXRTdGF0dXMSMwoEbGlzdBgCIAEoCzIlLmF4eG9u",
            "c29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIuTGlzdCIyCgxSZXF1aXJlZEl0",
            "ZW0SDwoHaXRlbV9pZBgBIAEoCRIRCglpbWFnZV9pZHMYAiADKAkiqAEKD0dl",
            "dEl0ZW1zUmVxdWVzdBIQCghpdGVtX2lkcxgBIAMoCRJFCg5yZXF1aXJlZF9p",
            "dGVtcxgCIAMoCzItLmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIu",
            "UmVxdWlyZWRJdGVtEhMKC2xvYWRfaW1hZ2VzGAwgASgIEhQKDGxvYWRfdmVj",
            "dG9ycxgNIAEoCBIRCglub2RlX25hbWUYCiABKAkihwEKEEdldEl0ZW1zUmVz",
            "cG9uc2USPgoGc3RhdHVzGAEgASgOMi4uYXh4b25zb2Z0LmJsLnJlYWx0aW1l",
            "cmVjb2duaXplci5FUGFja2V0U3RhdHVzEjMKBGl0ZW0YAiABKAsyJS5heHhv",
            "bnNvZnQuYmwucmVhbHRpbWVyZWNvZ25pemVyLkl0ZW0iIQoMQ2xlYXJSZXF1",
            "ZXN0EhEKCW5vZGVfbmFtZRgKIAEoCSIPCg1DbGVhclJlc3BvbnNlKkwKCERh",
            "dGFUeXBlEhAKDERUX0ltYWdlRmFjZRAAEhEKDURUX0ltYWdlc0Zvb2QQARIM",
            "CghEVF9QbGF0ZRACEg0KCURUX1ZlY3RvchADKlMKCUVMaXN0VHlwZRILCgdF",
            "TFRfQW55EAASDAoIRUxUX0ZhY2UQARILCgdFTFRfTFBSEAISDAoIRUxUX0Zv",
            "b2QQAxIQCgtFTFRfVW5rbm93bhDoByoxCg1FUGFja2V0U3RhdHVzEhIKDkVQ",
            "U19TRVFVRU5USUFMEAASDAoIRVBTX0xBU1QQATLzBgoZUmVhbHRpbWVSZWNv",
            "Z25pemVyU2VydmljZRJ4CgtDaGFuZ2VMaXN0cxIzLmF4eG9uc29mdC5ibC5y",
            "ZWFsdGltZXJlY29nbml6ZXIuQ2hhbmdlTGlzdHNSZXF1ZXN0GjQuYXh4b25z",
            "b2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5DaGFuZ2VMaXN0c1Jlc3BvbnNl",
            "Eo4BChFDaGFuZ2VMaXN0c1N0cmVhbRI5LmF4eG9uc29mdC5ibC5yZWFsdGlt",
            "ZXJlY29nbml6ZXIuQ2hhbmdlTGlzdHNTdHJlYW1SZXF1ZXN0GjouYXh4b25z",
            "b2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5DaGFuZ2VMaXN0c1N0cmVhbVJl",
            "c3BvbnNlKAEwARJ8CgtDaGFuZ2VJdGVtcxIzLmF4eG9uc29mdC5ibC5yZWFs",
            "dGltZXJlY29nbml6ZXIuQ2hhbmdlSXRlbXNSZXF1ZXN0GjQuYXh4b25zb2Z0",
            "LmJsLnJlYWx0aW1lcmVjb2duaXplci5DaGFuZ2VJdGVtc1Jlc3BvbnNlKAEw",
            "ARJvCghHZXRMaXN0cxIwLmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6",
            "ZXIuR2V0TGlzdHNSZXF1ZXN0GjEuYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVj",
            "b2duaXplci5HZXRMaXN0c1Jlc3BvbnNlEoABCg1HZXRMaXN0U3RyZWFtEjUu",
            "YXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5HZXRMaXN0U3RyZWFt",
            "UmVxdWVzdBo2LmF4eG9uc29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIuR2V0",
            "TGlzdFN0cmVhbVJlc3BvbnNlMAEScQoIR2V0SXRlbXMSMC5heHhvbnNvZnQu",
            "YmwucmVhbHRpbWVyZWNvZ25pemVyLkdldEl0ZW1zUmVxdWVzdBoxLmF4eG9u",
            "c29mdC5ibC5yZWFsdGltZXJlY29nbml6ZXIuR2V0SXRlbXNSZXNwb25zZTAB",
            "EmYKBUNsZWFyEi0uYXh4b25zb2Z0LmJsLnJlYWx0aW1lcmVjb2duaXplci5D",
            "bGVhclJlcXVlc3QaLi5heHhvbnNvZnQuYmwucmVhbHRpbWVyZWNvZ25pemVy",
            "LkNsZWFyUmVzcG9uc2VCL1otYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQvYmwv",
            "cmVhbHRpbWVyZWNvZ25pemVyYgZwcm90bzM="));
      // Parses the bytes, resolves cross-file type references against the single listed
      // dependency, and binds C# types by position. The first array holds the three top-level
      // enums, and the following list holds all 23 top-level messages, each in the order the
      // schema declares them. Each entry gives, in order: the message type, its parser, property
      // names in field order, oneof names, nested enum types, extensions and nested messages. For
      // example, FoodMeta passes EFoodType as a nested enum, Meta and Item declare the oneof
      // groups ExtraData and Data, and ChangeListsStreamRequest carries ListIds as a nested
      // message. Names such as Images_ take a trailing underscore because C# forbids a member
      // named like its enclosing type. ClearResponse passes null for property names since it has
      // no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Events.EventsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Realtimerecognizer.DataType), typeof(global::Norvivio.Bl.Realtimerecognizer.EListType), typeof(global::Norvivio.Bl.Realtimerecognizer.EPacketStatus), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.Image), global::Norvivio.Bl.Realtimerecognizer.Image.Parser, new[]{ "Id", "Raw", "More", "TotalRawDataSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.Images), global::Norvivio.Bl.Realtimerecognizer.Images.Parser, new[]{ "Images_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.FaceMeta), global::Norvivio.Bl.Realtimerecognizer.FaceMeta.Parser, new[]{ "Age", "Gender", "FullName", "Title", "Department", "Comment", "AdditionalComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.FoodMeta), global::Norvivio.Bl.Realtimerecognizer.FoodMeta.Parser, new[]{ "FoodType" }, null, new[]{ typeof(global::Norvivio.Bl.Realtimerecognizer.FoodMeta.Types.EFoodType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.Meta), global::Norvivio.Bl.Realtimerecognizer.Meta.Parser, new[]{ "Name", "Description", "FaceMeta", "FoodMeta" }, new[]{ "ExtraData" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.Item), global::Norvivio.Bl.Realtimerecognizer.Item.Parser, new[]{ "Id", "Type", "DataMeta", "DataString", "DataImages" }, new[]{ "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.List), global::Norvivio.Bl.Realtimerecognizer.List.Parser, new[]{ "Id", "Name", "Description", "Score", "ItemIds", "ItemIdsToRemove", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeListsRequest), global::Norvivio.Bl.Realtimerecognizer.ChangeListsRequest.Parser, new[]{ "AddedLists", "ChangedLists", "RemovedListIds", "NodeName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeListsStreamRequest), global::Norvivio.Bl.Realtimerecognizer.ChangeListsStreamRequest.Parser, new[]{ "Status", "AddedList", "ChangedList", "RemovedLists" }, new[]{ "Data" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeListsStreamRequest.Types.ListIds), global::Norvivio.Bl.Realtimerecognizer.ChangeListsStreamRequest.Types.ListIds.Parser, new[]{ "Ids" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeListsResponse), global::Norvivio.Bl.Realtimerecognizer.ChangeListsResponse.Parser, new[]{ "FailedLists" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeListsStreamResponse), global::Norvivio.Bl.Realtimerecognizer.ChangeListsStreamResponse.Parser, new[]{ "FailedLists", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.RemovedItemIds), global::Norvivio.Bl.Realtimerecognizer.RemovedItemIds.Parser, new[]{ "RemovedItemIds_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeItemsRequest), global::Norvivio.Bl.Realtimerecognizer.ChangeItemsRequest.Parser, new[]{ "Status", "AddedItem", "ChangedItem", "RemovedItem" }, new[]{ "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ChangeItemsResponse), global::Norvivio.Bl.Realtimerecognizer.ChangeItemsResponse.Parser, new[]{ "Status", "FailedItems", "FailedImages" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.GetListsRequest), global::Norvivio.Bl.Realtimerecognizer.GetListsRequest.Parser, new[]{ "ListIds", "Type", "NodeName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.GetListStreamRequest), global::Norvivio.Bl.Realtimerecognizer.GetListStreamRequest.Parser, new[]{ "ListId", "Type", "NodeName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.GetListsResponse), global::Norvivio.Bl.Realtimerecognizer.GetListsResponse.Parser, new[]{ "Lists" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.GetListStreamResponse), global::Norvivio.Bl.Realtimerecognizer.GetListStreamResponse.Parser, new[]{ "Status", "List" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.RequiredItem), global::Norvivio.Bl.Realtimerecognizer.RequiredItem.Parser, new[]{ "ItemId", "ImageIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.GetItemsRequest), global::Norvivio.Bl.Realtimerecognizer.GetItemsRequest.Parser, new[]{ "ItemIds", "RequiredItems", "LoadImages", "LoadVectors", "NodeName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.GetItemsResponse), global::Norvivio.Bl.Realtimerecognizer.GetItemsResponse.Parser, new[]{ "Status", "Item" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ClearRequest), global::Norvivio.Bl.Realtimerecognizer.ClearRequest.Parser, new[]{ "NodeName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Realtimerecognizer.ClearResponse), global::Norvivio.Bl.Realtimerecognizer.ClearResponse.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
