/*
 * Contract for one combobox entry widget: its read-only text, a settable composite background, and
 * a RemoveRequested event.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox
{
    public interface IComboboxItem : Widget.IWidget
    {
        void SetBackgroundImage(ICompositeBackgroundImage backgroundImage);
        event EventHandler RemoveRequested;
        string Text { get; }
    }
}
