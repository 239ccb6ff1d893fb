using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.System.Video.Contracts.Export;

namespace DRAREREX.System.Video.Controllers
{
    // The part of the class its subclasses and the other part call (constructor, opening and closing the
    // panel), written from them; opening and closing work as in ImportPanelController.
    public abstract partial class ArchiveActionPanelController<TPanel>
    {
        protected ArchiveActionPanelController(TPanel actionPanel)
        {
            ActionPanel = actionPanel;
            Adapters = new List<IArchiveActionProcessAdapter>();
            // The panel starts hidden, as ImportPanelController's does, so the first request opens it at its PanelHeight.
            ActionPanel.IsVisible = false;
        }

        /// <summary>
        /// Shows the panel at its full height unless it is already shown.
        /// </summary>
        protected void TryOpenPanel()
        {
            if (!ActionPanel.IsVisible)
            {
                ActionPanel.Size = new Size(ActionPanel.Width, ActionPanel.PanelHeight);
                ActionPanel.IsVisible = true;
            }
        }

        private void tryClosePanel()
        {
            ActionPanel.IsVisible = false;
        }
    }
}
