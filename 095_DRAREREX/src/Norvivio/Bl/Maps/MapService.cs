/*
 * Declares the gRPC contract for the map service: eight unary calls that list, add, remove, get,
 * update, fetch the image of, export and import maps. Each request and reply type gets one
 * marshaller, which serializes through __Helper_SerializeMessage and parses with the type's static
 * Parser. Each call gets one Method object that pairs the service and method names with its two
 * marshallers. A server derives from MapServiceBase and overrides the calls it serves, and
 * BindService registers every Method against the matching virtual method. The client,
 * MapServiceClient, sends the same Method objects through its CallInvoker, in blocking and
 * asynchronous forms.
 */
#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Maps {
  /// <summary>
  /// Служба работы с картами
  /// </summary>
  public static partial class MapService
  {
    /// <summary>
    /// Joined with each method name this forms the call path, e.g.
    /// "/Norvivio.Bl.Maps.MapService/GetMap". Client and server must agree on it exactly, so
    /// changing this string breaks every call between builds that differ in it.
    /// </summary>
    static readonly string __ServiceName = "Norvivio.Bl.Maps.MapService";

    /// <summary>
    /// The Empty marshaller is shared: GetMapsList uses it for its request and RemoveMap for its
    /// reply, so those directions carry no fields.
    /// </summary>
    static readonly grpc::Marshaller<global::Google.Protobuf.WellKnownTypes.Empty> __Marshaller_google_protobuf_Empty = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Google.Protobuf.WellKnownTypes.Empty.Parser.ParseFrom);
    /// <summary>
    /// Each marshaller is created once per message type and reused for every call, and by every
    /// method, that sends or receives that type.
    /// </summary>
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.GetMapsListRequest> __Marshaller_Norvivio_Bl_Maps_GetMapsListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.GetMapsListRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.GetMapsListReply> __Marshaller_Norvivio_Bl_Maps_GetMapsListReply = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.GetMapsListReply.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.AddMapRequest> __Marshaller_Norvivio_Bl_Maps_AddMapRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.AddMapRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.AddMapReply> __Marshaller_Norvivio_Bl_Maps_AddMapReply = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.AddMapReply.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.RemoveMapRequest> __Marshaller_Norvivio_Bl_Maps_RemoveMapRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.RemoveMapRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.GetMapRequest> __Marshaller_Norvivio_Bl_Maps_GetMapRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.GetMapRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.GetMapReply> __Marshaller_Norvivio_Bl_Maps_GetMapReply = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.GetMapReply.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.UpdateMapRequest> __Marshaller_Norvivio_Bl_Maps_UpdateMapRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.UpdateMapRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.UpdateMapReply> __Marshaller_Norvivio_Bl_Maps_UpdateMapReply = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.UpdateMapReply.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.GetMapImageRequest> __Marshaller_Norvivio_Bl_Maps_GetMapImageRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.GetMapImageRequest.Parser.ParseFrom);
    /// <summary>
    /// Image is the reply of GetMapImage; like the others, this marshaller is named after its type,
    /// not after the call.
    /// </summary>
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.Image> __Marshaller_Norvivio_Bl_Maps_Image = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.Image.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.ExportRequest> __Marshaller_Norvivio_Bl_Maps_ExportRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.ExportRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.ExportReply> __Marshaller_Norvivio_Bl_Maps_ExportReply = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.ExportReply.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.ImportRequest> __Marshaller_Norvivio_Bl_Maps_ImportRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.ImportRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Norvivio.Bl.Maps.ImportReply> __Marshaller_Norvivio_Bl_Maps_ImportReply = grpc::Marshallers.Create(__Helper_SerializeMessage, global::Norvivio.Bl.Maps.ImportReply.Parser.ParseFrom);

    /// <summary>
    /// Unary means one request message and one reply message per call, with no streaming either
    /// way. The method name given here is joined to the service name to form the path that both
    /// sides must match.
    /// </summary>
    static readonly grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Norvivio.Bl.Maps.GetMapsListReply> __Method_GetMapsList = new grpc::Method<global::Google.Protobuf.WellKnownTypes.Empty, global::Norvivio.Bl.Maps.GetMapsListReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMapsList",
        __Marshaller_google_protobuf_Empty,
        __Marshaller_Norvivio_Bl_Maps_GetMapsListReply);

    static readonly grpc::Method<global::Norvivio.Bl.Maps.AddMapRequest, global::Norvivio.Bl.Maps.AddMapReply> __Method_AddMap = new grpc::Method<global::Norvivio.Bl.Maps.AddMapRequest, global::Norvivio.Bl.Maps.AddMapReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddMap",
        __Marshaller_Norvivio_Bl_Maps_AddMapRequest,
        __Marshaller_Norvivio_Bl_Maps_AddMapReply);

    /// <summary>
    /// RemoveMap replies with Empty, so a successful removal carries no data back; a failure
    /// reaches the client only as a non-OK status.
    /// </summary>
    static readonly grpc::Method<global::Norvivio.Bl.Maps.RemoveMapRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_RemoveMap = new grpc::Method<global::Norvivio.Bl.Maps.RemoveMapRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveMap",
        __Marshaller_Norvivio_Bl_Maps_RemoveMapRequest,
        __Marshaller_google_protobuf_Empty);

    static readonly grpc::Method<global::Norvivio.Bl.Maps.GetMapRequest, global::Norvivio.Bl.Maps.GetMapReply> __Method_GetMap = new grpc::Method<global::Norvivio.Bl.Maps.GetMapRequest, global::Norvivio.Bl.Maps.GetMapReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMap",
        __Marshaller_Norvivio_Bl_Maps_GetMapRequest,
        __Marshaller_Norvivio_Bl_Maps_GetMapReply);

    static readonly grpc::Method<global::Norvivio.Bl.Maps.UpdateMapRequest, global::Norvivio.Bl.Maps.UpdateMapReply> __Method_UpdateMap = new grpc::Method<global::Norvivio.Bl.Maps.UpdateMapRequest, global::Norvivio.Bl.Maps.UpdateMapReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateMap",
        __Marshaller_Norvivio_Bl_Maps_UpdateMapRequest,
        __Marshaller_Norvivio_Bl_Maps_UpdateMapReply);

    /// <summary>
    /// GetMapImage answers with a single Image message rather than a stream, so the whole image
    /// travels in one reply.
    /// </summary>
    static readonly grpc::Method<global::Norvivio.Bl.Maps.GetMapImageRequest, global::Norvivio.Bl.Maps.Image> __Method_GetMapImage = new grpc::Method<global::Norvivio.Bl.Maps.GetMapImageRequest, global::Norvivio.Bl.Maps.Image>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMapImage",
        __Marshaller_Norvivio_Bl_Maps_GetMapImageRequest,
        __Marshaller_Norvivio_Bl_Maps_Image);

    static readonly grpc::Method<global::Norvivio.Bl.Maps.ExportRequest, global::Norvivio.Bl.Maps.ExportReply> __Method_Export = new grpc::Method<global::Norvivio.Bl.Maps.ExportRequest, global::Norvivio.Bl.Maps.ExportReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Export",
        __Marshaller_Norvivio_Bl_Maps_ExportRequest,
        __Marshaller_Norvivio_Bl_Maps_ExportReply);

    static readonly grpc::Method<global::Norvivio.Bl.Maps.ImportRequest, global::Norvivio.Bl.Maps.ImportReply> __Method_Import = new grpc::Method<global::Norvivio.Bl.Maps.ImportRequest, global::Norvivio.Bl.Maps.ImportReply>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Import",
        __Marshaller_Norvivio_Bl_Maps_ImportRequest,
        __Marshaller_Norvivio_Bl_Maps_ImportReply);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Services[0] is the first service in the MapServiceReflection file descriptor, which keeps
      // this property in step with that file's service order.
      get { return global::Norvivio.Bl.Maps.MapServiceReflection.Descriptor.Services[0]; }
    }

    /// <summary>Abstract base class for server-side implementations of MapService</summary>
    [grpc::BindServiceMethod(typeof(MapService), "BindService")]
    public abstract partial class MapServiceBase
    {
      /// <summary>
      /// Каталог карт
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.GetMapsListReply> GetMapsList(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::ServerCallContext context)
      {
        // Any call not overridden in a subclass fails here with StatusCode.Unimplemented and an
        // empty detail string, which the client receives as an RpcException.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Добавление карты
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.AddMapReply> AddMap(global::Norvivio.Bl.Maps.AddMapRequest request, grpc::ServerCallContext context)
      {
        // To report a different status, an override can throw RpcException with that status, as
        // this default does with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Удаление карты
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> RemoveMap(global::Norvivio.Bl.Maps.RemoveMapRequest request, grpc::ServerCallContext context)
      {
        // An override returns a Task of Empty; completing it with a new Empty reports a successful
        // removal.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Получение карты
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.GetMapReply> GetMap(global::Norvivio.Bl.Maps.GetMapRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Обновление карты
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.UpdateMapReply> UpdateMap(global::Norvivio.Bl.Maps.UpdateMapRequest request, grpc::ServerCallContext context)
      {
        // The default is the same for every method, so a partly written service still registers
        // all eight paths and answers the missing ones with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Получить карту
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.Image> GetMapImage(global::Norvivio.Bl.Maps.GetMapImageRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Экспорт карт
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.ExportReply> Export(global::Norvivio.Bl.Maps.ExportRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Импорт карт
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Norvivio.Bl.Maps.ImportReply> Import(global::Norvivio.Bl.Maps.ImportRequest request, grpc::ServerCallContext context)
      {
        // Import keeps the same default. A server that does not override it answers Unimplemented
        // even though BindService registered the method.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }

    /// <summary>Client for MapService</summary>
    public partial class MapServiceClient : grpc::ClientBase<MapServiceClient>
    {
      /// <summary>Creates a new client for MapService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public MapServiceClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for MapService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public MapServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected MapServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected MapServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Каталог карт
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.GetMapsListReply GetMapsList(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Packs the loose arguments into CallOptions. Null headers add no extra metadata, a null
        // deadline sets no time limit, and the default token can never be cancelled.
        return GetMapsList(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Каталог карт
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.GetMapsListReply GetMapsList(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // The host argument is null, so the channel's own target is used. The call blocks the
        // thread until the reply arrives and throws RpcException on any non-OK status.
        return CallInvoker.BlockingUnaryCall(__Method_GetMapsList, null, options, request);
      }
      /// <summary>
      /// Каталог карт
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.GetMapsListReply> GetMapsListAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Packs the arguments the same way as the blocking form; only the style of call differs.
        return GetMapsListAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Каталог карт
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.GetMapsListReply> GetMapsListAsync(global::Google.Protobuf.WellKnownTypes.Empty request, grpc::CallOptions options)
      {
        // Returns at once. The reply comes through the call's ResponseAsync task, and response
        // headers come through ResponseHeadersAsync; errors surface when those tasks are awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GetMapsList, null, options, request);
      }
      /// <summary>
      /// Добавление карты
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.AddMapReply AddMap(global::Norvivio.Bl.Maps.AddMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Headers passed here travel with this one call only and leave the client's configuration
        // unchanged.
        return AddMap(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Добавление карты
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.AddMapReply AddMap(global::Norvivio.Bl.Maps.AddMapRequest request, grpc::CallOptions options)
      {
        // Sends the request through the shared __Method_AddMap, whose reply marshaller parses
        // AddMapReply before the value is returned.
        return CallInvoker.BlockingUnaryCall(__Method_AddMap, null, options, request);
      }
      /// <summary>
      /// Добавление карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.AddMapReply> AddMapAsync(global::Norvivio.Bl.Maps.AddMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddMapAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Добавление карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.AddMapReply> AddMapAsync(global::Norvivio.Bl.Maps.AddMapRequest request, grpc::CallOptions options)
      {
        // Each async call is independent, so several AddMapAsync calls can be in flight on the
        // same client at once.
        return CallInvoker.AsyncUnaryCall(__Method_AddMap, null, options, request);
      }
      /// <summary>
      /// Удаление карты
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty RemoveMap(global::Norvivio.Bl.Maps.RemoveMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveMap(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Удаление карты
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty RemoveMap(global::Norvivio.Bl.Maps.RemoveMapRequest request, grpc::CallOptions options)
      {
        // Although the reply is Empty, the blocking call still waits for the server to finish; a
        // normal return therefore means the removal call ended with OK status.
        return CallInvoker.BlockingUnaryCall(__Method_RemoveMap, null, options, request);
      }
      /// <summary>
      /// Удаление карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> RemoveMapAsync(global::Norvivio.Bl.Maps.RemoveMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveMapAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Удаление карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> RemoveMapAsync(global::Norvivio.Bl.Maps.RemoveMapRequest request, grpc::CallOptions options)
      {
        // Awaiting ResponseAsync yields Empty on success; a failed removal throws when the task is
        // awaited, not when this method returns.
        return CallInvoker.AsyncUnaryCall(__Method_RemoveMap, null, options, request);
      }
      /// <summary>
      /// Получение карты
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.GetMapReply GetMap(global::Norvivio.Bl.Maps.GetMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Like every loose-argument wrapper here, it only builds CallOptions and forwards to the
        // overload below. Overriding the CallOptions overload therefore changes both.
        return GetMap(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Получение карты
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.GetMapReply GetMap(global::Norvivio.Bl.Maps.GetMapRequest request, grpc::CallOptions options)
      {
        // All calls go through CallInvoker, so an invoker or interceptor supplied at construction
        // sees every call without any change here.
        return CallInvoker.BlockingUnaryCall(__Method_GetMap, null, options, request);
      }
      /// <summary>
      /// Получение карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.GetMapReply> GetMapAsync(global::Norvivio.Bl.Maps.GetMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetMapAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Получение карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.GetMapReply> GetMapAsync(global::Norvivio.Bl.Maps.GetMapRequest request, grpc::CallOptions options)
      {
        // The async form uses the same Method object and marshallers as the blocking one, so both
        // produce identical bytes on the wire.
        return CallInvoker.AsyncUnaryCall(__Method_GetMap, null, options, request);
      }
      /// <summary>
      /// Обновление карты
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.UpdateMapReply UpdateMap(global::Norvivio.Bl.Maps.UpdateMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateMap(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Обновление карты
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.UpdateMapReply UpdateMap(global::Norvivio.Bl.Maps.UpdateMapRequest request, grpc::CallOptions options)
      {
        // UpdateMap is unary as well: one UpdateMapRequest goes out, and one UpdateMapReply or a
        // non-OK status comes back.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateMap, null, options, request);
      }
      /// <summary>
      /// Обновление карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.UpdateMapReply> UpdateMapAsync(global::Norvivio.Bl.Maps.UpdateMapRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateMapAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Обновление карты
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.UpdateMapReply> UpdateMapAsync(global::Norvivio.Bl.Maps.UpdateMapRequest request, grpc::CallOptions options)
      {
        // Cancelling the token held in the options ends the call on the client side, and
        // ResponseAsync then fails with a Cancelled status.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateMap, null, options, request);
      }
      /// <summary>
      /// Получить карту
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.Image GetMapImage(global::Norvivio.Bl.Maps.GetMapImageRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetMapImage(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Получить карту
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.Image GetMapImage(global::Norvivio.Bl.Maps.GetMapImageRequest request, grpc::CallOptions options)
      {
        // The whole Image arrives in one message, so its size is bounded by the channel's maximum
        // receive message size.
        return CallInvoker.BlockingUnaryCall(__Method_GetMapImage, null, options, request);
      }
      /// <summary>
      /// Получить карту
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.Image> GetMapImageAsync(global::Norvivio.Bl.Maps.GetMapImageRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetMapImageAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Получить карту
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.Image> GetMapImageAsync(global::Norvivio.Bl.Maps.GetMapImageRequest request, grpc::CallOptions options)
      {
        // The async form is the one to use where the image may be large, since waiting for it does
        // not hold a thread.
        return CallInvoker.AsyncUnaryCall(__Method_GetMapImage, null, options, request);
      }
      /// <summary>
      /// Экспорт карт
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.ExportReply Export(global::Norvivio.Bl.Maps.ExportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Export(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Экспорт карт
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.ExportReply Export(global::Norvivio.Bl.Maps.ExportRequest request, grpc::CallOptions options)
      {
        // The blocking Export ties up the calling thread for as long as the server takes to
        // answer; ExportAsync does not.
        return CallInvoker.BlockingUnaryCall(__Method_Export, null, options, request);
      }
      /// <summary>
      /// Экспорт карт
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.ExportReply> ExportAsync(global::Norvivio.Bl.Maps.ExportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ExportAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Экспорт карт
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.ExportReply> ExportAsync(global::Norvivio.Bl.Maps.ExportRequest request, grpc::CallOptions options)
      {
        // As with the other async calls, the request is passed through unchanged, and the
        // ExportReply arrives only when the server completes.
        return CallInvoker.AsyncUnaryCall(__Method_Export, null, options, request);
      }
      /// <summary>
      /// Импорт карт
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.ImportReply Import(global::Norvivio.Bl.Maps.ImportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Import(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Импорт карт
      /// </summary>
      public virtual global::Norvivio.Bl.Maps.ImportReply Import(global::Norvivio.Bl.Maps.ImportRequest request, grpc::CallOptions options)
      {
        // ImportRequest is sent as a single message, so all imported data must fit within the
        // server's maximum receive message size.
        return CallInvoker.BlockingUnaryCall(__Method_Import, null, options, request);
      }
      /// <summary>
      /// Импорт карт
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.ImportReply> ImportAsync(global::Norvivio.Bl.Maps.ImportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ImportAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Импорт карт
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Norvivio.Bl.Maps.ImportReply> ImportAsync(global::Norvivio.Bl.Maps.ImportRequest request, grpc::CallOptions options)
      {
        // The last call in the same pattern: the shared __Method_Import plus the caller's options,
        // with a null host.
        return CallInvoker.AsyncUnaryCall(__Method_Import, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override MapServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase calls this to produce a client with changed configuration, for example from
        // WithHost. A subclass that does not override it gets a plain MapServiceClient back from
        // those calls.
        return new MapServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(MapServiceBase serviceImpl)
    {
      // The method-group arguments bind to the virtual methods, so the subclass overrides are what
      // actually run. All eight methods share one implementation instance, which the server can
      // call from several requests at the same time.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetMapsList, serviceImpl.GetMapsList)
          .AddMethod(__Method_AddMap, serviceImpl.AddMap)
          .AddMethod(__Method_RemoveMap, serviceImpl.RemoveMap)
          .AddMethod(__Method_GetMap, serviceImpl.GetMap)
          .AddMethod(__Method_UpdateMap, serviceImpl.UpdateMap)
          .AddMethod(__Method_GetMapImage, serviceImpl.GetMapImage)
          .AddMethod(__Method_Export, serviceImpl.Export)
          .AddMethod(__Method_Import, serviceImpl.Import).Build();
    }

  }
}
#endregion
