/*
 * Extends the base substrate with an expandable search panel flag and a call that places a bottom
 * widget and a right control.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    public interface ISearchSubstrate : IBaseCustomSubstrate
    {
        bool SearchPanelExpanded { get; set; }

        void AddCustomContainers(IWidget bottomControl, IGraphicControl rightControl);
    }
}
