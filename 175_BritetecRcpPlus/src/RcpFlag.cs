/*
 * An output stream prefilled with one octet: 1 for true, 0 for false.
 */
namespace Britetec.RcpPlus {
public class RcpFlag : RcpOutputStream {
	public RcpFlag(bool value) { writeOctet((byte)(value ? 1 : 0)) ; }
}
} //namespace Britetec.RcpPlus
