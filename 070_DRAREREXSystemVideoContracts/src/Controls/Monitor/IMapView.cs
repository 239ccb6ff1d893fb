using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;


namespace DRAREREX.System.Video.Contracts.Controls.Monitor {

    public interface IMapView : IWidget {
        /// <summary>
        /// Map bottom right corner copyright.
        /// </summary>
        string Copyright { get; set; }

        /// <summary>
        /// Indicates whether map bottom right corner copyright is visible.
        /// </summary>
        bool IsMapAttributionVisible { get; set; }

        /// <summary>
        /// Shows whether the first-map hint has already been shown once.
        /// </summary>
        bool IsAddFirstMapHintShowedOneTime {
            get;
        }

        void ShowAddFirstMapHint();

        void CloseAddFirstMapHint();

        /// <summary>
        /// Position of the viewport that the map is tied to.
        /// </summary>
        void SetViewportPosition(int position);

        void SetLoadingState(bool loading);
    }
}
