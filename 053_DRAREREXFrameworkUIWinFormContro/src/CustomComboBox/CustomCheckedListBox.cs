/*
 * A checked list of combo-box items that refuses to check disabled items and shades the rows of
 * items disabled after they were added. It asks its owner to close through DeactivateRequested:
 * true on Return and false on Escape. Add subscribes to each item's EnableChanged, and Clear
 * unsubscribes every item before emptying the list, so AddRange and Dispose both release those
 * subscriptions. Moving the mouse selects the row under the pointer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.CheckedComboBox;

namespace DRAREREX.Framework.UI.WinFormControls.CustomComboBox
{
    public class CustomCheckedListBox : CheckedListBox
    {
        /// <summary>
        /// Filled only from EnableChanged events, so it holds the positions of items whose enabled
        /// state changed after they were added; Clear empties it together with the items.
        /// </summary>
        private IList<int> _disabledIndexes;
        /// <summary>
        /// Starts at -1 so that the first hover over any valid row always selects it.
        /// </summary>
        private int _selectionIndex = -1;
        public DataEventHandler<bool> DeactivateRequested;

        public CustomCheckedListBox()
        {
            SelectionMode = SelectionMode.One;
            HorizontalScrollbar = true;
            _disabledIndexes = new List<int>();
        }

        public void AddRange(IEnumerable<ICheckedComboBoxItem> range)
        {
            Clear();
            foreach (var item in range)
                Add(item);
        }

        public void Add(ICheckedComboBoxItem item)
        {
            item.EnableChanged += item_EnableChanged;
            Items.Add(item);
        }

        public void Clear()
        {
            foreach (var item in Items)
            {
                var cbItem = item as ICheckedComboBoxItem;
                if (cbItem != null)
                    cbItem.EnableChanged -= item_EnableChanged;
            }
            Items.Clear();
            _disabledIndexes.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            Clear();
            base.Dispose(disposing);
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            // Only the concrete CheckedComboBoxItem is inspected; other item types pass through
            // unchanged.
            var item = Items[ice.Index] as CheckedComboBoxItem;
            // A disabled item cannot become checked: the requested state is forced back to
            // unchecked before the item and the base handler see it.
            if( item != null && !item.IsEnable && ice.NewValue == CheckState.Checked)
            {
                ice.NewValue = CheckState.Unchecked;
            }

            // Keeps the item's own Checked flag in step with the list's check state, which raises
            // the item's CheckedChanged when the state changes.
            if (item != null)
                item.Checked = ice.NewValue == CheckState.Checked;
            base.OnItemCheck(ice);
            Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // Disabled rows get a translucent pale green layer, alpha 100, painted over the normal
            // row drawing.
            if (_disabledIndexes.Contains(e.Index))
            {
                using (var brush = new SolidBrush(Color.FromArgb(100, Color.PaleGreen)))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                onDeactivateRequested(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                onDeactivateRequested(false);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete sets all rows at once: checked when Shift is held, unchecked otherwise.
                // Each call goes through OnItemCheck, so disabled items still end unchecked.
                for (var i = 0; i < Items.Count; ++i)
                    SetItemChecked(i, e.Shift);

                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var index = IndexFromPoint(e.Location);
            // IndexFromPoint is negative outside any row. Comparing with the last index avoids
            // repeating SetSelected while the pointer stays on one row.
            if( index >= 0 && index != _selectionIndex )
            {
                _selectionIndex = index;
                SetSelected(index, true);
            }
        }

        private void item_EnableChanged(object sender, EventArgs e)
        {
            var item = sender as CheckedComboBoxItem;
            if (item != null)
            {
                var index = Items.IndexOf(item);
                // Any change of enabled state first unchecks the item. Its current index is then
                // removed from or added to the disabled list.
                SetItemChecked(index, false);
                if(item.IsEnable)
                {
                    _disabledIndexes.Remove(index);
                }
                else
                {
                    _disabledIndexes.Add(index);
                }
            }
        }

        private void onDeactivateRequested(bool deactivate)
        {
            CallHelper.Call(DeactivateRequested, this, deactivate);
        }
    }
}
