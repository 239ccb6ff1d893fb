/*
 * An output stream holding exactly the one byte given, written at construction.
 */
namespace Britetec.RcpPlus {
public class RcpOctet : RcpOutputStream {
	public RcpOctet(byte octet) { writeOctet(octet) ; }
}
} //namespace Britetec.RcpPlus
