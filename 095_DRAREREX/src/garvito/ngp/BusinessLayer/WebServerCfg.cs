using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Web server settings of a host as the older host descriptor edits them (111's WebServerProperties): whether the
    /// server is active and started, its port and URL prefix, the account it admits and the camera group it shows.
    /// </summary>
    public class WebServerCfg
    {
        public bool Active { get; set; }

        public Guid Group { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public string Prefix { get; set; }

        public bool Started { get; set; }

        public string User { get; set; }
    }
}
