using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The day part of a date and time picker.
    /// </summary>
    public interface IDayPickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
