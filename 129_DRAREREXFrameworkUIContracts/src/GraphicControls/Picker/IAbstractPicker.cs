/*
 * Generic widget holding a single value of type T and raising ValueChanged.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker
{
    public interface IAbstractPicker<T> : IWidget
    {
        T Value { get; set; }
        event EventHandler ValueChanged;
    }
}
