/*
 * Base for context dialogs. A dialog can be shown in a root pane at an aligned location, centered
 * in that pane, or over an anchor control, and a flag controls automatic closing.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IBaseContextDialog : IDialog
    {
        void Show(IBaseRootPane rootPane, System.Drawing.ContentAlignment alignment, System.Drawing.Point location);
        void ShowMiddleCenter(IBaseRootPane rootPane);

        void ShowOver(IGraphicControl anchor);

        /// <summary>
        /// Установить/Получить возможность закрывать диалог автоматически (TimeLine|BigTimeLine - false)
        /// </summary>
        bool AllowAutoClosing { get; set; }
    }
}
