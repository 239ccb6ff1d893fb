namespace Britetec.RcpPlus {

public partial class RcpOutputStream {

	/// <summary>
	/// One octet a character, as read(char[]) of RcpInputStream reads it back.
	/// </summary>
	public void writeString(System.String @string) {
		write(@string.ToCharArray(),0,@string.Length) ;
	}

} // class RcpOutputStream

} // namespace Britetec.RcpPlus
