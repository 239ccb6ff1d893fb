using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    /// <summary>
    /// Реализует стратегию видимости выпадающего меню для конкретной вьюхи
    /// </summary>
    public class ComboboxMenuArchiveQueryViewVisibilityStategy : BaseComboboxMenuVisibilityStategy
    {
        private readonly IArchiveQueryView _queryView;

        /// <summary>
        /// Создает экземпляр типа <see cref="ComboboxMenuArchiveQueryViewVisibilityStategy"/>
        /// </summary>
        /// <param name="queryView">Вьюхи</param>
        public ComboboxMenuArchiveQueryViewVisibilityStategy(IArchiveQueryView queryView)
            : base((IWidget)queryView)
        {
            _queryView = Guard.ArgumentNotNull(queryView, "queryView");
            // Lets the view close the menu on its own request, in addition to the base rules.
            _queryView.RequestHideMenu += queryView_RequestHideMenu;
        }

       /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
       /// </summary>
        public override void Dispose()
        {
            _queryView.RequestHideMenu -= queryView_RequestHideMenu;

            base.Dispose();
        }

        private void queryView_RequestHideMenu(object sender, EventArgs e)
        {
            // Hides directly, bypassing GetDropDownAllowed, so the request always closes the menu.
            ComboboxMenu.IsVisible = false;
        }
    }
}
