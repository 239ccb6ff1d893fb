/*
 * Extends the combobox menu contract with a window bounded by a top and a bottom index, which can
 * be set alone or together with new items.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox
{
    public interface IComboboxIntervalMenu : IComboboxMenu
    {
        void UpdateItems(IDictionary<object, string> items, int topIndex, int bottomIndex);
        void SetInterval(int topIndex, int bottomIndex);
    }
}
