using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Direction
{
    /// <summary>
    /// Интерфейс конструкции, помогающей определить направление вектора.
    /// </summary>
    public interface IDirection : IGraphicControl
    {
        /// <summary>
        /// Событие нажатия на направление.
        /// </summary>
        event EventHandler Click;

        /// <summary>
        /// Текущее направление.
        /// </summary>
        Orientation Orientation { get; set; }
    }
}
