using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The year part of a date and time picker.
    /// </summary>
    public interface IYearPickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
