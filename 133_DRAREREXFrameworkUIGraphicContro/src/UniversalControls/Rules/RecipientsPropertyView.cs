/*
 * Offers push and email recipients as a tree: the domain at the root, its roles below it, and the
 * users of each role under that role. Each node carries a DisplayNameValue whose value encodes
 * domain, role and user. The tree is built when a data source is set and again on each drop-down.
 * FillControls hands the items to the TreeComboPropertyView base, which selects the node matching
 * the current value.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.AutomaticRule_SendEmail_To))]
    public class RecipientsPropertyView : TreeComboPropertyView<DisplayNameValue<string>>
    {
        public RecipientsPropertyView()
        {
            Caption = StringResources.AutomaticRule_SendEmail_To;
            // With this off, the base combo does not demand a selection while no recipient is set.
            NeedSelectionWhenNoValue = false;
        }

        /// <summary>
        /// Besides the base checks, the Empty recipient counts as invalid.
        /// </summary>
        protected override bool IsThisValid => base.IsThisValid && !Equals(Value, DisplayNameValue<string>.Empty);

        public override object DataSource
        {
            set
            {
                base.DataSource = value;
                if (value != null)
                    RefillControls();
            }
        }

        protected override Task OnDropDownAsync() => FillControls();

        protected override async Task FillControls()
        {
            var macroSource = DataSource.As<MacroDataSource>();
            try
            {
                // Any failure while loading the configuration or building the tree is logged
                // below, leaving the previous items in place.
                await macroSource.Root.SecurityManager.EnsureEntireConfigurationLoaded().ConfigureAwait(true);
                var rootItem = new TreeItemDescription(
                    macroSource.Root.DomainDisplayName,
                    getReceipient(macroSource.Root), true);
                foreach (var role in macroSource.Root.SecurityManager.Roles)
                {
                    var roleItem = new TreeItemDescription(
                        role.Name,
                        getReceipient(macroSource.Root, role));
                    roleItem.Items
                        .AddRange(macroSource.Root.SecurityManager.Users
                            .Where(user => user.Roles.Contains(role))
                            .Select(user =>
                            {
                                var recepient = getReceipient(macroSource.Root, role, user);
                                // Expands the role whose user matches the current value, so the
                                // selected user is visible on opening.
                                if (Equals(ValueField, recepient))
                                {
                                    roleItem.Expanded = true;
                                }
                                return new TreeItemDescription(user.Name, recepient);
                            }));
                    rootItem.Items.Add(roleItem);
                }
                Items = new List<TreeItemDescription>() { rootItem };
                await base.FillControls().ConfigureAwait(true);
            }
            catch (global::System.Exception ex)
            {
                Log.Error(ex, "fillControls");
            }
        }

        /// <summary>
        /// Builds the node value. The display name is passed to JoinToString with ": " and lists
        /// the domain display name, then the role and user names when given. The value is
        /// DomainName|roleUid|userName, with empty parts for absent levels; for example, a
        /// role-only node yields "dom|uid|".
        /// </summary>
        private DisplayNameValue<string> getReceipient(
            IRootContainer root,
            IRole? role = null,
            IUser? user = null)
        {
            List<string?> domainName = new() { root.DomainDisplayName };
            if (role != null)
                domainName.Add(role.Name);
            if (user != null)
                domainName.Add(user.Name);
            var displayName = domainName.JoinToString(": ");
            var value = root.DomainName + "|" + role?.Uid + "|" + user?.Name;
            return new DisplayNameValue<string>(displayName, value);
        }
    }
}
