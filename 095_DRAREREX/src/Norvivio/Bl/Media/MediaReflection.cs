#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Media {

  /// <summary>Holder for reflection information generated from Norvivio/bl/media/Media.proto</summary>
  public static partial class MediaReflection {

    #region Descriptor
    /// <summary>File descriptor for Norvivio/bl/media/Media.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never returns null on a successful read, because the CLR runs the static constructor
      // before this getter is first reached. If that constructor threw, every read raises
      // TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, inside the static constructor, and read only through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once per process, on first use of the class, with its own locking.
    /// Concurrent first callers therefore all see the same descriptor instance. A failure here
    /// leaves the class unusable for the rest of the process.
    /// </summary>
    static MediaReflection() {
      // The blob is split into short literals that string.Concat joins back into one base64 string
      // before decoding. Any edit to a chunk changes the bytes as a whole.
      // Convert.FromBase64String throws FormatException if the joined text has an invalid
      // character or a bad length. The bytes must stay in step with the type mappings below, or
      // building the descriptor fails.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5heHhvbnNvZnQvYmwvbWVkaWEvTWVkaWEucHJvdG8SEmF4eG9uc29mdC5i",
            "bC5tZWRpYSKFBgoXUXVhbGl0eU9mU2VydmljZVJlcXVlc3QSUgoNb25seUtl",
            "eUZyYW1lcxgBIAEoCzI5LmF4eG9uc29mdC5ibC5tZWRpYS5RdWFsaXR5T2ZT",
            "ZXJ2aWNlUmVxdWVzdC5Pbmx5S2V5RnJhbWVzSAASSgoJZnJhbWVSYXRlGAIg",
            "ASgLMjUuYXh4b25zb2Z0LmJsLm1lZGlhLlF1YWxpdHlPZlNlcnZpY2VSZXF1",
            "ZXN0LkZyYW1lUmF0ZUgAElIKDWZyYW1lR2VvbWV0cnkYAyABKAsyOS5heHhv",
            "bnNvZnQuYmwubWVkaWEuUXVhbGl0eU9mU2VydmljZVJlcXVlc3QuRnJhbWVH",
            "ZW9tZXRyeUgAEkQKBmJ1ZmZlchgEIAEoCzIyLmF4eG9uc29mdC5ibC5tZWRp",
            "YS5RdWFsaXR5T2ZTZXJ2aWNlUmVxdWVzdC5CdWZmZXJIABJKCglzdGFydEZy",
            "b20YBSABKAsyNS5heHhvbnNvZnQuYmwubWVkaWEuUXVhbGl0eU9mU2Vydmlj",
            "ZVJlcXVlc3QuU3RhcnRGcm9tSAAaIAoNT25seUtleUZyYW1lcxIPCgdlbmFi",
            "bGVkGAEgASgIGikKCUZyYW1lUmF0ZRILCgNmcHMYASABKAISDwoHcHJlcm9s",
            "bBgCIAEoCBouCg1GcmFtZUdlb21ldHJ5Eg0KBXdpZHRoGAEgASgFEg4KBmhl",
            "aWdodBgCIAEoBRo/CgZCdWZmZXISDQoFc3RhcnQYASABKAkSEAoIZHVyYXRp",
            "b24YAiABKA0SFAoMZGlzY29udGludXR5GAMgASgIGpoBCglTdGFydEZyb20S",
            "TgoEZnJvbRgBIAEoDjJALmF4eG9uc29mdC5ibC5tZWRpYS5RdWFsaXR5T2ZT",
            "ZXJ2aWNlUmVxdWVzdC5TdGFydEZyb20uRVN0YXJ0RnJvbSI9CgpFU3RhcnRG",
            "cm9tEhAKDE5leHRLZXlGcmFtZRAAEhAKDFByZXZLZXlGcmFtZRABEgsKB1By",
            "ZXJvbGwQAkIJCgdyZXF1ZXN0ImUKD0FsbG9jYXRvclBhcmFtcxIUCgxhbGxv",
            "Y2F0b3JfaWQYASABKAQSFAoMYnVmZmVyX2NvdW50GAIgASgFEhMKC2J1ZmZl",
            "cl9zaXplGAMgASgFEhEKCWFsaWdubWVudBgEIAEoBSK1BgoOQ29ubmVjdGlv",
            "bkluZm8SOAoJdHJhbnNwb3J0GAEgASgOMiUuYXh4b25zb2Z0LmJsLm1lZGlh",
            "LkVOZXR3b3JrVHJhbnNwb3J0EkAKC2lucHJvY19kYXRhGAIgASgLMikuYXh4",
            "b25zb2Z0LmJsLm1lZGlhLkNvbm5lY3Rpb25JbmZvLklucHJvY0gAEj4KCmxv",
            "Y2FsX2RhdGEYAyABKAsyKC5heHhvbnNvZnQuYmwubWVkaWEuQ29ubmVjdGlv",
            "bkluZm8uTG9jYWxIABI6Cgh0Y3BfZGF0YRgEIAEoCzImLmF4eG9uc29mdC5i",
            "bC5tZWRpYS5Db25uZWN0aW9uSW5mby5UQ1BIABI6Cgh1ZHBfZGF0YRgFIAEo",
            "CzImLmF4eG9uc29mdC5ibC5tZWRpYS5Db25uZWN0aW9uSW5mby5VRFBIABJG",
            "Cg5tdWx0aWNhc3RfZGF0YRgGIAEoCzIsLmF4eG9uc29mdC5ibC5tZWRpYS5D",
            "b25uZWN0aW9uSW5mby5NdWx0aWNhc3RIABJHCg9ycGNfdHVubmVsX2RhdGEY",
            "ByABKAsyLC5heHhvbnNvZnQuYmwubWVkaWEuQ29ubmVjdGlvbkluZm8uUlBD",
            "VHVubmVsSAAaIQoGSW5wcm9jEhcKD3B1bGxfc291cmNlX3B0chgBIAEoBBpN",
            "CgVMb2NhbBIMCgRwb3J0GAEgASgNEjYKCWFsbG9jYXRvchgCIAEoCzIjLmF4",
            "eG9uc29mdC5ibC5tZWRpYS5BbGxvY2F0b3JQYXJhbXMaJgoDVENQEgwKBHBv",
            "cnQYASABKA0SEQoJYWRkcmVzc2VzGAIgAygJGj8KA1VEUBIUCgxjb250cm9s",
            "X3BvcnQYASABKA0SEQoJZGF0YV9wb3J0GAIgASgNEg8KB2FkZHJlc3MYAyAB",
            "KAkaXwoJTXVsdGljYXN0EhUKDWNvbnRyb2xfaWZhY2UYASABKAkSFAoMY29u",
            "dHJvbF9wb3J0GAIgASgNEhIKCmRhdGFfaWZhY2UYAyABKAkSEQoJZGF0YV9w",
            "b3J0GAQgASgNGhoKCVJQQ1R1bm5lbBINCgVkdW1teRgBIAEoCEIGCgRkYXRh",
            "IjcKC0VuZHBvaW50UmVmEhQKDGFjY2Vzc19wb2ludBgBIAEoCRISCgpvYmpl",
            "Y3RfcmVmGAIgASgJKuMBChFFTmV0d29ya1RyYW5zcG9ydBIcChhORVRXT1JL",
            "X1RSQU5TUE9SVF9JTlBST0MQABIbChdORVRXT1JLX1RSQU5TUE9SVF9MT0NB",
            "TBABEhkKFU5FVFdPUktfVFJBTlNQT1JUX1RDUBACEhkKFU5FVFdPUktfVFJB",
            "TlNQT1JUX1VEUBADEh8KG05FVFdPUktfVFJBTlNQT1JUX01VTFRJQ0FTVBAE",
            "EhoKFk5FVFdPUktfVFJBTlNQT1JUX0FVVE8QBRIgChxORVRXT1JLX1RSQU5T",
            "UE9SVF9SUENfVFVOTkVMEAZCIlogYml0YnVja2V0Lm9yZy9BeHhvbnNvZnQv",
            "YmwvbWVkaWFiBnByb3RvMw=="));
      // The empty dependency array means the descriptor is built without imports, so every type it
      // references must resolve within this one descriptor. The outer GeneratedClrTypeInfo lists
      // ENetworkTransport as a top-level enum and passes null for extensions. It then lists four
      // message mappings. Each mapping holds the class, its static Parser, its property names, its
      // oneof names, its nested enums and its nested messages. For example,
      // QualityOfServiceRequest has five properties, one oneof named Request and five nested
      // messages. StartFrom supplies EStartFrom through the enum slot. ConnectionInfo has seven
      // properties, a Data oneof and six nested messages. Renaming a property in a message class
      // without updating its name here breaks reflection over that field.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Norvivio.Bl.Media.ENetworkTransport), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest), global::Norvivio.Bl.Media.QualityOfServiceRequest.Parser, new[]{ "OnlyKeyFrames", "FrameRate", "FrameGeometry", "Buffer", "StartFrom" }, new[]{ "Request" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.OnlyKeyFrames), global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.OnlyKeyFrames.Parser, new[]{ "Enabled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.FrameRate), global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.FrameRate.Parser, new[]{ "Fps", "Preroll" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.FrameGeometry), global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.FrameGeometry.Parser, new[]{ "Width", "Height" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.Buffer), global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.Buffer.Parser, new[]{ "Start", "Duration", "Discontinuty" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.StartFrom), global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.StartFrom.Parser, new[]{ "From" }, null, new[]{ typeof(global::Norvivio.Bl.Media.QualityOfServiceRequest.Types.StartFrom.Types.EStartFrom) }, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.AllocatorParams), global::Norvivio.Bl.Media.AllocatorParams.Parser, new[]{ "AllocatorId", "BufferCount", "BufferSize", "Alignment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo), global::Norvivio.Bl.Media.ConnectionInfo.Parser, new[]{ "Transport", "InprocData", "LocalData", "TcpData", "UdpData", "MulticastData", "RpcTunnelData" }, new[]{ "Data" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo.Types.Inproc), global::Norvivio.Bl.Media.ConnectionInfo.Types.Inproc.Parser, new[]{ "PullSourcePtr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo.Types.Local), global::Norvivio.Bl.Media.ConnectionInfo.Types.Local.Parser, new[]{ "Port", "Allocator" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo.Types.TCP), global::Norvivio.Bl.Media.ConnectionInfo.Types.TCP.Parser, new[]{ "Port", "Addresses" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo.Types.UDP), global::Norvivio.Bl.Media.ConnectionInfo.Types.UDP.Parser, new[]{ "ControlPort", "DataPort", "Address" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo.Types.Multicast), global::Norvivio.Bl.Media.ConnectionInfo.Types.Multicast.Parser, new[]{ "ControlIface", "ControlPort", "DataIface", "DataPort" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.ConnectionInfo.Types.RPCTunnel), global::Norvivio.Bl.Media.ConnectionInfo.Types.RPCTunnel.Parser, new[]{ "Dummy" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Norvivio.Bl.Media.EndpointRef), global::Norvivio.Bl.Media.EndpointRef.Parser, new[]{ "AccessPoint", "ObjectRef" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
