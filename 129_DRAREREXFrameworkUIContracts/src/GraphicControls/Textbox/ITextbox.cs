using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox
{
    /// <summary>
    /// Интерфейс однострочного текстового поля ввода.
    /// </summary>
    public interface ITextbox : Widget.IWidget
    {
        /// <summary>
        /// Событие окончания ввода текста.
        /// </summary>
        event DataEventHandler<string> EnterFinished;

        /// <summary>
        /// Raised when the text changes, while EnterFinished is raised only when input ends.
        /// </summary>
        event DataEventHandler<string> TextChanged;

        /// <summary>
        /// Получить местоположение для отображения каждого символа выделенной области.
        /// </summary>
        /// <returns>ректанглы для отрисовки визуализации выделения.</returns>
        Rectangle[] GetSelectionBounds();

        /// <summary>
        /// Выделить слово, на котором находится курсор.
        /// </summary>
        void SelectWord();

        /// <summary>
        /// Текст в текстовом поле.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Длина выделенной области.
        /// </summary>
        int SelectionLength { get; set; }

        /// <summary>
        /// Выделенный текст.
        /// </summary>
        string SelectedText { get; }

        /// <summary>
        /// Caret and selection-start positions as X coordinates, plus the caret line as two end
        /// points.
        /// </summary>
        int XCaretPosition { get; }
        Pair<Point, Point> CaretLocation { get; }
        int XSelectionStart { get; }

        /// <summary>
        /// Стиль.
        /// </summary>
        ITextboxStyle Style { get; set; }

        /// <summary>
        /// Размер области текста. Если не указать userText = true, учитывается размер области под 27 символов.
        /// </summary>
        /// <returns></returns>
        Size GetFullTextAreaSize(bool userText = false);

        /// <summary>
        /// Largest size of a single character, usable for sizing by character count.
        /// </summary>
        Size TextCharMaxSize { get; }
    }
}
