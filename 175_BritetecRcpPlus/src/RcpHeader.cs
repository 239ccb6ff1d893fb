namespace Britetec.RcpPlus {
// Header structure in runtime headers file is private - must be public
// for interop
public class RcpHeader {
	/// <summary>
	/// Field order and types are the header layout as it reaches interop; keep members in this
	/// order.
	/// </summary>
	public OpCode opCode ;
	public byte action ; 
	public int transactionId ;
	public ushort clientId ;
	public ushort num ;
	public uint sessionId ;
	public int status ;

} // class RcpHeader

} // namespace Britetec.RcpPlus
