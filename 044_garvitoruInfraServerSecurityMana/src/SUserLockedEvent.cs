/*
 * Reports a lock event as an IDL struct of five narrow strings: index, timestamp, serverName,
 * username and attemptsNumber, sent in that order.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SUserLockedEvent:1.0")]
    public struct SUserLockedEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string index;
        
        /// <summary>
        /// timestamp is plain text with no format enforced here.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string timestamp;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(2)]
        public string serverName;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(3)]
        public string username;
        
        /// <summary>
        /// attemptsNumber is a string rather than an integer, so a reader must parse it and handle
        /// text that is not a number.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(4)]
        public string attemptsNumber;

        /// <summary>
        /// Assigns all five strings unchanged, without any checks.
        /// </summary>
        public SUserLockedEvent(string index, string timestamp, string serverName, string username, string attemptsNumber) {
            this.index = index;
            this.timestamp = timestamp;
            this.serverName = serverName;
            this.username = username;
            this.attemptsNumber = attemptsNumber;
        }
    }
}
