/*
 * Contract for fetching logins by name, delivered as a table or an exception to a callback.
 */
using System;
using System.Data;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public interface ILdapLoginEditorAction
    {
        void GetLogins(String name, Action<DataTable, Exception> resultAction);
    }
}
