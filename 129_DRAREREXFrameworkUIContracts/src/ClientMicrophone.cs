/*
 * Describes a microphone by host, device id and name, built either from a local audio card or from
 * explicit values, and supports sorting and comparison. Identity rests only on host (ignoring
 * case) and device id; the name is used for display and sorting. Microphones on this machine
 * display without a host prefix and sort ahead of those on other hosts.
 */
using System;
using System.Xml.Serialization;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts
{
    public class ClientMicrophone : IComparable<ClientMicrophone>
    {
        /// <summary>
        /// Builds a local microphone: the host is always this machine, and AudioCard keeps the card
        /// for later use.
        /// </summary>
        public ClientMicrophone(IAudioCardInfo info)
        {
            AudioCard = Guard.ArgumentNotNull(info, "info");
            HostName = Environment.MachineName;
            DeviceId = AudioCard.DeviceId;
            Name = AudioCard.Name;
        }

        /// <summary>
        /// AudioCard stays null on this path. A null name falls back to the id's text, so id 3 with
        /// no name gives "3".
        /// </summary>
        public ClientMicrophone(String hostName, Int32 deviceId, String name)
        {
            HostName = hostName;
            DeviceId = deviceId;
            Name = name ?? deviceId.ToString();
        }

        public IAudioCardInfo AudioCard { get; private set; }

        /// <summary>
        /// A null host, or one matching this machine in any case, gives just Name. Any other host
        /// gives "host/Name", e.g. "srv1/Mic".
        /// </summary>
        public String DisplayName
        {
            get
            {
                var prefix = HostName == null || String.Equals(Environment.MachineName, HostName, StringComparison.InvariantCultureIgnoreCase)
                    ? String.Empty
                    : HostName;
                return prefix + (prefix != string.Empty ? "/" : string.Empty) + Name;
            }
        }

        public String HostName { get; private set; }
        public String Name { get; private set; }
        public Int32 DeviceId { get; private set; }

        /// <summary>
        /// With the same host (ignoring case), Name is compared in the current culture. Otherwise
        /// only hosts are compared, with this machine mapped to an empty string, so local
        /// microphones come before remote ones.
        /// </summary>
        public Int32 CompareTo(ClientMicrophone other)
        {
            if (String.Equals(this.HostName, other.HostName, StringComparison.InvariantCultureIgnoreCase))
                return StringComparer.CurrentCulture.Compare(this.Name, other.Name);

            String localHostName = String.Equals(HostName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase) ? String.Empty : HostName;
            String otherHostName = String.Equals(other.HostName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase) ? String.Empty : other.HostName;

            return StringComparer.InvariantCultureIgnoreCase.Compare(localHostName, otherHostName);
        }

        #region Object overrides

        /// <summary>
        /// Name is ignored: two microphones with the same host (any case) and the same device id
        /// are equal even if their names differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ClientMicrophone))
            {
                return false;
            }

            var mic = (ClientMicrophone) obj;
            return String.Equals(this.HostName, mic.HostName, StringComparison.InvariantCultureIgnoreCase) &&
                this.DeviceId == mic.DeviceId;
        }

        /// <summary>
        /// Built from HostName and DeviceId, the two members Equals uses.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(HostName, DeviceId);
        }

        #endregion Object overrides
    }
}
