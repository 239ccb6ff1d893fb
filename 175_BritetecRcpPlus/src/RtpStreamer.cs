namespace Britetec.RcpPlus {

public class RtpStreamer : RcpClient { 
	unsafe public void disconnectVideo() {
		rcpplus.RtpStreamer *p = ( rcpplus.RtpStreamer*)pStreamer ;
		p->disconnectVideo() ; 
	}


/// <summary>
/// This class never sets pStreamer, so disconnectVideo needs it set by other code first.
/// </summary>
unsafe void  *pStreamer;
} // class RtpStreamer
} // namespace Britetec.RcpPlus
