using System;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// A view with a drop-down button beside it; the button opens and closes the Popup.
    /// </summary>
    public class BaseCombo : UniversalWidget
    {
        public event EventHandler ItemSelected;

        protected readonly Button DropDownButton;

        protected BaseCombo(UniversalWidget view, string dropDownButtonImageKey)
        {
            View = view;
            DropDownButton = new Button(dropDownButtonImageKey ?? "ComboBox.DropDownBtn");
            DropDownButton.Click += onDropDownButtonClick;

            var layout = new TableLayout();
            layout.Add(view, 0, 0);
            layout.Add(DropDownButton, 1, 0, Alignment.CENTER);
            Layout = layout;
        }

        public UniversalWidget View { get; }

        public Popup Popup { get; set; }

        public bool IsDroppedDown => Popup != null && Popup.IsVisible;

        /// <summary>
        /// When set, the popup does not open.
        /// </summary>
        public virtual bool ReadOnly { get; set; }

        public void ShowDropDown()
        {
            if (!ReadOnly)
                Popup?.ToggleShow(this);
        }

        public void HideDropDown()
        {
            if (IsDroppedDown)
                Popup.Hide();
        }

        protected virtual void OnItemSelected()
        {
            CallHelper.Call(this, ItemSelected);
        }

        private void onDropDownButtonClick(object sender, EventArgs e)
        {
            if (IsDroppedDown)
                HideDropDown();
            else
                ShowDropDown();
        }
    }
}
