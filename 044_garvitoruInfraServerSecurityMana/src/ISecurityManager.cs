namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Services;
    using omg.org.CORBA;
    
    
    /// <summary>
    ///<p> methods to handle security during login, access to functions
    ///   User authentication and identification
    ///</summary>
    [InterfaceType(IdlTypeInterface.AbstractInterface)]
    [RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/ISecurityManager:1.0")]
    public interface ISecurityManager : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        ///<p> <em>Get current configuration</em>
        ///</summary>
        [FromIdlName("GetConfig")]
        [ThrowsIdlException(typeof(GetConfigFailed))]
        SConfig GetConfig();
        
        /// <summary>
        ///<p> <em>Sets new configuration</em>
        ///</summary>
        /// <param name="cp">
        /// <p>
        ///      v.attributes <br/>
        ///          * formIndex requireCheckBoxes
        ///<p> <em>Configuration packet</em>
        ///</param>
        [FromIdlName("SetConfig")]
        [ThrowsIdlException(typeof(SetConfigFailed))]
        void SetConfig(SConfigPacket cp);
        
        /// <summary>
        ///<p> <em>Gets list of roles</em>
        ///</summary>
        /// <param name="sinceIndex">
        /// <p> <em>Starting Index</em>
        ///</param>
        /// <param name="maxCount">
        /// <p> <em>Maximum count</em>
        ///</param>
        /// <param name="nextIndex">
        /// <p> <em>Next sequential index</em>
        ///</param>
        [FromIdlName("GetRoles")]
        [ThrowsIdlException(typeof(GetConfigFailed))]
        [return: IdlSequenceAttribute(0)]
        SRole[] GetRoles([StringValueAttribute()] [WideCharAttribute(false)] string sinceIndex, int maxCount, [StringValueAttribute()] [WideCharAttribute(false)] out string nextIndex);
        
        /// <summary>
        ///<p> <em>Gets user list</em>
        ///</summary>
        /// <param name="rolesIndexes">
        /// <p> <em>array of role index. User must belong to this rolr (NULL - all users)</em>
        ///</param>
        /// <param name="sinceIndex">
        /// <p> <em>Starting Index</em>
        ///</param>
        /// <param name="maxCount">
        /// <p> <em>Maximum user count</em>
        ///</param>
        /// <param name="nextIndex">
        /// <p> <em>Next sequential index</em>
        ///</param>
        [FromIdlName("GetUsers")]
        [ThrowsIdlException(typeof(GetConfigFailed))]
        SUsersConfig GetUsers([IdlSequenceAttribute(0)] [StringValueAttribute()] [WideCharAttribute(false)] string[] rolesIndexes, [StringValueAttribute()] [WideCharAttribute(false)] string sinceIndex, int maxCount, [StringValueAttribute()] [WideCharAttribute(false)] out string nextIndex);
        
        /// <summary>
        ///<p> <em>Gets ldap servers list</em>
        ///</summary>
        /// <param name="sinceIndex">
        /// <p> <em>Starting Index</em>
        ///</param>
        /// <param name="maxCount">
        /// <p> <em>Maximum count</em>
        ///</param>
        /// <param name="nextIndex">
        /// <p> <em>Next sequential index</em>
        ///</param>
        [FromIdlName("GetLDAPServers")]
        [ThrowsIdlException(typeof(GetConfigFailed))]
        [return: IdlSequenceAttribute(0)]
        SLDAPServer[] GetLDAPServers([StringValueAttribute()] [WideCharAttribute(false)] string sinceIndex, int maxCount, [StringValueAttribute()] [WideCharAttribute(false)] out string nextIndex);
        
        /// <summary>
        ///<p> <em>Gets security policies</em>
        ///</summary>
        [FromIdlName("GetPolicies")]
        [ThrowsIdlException(typeof(GetConfigFailed))]
        SPoliciesConfig GetPolicies();
        
        /// <summary>
        ///<p> <em>Gets cloud configuration</em>
        ///</summary>
        [FromIdlName("GetCloudConfig")]
        [ThrowsIdlException(typeof(GetConfigFailed))]
        SCloudConfig GetCloudConfig();
        
        /// <summary>
        ///<p> <em>This method must be called to start authentication sequence</em>
        ///</summary>
        /// <param name="login">
        /// <p> <em>User login</em>
        ///</param>
        [FromIdlName("PreAuthenticate")]
        [return: IdlSequenceAttribute(0)]
        byte[] PreAuthenticate([StringValueAttribute()] [WideCharAttribute(true)] string login);
        
        /// <summary>
        ///<p> <em>Here should occur the entire authentication process</em>
        ///</summary>
        [FromIdlName("Authenticate")]
        [ThrowsIdlException(typeof(AuthFailed))]
        [return: IdlSequenceAttribute(0)]
        byte[] Authenticate([IdlSequenceAttribute(0)] byte[] response, [IdlSequenceAttribute(0)] byte[] challenge, bool insecureToken);
        
        /// <summary>
        ///<p> <em>Here should occur the entire authentication process</em>
        ///</summary>
        [FromIdlName("AuthenticateEx")]
        [ThrowsIdlException(typeof(IPBlocked))]
        [ThrowsIdlException(typeof(AlreadyLogged))]
        [ThrowsIdlException(typeof(AuthFailed))]
        [ThrowsIdlException(typeof(UserLocked))]
        [return: IdlSequenceAttribute(0)]
        byte[] AuthenticateEx([IdlSequenceAttribute(0)] byte[] response, [IdlSequenceAttribute(0)] byte[] challenge, bool insecureToken, out long passwordTimeLeft, out bool isPwdExpired);
        
        /// <summary>
        ///<p> <em>Same as AuthenticateEx, but when TFA is enabled for the user, he is not authenticated and session is not established</em>
        ///<p> <em>Client need to call AuthenticateBySecondFactorGoogleAuth to authenticate user by second factor</em>
        ///</summary>
        [FromIdlName("Authenticate2")]
        [ThrowsIdlException(typeof(IPBlocked))]
        [ThrowsIdlException(typeof(UserLocked))]
        [ThrowsIdlException(typeof(AlreadyLogged))]
        [ThrowsIdlException(typeof(AuthFailed))]
        [return: IdlSequenceAttribute(0)]
        byte[] Authenticate2([IdlSequenceAttribute(0)] byte[] response, [IdlSequenceAttribute(0)] byte[] challenge, [StringValueAttribute()] [WideCharAttribute(false)] string peerAddress, [StringValueAttribute()] [WideCharAttribute(false)] string domain, out long passwordTimeLeft, out bool isPwdExpired);
        
        /// <summary>
        ///<p> <em>Authenticate cloud user with JWT token signed by the public key</em>
        ///</summary>
        /// <param name="peerAddress">
        /// <p> <em>IP address of the User (can be empty, for arbitrary IP)</em>
        ///</param>
        /// <param name="domain">
        /// <p> <em>Working domain (can be empty, for empty domain)</em>
        ///</param>
        [FromIdlName("AuthenticateWithPublicKey")]
        [ThrowsIdlException(typeof(AuthFailed))]
        [ThrowsIdlException(typeof(UserLocked))]
        [ThrowsIdlException(typeof(AlreadyLogged))]
        [ThrowsIdlException(typeof(IPBlocked))]
        [return: IdlSequenceAttribute(0)]
        byte[] AuthenticateWithPublicKey([StringValueAttribute()] [WideCharAttribute(false)] string jwtToken, [StringValueAttribute()] [WideCharAttribute(false)] string peerAddress, [StringValueAttribute()] [WideCharAttribute(false)] string domain);
        
        /// <summary>
        ///<p> <em>Renews an existing session</em>
        ///</summary>
        /// <param name="sessionToken">
        /// <p> <em>Session Token</em>
        ///</param>
        [FromIdlName("RenewSession")]
        void RenewSession([StringValueAttribute()] [WideCharAttribute(false)] string sessionToken);
        
        /// <summary>
        ///<p> <em>Closes a user session</em>
        ///</summary>
        /// <param name="sessionToken">
        /// <p> <em>Session Token</em>
        ///</param>
        [FromIdlName("CloseSession")]
        void CloseSession([StringValueAttribute()] [WideCharAttribute(false)] string sessionToken);
        
        /// <summary>
        ///<p> <em>Renews an existing session</em>
        ///</summary>
        /// <param name="sessionToken">
        /// <p> <em>Session Token</em>
        ///</param>
        /// <param name="peerAddress">
        /// <p> <em>IP address of the User (can be empty, for arbitrary IP)</em>
        ///</param>
        [FromIdlName("RenewSession2")]
        [ThrowsIdlException(typeof(IPBlocked))]
        [ThrowsIdlException(typeof(UserLocked))]
        [return: IdlSequenceAttribute(0)]
        byte[] RenewSession2([StringValueAttribute()] [WideCharAttribute(false)] string sessionToken, [StringValueAttribute()] [WideCharAttribute(false)] string peerAddress);
        
        /// <summary>
        ///<p> <em>Closes a user session</em>
        ///</summary>
        /// <param name="sessionToken">
        /// <p> <em>Session Token</em>
        ///</param>
        /// <param name="peerAddress">
        /// <p> <em>IP address of the User (can be empty, for arbitrary IP)</em>
        ///</param>
        [FromIdlName("CloseSession2")]
        [ThrowsIdlException(typeof(IPBlocked))]
        void CloseSession2([StringValueAttribute()] [WideCharAttribute(false)] string sessionToken, [StringValueAttribute()] [WideCharAttribute(false)] string peerAddress);
        
        /// <summary>
        ///<p> <em>Sets passwords for different users</em>
        ///</summary>
        /// <param name="passwords">
        /// <p> <em>user passwords <br/>
        ///      v.attributes <br/>
        ///          * formIcon password</em>
        ///</param>
        [FromIdlName("SetPasswords")]
        [ThrowsIdlException(typeof(SetPasswordFailed))]
        void SetPasswords([IdlSequenceAttribute(0)] SUserPassword[] passwords);
        
        /// <summary>
        ///<p> <em>Sets passwords for different users</em>
        ///</summary>
        /// <param name="passwords">
        /// <p> <em>passwords array</em>
        ///</param>
        [FromIdlName("SetPasswordsEx")]
        [ThrowsIdlException(typeof(SetPasswordFailed))]
        [return: IdlSequenceAttribute(0)]
        SUserPasswordResult[] SetPasswordsEx([IdlSequenceAttribute(0)] SUserPasswordEx[] passwords);
        
        /// <summary>
        ///<p> <em>Enable Google Auth for users</em>
        ///</summary>
        /// <param name="usersAuth">
        /// <p> <em>array of users</em>
        ///</param>
        [FromIdlName("EnableGoogleAuth")]
        [return: IdlSequenceAttribute(0)]
        SEnableGoogleAuthResult[] EnableGoogleAuth([IdlSequenceAttribute(0)] SEnableGoogleAuth[] usersAuth);
        
        /// <summary>
        ///<p> <em>Disable Google Auth for the user</em>
        ///</summary>
        /// <param name="usersAuth">
        /// <p> <em>array of users</em>
        ///</param>
        [FromIdlName("DisableGoogleAuth")]
        [return: IdlSequenceAttribute(0)]
        SDisableGoogleAuthResult[] DisableGoogleAuth([IdlSequenceAttribute(0)] SDisableGoogleAuth[] usersAuth);
        
        /// <summary>
        ///<p> <em>Gets TFA information for the user</em>
        ///</summary>
        /// <param name="login">
        /// <p> <em>Login</em>
        ///</param>
        [FromIdlName("GetTFAInfo")]
        SGetTFAInfoResult GetTFAInfo([StringValueAttribute()] [WideCharAttribute(true)] string login);
        
        /// <summary>
        ///<p> <em>Authenticates user by second factor</em>
        ///</summary>
        /// <param name="login">
        /// <p> <em>User login</em>
        ///</param>
        /// <param name="verificationCode">
        /// <p> <em>Verification code</em>
        ///</param>
        [FromIdlName("AuthenticateBySecondFactorGoogleAuth")]
        [ThrowsIdlException(typeof(AuthBySecondFactorTfaTypeMismatch))]
        [ThrowsIdlException(typeof(AuthBySecondFactorGeneralError))]
        [ThrowsIdlException(typeof(AuthBySecondFactorInvalidCode))]
        [ThrowsIdlException(typeof(AuthBySecondFactorTfaNotEnable))]
        void AuthenticateBySecondFactorGoogleAuth([StringValueAttribute()] [WideCharAttribute(true)] string login, int verificationCode);
        
        /// <summary>
        ///<p> <em>Checks if login exists</em>
        ///</summary>
        /// <param name="login">
        /// <p> <em>User login</em>
        ///</param>
        /// <param name="caseSensitive">
        /// <p> <em>If not set to true - login case will be ignored</em>
        ///</param>
        [FromIdlName("CheckLogin")]
        [ThrowsIdlException(typeof(LoginTaken))]
        void CheckLogin([StringValueAttribute()] [WideCharAttribute(true)] string login, bool caseSensitive);
        
        /// <summary>
        ///<p> <em>Checkis if password was used (according to the settings)</em>
        ///</summary>
        /// <param name="password">
        /// <p> <em>New password to check</em>
        ///</param>
        [FromIdlName("CheckPassword")]
        [ThrowsIdlException(typeof(PasswordWasInUse))]
        void CheckPassword(SUserPassword password);
        
        /// <summary>
        ///<p> <em>Returns true if user belongs to LDAP server</em>
        ///</summary>
        /// <param name="login">
        /// <p> <em>User login</em>
        ///</param>
        [FromIdlName("IsLDAPUser")]
        bool IsLDAPUser([StringValueAttribute()] [WideCharAttribute(true)] string login);
        
        /// <summary>
        ///<p> <em>Returns true if user belongs to cloud</em>
        ///</summary>
        /// <param name="login">
        /// <p> <em>User login</em>
        ///</param>
        [FromIdlName("IsCloudUser")]
        bool IsCloudUser([StringValueAttribute()] [WideCharAttribute(true)] string login);
        
        /// <summary>
        ///<p> <em>Gets role by id</em>
        ///</summary>
        [FromIdlName("GetRoleById")]
        SRole GetRoleById([StringValueAttribute()] [WideCharAttribute(false)] string index);
        
        /// <summary>
        ///<p> <em>Gets LDAP server by id</em>
        ///</summary>
        [FromIdlName("GetLDAPServerById")]
        SLDAPServer GetLDAPServerById([StringValueAttribute()] [WideCharAttribute(false)] string index);
        
        /// <summary>
        ///<p> <em>Returns if user is currently logged in</em>
        ///</summary>
        [FromIdlName("IsUserLoggedIn")]
        bool IsUserLoggedIn([StringValueAttribute()] [WideCharAttribute(true)] string login);
        
        /// <summary>
        ///<p> <em>Sets cloud public key</em>
        ///</summary>
        [FromIdlName("SetCloudPublicKey")]
        void SetCloudPublicKey([StringValueAttribute()] [WideCharAttribute(false)] string publicKey);
    }
}
