using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The month part of a date and time picker.
    /// </summary>
    public interface IMonthPickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
