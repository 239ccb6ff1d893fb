/*
 * Parameter view with a settable Orientation and a Click event, the same pair of members that the
 * Direction control declares.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    /// <summary>
    /// интерфейс отображения параметра направления
    /// </summary>
    public interface IDirectionParameterView : IParameterView
    {
        event EventHandler Click;
        Orientation Orientation { get; set; }
    }
}
