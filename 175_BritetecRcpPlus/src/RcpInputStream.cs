namespace Britetec.RcpPlus {

// Disposable class marshals unmanaged native data to byte arrays. For efficiency
// reasons this is only done on demand (e.g. when opcode specific decode function
// is called). Otherwise a vast number of callbacks end up in marshaling calls
// which are not always necessary because application only wants message header.


public partial class RcpInputStream : System.IDisposable {

	/// <summary>
	/// Copies the whole buffer into space the native stream reserves, so the stream owns its own
	/// copy and the array can be reused at once.
	/// </summary>
	public unsafe RcpInputStream(byte[] buffer) { 
		int length = buffer.Length ;
		rcpplus.RcpInputStream *p = rcpplus.RcpInputStream.Create() ;
		pNative = pOwnNative = p ;
		System.IntPtr b = new System.IntPtr(p->rm(length)) ;
		System.Runtime.InteropServices.Marshal.Copy(buffer,0,b,length) ;
	} 


	public unsafe RcpInputStream() { 
		rcpplus.RcpInputStream *p = rcpplus.RcpInputStream.Create() ;
		pNative = pOwnNative = p ;
	} 


	/// <summary>
	/// Wraps a stream owned elsewhere; Dispose then only clears pointers and never deletes it.
	/// </summary>
	public unsafe RcpInputStream(rcpplus.RcpInputStream *ris) 
	// does not own RCP stream itself
	{
		pNative = ris ;
		pOwnNative = null ;
	} 


	/// <summary>
	/// Only pOwnNative is deleted, so a borrowed stream survives Dispose. Both pointers are nulled,
	/// so a second call does nothing.
	/// </summary>
	unsafe void  Dispose2() {
		rcpplus.RcpInputStream *p = (rcpplus.RcpInputStream*) pOwnNative ;
		if(p != null) {
			p->rv() ;
			rcpplus.RcpInputStream.Delete(p) ;
		}
		pNative = null ;
		pOwnNative = null ;
	}


	protected virtual void Dispose(bool disposing) {
		Dispose2() ;
	}

	public void Dispose() {
		Dispose(true) ;
		System.GC.SuppressFinalize(this) ;
	}




	/// <summary>
	/// Reads at most count bytes, fewer if less is left; e.g. count 10 with 4 remaining copies 4
	/// and returns 4.
	/// </summary>
	public unsafe int read(byte[] buffer,int index,int count) {
		rcpplus.RcpInputStream* p = (rcpplus.RcpInputStream*) pNative ;
		p->sg() ;
		int b = p->qc() ;
		int size ;
		if(b >= count) {
			size = count ;
		}
		else {
			size = b ;
		}
		count = size ;
		System.Runtime.InteropServices.Marshal.Copy (new System.IntPtr( p->qb(count)),buffer,index,count) ;
		return count ;
	}

	
	/// <summary>
	/// Each byte widens to one char with no decoding, so only single-byte text comes through
	/// unchanged.
	/// </summary>
	public unsafe int read(char[] buffer,int index,int count) {
		rcpplus.RcpInputStream* p = (rcpplus.RcpInputStream*) pNative ;
		p->sg() ;
		int b = p->qc() ;

		int buflen ;
		if(b >= count) {
			buflen = count ;
		}
		else {
			buflen = b ;
		}
		count = buflen ;

		System.IntPtr source = new System.IntPtr( p->qb(count)) ;
		byte[] bytes = new byte[count] ;
		System.Runtime.InteropServices.Marshal.Copy (source,bytes,0,count) ;
		for(int i = 0; i < count; i++) {
			buffer[index + i] = (char) bytes[i] ;
		}
		return count ;
	}


	public unsafe int available() {
		rcpplus.RcpInputStream* p = (rcpplus.RcpInputStream*) pNative ;
		return p->qc() ;
	}

	public unsafe void *getNative() { return pNative ; }

	unsafe void *pNative ;
	/// <summary>
	/// Non-null only when this wrapper created the native stream and must delete it.
	/// </summary>
	unsafe void *pOwnNative ; // signalled native object - destructor

} // class RcpInputStream

} // namespace Britetec.RcpPlus
