#pragma warning disable 1591

namespace garvito.ru.InfraServer.SecurityManager {

    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    /// <summary>
    ///Типы параметров
    ///</summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SConfig:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SConfig : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// ExplicitSerializationOrderNr fixes this field's place in the IIOP byte stream, and
        /// IdlSequence(0) maps the array to an unbounded IDL sequence. Renumbering, or adding a
        /// field without a matching change on the remote peer, shifts every later field and breaks
        /// decoding at the other end.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [IdlSequence(0)]
        public SRole[] roles;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [IdlSequence(0)]
        public SUser[] users;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
        [IdlSequence(0)]
        public SGroup[] groups;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
        [IdlSequence(0)]
        public SOperation[] operations;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
        [IdlSequence(0)]
        public SUserAssignment[] userAssignments;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
        [IdlSequence(0)]
        public SGroupPermission[] groupPermissions;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
        [IdlSequence(0)]
        public SLDAPServer[] LDAPServers;
        
        /// <summary>
        /// This field has no IdlSequence attribute, so it travels as one nested struct value rather
        /// than a sequence.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]
        public CloudSynchronizationData synchronizationData;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(8)]
        [IdlSequence(0)]
        public PasswordPolicy[] pwdPolicy;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(9)]
        [IdlSequence(0)]
        public IPFilter[] IPFilters;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(10)]
        [IdlSequence(0)]
        public IPFilter[] TrustedIPList;

        /// <summary>
        /// Travels as a plain 32-bit integer. Nothing in this type defines which values are allowed
        /// or what each one selects.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(11)]
        public System.Int32 systemIntegrityReactionMode;        
        
        /// <summary>
        /// WideChar(false) sends the key as a narrow IDL string rather than a wstring, so the peer
        /// must declare it as string too.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(12)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]        
        public System.String cloudPublicKey;        
                
        /// <summary>
        /// Parameters follow the serialization numbers 0 through 12. A struct made with the
        /// implicit parameterless constructor instead leaves every array and the string null and
        /// the integer zero.
        /// </summary>
        public SConfig(SRole[] roles, SUser[] users, SGroup[] groups, SOperation[] operations, SUserAssignment[] userAssignments, SGroupPermission[] groupPermissions, SLDAPServer[] LDAPServers, CloudSynchronizationData synchronizationData, PasswordPolicy[] pwdPolicy, IPFilter[] IPFilters, IPFilter[] TrustedIPList, System.Int32 systemIntegrityReactionMode, System.String cloudPublicKey) {
            this.roles = roles;
            this.users = users;
            this.groups = groups;
            this.operations = operations;
            this.userAssignments = userAssignments;
            this.groupPermissions = groupPermissions;
            this.LDAPServers = LDAPServers;
            this.synchronizationData = synchronizationData;
            this.pwdPolicy = pwdPolicy;
            this.IPFilters = IPFilters;
            this.TrustedIPList = TrustedIPList;
            this.systemIntegrityReactionMode = systemIntegrityReactionMode;
            this.cloudPublicKey = cloudPublicKey;
        }
    }

    /// <summary>
    /// Carries the same users and userAssignments element types as SConfig, but numbered 0 and 1
    /// here instead of 1 and 4. Each struct's wire layout is independent of the others.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SUsersConfig:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SUsersConfig : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [IdlSequence(0)]
        public SUser[] users;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [IdlSequence(0)]
        public SUserAssignment[] userAssignments;
                
        /// <summary>
        /// Copies both arrays as given; no length or content check happens here.
        /// </summary>
        public SUsersConfig(SUser[] users, SUserAssignment[] userAssignments) {
            this.users = users;
            this.userAssignments = userAssignments;
        }
    }

    /// <summary>
    /// Groups the policy fields of SConfig, and in the same relative order: password policies, IP
    /// filters, trusted IP list, then the reaction mode.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SPoliciesConfig:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SPoliciesConfig : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [IdlSequence(0)]
        public PasswordPolicy[] pwdPolicy;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [IdlSequence(0)]
        public IPFilter[] IPFilters;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
        [IdlSequence(0)]
        public IPFilter[] TrustedIPList;

        /// <summary>
        /// Same integer as SConfig.systemIntegrityReactionMode. Its meaning is not defined in this
        /// type.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
        public System.Int32 systemIntegrityReactionMode;
        
        public SPoliciesConfig(PasswordPolicy[] pwdPolicy, IPFilter[] IPFilters, IPFilter[] TrustedIPList, System.Int32 systemIntegrityReactionMode) {
            this.pwdPolicy = pwdPolicy;
            this.IPFilters = IPFilters;
            this.TrustedIPList = TrustedIPList;
            this.systemIntegrityReactionMode = systemIntegrityReactionMode;
        }
    }

    /// <summary>
    /// Pairs the synchronization data with the cloud public key, the two cloud-related fields of
    /// SConfig.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SCloudConfig:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SCloudConfig : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        public CloudSynchronizationData synchronizationData;
        
        /// <summary>
        /// Narrow string on the wire, as in SConfig.cloudPublicKey.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String cloudPublicKey;
                
        public SCloudConfig(CloudSynchronizationData synchronizationData, System.String cloudPublicKey) {
            this.synchronizationData = synchronizationData;
            this.cloudPublicKey = cloudPublicKey;
        }
    }

    /// <summary>
    /// Pairs a ModificationMethod with a whole array of password policies, so one packet entry
    /// carries every policy for that change rather than per-item edits.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/PasswordPoliciesModification:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct PasswordPoliciesModification : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Serialized first so the receiver reads the method before the data it applies to.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        public ModificationMethod method;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [IdlSequence(0)]
        public PasswordPolicy[] data;
                
        public PasswordPoliciesModification(ModificationMethod method, PasswordPolicy[] data) {
            this.method = method;
            this.data = data;
        }
    }
    
    /// <summary>
    /// Same method-plus-value shape as PasswordPoliciesModification, here for the single cloud key
    /// string.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/CloudPublicKeyModification:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct CloudPublicKeyModification : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        public ModificationMethod method;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String cloudPublicKey;
                
        public CloudPublicKeyModification(ModificationMethod method, System.String cloudPublicKey) {
            this.method = method;
            this.cloudPublicKey = cloudPublicKey;
        }
    }

    /// <summary>
    ///Структура, определяющая изменения конфигурационных данных.
    ///</summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SConfigPacket:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SConfigPacket : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Removed users, roles, LDAP servers and operations are named by string keys only, while
        /// removed assignments and permissions below carry whole structs.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        [IdlSequence(0)]
        public System.String[] removedUsers;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        [IdlSequence(0)]
        public System.String[] removedRoles;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        [IdlSequence(0)]
        public System.String[] removedLDAPServers;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        [IdlSequence(0)]
        public System.String[] removedOperations;
        
        /// <summary>
        /// Assignments and permissions are removed by passing the full SUserAssignment or
        /// SGroupPermission value rather than a key string.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
        [IdlSequence(0)]
        public SUserAssignment[] removedUserAssignments;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
        [IdlSequence(0)]
        public SGroupPermission[] removedPermissions;
        
        /// <summary>
        /// Fields 6 to 10 carry changed items as full values, in the same type order as the
        /// additions at 11 to 17.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
        [IdlSequence(0)]
        public SRole[] modifiedRoles;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]
        [IdlSequence(0)]
        public SUser[] modifiedUsers;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(8)]
        [IdlSequence(0)]
        public SGroup[] modifiedGroups;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(9)]
        [IdlSequence(0)]
        public SOperation[] modifiedOperations;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(10)]
        [IdlSequence(0)]
        public SLDAPServer[] modifiedLDAPServers;
        
        /// <summary>
        /// Fields 11 to 17 hold added items. LDAP servers come last here, although they sit between
        /// roles and operations in the removed lists.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(11)]
        [IdlSequence(0)]
        public SRole[] addedRoles;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(12)]
        [IdlSequence(0)]
        public SUser[] addedUsers;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(13)]
        [IdlSequence(0)]
        public SGroup[] addedGroups;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(14)]
        [IdlSequence(0)]
        public SOperation[] addedOperations;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(15)]
        [IdlSequence(0)]
        public SUserAssignment[] addedUserAssignments;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(16)]
        [IdlSequence(0)]
        public SGroupPermission[] addedPermissions;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(17)]
        [IdlSequence(0)]
        public SLDAPServer[] addedLDAPServers;
        
        /// <summary>
        /// A bare CloudSynchronizationData with no ModificationMethod wrapper, unlike the password
        /// policy, IP list and cloud key changes that follow.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(18)]
        public CloudSynchronizationData modifiedSynchronizationData;
        
        /// <summary>
        /// Wrapped with its own ModificationMethod, so a receiver reads method and data together
        /// from this one field.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(19)]
        public PasswordPoliciesModification modifiedPwdPolicy;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(20)]
        public IPFiltersModification modifiedIPFilters;
        
        /// <summary>
        /// Uses the same IPFiltersModification type as modifiedIPFilters. The two lists differ only
        /// by field position, 20 versus 21.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(21)]
        public IPFiltersModification modifiedTrustedIPList;
        
        /// <summary>
        /// A plain integer, not a modification wrapper, so every packet carries a value here,
        /// including zero in a default struct.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(22)]
        public System.Int32 systemIntegrityReactionMode;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(23)]
        public CloudPublicKeyModification modifiedCloudPublicKey;
        
        /// <summary>
        /// Takes all 24 fields in serialization order. Any array left out by a caller stays null in
        /// the struct.
        /// </summary>
        public SConfigPacket(System.String[] removedUsers, System.String[] removedRoles, System.String[] removedLDAPServers, System.String[] removedOperations, SUserAssignment[] removedUserAssignments, SGroupPermission[] removedPermissions, SRole[] modifiedRoles, SUser[] modifiedUsers, SGroup[] modifiedGroups, SOperation[] modifiedOperations, SLDAPServer[] modifiedLDAPServers, SRole[] addedRoles, SUser[] addedUsers, SGroup[] addedGroups, SOperation[] addedOperations, SUserAssignment[] addedUserAssignments, SGroupPermission[] addedPermissions, SLDAPServer[] addedLDAPServers, CloudSynchronizationData modifiedSynchronizationData, PasswordPoliciesModification modifiedPwdPolicy, IPFiltersModification modifiedIPFilters, IPFiltersModification modifiedTrustedIPList, System.Int32 systemIntegrityReactionMode, CloudPublicKeyModification modifiedCloudPublicKey) {
            this.removedUsers = removedUsers;
            this.removedRoles = removedRoles;
            this.removedLDAPServers = removedLDAPServers;
            this.removedOperations = removedOperations;
            this.removedUserAssignments = removedUserAssignments;
            this.removedPermissions = removedPermissions;
            this.modifiedRoles = modifiedRoles;
            this.modifiedUsers = modifiedUsers;
            this.modifiedGroups = modifiedGroups;
            this.modifiedOperations = modifiedOperations;
            this.modifiedLDAPServers = modifiedLDAPServers;
            this.addedRoles = addedRoles;
            this.addedUsers = addedUsers;
            this.addedGroups = addedGroups;
            this.addedOperations = addedOperations;
            this.addedUserAssignments = addedUserAssignments;
            this.addedPermissions = addedPermissions;
            this.addedLDAPServers = addedLDAPServers;
            this.modifiedSynchronizationData = modifiedSynchronizationData;
            this.modifiedPwdPolicy = modifiedPwdPolicy;
            this.modifiedIPFilters = modifiedIPFilters;
            this.modifiedTrustedIPList = modifiedTrustedIPList;
            this.systemIntegrityReactionMode = systemIntegrityReactionMode;
            this.modifiedCloudPublicKey = modifiedCloudPublicKey;
        }
    }

    /// <summary>
    ///Пароль пользователя
    ///</summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SUserPassword:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SUserPassword : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Narrow string identifying the user, as in every record below that carries a userId.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String userId;
        
        /// <summary>
        /// The password is held and sent as a plain narrow string field, with nothing in this type
        /// transforming it.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String password;
                
        public SUserPassword(System.String userId, System.String password) {
            this.userId = userId;
            this.password = password;
        }
    }
    
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SUserPasswordEx:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SUserPasswordEx : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String userId;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String password;
        
        /// <summary>
        /// A 32-bit integer. This type does not define its unit or epoch.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
        public System.Int32 expiresAt;
                
        public SUserPasswordEx(System.String userId, System.String password, System.Int32 expiresAt) {
            this.userId = userId;
            this.password = password;
            this.expiresAt = expiresAt;
        }
    }

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SUserPasswordResult:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SUserPasswordResult : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Echoes the user id so that a caller holding several results can match each status to its
        /// request.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String userId;
        
        /// <summary>
        /// A raw integer status. Its codes are not defined in this type.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        public System.Int32 status;
                
        public SUserPasswordResult(System.String userId, System.Int32 status) {
            this.userId = userId;
            this.status = status;
        }
    }

    /// <summary>
    ///Структура, определяющая используемые параметры для включения Google Authenticator 2FA
    ///</summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SEnableGoogleAuth:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SEnableGoogleAuth : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Names the user for whom the second factor is being turned on.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String userId;
        
        /// <summary>
        /// The authenticator secret, carried as a narrow string.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String secretKey;
                
        public SEnableGoogleAuth(System.String userId, System.String secretKey) {
            this.userId = userId;
            this.secretKey = secretKey;
        }
    }

    /// <summary>
    ///Структура, определяющая используемые параметры для выключения Google Authenticator 2FA
    ///</summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SDisableGoogleAuth:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SDisableGoogleAuth : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [Ch.Elca.Iiop.Idl.StringValue()]
        public System.String userId;
        
        /// <summary>
        /// Tells the receiver whether verification_code is meant to be checked for this request.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        public System.Boolean isVerifRequired;
        
        /// <summary>
        /// Sent as a 32-bit integer, so leading zeros of a typed code are not kept: "012345"
        /// arrives as 12345.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
        public System.Int32 verification_code;
                
        public SDisableGoogleAuth(System.String userId, System.Boolean isVerifRequired, System.Int32 verification_code) {
            this.userId = userId;
            this.isVerifRequired = isVerifRequired;
            this.verification_code = verification_code;
        }
    }

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/SGetTFAInfoResult:1.0")]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    public struct SGetTFAInfoResult : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// A single integer describing the two-factor setup. Its values are not defined here.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        public System.Int32 type;
                
        public SGetTFAInfoResult(System.Int32 type) {
            this.type = type;
        }
    }

    /// <summary>
    ///Исключения
    ///</summary>
    [Serializable()]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/AuthBySecondFactorGeneralError:1.0")]
    [ExplicitSerializationOrdered()]
    public class AuthBySecondFactorGeneralError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Defers entirely to the base class, because the exception adds no fields of its own to
        /// store.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// The protected serialization constructor lets .NET rebuild this [Serializable] exception
        /// from SerializationInfo. Removing it breaks deserialization of the type.
        /// </summary>
        protected AuthBySecondFactorGeneralError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        /// <summary>
        /// Parameterless constructor used when the exception is raised or created without data.
        /// </summary>
        public AuthBySecondFactorGeneralError() {
        }
    }
    
    /// <summary>
    ///Неверный код(аутентификация Google Authenticator 2FA)
    ///</summary>
    [Serializable()]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/AuthBySecondFactorInvalidCode:1.0")]
    [ExplicitSerializationOrdered()]
    public class AuthBySecondFactorInvalidCode : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// No extra state, so only the base AbstractUserException data is written.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Needed so .NET serialization can recreate this exception type.
        /// </summary>
        protected AuthBySecondFactorInvalidCode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        /// <summary>
        /// The exception carries no message fields, so the type alone tells a client that the code
        /// was rejected.
        /// </summary>
        public AuthBySecondFactorInvalidCode() {
        }
    }
    
    /// <summary>
    /// A CORBA user exception under its own repository id, so a remote client can tell it apart
    /// from the other two second-factor errors.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/AuthBySecondFactorTfaNotEnable:1.0")]
    [ExplicitSerializationOrdered()]
    public class AuthBySecondFactorTfaNotEnable : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Nothing beyond the base data is serialized.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Serialization constructor, as in the other two exception types.
        /// </summary>
        protected AuthBySecondFactorTfaNotEnable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        /// <summary>
        /// Created without arguments; the exception type itself is the only information it carries.
        /// </summary>
        public AuthBySecondFactorTfaNotEnable() {
        }
    }
}
#pragma warning restore 1591
