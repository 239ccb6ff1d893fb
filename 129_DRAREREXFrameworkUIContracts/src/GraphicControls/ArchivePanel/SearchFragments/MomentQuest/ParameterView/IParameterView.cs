using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    /// <summary>
    /// интерфейс, инкапсулирующий в себе отображение параметра
    /// </summary>
    public interface IParameterView : Widget.IWidget
    {
        /// <summary>
        /// Base contract for a parameter view, with a header and a remove request.
        /// </summary>
        event EventHandler RemoveRequested;
        string HeaderText { get; set; }
    }
}
