using System.Timers;
using DRAREREX.BusinessLayer.Contracts.DataStorage;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.Constants;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface ITitlesView : IWidget
    {
        /// <summary>
        /// Shows the titles for the given sample.
        /// </summary>
        void SetTitles(TitleObject sample);
    }
}
