using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The second part of a date and time picker.
    /// </summary>
    public interface ISecondPickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
