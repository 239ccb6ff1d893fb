/*
 * An output stream holding one string, written as UTF-16 by writeWString at construction.
 */
namespace Britetec.RcpPlus {
public class RcpWString : RcpOutputStream {
	public RcpWString(string val) { writeWString(val) ; }
}
} //namespace Britetec.RcpPlus
