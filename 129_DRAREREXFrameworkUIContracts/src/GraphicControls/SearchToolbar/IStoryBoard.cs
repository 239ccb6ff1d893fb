using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar
{
    /// <summary>
    /// Storyboard widget; IsAnyThumbnailChanged lets a presenter enable or disable the related UI
    /// when the storyboard becomes empty or non-empty.
    /// </summary>
    public interface IStoryBoard : IWidget
    {
        /// <summary>
        /// Событие происходит, когда флаг IsAnyThumbnail изменяется
        /// </summary>
        event EventHandler IsAnyThumbnailChanged;

        /// <summary>
        /// Признак того, страницы в документе существуют
        /// </summary>
        bool IsAnyThumbnail { get; }
    }
}
