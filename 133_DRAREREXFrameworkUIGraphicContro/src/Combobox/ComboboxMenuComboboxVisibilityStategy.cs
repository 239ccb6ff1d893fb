using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    /// <summary>
    /// Реализует стратегию видимости выподающего меню в случае, если оно является частью комбобокса        
    /// </summary>
    public class ComboboxMenuComboboxVisibilityStategy : BaseComboboxMenuVisibilityStategy
    {
        private readonly TextBox _textbox;

        /// <summary>
        /// Создает экземпляр типа <see cref="ComboboxMenuComboboxVisibilityStategy"/>
        /// </summary>
        /// <param name="textbox">Контрол, в который вводят фильтр</param>
        /// <param name="realParentControl">Прокси-контрол для класса, комбинирующего комбобокс и менюшку</param>
        public ComboboxMenuComboboxVisibilityStategy(TextBox textbox, IWidget realParentControl)
            : base(realParentControl)
        {
            _textbox = Guard.ArgumentNotNull(textbox, "textbox");
            _textbox.TextChanged += textbox_TextChanged;
        }

        /// <summary>
        /// Метод позволяет определить, можно ли сейчас отобразить выпадающее меню  
        /// </summary>
        /// <returns>Можно ли отобразить выпадающее меню</returns>
        protected override bool GetDropDownAllowed()
        {
            // Blocks reopening while the menu is handling its own click, so a selection does not
            // reopen the list through the text change it causes.
            return base.GetDropDownAllowed() && !ComboboxMenu.IsProcessingClick;
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Unsubscribed after base disposal; the order does not matter as the two hold separate
            // subscriptions.
            _textbox.TextChanged -= textbox_TextChanged;
        }

        private void textbox_TextChanged(object sender, EventArgs e)
        {
            // Opens only for visible, non-empty text; clearing the text closes the menu.
            TryChangeDropdownVisibility(_textbox.IsVisible && !string.IsNullOrEmpty(_textbox.Text));
        }
    }
}
