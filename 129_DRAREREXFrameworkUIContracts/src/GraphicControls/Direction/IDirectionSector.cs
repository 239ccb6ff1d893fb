using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Direction
{
    /// <summary>
    /// One clickable sector of a direction picker. The owner forwards mouse input to it through the
    /// process methods below, and each sector has a fixed Orientation.
    /// </summary>
    public interface IDirectionSector : IGraphicControl
    {
        /// <summary>
        /// Нажат ли сектор.
        /// </summary>
        bool Selected { get; set; }

        /// <summary>
        /// Текущее направление сектора.
        /// </summary>
        Orientation Orientation { get; }
                        
        /// <summary>
        /// Обработать событие перемещения курсора.
        /// </summary>
        /// <param name="point">Новое положение курсора.</param>
        void MouseMoveProcess(Point point);

        /// <summary>
        /// Обработать событие отпускания кнопки.
        /// </summary>
        /// <param name="point">Новое положение курсора.</param>
        void MouseUpProcess(Point point);

        /// <summary>
        /// Обработать событие нажатия кнопки.
        /// </summary>
        /// <param name="point">Новое положение курсора.</param>
        void MouseDownProcess(Point point);

        /// <summary>
        /// Обработать событие ухода курсора.
        /// </summary>
        void MouseLeaveProcess();
    }
}
