/*
 * Presents a static string field as a plugin role: its value is the name, and its display
 * attributes supply the rest.
 */
using System.Reflection;

namespace DRAREREX.Reporting.Plugin.Security
{
    internal class FieldBasedPluginRole : IPluginRole
    {
        private FieldInfo _fieldInfo;

        public FieldBasedPluginRole(FieldInfo fieldInfo)
        {
            _fieldInfo = fieldInfo;
        }

        public string Name
        {
            // A null target reads the field as static.
            get { return (string)_fieldInfo.GetValue(null); }
        }

        public string DisplayName
        {
            get { return _fieldInfo.getDisplayName(); }
        }

        public string Description
        {
            get { return _fieldInfo.getDescription(); }
        }
    }
}
