/*
 * A combobox menu that shows a long list of items in portions of 100. SetItems keeps the full
 * dictionary and shows the first portion. While items remain, it appends a final "more" item
 * labelled with the remaining count. Clicking that item removes it and appends the next portion;
 * clicking any other item selects it and hides the menu. ClearItems takes the "more" item out
 * before the base clears the rest.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using Contracts;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Combobox;
    using UI.LocalizableResources;
    using Utility;

    public class ComboboxMenuWithLimit : ComboboxMenu
    {
        public const string SHOW_MORE_LABEL_SKIN_ID = "{21656865-E153-44F7-B65F-E2BE6EBBA312}";
        private const int NUMBER_OF_SHOWING_FILTERS_PORTION = 100;

        private IComboboxItem _moreItem;
        private IDictionary<object, string> _allItems;
        /// <summary>
        /// Counts the entries of _allItems added so far; it also serves as the Skip offset for the
        /// next portion.
        /// </summary>
        private int _currentNumberOfShowedItems;

        public ComboboxMenuWithLimit(string skinId,
            IGraphicControlsFactory controlsFactory,
            IGraphicControlRenderer renderer,
            IComboboxMenuVisibilityStrategy visibilityStrategy)
            : base(skinId, controlsFactory, renderer, visibilityStrategy)
        { }

        public override void ClearItems()
        {
            removeMoreItemIfNeeded();
            base.ClearItems();
        }

        protected override void SetItems(IDictionary<object, string> items)
        {
            _allItems = items;
            // Resetting the count to zero restarts paging from the first item.
            _currentNumberOfShowedItems = 0;

            showPortion();
        }

        protected override void ProcessComboboxItemClick(IComboboxItem comboboxItem)
        {
            if (comboboxItem != null)
            {
                // The "more" item loads the next portion instead of being selected, and the menu
                // stays open.
                if (comboboxItem == _moreItem)
                {
                    showPortion();
                }
                else
                {
                    OnItemSelected(comboboxItem);
                    IsVisible = false;
                }
            }
        }

        private void showPortion()
        {
            // The old "more" item is removed first, so the new items go in before it and the
            // replacement ends up last.
            removeMoreItemIfNeeded();

            var numOfAllItems = _allItems.Count();
            // Example: with 250 items and 200 already shown, 50 remain; that is not above 100, so
            // all 50 are added and no "more" item follows.
            var numOfItemsToShow = ((numOfAllItems - _currentNumberOfShowedItems) > NUMBER_OF_SHOWING_FILTERS_PORTION)
                ? NUMBER_OF_SHOWING_FILTERS_PORTION : numOfAllItems - _currentNumberOfShowedItems;

            foreach (var item in _allItems.Skip(_currentNumberOfShowedItems).Take(numOfItemsToShow))
            {
                AddItem(item.Key, item.Value);
            }

            _currentNumberOfShowedItems += numOfItemsToShow;

            if (_currentNumberOfShowedItems < numOfAllItems)
            {
                addMoreItem(StringResources.EventsFilterDialog_MoreFormat(numOfAllItems - _currentNumberOfShowedItems));
            }
        }

        private void removeMoreItemIfNeeded()
        {
            // The "more" item is removed, unhooked and disposed only when it is currently in the
            // panel.
            if (ControlPanel.Controls.Contains(_moreItem))
            {
                Remove(_moreItem);
                _moreItem.MouseClick -= ComboboxItem_MouseClick;
                _moreItem.Dispose();
            }
        }

        private void addMoreItem(string text)
        {
            _moreItem = new ComboboxItem(text, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory, false, SHOW_MORE_LABEL_SKIN_ID) { Tag = text };
            _moreItem.MouseClick += ComboboxItem_MouseClick;
            Add(_moreItem);

            // The item is sized after Add, to the menu's client width and a height of 20.
            _moreItem.Size = new Size(ClientSize.Width, 20);
        }
    }
}
