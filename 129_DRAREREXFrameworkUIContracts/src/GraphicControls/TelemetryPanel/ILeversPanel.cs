using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel
{
    /// <summary>
    /// Focus, iris and zoom levers. Each Set*Availability call switches the lever between
    /// continuous and discrete mode and also sets whether it is enabled.
    /// </summary>
    public interface ILeversPanel : IWidget
    {
        /// <summary>
        /// Управление доступностью фокусного рычага
        /// </summary>
        void SetFocusLeverAvailability(bool isContinuousMode, bool isEnabled);

        /// <summary>
        /// Управление доступностью рычага диафрагмы
        /// </summary>
        void SetIrisLeverAvailability(bool isContinuousMode, bool isEnabled);

        /// <summary>
        /// Управление доступностью рычага зума
        /// </summary>
        void SetZoomLeverAvailability(bool isContinuousMode, bool isEnabled);

        /// <summary>
        /// Позиция фокусного рычага
        /// </summary>
        void SetFocusLeverPosition(double leverPosition);

        /// <summary>
        /// Позиция рычага диафрагмы
        /// </summary>
        void SetIrisLeverPosition(double leverPosition);

        /// <summary>
        /// Позиция рычага зума
        /// </summary>
        void SetZoomLeverPosition(double leverPosition);

        /// <summary>
        /// Событие изменения позиции рычага фокуса
        /// </summary>
        event DataEventHandler<double> FocusLeverPositionChanged;

        /// <summary>
        /// Событие изменения позиции рычага диафрагмы
        /// </summary>
        event DataEventHandler<double> IrisLeverPositionChanged;

        /// <summary>
        /// Событие изменения позиции рычага зума
        /// </summary>
        event DataEventHandler<double> ZoomLeverPositionChanged;

        /// <summary>
        /// Write-only; the lever step size is used in discrete mode.
        /// </summary>
        int Step { set; }
    }
}
