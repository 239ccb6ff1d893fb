/*
 * Holds one auto-detect reply decoded from an RcpInputStream. Unmarshal fills every field in
 * declaration order: two ULong values, six hardware address octets, the version and hardware type
 * octets, three ULong values for ip, subnet and gateway, then four trailing octets.
 */
namespace Britetec.RcpPlus {
public class AutoDetectResponseStruct {
	public uint magic ;
	public uint seq ;
	public byte HardwareAddress1 ;
	public byte HardwareAddress2 ;
	public byte HardwareAddress3 ;
	public byte HardwareAddress4 ;
	public byte HardwareAddress5 ;
	public byte HardwareAddress6 ;
	public byte version ;
	public byte hardwareType ;
	public uint ip ;
	public uint subnet ;
	public uint gateway ;
	public byte flavor ;
	public byte connections ;
	public byte reserved1 ;
	public byte reserved2 ;

	/// <summary>
	/// The reads must stay in exactly this order, because each one consumes the next value from the
	/// stream. Moving or dropping one read shifts every later field.
	/// </summary>
	public void Unmarshal(RcpInputStream s) {
		magic = s.readULong() ;
		seq = s.readULong();
		HardwareAddress1 = s.readOctet() ;
		HardwareAddress2 = s.readOctet() ;
		HardwareAddress3 = s.readOctet() ;
		HardwareAddress4 = s.readOctet() ;
		HardwareAddress5 = s.readOctet() ;
		HardwareAddress6 = s.readOctet() ;
		version = s.readOctet() ;
		hardwareType = s.readOctet() ;
		ip = s.readULong() ;
		subnet = s.readULong() ;
		gateway = s.readULong() ;
		flavor = s.readOctet() ;
		connections = s.readOctet() ;
		reserved1 = s.readOctet() ;
		reserved2 = s.readOctet() ;
	}
} // class AutoDetectResponseStruct
} // namespace Britetec.RcpPlus
