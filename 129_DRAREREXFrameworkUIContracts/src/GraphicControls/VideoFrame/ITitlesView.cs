/*
 * Declares a widget whose one call, SetTitles, takes a TitleObject sample to show.
 */
using System.Timers;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface ITitlesView : IWidget
    {
        void SetTitles(TitleObject sample);
    }
}
