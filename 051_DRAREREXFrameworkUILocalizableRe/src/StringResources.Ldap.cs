namespace DRAREREX.Framework.UI.LocalizableResources
{
    /// <summary>
    /// The names of the directory-server (LDAP) settings that 026's LdapTypeDescriptor gives its attributes (by nameof).
    /// The resource file has no entries for them, so the attributes show each name as "<name>".
    /// </summary>
    public partial class StringResources
    {
        public static string EntityCategory_AdditionalSettings => ResourceManager.GetString("EntityCategory_AdditionalSettings", _resourceCulture);

        public static string EntityCategory_MainSettings => ResourceManager.GetString("EntityCategory_MainSettings", _resourceCulture);

        public static string EntityCategory_Settings => ResourceManager.GetString("EntityCategory_Settings", _resourceCulture);

        public static string EntityLdapBaseDn_Description => ResourceManager.GetString("EntityLdapBaseDn_Description", _resourceCulture);

        public static string EntityLdapBaseDn_DisplayName => ResourceManager.GetString("EntityLdapBaseDn_DisplayName", _resourceCulture);

        public static string EntityLdapDnAttribute_Description => ResourceManager.GetString("EntityLdapDnAttribute_Description", _resourceCulture);

        public static string EntityLdapDnAttribute_DisplayName => ResourceManager.GetString("EntityLdapDnAttribute_DisplayName", _resourceCulture);

        public static string EntityLdapGroupSearchFilter_Description => ResourceManager.GetString("EntityLdapGroupSearchFilter_Description", _resourceCulture);

        public static string EntityLdapGroupSearchFilter_DisplayName => ResourceManager.GetString("EntityLdapGroupSearchFilter_DisplayName", _resourceCulture);

        public static string EntityLdapLogin_Description => ResourceManager.GetString("EntityLdapLogin_Description", _resourceCulture);

        public static string EntityLdapLogin_DisplayName => ResourceManager.GetString("EntityLdapLogin_DisplayName", _resourceCulture);

        public static string EntityLdapPassword_Description => ResourceManager.GetString("EntityLdapPassword_Description", _resourceCulture);

        public static string EntityLdapPassword_DisplayName => ResourceManager.GetString("EntityLdapPassword_DisplayName", _resourceCulture);

        public static string EntityLdapRoles_Description => ResourceManager.GetString("EntityLdapRoles_Description", _resourceCulture);

        public static string EntityLdapRoles_DisplayName => ResourceManager.GetString("EntityLdapRoles_DisplayName", _resourceCulture);

        public static string EntityLdapSearchFilter_Description => ResourceManager.GetString("EntityLdapSearchFilter_Description", _resourceCulture);

        public static string EntityLdapSearchFilter_DisplayName => ResourceManager.GetString("EntityLdapSearchFilter_DisplayName", _resourceCulture);

        public static string EntityLdapSearchMode_Description => ResourceManager.GetString("EntityLdapSearchMode_Description", _resourceCulture);

        public static string EntityLdapSearchMode_DisplayName => ResourceManager.GetString("EntityLdapSearchMode_DisplayName", _resourceCulture);

        public static string EntityLdapServerName_Description => ResourceManager.GetString("EntityLdapServerName_Description", _resourceCulture);

        public static string EntityLdapServerName_DisplayName => ResourceManager.GetString("EntityLdapServerName_DisplayName", _resourceCulture);

        public static string EntityLdapServerPort_Description => ResourceManager.GetString("EntityLdapServerPort_Description", _resourceCulture);

        public static string EntityLdapServerPort_DisplayName => ResourceManager.GetString("EntityLdapServerPort_DisplayName", _resourceCulture);

        public static string EntityLdapUseSsl_Description => ResourceManager.GetString("EntityLdapUseSsl_Description", _resourceCulture);

        public static string EntityLdapUseSsl_DisplayName => ResourceManager.GetString("EntityLdapUseSsl_DisplayName", _resourceCulture);

        public static string EntityLdapUserNameAttribute_Description => ResourceManager.GetString("EntityLdapUserNameAttribute_Description", _resourceCulture);

        public static string EntityLdapUserNameAttribute_DisplayName => ResourceManager.GetString("EntityLdapUserNameAttribute_DisplayName", _resourceCulture);

        public static string EntityServerName_Description => ResourceManager.GetString("EntityServerName_Description", _resourceCulture);

        public static string EntityServerName_DisplayName => ResourceManager.GetString("EntityServerName_DisplayName", _resourceCulture);
    }
}
