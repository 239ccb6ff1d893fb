using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    /// <summary>
    /// Предоставляет функциональность виджета, обрабатывающего очередь действий.
    /// </summary>
    public interface IActionProcessor
    {
        /// <summary>
        /// When marshalToUiThread is true, the action is meant to run on the UI thread.
        /// </summary>
        void Enqueue(bool marshalToUiThread, Action action);
    }
}
