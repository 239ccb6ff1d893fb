using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;

namespace DRAREREX.Framework.UI.GraphicControls.LayoutSelector
{
    /// <summary>
    /// The older call shape (172's LayoutingPanel): live and archive buttons without counters, no search and no
    /// bookmark-list button. The counters and the bookmark-list button the presenter drives are its own, shown by
    /// no panel.
    /// </summary>
    public partial class LayoutSelectorButtonPresenter
    {
        public LayoutSelectorButtonPresenter(
            IGraphicControlsFactory controlsFactory,
            ISimpleButton saveButton, ISimpleButton cancelButton,
            ISimpleButton modeLive, ISimpleButton modeArch,
            IResolutionSelectionPanel resolutionSelectionPanel,
            bool allowChanging)
            : this(controlsFactory, saveButton, cancelButton,
                modeLive, controlsFactory.CreateCounterIndicator(modeLive),
                modeArch, controlsFactory.CreateCounterIndicator(modeArch),
                null, controlsFactory.CreateSimpleButton(string.Empty),
                resolutionSelectionPanel, allowChanging)
        {
        }
    }
}
