using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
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

        /// <summary>
        /// Raised when the popup opens, and when it closes (by the button, a key or a click elsewhere).
        /// </summary>
        public event EventHandler DropDown;
        public event EventHandler DropDownClosed;

        private Popup _popup;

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
            // As high as its box and button: a layout short of room shrinks it no further.
            AutoSize = true;
        }

        public UniversalWidget View { get; }

        public Popup Popup
        {
            get { return _popup; }
            set
            {
                if (_popup != null)
                    _popup.VisibleChanged -= popup_VisibleChanged;
                _popup = value;
                if (_popup != null)
                    _popup.VisibleChanged += popup_VisibleChanged;
            }
        }

        /// <summary>
        /// Where the popup opens beside the combo.
        /// </summary>
        public ContentAlignment PopupAlignment { get; set; } = ContentAlignment.BottomLeft;

        public bool IsDroppedDown => Popup != null && Popup.IsVisible;

        /// <summary>
        /// When set, the box takes no typed text: the value is picked from the popup.
        /// </summary>
        public virtual bool ReadOnly { get; set; }

        public void ShowDropDown()
        {
            Popup?.ToggleShow(this, PopupAlignment);
        }

        public void HidePopup()
        {
            if (IsDroppedDown)
                Popup.Hide();
        }

        /// <summary>
        /// True for the combo itself, its parts and what its open popup owns.
        /// </summary>
        public bool OwnsControl(IMouseSupport control)
        {
            return control.IsAncestor(this, true) || (IsDroppedDown && Popup.OwnsControl(control));
        }

        protected virtual void OnItemSelected()
        {
            CallHelper.Call(this, ItemSelected);
        }

        private void popup_VisibleChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, Popup.IsVisible ? DropDown : DropDownClosed);
        }

        private void onDropDownButtonClick(object sender, EventArgs e)
        {
            if (IsDroppedDown)
                HidePopup();
            else
                ShowDropDown();
        }
    }
}
