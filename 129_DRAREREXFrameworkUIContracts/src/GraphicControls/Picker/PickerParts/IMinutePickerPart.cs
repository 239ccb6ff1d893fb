using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The minute part of a date and time picker.
    /// </summary>
    public interface IMinutePickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
