/*
 * An output stream holding one ushort, written by writeUShort at construction.
 */
namespace Britetec.RcpPlus {
public class RcpUShort : RcpOutputStream {
	public RcpUShort(ushort val) { writeUShort(val) ; }
}
} //namespace Britetec.RcpPlus
