using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    /// <summary>
    /// Интерфейс стратегии для варианта 4 высокоуровневого каркаса. Концепт виртуального ptz.
    /// </summary>
    public interface ITouchedPresenter
    {
        /// <summary>
        /// Left, right and centre frame rectangles; a change in position is reported by an event.
        /// </summary>
        event EventHandler FrameRectanglePositionChanged;
        Rectangle LeftFrameRectangle { get; set; }
        Rectangle RightFrameRectangle { get; set; }
        Rectangle CenterFrameRectangle { get; set; }
    }
}
