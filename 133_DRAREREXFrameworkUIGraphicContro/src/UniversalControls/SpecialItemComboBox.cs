/*
 * A combo box that remembers registered item data and leaves items carrying that data out of the
 * selection text it builds.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class SpecialItemComboBox : ComboBox
    {
        private readonly HashSet<object> _specialItemsData = new HashSet<object>();

        public void RegisterSpecialItem(object data)
        {
            // Null data is ignored, and registering the same value twice keeps one entry.
            if (data != null) _specialItemsData.Add(data);
        }

        public bool IsSpecialItem(IItem item)
        {
            return item != null && _specialItemsData.Contains(item.Data);
        }

        protected override void UpdateSelectedItemsText(IEnumerable<IItem> selectedItems)
        {
            IItem[] normalItems = selectedItems.Where(item => !IsSpecialItem(item)).ToArray();
            // Two or more normal items give their comma-joined texts; otherwise the single normal
            // item, or Selected if none remain, is formatted.
            Text = normalItems.Length > 1 ?
                string.Join(", ", normalItems.Select(item => item.Text)) :
                FormatSelectedItemText(normalItems.FirstOrDefault() ?? Selected);
        }
    }
}
