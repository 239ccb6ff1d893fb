using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.ToolTipProcessor
{
    using System.Windows.Forms;

    /// <summary>
    /// Shows tooltips from mouse events passed in by the participating controls.
    /// </summary>
    public interface IToolTipProcessor : IDisposable
    {
        /// <summary>
        /// Обрабатывает событие MouseMove у контрола, реализующего интерфейс IMouseSupport. Этот метод
        /// надо вызывать для всех контролов, образующих приложение, которые участвуют в работе ToolTipProcessor, реализуя ему таким
        /// образом доступ к событиям, связанным с мышью.
        /// </summary>
        void ProcessMouseMove(IMouseSupport sender, MouseEventArgs e);

        /// <summary>
        /// Обрабатывает событие MouseDown у контрола, реализующего интерфейс IMouseSupport. Этот метод
        /// надо вызывать для всех контролов, образующих приложение, которые участвуют в работе ToolTipProcessor, реализуя ему таким
        /// образом доступ к событиям, связанным с мышью.
        /// </summary>
        void ProcessMouseDown(IMouseSupport sender, MouseEventArgs e);

        /// <summary>
        /// Обрабатывает событие MouseUp у контрола, реализующего интерфейс IMouseSupport. Этот метод
        /// надо вызывать для всех контролов, образующих приложение, которые участвуют в работе ToolTipProcessor, реализуя ему таким
        /// образом доступ к событиям, связанным с мышью.
        /// </summary>
        void ProcessMouseUp(IMouseSupport sender, MouseEventArgs e);

        /// <summary>
        /// Устанавливает рутовый Pane, необходимый для отображения ToolTip.
        /// </summary>
        void SetRootPane(IBaseRootPane rootPane);

        /// <summary>
        /// Whether tooltips are shown.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Shows a tooltip for the given control at once.
        /// </summary>
        void ForceShow(IGraphicControl rootControl);
    }
}
