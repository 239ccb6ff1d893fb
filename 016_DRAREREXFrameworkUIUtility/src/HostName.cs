using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Informace o síťové adrese zařízení.
    /// </summary>
    public sealed class HostName
    {
        #region Public fields

        /// <summary>
        /// Síťová IP adresa.
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// Síťový port.
        /// </summary>
        public int PortOrDefault { get; }

        #endregion Public fields

        #region Private fields

        private readonly bool _isDefaultPortUsed;
        #endregion Private fields

        #region Constructor

        private HostName(string address, int port, bool isDefaultPortUsed)
        {
            Address = address;
            PortOrDefault = port;
            _isDefaultPortUsed = isDefaultPortUsed;
        }

        #endregion Constructor


        #region Methods

        /// <summary>
        /// Vytvoří instanci síťové adresy z řetězce daného formátu.
        /// </summary>
        /// <param name="hostName">Řetězec daného formátu.</param>
        /// <returns>Instance síťové adresy.</returns>
        public static HostName FromString(string hostName)
        {
            // "host:port" splits into two parts and text without a colon into one. The address is
            // the text before the first colon, and the port candidate is the text after the last
            // one.
            List<string> splittedHostName = hostName.Split(new[] { ':' }).ToList();
            string address = splittedHostName.FirstOrDefault();
            // 20109 is kept when there is no port part, when the last part is not an integer, or
            // when it equals 20109 or 20111. In all these cases the port counts as default.
            int port = 20109;
            bool isDefaultPortUsed = true;

            int currentPort;
            // For example, "pc:8080" gives port 8080 and ToString "pc:8080". "pc:20111" gives port
            // 20109 and ToString "pc".
            if (splittedHostName.Count > 1 
                && int.TryParse(splittedHostName.Last(),out currentPort) 
                && currentPort != 20111 
                && currentPort != 20109)
            {
                port = currentPort;
                isDefaultPortUsed = false;
            }
            return new HostName(address, port, isDefaultPortUsed);
        }

        /// <summary>
        /// Vytvoří síťovou adresu ze zadaných parametrů.
        /// </summary>
        /// <param name="address">Síťová adresa.</param>
        /// <param name="port">Síťový port.</param>
        /// <returns>Instance síťové adresy.</returns>
        public static HostName FromAddressAndPort(string address, int port)
        {
            // The port is always treated as explicit here, so ToString appends it even when it is
            // 20109.
            return new HostName(address, port, false);
        }
        #endregion Methods

        #region Override methods

        /// <summary>
        /// Vrátí textovou informaci o síťové adrese.
        /// </summary>
        /// <returns>Textová informace.</returns>
        public override string ToString()
        {
            // The ":port" suffix is written only for an explicit port.
            return $"{Address}{(_isDefaultPortUsed ? String.Empty : $":{PortOrDefault}")}";
        }
        #endregion Override methods
    }
}
