/*
 * An output stream holding one string, written by writeString at construction.
 */
namespace Britetec.RcpPlus {
public class RcpString : RcpOutputStream {
	public RcpString(string val) { writeString(val) ; }
}
} //namespace Britetec.RcpPlus
