/*
 * Shows user roles as a multi-select checkbox list whose items are loaded asynchronously.
 * Assigning DataSource stores it and, when it is a RolesDataSource, starts UpdateItems without
 * awaiting it. UpdateItems calls the source's SelectAsync delegate, sorts the results with
 * FriendlyNamedObjectComparer and makes each a checkable item showing id and name, with the role
 * value as data. With no such source the item list is cleared. Roles reads and writes the ticked
 * role ids.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("Rules_AlertUserRoles")]
    public class AlertUserRolesPropertyView : ComboPropertyView<string>
    {
        public AlertUserRolesPropertyView()
        {
            Caption = StringResources.Rules_AlertUserRoles;
            ComboBox.Items.MultiSelect = true;
        }

        public global::System.Collections.Generic.List<string> Roles
        {
            // Null or empty role ids are dropped, so an item with empty data never appears in the
            // returned list.
            get { return ComboBox.MultipleSelectedData.OfType<string>().Where(roleId => !roleId.IsNullOrEmpty()).ToList(); }
            set { ComboBox.Update(() => ComboBox.MultipleSelectedData = value.OfType<object>()); }
        }

        public override object DataSource
        {
            set
            {
                base.DataSource = value;
                if (Source != null)
                    UpdateItems().ConfigureAwait(false);
            }
        }

        protected RolesDataSource Source
        {
            // Null when no data source is set or it is of another type; UpdateItems then loads an
            // empty item set.
            get { return DataSourceObject as RolesDataSource; }
        }

        public async Task UpdateItems()
        {
            if (Source != null)
            {
                var roles = (await Source.SelectAsync())
                            .OrderBy(o => (IFriendlyNamedObject)o, new FriendlyNamedObjectComparer())
                            .Select
                                (o =>
                                    new ItemDescription()
                                    {
                                        Text = o.DisplayIdWithName,
                                        Data = o.Value,
                                        Checkable = true
                                    }).ToList();

                SetItems(roles);
            }
            else
                SetItems(Enumerable.Empty<ItemDescription>());
        }

        public class RolesDataSource
        {
            public global::System.Func<Task<global::System.Collections.Generic.IEnumerable<MacroComponentNamedValue<string>>>> SelectAsync;
        }

    }
}
