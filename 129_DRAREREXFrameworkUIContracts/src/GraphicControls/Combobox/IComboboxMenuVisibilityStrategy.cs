/*
 * Disposable strategy object that is attached to a combobox menu through SetComboboxMenu.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox
{
    public interface IComboboxMenuVisibilityStrategy : IDisposable
    {
        void SetComboboxMenu(IComboboxMenu comboboxMenu);
    }
}
