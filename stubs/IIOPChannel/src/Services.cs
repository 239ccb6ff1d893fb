// Stand-in for the IIOP.NET runtime: access to the naming service and the charset options (Ch.Elca.Iiop.Services).
using System;
using System.Runtime.Remoting;
using omg.org.CosNaming;

namespace Ch.Elca.Iiop.Services {

    public enum CharSet {
        UTF8
    }

    public enum WCharSet {
        UTF16
    }

    public sealed class CorbaInit {
        private static readonly CorbaInit s_init = new CorbaInit();

        private CorbaInit() {
        }

        public static CorbaInit GetInit() {
            return s_init;
        }

        /// <summary>
        /// The root naming context served at host:port (see NameServiceHost). No connection is made here: a bad
        /// host name fails now with UriFormatException, a host or port where nothing is served at the first call.
        /// </summary>
        public NamingContext GetNameService(string host, int port) {
            Uri url = new Uri("tcp://" + host + ":" + port + "/" + NameServiceHost.ObjectUri);
            return (NamingContext)RemotingServices.Connect(typeof(NamingContextExt), url.AbsoluteUri);
        }
    }
}
