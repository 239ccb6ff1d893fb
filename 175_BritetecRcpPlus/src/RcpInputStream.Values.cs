namespace Britetec.RcpPlus {

public partial class RcpInputStream {

	public unsafe byte readOctet() {
		return *take(1) ;
	}

	/// <summary>
	/// Four octets in network byte order: 0A 00 00 01 reads as 0x0A000001.
	/// </summary>
	public unsafe uint readULong() {
		byte *b = take(4) ;
		return (uint) (b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]) ;
	}

	/// <summary>
	/// Takes the next count bytes of the native stream; a payload shorter than that is a packet size error.
	/// </summary>
	unsafe byte *take(int count) {
		rcpplus.RcpInputStream* p = (rcpplus.RcpInputStream*) pNative ;
		p->sg() ;
		if(p->qc() < count) {
			throw new PacketSizeErrorException() ;
		}
		return p->qb(count) ;
	}

} // class RcpInputStream

} // namespace Britetec.RcpPlus
