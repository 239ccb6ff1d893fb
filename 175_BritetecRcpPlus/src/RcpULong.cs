/*
 * An output stream holding one uint, written by writeULong at construction.
 */
namespace Britetec.RcpPlus {
public class RcpULong : RcpOutputStream {
	public RcpULong(uint val) { writeULong(val) ; }
}
} //namespace Britetec.RcpPlus
