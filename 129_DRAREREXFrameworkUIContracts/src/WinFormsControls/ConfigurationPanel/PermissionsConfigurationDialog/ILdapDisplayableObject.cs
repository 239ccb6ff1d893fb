/*
 * Holds LDAP connection and lookup settings, from server, port and SSL flag through credentials,
 * base DN, search filter and attribute names. GetLogins reports its result to a callback taking a
 * DataTable and an Exception.
 */
using System;
using System.Data;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog
{
    public interface ILdapDisplayableObject
    {
        string Name { get; set; }
        string ServerName { get; set; }
        int Port { get; set; }
        string BaseDn { get; set; }
        string Login { get; set; }
        string Pwd { get; set; }
        bool UseSSL { get; set; }
        string SearchFilter { get; set; }
        string LoginAttribute { get; set; }
        string DnAttribute { get; set; }
        string RoleToAutocreateUser { get; set; }

        void GetLogins(Action<DataTable, Exception> resultAction);
    }
}
