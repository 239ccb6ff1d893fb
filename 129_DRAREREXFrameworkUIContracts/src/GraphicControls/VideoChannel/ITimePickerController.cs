using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Manages UI elements of video channel which depend on time picker.
    /// </summary>
    public interface ITimePickerController
    {
        /// <summary>
        /// Event occurs when time picking is activated.
        /// </summary>
        event EventHandler TimePickerActivated;
    }
}
