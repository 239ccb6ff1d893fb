using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Media {
	/// <summary>
	/// Способы передачи данных
	/// </summary>
  public enum ENetworkTransport {
    /// <summary>
    /// В пределах процесса
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_INPROC")] NetworkTransportInproc = 0,
    /// <summary>
    /// локальный сервис (разные процессы)
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_LOCAL")] NetworkTransportLocal = 1,
    /// <summary>
    /// сетевое взаимодействие (TCP)
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_TCP")] NetworkTransportTcp = 2,
    /// <summary>
    /// сетевое взаимодействие (UDP)
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_UDP")] NetworkTransportUdp = 3,
    /// <summary>
    /// сетевое взаимодействие (Multicast)
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_MULTICAST")] NetworkTransportMulticast = 4,
    /// <summary>
    /// определяется сервером
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_AUTO")] NetworkTransportAuto = 5,
    /// <summary>
    /// через RpcTunnel (только для клиентской стороны)
    /// </summary>
    [pbr::OriginalName("NETWORK_TRANSPORT_RPC_TUNNEL")] NetworkTransportRpcTunnel = 6,
  }
}
