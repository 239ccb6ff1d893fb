#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Config {

  /// <summary>Holder for reflection information generated from norvivio/bl/config/DynamicParametersService.proto</summary>
  public static class DynamicParametersServiceReflection {

    #region Descriptor
    /// <summary>
    /// Returns the descriptor built by the static constructor; C# runs that constructor before any
    /// static member is accessed, so this getter never sees the field unassigned.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Written only once, in the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, on first use of the class; if decoding or building the descriptor throws, later
    /// accesses to the class raise TypeInitializationException.
    /// </summary>
    static DynamicParametersServiceReflection() {
      // The serialized descriptor is stored as base64 split across string chunks; Concat rejoins
      // them in order, so any altered chunk makes the decoding or the descriptor parsing fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjJheHhvbnNvZnQvYmwvY29uZmlnL0R5bmFtaWNQYXJhbWV0ZXJzU2Vydmlj",
            "ZS5wcm90bxITYXh4b25zb2Z0LmJsLmNvbmZpZxosYXh4b25zb2Z0L2JsL2Nv",
            "bmZpZy9Qcm9wZXJ0eURlc2NyaXB0b3IucHJvdG8aHGdvb2dsZS9hcGkvYW5u",
            "b3RhdGlvbnMucHJvdG8iLgofQWNxdWlyZUR5bmFtaWNQYXJhbWV0ZXJzUmVx",
            "dWVzdBILCgN1aWQYASABKAki4AEKIEFjcXVpcmVEeW5hbWljUGFyYW1ldGVy",
            "c1Jlc3BvbnNlEk0KBnN0YXR1cxgBIAEoDjI9LmF4eG9uc29mdC5ibC5jb25m",
            "aWcuQWNxdWlyZUR5bmFtaWNQYXJhbWV0ZXJzUmVzcG9uc2UuRVN0YXR1cxI7",
            "Cgpwcm9wZXJ0aWVzGAIgAygLMicuYXh4b25zb2Z0LmJsLmNvbmZpZy5Qcm9w",
            "ZXJ0eURlc2NyaXB0b3IiMAoHRVN0YXR1cxIICgRET05FEAASDwoLSU5fUFJP",
            "R1JFU1MQARIKCgZGQUlMRUQQAiIxCiJBY3F1aXJlRGV2aWNlQWRkaXRpb25h",
            "bERhdGFSZXF1ZXN0EgsKA3VpZBgBIAEoCSLVAQojQWNxdWlyZURldmljZUFk",
            "ZGl0aW9uYWxEYXRhUmVzcG9uc2USUAoGc3RhdHVzGAEgASgOMkAuYXh4b25z",
            "b2Z0LmJsLmNvbmZpZy5BY3F1aXJlRGV2aWNlQWRkaXRpb25hbERhdGFSZXNw",
            "b25zZS5FU3RhdHVzEjsKCnByb3BlcnRpZXMYAiADKAsyJy5heHhvbnNvZnQu",
            "YmwuY29uZmlnLlByb3BlcnR5RGVzY3JpcHRvciIfCgdFU3RhdHVzEggKBERP",
            "TkUQABIKCgZGQUlMRUQQATKlAwoYRHluYW1pY1BhcmFtZXRlcnNTZXJ2aWNl",
            "ErwBChhBY3F1aXJlRHluYW1pY1BhcmFtZXRlcnMSNC5heHhvbnNvZnQuYmwu",
            "Y29uZmlnLkFjcXVpcmVEeW5hbWljUGFyYW1ldGVyc1JlcXVlc3QaNS5heHhv",
            "bnNvZnQuYmwuY29uZmlnLkFjcXVpcmVEeW5hbWljUGFyYW1ldGVyc1Jlc3Bv",
            "bnNlIjOC0+STAi0SKy92MS9jb25maWd1cmF0b3IvZHluYW1pYy1wYXJhbWV0",
            "ZXJzOmFjcXVpcmUSyQEKG0FjcXVpcmVEZXZpY2VBZGRpdGlvbmFsRGF0YRI3",
            "LmF4eG9uc29mdC5ibC5jb25maWcuQWNxdWlyZURldmljZUFkZGl0aW9uYWxE",
            "YXRhUmVxdWVzdBo4LmF4eG9uc29mdC5ibC5jb25maWcuQWNxdWlyZURldmlj",
            "ZUFkZGl0aW9uYWxEYXRhUmVzcG9uc2UiN4LT5JMCMRIvL3YxL2NvbmZpZ3Vy",
            "YXRvci9kZXZpY2UtYWRkaXRpb25hbC1kYXRhOmFjcXVpcmVCI1ohYml0YnVj",
            "a2V0Lm9yZy9BeHhvbnNvZnQvYmwvY29uZmlnYgZwcm90bzM="));
      // The dependency array must hold the descriptor of every imported file, so that references
      // to messages in other files resolve. Each GeneratedClrTypeInfo pairs a message with its
      // parser and its property names in field order, and the entries must follow the message
      // order of the serialized descriptor. The fifth argument names each response's nested
      // EStatus enum.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Norvivio.Bl.Config.PropertyDescriptorReflection.Descriptor, global::Google.Api.AnnotationsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.AcquireDynamicParametersRequest), global::Norvivio.Bl.Config.AcquireDynamicParametersRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.AcquireDynamicParametersResponse), global::Norvivio.Bl.Config.AcquireDynamicParametersResponse.Parser, new[]{ "Status", "Properties" }, null, new[]{ typeof(global::Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.AcquireDeviceAdditionalDataRequest), global::Norvivio.Bl.Config.AcquireDeviceAdditionalDataRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Config.AcquireDeviceAdditionalDataResponse), global::Norvivio.Bl.Config.AcquireDeviceAdditionalDataResponse.Parser, new[]{ "Status", "Properties" }, null, new[]{ typeof(global::Norvivio.Bl.Config.AcquireDeviceAdditionalDataResponse.Types.EStatus) }, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
