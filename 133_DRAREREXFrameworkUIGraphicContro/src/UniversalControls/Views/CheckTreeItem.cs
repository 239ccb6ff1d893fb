/*
 * Adds an optional checkbox to a TreeItem. The checkbox is created in InitLayout before the base
 * layout runs, and the node's child list is a CheckItemTreeView so nested nodes share its checkbox
 * settings. Checkbox changes from this node, or forwarded from any descendant, come out as
 * ButtonCheckedChanged.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views
{
    public partial class CheckTreeItem : TreeItem
    {
        private CheckBox _checkButton;

        public CheckTreeItem(bool isChild, bool checkable, string checkBoxIcon, string backgroundImage, bool isCheckboxAllowed) : base(isChild)
        {
            Checkable = checkable;
            CheckIcon = checkBoxIcon;
            ItemBackgroundImage = backgroundImage;
            IsCheckboxAllowed = isCheckboxAllowed;
        }

        public event EventHandler ButtonCheckedChanged;
        public bool IsCheckboxAllowed { get; }

        public bool UncheckOnDisable { get; set; } = true;
        public override void Dispose()
        {
            base.Dispose();
            _checkButton?.Dispose();
        }

        public override bool IsChecked
        {
            // Reads false whenever the checkbox is not allowed; otherwise _checkButton must
            // already exist, which needs InitLayout to have run.
            get { return IsCheckboxAllowed && _checkButton.IsChecked; }
            set
            {
                if (IsCheckboxAllowed)
                {
                    _checkButton.IsChecked = value;
                }
            }
        }

        public bool IsCheckedIndeterminate
        {
            get { return IsCheckboxAllowed && _checkButton.IsCheckedIndeterminate; }
            set
            {
                if (IsCheckboxAllowed)
                {
                    _checkButton.IsCheckedIndeterminate = value;
                }
            }
        }

        /// <summary>
        /// Changing the icon or checkability also updates the child view, but that view applies the
        /// new settings only to items it creates later.
        /// </summary>
        public void SetCheck(bool checkable, string checkBoxIcon)
        {
            if (!IsCheckboxAllowed)
            {
                return;
            }

            if (checkBoxIcon != CheckIcon)
            {
                _checkButton.SetIcon(checkBoxIcon, Alignment.LEFT);
                (Items as CheckItemTreeView).SetCheck(checkable, checkBoxIcon);
                CheckIcon = checkBoxIcon;
            }
            if (Checkable == checkable)
            {
                return;
            }

            Checkable = checkable;
            (Items as CheckItemTreeView).SetCheck(checkable, checkBoxIcon);
            // The item button margin widens or narrows by the checkbox width before the checkbox
            // is added or removed.
            SetItemButtonMargin();
            if (Checkable)
            {
                Controls.Add(_checkButton);
            }
            else
            {
                Controls.Remove(_checkButton);
            }
        }

        public override void InitLayout(IItem itemDescription)
        {
            // The checkbox must exist before base.InitLayout, which calls the SetItemButtonMargin
            // override, and that override reads _checkButton.Width.
            _checkButton = new CheckBox("Button.CheckBox", null, false);
            _checkButton.ShouldResetOnDisable = UncheckOnDisable;
            _checkButton.SetIcon(CheckIcon, Alignment.LEFT);
            _checkButton.CheckedChanged += checkButton_CheckedChanged;
            base.InitLayout(itemDescription);
            (ChildItems as CheckItemTreeView).ItemButtonCheckedChanged += childItem_ButtonCheckedChanged;
            if (Checkable)
            {
                Controls.Add(_checkButton);
            }
        }

        public override void ValidateLayout()
        {
            base.ValidateLayout();
            // The checkbox sits just right of the expand button; with a 16-wide expand button, a
            // visible expand button or a child node gives x 23, and a root leaf gives x 16.
            _checkButton.Location = new Point((IsChild || ExpandButton.IsVisible ? 7 : 0) + ExpandButton.Width,
                                              (ItemButton.Height - _checkButton.Height) / 2);
        }

        protected bool Checkable { get; private set; }
        protected string CheckIcon { get; private set; }
        protected string ItemBackgroundImage { get; private set; }
        protected CheckBox CheckButton => _checkButton;

        protected override ItemTreeView CreateChildItems(bool isChild)
        {
            return new CheckItemTreeView(isChild, Checkable, CheckIcon, ItemBackgroundImage, IsCheckboxAllowed) {
                UncheckOnDisable = UncheckOnDisable
            };
        }

        protected override void SetItemButtonMargin()
        {
            base.SetItemButtonMargin();
            if (Checkable)
            {
                // Adds the checkbox width to the base margin of 7 plus the expand button width, so
                // the text starts after the checkbox.
                ItemButton.Margin = new global::System.Windows.Forms.Padding(ItemButton.Margin.Left + _checkButton.Width, 0, 0, 0);
            }
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // Handles a null checkbox, since sizing can be asked for before InitLayout creates it.
            return base.GetPreferredSize(proposedSize) + new Size(_checkButton?.Width ?? 0, 0);
        }

        private void checkButton_CheckedChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, ButtonCheckedChanged);
        }

        private void childItem_ButtonCheckedChanged(object sender, EventArgs e)
        {
            // A descendant's event is forwarded with its own sender, so listeners learn which node
            // changed.
            CallHelper.Call(ButtonCheckedChanged, sender, e);
        }
    }
}
