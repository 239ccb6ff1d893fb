using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
    /// <summary>
    /// A row of the directory groups grid (GroupLdapSynchronizationSettingsGridEditor): the group's name and DN, and
    /// the roles its users get, shown as their names and kept as the roles' ids.
    /// </summary>
    public class LdapGroup
    {
        private readonly Pair<IReadOnlyCollection<Guid>, string> _role;

        public LdapGroup(string displayName, string distinguishedName, Pair<IReadOnlyCollection<Guid>, string> role)
        {
            DisplayName = displayName;
            DistinguishedName = distinguishedName;
            _role = role;
        }

        public string DisplayName { get; }

        public string DistinguishedName { get; }

        public string Role => _role.Second;

        /// <summary>
        /// The ids of the roles, as the group's role assignments store them; none before roles were chosen.
        /// </summary>
        public IEnumerable<string> RoleId => (_role.First ?? new Guid[0]).Select(id => id.ToString());
    }
}
