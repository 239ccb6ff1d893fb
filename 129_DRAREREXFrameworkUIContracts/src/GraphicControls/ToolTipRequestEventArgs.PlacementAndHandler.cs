using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Аргументы события запроса отображения всплывающей подсказки.
    /// </summary>
    public partial class ToolTipRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Создает новый объект с <see cref="Anchor"/> заданным по умолчанию.
        /// </summary>
        public ToolTipRequestEventArgs()
        {
        }

        /// <summary>
         ///  Позиция всплывающей подсказки.
        /// </summary>
        /// <value>Позиция подсказки. По умолчанию — <see cref="Point.Empty"/>.</value>
        public Point Anchor { get; set; }

        /// <summary>
        /// Горизонтальное выравнивание текста.
        /// </summary>
        /// <value>Выравнивание текста по горизонтали. По умолчанию — <see cref="HorizontalAlign.Left"/>.</value>
        public HorizontalAlign HorizontalAlign { get; set; } = HorizontalAlign.Left;

        /// <summary>
        /// Вертикальное выравнивание текста.
        /// </summary>
        /// <value>Выравнивание текста по вертикали. По умолчанию — <see cref="VerticalAlignment.Top"/>.</value>
        public VerticalAlignment VerticalAlign { get; set; } = VerticalAlignment.Top;
    }

    /// <summary>
    /// Делегат события запроса отображения всплывающей подсказки.
    /// </summary>
    /// <param name="sender">Генератор события.</param>
    /// <param name="e">Аргументы события.</param>
    public delegate void ToolTipRequestEventHandler(object sender, ToolTipRequestEventArgs e);
}
