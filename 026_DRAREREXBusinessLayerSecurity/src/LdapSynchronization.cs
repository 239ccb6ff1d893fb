/*
 * Serializable value object holding the LDAP synchronization settings: server name, period in
 * minutes and enabled flag, copied from a `LDAPSynchronization` message. `Name`, `Sid` and `Uid`
 * are computed from a resource string and a constant, so every instance has the same identity.
 * `Equals` compares identity and the three settings.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using LibLogger = DRAREREX.Framework.BaseUtils.Logging.Log;

namespace DRAREREX.BusinessLayer.Security
{
    [Serializable]
    public class LdapSynchronization : SerializableObject, ILdapSynchronization, IEquatable<LdapSynchronization>
    {
        /// <summary>
        /// `Sid` parses this constant with `ToGuid`, while `Uid` returns the string unchanged.
        /// </summary>
        private const string LDAP_SYNCHRONIZATION_ID = "{E762A3A0-FBDA-4ACB-8F1E-0ABC177C3BB9}";

        /// <summary>
        /// Evaluated on every access, so each log call asks `LibLogger` for a context logger.
        /// </summary>
        protected ILogger Log => LibLogger.WithContext<LdapSynchronization>();

        public LdapSynchronization(LDAPSynchronization synchronization = null)
        {
            // With no message, `ServerName` stays null, `PeriodMinutes` 0 and `Enabled` false.
            if (synchronization is null)
            {
                return;
            }

            ServerName = synchronization.ServerName;
            PeriodMinutes = synchronization.PeriodMinutes;
            Enabled = synchronization.Enabled;
        }

        /// <inheritdoc />
        public string Name => StringResources.PermissionConfigurationDialog_LdapGroupNodeValue;

        /// <inheritdoc />
        public Guid Sid => LDAP_SYNCHRONIZATION_ID.ToGuid();

        /// <inheritdoc />
        public string Uid => LDAP_SYNCHRONIZATION_ID;

        /// <inheritdoc />
        public string ServerName { get; set; }

        /// <inheritdoc />
        public int PeriodMinutes { get; set; }

        /// <inheritdoc />
        public bool Enabled { get; set; }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Subclass instances pass the type check and then use the typed `Equals`.
            return other is LdapSynchronization && Equals((LdapSynchronization)other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <inheritdoc />
        public bool Equals(LdapSynchronization other)
        {
            // `Sid` and `Name` come from the same constant and resource for both sides, so the
            // outcome turns on the settings. For example, "ldap1" and "LDAP1" with the same period
            // and flag compare equal, because the server name comparison ignores case.
            return other != null
                   && Sid.Equals(other.Sid)
                   && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(ServerName, other.ServerName, StringComparison.OrdinalIgnoreCase)
                   && PeriodMinutes == other.PeriodMinutes
                   && Enabled == other.Enabled;
        }
    }
}
