using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The hour part of a date and time picker.
    /// </summary>
    public interface IHourPickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
