/*
 * Adds replay controls to RcpClient, each forwarding to a native rcpplus.RcpReplayClient through
 * pReplayClient. setReplayClient copies the pointer already stored by setClient, so setClient must
 * run first. Until both have run, every replay call dereferences a null pointer.
 */
namespace Britetec.RcpPlus {
public partial class RcpReplayClient : RcpClient {

	unsafe public void seek(uint time) {
		rcpplus.RcpReplayClient *p = (rcpplus.RcpReplayClient*) pReplayClient ;
		p->seek(time) ;
	}

	unsafe public void seekUtc(uint time,int skip) {
		rcpplus.RcpReplayClient *p = (rcpplus.RcpReplayClient*) pReplayClient ;
		p->seekUtc(time,skip) ;
	}

	unsafe public void play(int speed) {
		rcpplus.RcpReplayClient *p = (rcpplus.RcpReplayClient*) pReplayClient ;
		p->play(speed) ;
	}

	unsafe public void setVcdLayer(int layer) {
		rcpplus.RcpReplayClient *p = (rcpplus.RcpReplayClient*) pReplayClient ;
		p->setVcdLayer(layer) ;
	}

	unsafe public int getCurrentLocaltimeOffset() {
		rcpplus.RcpReplayClient *p = (rcpplus.RcpReplayClient*) pReplayClient ;
		return p->getCurrentLocaltimeOffset() ;
	}

	unsafe protected void setReplayClient(void *replayClient) { pReplayClient = pClient ; }

	/// <summary>
	/// The subclass cleanup runs inside try, so the base Dispose still runs even if Dispose2
	/// throws.
	/// </summary>
	protected override void Dispose(bool disposing) {
		try {
			Dispose2() ;
		}
		finally {
			base.Dispose(disposing) ;
		}
	}

	unsafe void *pReplayClient;

} // class RcpReplayClient

} // namespace Britetec.RcpPlus
