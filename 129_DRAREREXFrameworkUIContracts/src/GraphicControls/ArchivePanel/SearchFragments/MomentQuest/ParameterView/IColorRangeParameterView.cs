/*
 * Parameter view that exposes an IHsvControl for its value, together with a ValueChanged event.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    public interface IColorRangeParameterView : IParameterView
    {
        event EventHandler ValueChanged;
        IHsvControl HsvControl { get; }
    }
}
