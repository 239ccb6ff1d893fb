/*
 * Owns a native rcpplus output stream that the constructor creates and Dispose releases. Each
 * write method appends a value through that native pointer. Single-value subclasses such as RcpInt
 * or RcpFlag write in their constructor, so an instance can go straight into RcpClient.sendRequest
 * as the payload. After Dispose the pointer is null.
 */
using System;
using System.Runtime.InteropServices ;

namespace Britetec.RcpPlus {
// Disposable class marshals managed data to unmanaged memory locations.

public partial class RcpOutputStream : System.IDisposable {
	public unsafe RcpOutputStream() { 
		rcpplus.RcpOutputStream* p = rcpplus.RcpOutputStream.Create() ;
		pNative = p ;
	} 



	/// <summary>
	/// The native cleanup call runs before Delete. The null check makes a second Dispose do
	/// nothing.
	/// </summary>
	unsafe void  Dispose2() { 
		rcpplus.RcpOutputStream *p = (rcpplus.RcpOutputStream*) pNative ;
		if(p != null) {
			p->k9() ;
			rcpplus.RcpOutputStream.Delete(p) ;
		}
		pNative = null ;

	}

	protected virtual void Dispose(bool disposing) {
		Dispose2() ;
	}

	public void Dispose() {
		Dispose(true) ;
		GC.SuppressFinalize(this) ;
	}


	/// <summary>
	/// Writes 1 or 0 as one octet, the same encoding that RcpFlag uses.
	/// </summary>
	unsafe public void writeFlag(bool v) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;
		p->qb(v == true ? (byte)1 : (byte)0) ;
	}

	unsafe public void writeOctet(Byte v) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;
		p->qb(v);
	}

	unsafe public void writeUShort(UInt16 v) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;
		p->qc(v) ;
	}
	unsafe public void writeULong(UInt32 v) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;
		p->qd(v) ;
	}

	unsafe public void writeInt(Int32 v) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;
		p->qe(v) ;
	}


	/// <summary>
	/// Marshal.Copy writes count bytes, starting at buffer[index], to the address that the native
	/// call returns for count.
	/// </summary>
	unsafe public void write(Byte[] buffer,int index,int count) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;

		IntPtr b = new IntPtr(p->qg(count)) ;
		Marshal.Copy(buffer,index,b,count) ;
	}


	/// <summary>
	/// Each char is narrowed to its low 8 bits, so 'A' (65) stays 65, while U+0141 (321, hex 141)
	/// also becomes 65 and loses its high byte.
	/// </summary>
	unsafe public void write(Char[] buffer,int index,int count) {
		rcpplus.RcpOutputStream* p = (rcpplus.RcpOutputStream*) pNative ;
		IntPtr b = new IntPtr(p->qg(count)) ;
		byte[] bytes = new byte[count] ;
		for(int i = 0; i < count; i++) {
			bytes[i] = (byte) buffer[index + i] ;
		}
		Marshal.Copy(bytes,0,b,count) ;
	}

	/// <summary>
	/// The string is copied as UTF-16 into unmanaged memory and freed right after the native call,
	/// so the native side must copy it rather than keep the pointer.
	/// </summary>
	unsafe public void writeWString(System.String @string) {
		Char *b = (Char *)Marshal.StringToHGlobalUni(@string).ToPointer();
		rcpplus.RcpOutputStream *r = (rcpplus.RcpOutputStream*) pNative ;
		r->qh(b) ;
		System.IntPtr ip = new IntPtr(b);
		Marshal.FreeHGlobal(ip);
	}

	/// <summary>
	/// Same pattern as writeWString, but the string is copied as ANSI.
	/// </summary>
	unsafe public void writeHostId(System.String @string) {
		SByte *b = (SByte *)Marshal.StringToHGlobalAnsi(@string).ToPointer();
		rcpplus.RcpOutputStream *r = (rcpplus.RcpOutputStream*) pNative ;
		r->rl(b) ;
		System.IntPtr ip = new IntPtr(b);
		Marshal.FreeHGlobal(ip);
	}

public unsafe void *getNative() { return pNative ; }
unsafe void *pNative ;

} // class RcpOutputStream

} // namespace Britetec.RcpPlus
