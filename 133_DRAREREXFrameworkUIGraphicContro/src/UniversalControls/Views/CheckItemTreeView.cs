/*
 * Builds the child list of a CheckTreeItem: every item it creates is a CheckTreeItem carrying the
 * view's checkbox settings, and each item's checkbox changes are raised again as
 * ItemButtonCheckedChanged.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views
{
    public class CheckItemTreeView : ItemTreeView
    {
        private bool _checkable;

        public CheckItemTreeView(bool isChild = false, bool checkable = false, string checkIcon = "Button.CheckBox",
                                 string backgroundImage = "Button.ItemsBackground", bool isCheckboxAllowed = true) : base(isChild, backgroundImage)
        {
            SetCheck(checkable, checkIcon, isCheckboxAllowed);
        }

        public event EventHandler ItemButtonCheckedChanged;

        public bool UncheckOnDisable { get; set; } = true;

        /// <summary>
        /// Only items created after this call pick up the new values, because CreateNewInstance
        /// reads them at creation time.
        /// </summary>
        public void SetCheck(bool checkable, string image = "Button.CheckBox", bool isCheckboxAllowed = true)
        {
            _checkable = checkable;
            CheckIcon = image;
            IsCheckboxAllowed = isCheckboxAllowed;
        }

        protected string CheckIcon { get; private set; }
        protected bool IsCheckboxAllowed { get; private set; }

        protected override ListItem CreateNewInstance(IItem itemDescription)
        {
            ItemDescription treeItemDescription = (itemDescription as ItemDescription);
            // The description's Checkable value sets both checkability and whether the checkbox is
            // allowed; the view's own settings apply only when the description is not an
            // ItemDescription.
            return new CheckTreeItem(IsChild, treeItemDescription?.Checkable ?? _checkable, CheckIcon, Image, treeItemDescription?.Checkable ?? IsCheckboxAllowed) {
                UncheckOnDisable = UncheckOnDisable,
                AutoSize = true
            };
        }

        protected override void SetupItem(ListItem listItem, IItem itemDescription)
        {
            base.SetupItem(listItem, itemDescription);
            if (listItem is CheckTreeItem treeItem)
            {
                // Each created item is subscribed here, so check changes on grandchildren, which
                // their parents forward, also reach this view's event.
                treeItem.ButtonCheckedChanged += treeItem_ButtonCheckedChanged;
            }
        }

        private void treeItem_ButtonCheckedChanged(object sender, EventArgs e)
        {
            CallHelper.Call(ItemButtonCheckedChanged, sender);
        }
    }
}
