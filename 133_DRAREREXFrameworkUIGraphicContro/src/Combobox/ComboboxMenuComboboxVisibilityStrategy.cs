/*
 * A visibility strategy for a text-entry combobox. Each text change opens the menu when the
 * textbox is visible and has text, and closes it when the text is empty.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using global::System;
    using BaseUtils;
    using Contracts.GraphicControls.Widget;
    using UniversalControls;

    public class ComboboxMenuComboboxVisibilityStrategy : BaseComboboxMenuVisibilityStrategy
    {
        private readonly TextBox _textbox;

        public ComboboxMenuComboboxVisibilityStrategy(TextBox textbox, IWidget realParentControl)
            : base(realParentControl)
        {
            _textbox = Guard.ArgumentNotNull(textbox, "textbox");
            _textbox.TextChanged += textbox_TextChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            _textbox.TextChanged -= textbox_TextChanged;
        }

        protected override bool GetDropDownAllowed()
        {
            // The menu also may not open while it is processing a click, so a text change made
            // during that click does not reopen it.
            return base.GetDropDownAllowed() && !ComboboxMenu.IsProcessingClick;
        }

        private void textbox_TextChanged(object sender, EventArgs e)
        {
            TryChangeDropdownVisibility(_textbox.IsVisible && !String.IsNullOrEmpty(_textbox.Text));
        }
    }
}
