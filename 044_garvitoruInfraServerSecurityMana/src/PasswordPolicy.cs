/*
 * Holds one password policy record as an IDL struct: a wide-string name, a narrow identifier, six
 * integer settings and a boolean. They are sent over IIOP in the order set by their serialization
 * numbers 0 to 8. The struct enforces nothing, so any meaning of the numbers is applied by
 * whatever reads it.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/PasswordPolicy:1.0")]
    public struct PasswordPolicy : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Marshalled as an IDL wstring, while guid below goes as a narrow string. This split must
        /// match the IDL definition, so flipping WideCharAttribute would change the wire encoding
        /// and break interop with the peer.
        /// </summary>
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string policyName;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string guid;
        
        [ExplicitSerializationOrderNr(2)]
        public int minimumPasswordLength;
        
        [ExplicitSerializationOrderNr(3)]
        public int maximumPasswordAgeDays;
        
        [ExplicitSerializationOrderNr(4)]
        public int passwordHistoryCount;
        
        [ExplicitSerializationOrderNr(5)]
        public int maximumFailedLogonAttempts;
        
        [ExplicitSerializationOrderNr(6)]
        public int accountLockoutDurationMinutes;
        
        /// <summary>
        /// Declared int rather than bool like the field after it, so the wire carries a 32-bit
        /// integer here, and how a reader treats nonzero values is up to that reader.
        /// </summary>
        [ExplicitSerializationOrderNr(7)]
        public int passwordMustMeetComplexityRequirements;
        
        [ExplicitSerializationOrderNr(8)]
        public bool forbidMultipleUserSessions;

        /// <summary>
        /// Argument order matches serialization order 0 to 8; no value is checked or clamped.
        /// </summary>
        public PasswordPolicy(string policyName, string guid, int minimumPasswordLength, int maximumPasswordAgeDays, 
                int passwordHistoryCount, int maximumFailedLogonAttempts, int accountLockoutDurationMinutes, 
                int passwordMustMeetComplexityRequirements, bool forbidMultipleUserSessions) {
            this.policyName = policyName;
            this.guid = guid;
            this.minimumPasswordLength = minimumPasswordLength;
            this.maximumPasswordAgeDays = maximumPasswordAgeDays;
            this.passwordHistoryCount = passwordHistoryCount;
            this.maximumFailedLogonAttempts = maximumFailedLogonAttempts;
            this.accountLockoutDurationMinutes = accountLockoutDurationMinutes;
            this.passwordMustMeetComplexityRequirements = passwordMustMeetComplexityRequirements;
            this.forbidMultipleUserSessions = forbidMultipleUserSessions;
        }
    }
}
