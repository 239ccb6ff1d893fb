/*
 * An output stream holding a single Int32, written by writeInt at construction.
 */
namespace Britetec.RcpPlus {
public class RcpInt : RcpOutputStream {
	public RcpInt(int val) { writeInt(val) ; }
}
} //namespace Britetec.RcpPlus
