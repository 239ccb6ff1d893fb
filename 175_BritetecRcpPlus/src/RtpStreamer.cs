namespace Britetec.RcpPlus {

public class RtpStreamer : RcpClient { 
	unsafe public void disconnectVideo() {
		rcpplus.RtpStreamer *p = ( rcpplus.RtpStreamer*)pStreamer ;
		p->disconnectVideo() ; 
	}


/// <summary>
/// The native streamer is the client set by setClient, so it is read from pClient.
/// </summary>
unsafe void  *pStreamer { get { return pClient ; } }
} // class RtpStreamer
} // namespace Britetec.RcpPlus
