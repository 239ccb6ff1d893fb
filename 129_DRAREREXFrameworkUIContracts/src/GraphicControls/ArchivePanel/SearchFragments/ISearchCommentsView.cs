using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Интерфейс панели, содержащей поле для комментария к поиску.
    /// </summary>
    public interface ISearchCommentsView : IScrollableContent, Widget.IWidget
    {
        /// <summary>
        /// Header text and comment text of the comments box.
        /// </summary>
        string HeaderText { get; set; }
        string CommentsText { get; set; }

        /// <summary>
        /// Размер бокса с текстом комментария. Устанвливается с учетом границ и внутренних отступов.
        /// </summary>
        Size ViewSize { get; set; }
    }
}
