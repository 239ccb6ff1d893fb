using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Configuration of the HTTP server service: its ports (HTTP, RTSP, HTTPS), URL prefix, the
    /// certificate and key files for HTTPS, and whether cross-origin requests are allowed.
    /// </summary>
    public class HttpServerConfig : BoostConfig
    {
        public bool EnableCORS;
        public int Port;
        public int RtspPort;
        public string Prefix = string.Empty;
        public int SSLPort;
        public string CertificateFile = string.Empty;
        public string PrivateKeyFile = string.Empty;
    }
}
