/*
 * Composite-background button that also carries a settable info text.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel {
    public interface IInfoPanelView : ICompositeBackgroundButton {
        string InfoText { get; set; }
    }
}
