using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents UI element which displays server time.
    /// </summary>
    public interface IServerTime : Widget.IWidget
    {
        /// <summary>
        /// Gets or sets a value indicating whether current time can be visible.
        /// </summary>
        bool CanBeVisible { get; set; }

        /// <summary>
        /// Sets time value to be displayed.
        /// </summary>
        /// <param name="time">DateTime.</param>
        /// <param name="withMilliseconds">Indicator to show chosen date and time with milliseconds postfix.</param>
		void SetTime(DateTime time, bool withMilliseconds);
    }
}
