/*
 * Declares a widget whose only member switches its state with a single enabled flag.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {

    public interface IMapLoadingView : IWidget {
        void SetState(bool enabled);
    }
}
