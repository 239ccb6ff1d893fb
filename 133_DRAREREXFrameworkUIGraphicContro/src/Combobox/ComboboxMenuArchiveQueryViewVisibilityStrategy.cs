/*
 * A menu visibility strategy for an archive query view that adds one rule to the base ones: the
 * menu hides whenever the view raises RequestHideMenu. The view is cast to IWidget for the base
 * class, so it must implement both interfaces. Dispose unhooks the request before the base
 * cleanup.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using global::System;
    using BaseUtils;
    using Contracts.GraphicControls.VideoChannel.ArchiveQueries;
    using Contracts.GraphicControls.Widget;

    public class ComboboxMenuArchiveQueryViewVisibilityStrategy : BaseComboboxMenuVisibilityStrategy
    {
        private readonly IArchiveQueryView _queryView;

        public ComboboxMenuArchiveQueryViewVisibilityStrategy(IArchiveQueryView queryView)
            : base((IWidget)queryView)
        {
            _queryView = Guard.ArgumentNotNull(queryView, "queryView");
            _queryView.RequestHideMenu += queryView_RequestHideMenu;
        }

        public override void Dispose()
        {
            _queryView.RequestHideMenu -= queryView_RequestHideMenu;
            base.Dispose();
        }

        private void queryView_RequestHideMenu(object sender, EventArgs e)
        {
            ComboboxMenu.IsVisible = false;
        }
    }
}
