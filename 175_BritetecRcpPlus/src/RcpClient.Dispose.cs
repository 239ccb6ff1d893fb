namespace Britetec.RcpPlus {

public partial class RcpClient {
	/// <summary>
	/// Lets go of the native client set by setClient; the subclass that set it owns it.
	/// </summary>
	unsafe void Dispose2() { pClient = null ; }
} // class RcpClient

public partial class RcpReplayClient {
	unsafe void Dispose2() { pReplayClient = null ; }
} // class RcpReplayClient

} // namespace Britetec.RcpPlus
