using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox
{
    /// <summary>
    /// Стиль текстового поля ввода.
    /// </summary>
    public interface ITextboxStyle
    {
        /// <summary>
        /// Цвет подсвеченных символов в тексте.
        /// </summary>
        Color SelectionColor { get; set; }

        /// <summary>
        /// Фон в обычном состоянии.
        /// </summary>
        ICompositeBackgroundImage NormalBackgroundImage { get; }

        /// <summary>
        /// Фон в состоянии фокуса.
        /// </summary>
        ICompositeBackgroundImage FocusedBackgroundImage { get; }

        /// <summary>
        /// Вместимость в знакоместах.
        /// </summary>
        int MaxCharCount { get; }
     }
}
