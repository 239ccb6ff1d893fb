/*
 * Forwards each call to a native rcpplus client held as an untyped pointer, casting pClient back
 * to rcpplus.RcpClient* every time. A subclass must call setClient before any instance method
 * runs, because every such call dereferences pClient without a check. The sendRequest overloads
 * pass the native pointers of the managed stream wrappers, so those wrappers must stay undisposed
 * during the call. Strings are copied into unmanaged ANSI memory only for the length of the native
 * call. getOwnAddress and setConnectTimeout call static native members and never read pClient.
 */
using System;
using System.Runtime.InteropServices ;

namespace Britetec.RcpPlus {
// Wraps native rcp::RcpClient. Callback semantic.



public partial class RcpClient : System.IDisposable { 
	protected RcpClient() {}

	/// <summary>
	/// Subclasses override this and call the base after their own cleanup, as RcpReplayClient does.
	/// </summary>
	protected virtual void Dispose(bool disposing) {
		Dispose2() ;
	}

	public void Dispose() {
		Dispose(true) ;
		GC.SuppressFinalize(this) ;
	}

	/// <summary>
	/// id is the IntPtr value of a GCHandle made by RcpSystem.pushCallback, since freeCallback
	/// rebuilds the handle from it. The listener is removed first, so the native side drops it
	/// before its handle is released.
	/// </summary>
	public unsafe void unsubscribeMessageCallback(long id) {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		p->removeRcpListener(null,id) ;
		RcpSystem.freeCallback(new IntPtr(id));
	}

	public unsafe void disconnect() {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		p->disconnect() ;
	}

	/// <summary>
	/// response wraps a native stream that already exists and receives the reply. The return value
	/// is the native call's integer result, passed through unchanged.
	/// </summary>
	public unsafe int sendRequest(int timeout,OpCode opCode,RcpOutputStream payload,
		RcpInputStream response
	) {
		rcpplus.RcpClient* p = (rcpplus.RcpClient*) pClient ; 
		// response->pNative would crash, dont alloc!
		return p->sendRequest(timeout,(uint) opCode,
			(rcpplus.RcpOutputStream*) payload.getNative(),
			(rcpplus.RcpInputStream*) response.getNative()
		) ;
	}
	public unsafe int sendRequest(int timeout,OpCode opCode,RcpInputStream response) {
		rcpplus.RcpClient* p = (rcpplus.RcpClient*) pClient ; 
		// response->pNative would crash, dont alloc!
		return p->sendRequest(timeout,(uint) opCode,
			(rcpplus.RcpInputStream*) response.getNative()
		) ;
	}

	public unsafe int sendRequest(int timeout,OpCode opCode,RcpOutputStream payload) {
		rcpplus.RcpClient* p = (rcpplus.RcpClient*) pClient ; 
		// response->pNative would crash, dont alloc!
		return p->sendRequest(timeout,(uint) opCode,(rcpplus.RcpOutputStream*) payload.getNative(),null,null) ;
	}
	public unsafe int sendRequest(int timeout,OpCode opCode) {
		rcpplus.RcpClient* p = (rcpplus.RcpClient*) pClient ; 
		// response->pNative would crash, dont alloc!
		// Need to initialize output stream - is NULL in underlying rcp++ method!
		RcpOutputStream os = new RcpOutputStream() ;
		return p->sendRequest(timeout,(uint) opCode,(rcpplus.RcpOutputStream*) os.getNative(),null,null) ;
	}

	/// <summary>
	/// The ANSI copy of path is freed as soon as the native call returns, so the native side must
	/// not keep the pointer.
	/// </summary>
	public unsafe int startFirmwareUpload(System.String path) {
		SByte *b = (SByte *)Marshal.StringToHGlobalAnsi(path).ToPointer();
		rcpplus.RcpClient* p = (rcpplus.RcpClient*) pClient ;
		int rc =  p->startFirmwareUpload(b) ;
		System.IntPtr ip = new IntPtr(b);
		Marshal.FreeHGlobal(ip);
		return rc ;
	}

	public unsafe UInt16 getNum() {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		return p->getNum() ;
	}

	public unsafe UInt32 getSessionId() {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		return p->getSessionId() ;
	}

	public unsafe void setNum(UInt16 value) {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		p->setNum(value) ;
	}

	public unsafe void setSessionId(UInt32 value) {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		p->setSessionId(value) ;
	}


	public unsafe int getPrivilegeLevel() {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		return p->getPrivilegeLevel() ;
	}

	public unsafe UInt16 getClientId() {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		return p->getClientId() ;
	}

	public unsafe bool isEncrypted() {
		rcpplus.RcpClient *p = ( rcpplus.RcpClient*)pClient ;
		return p->isEncrypted() ;
	}

	/// <summary>
	/// Static on the native side, so it works without a connected client.
	/// </summary>
	public UInt32 getOwnAddress() {
		return rcpplus.RcpClient.getOwnAddress() ;
	}

	public void setConnectTimeout(int time) {
		rcpplus.RcpClient.setConnectTimeout(time) ;

	}

	public unsafe void setLiveCheckInterval(int interval) {
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		p->setLiveCheckInterval(interval) ;
	}

	/// <summary>
	/// info is cast to the native ClientInfo enumeration. No output buffer is passed, so the answer
	/// comes only from the return value.
	/// </summary>
	public unsafe int getInfo(int info)
	{
		rcpplus.RcpClient *p = (rcpplus.RcpClient*) pClient ;
		return p->getInfo((rcpplus.RcpClient.ClientInfo)info,null,0);
	}

/// <summary>
/// Subclasses store their native client here before using any other member.
/// </summary>
protected unsafe void setClient(void *client) { pClient = client ; }


/// <summary>
/// Stays null until setClient is called.
/// </summary>
protected unsafe void *pClient;

} // class RcpClient



} // namespace Britetec.RcpPlus
