/*
 * Adds a relay on/off item in front of the base marker items. A click raises
 * RequestToSwitchRelayState with the current component name. The item text follows the state last
 * passed to SetCurrentRelayState, so callers must set that state before the items are created.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System.Collections.Generic;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public class RelayContextMenuProcessor : MarkerEntityContextMenuProcessor, IRelayContextMenuProcessor
    {
        /// <summary>
        /// Событие, возникающее при нажатии кнопки на пуске/остановки реле
        /// </summary>
        public event DataEventHandler<string> RequestToSwitchRelayState;

        /// <summary>
        /// Defaults to false, so the turn-on text is shown until a state is set.
        /// </summary>
        private bool _isRelayTurnedOn;

        public RelayContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory) : base(contextMenu, videoMonitorView, controlsFactory)
        {
        }

        public void SetCurrentRelayState(bool isRelayTurnedOn)
        {
            _isRelayTurnedOn = isRelayTurnedOn;
        }

        public override void CreateMenuItems(IList<IMenuItem> menuItems)
        {
            // The relay item comes first; the base then adds the remove item, in edit mode only.
            menuItems.Add(CreateMenuItem(getTextForSwitchRelayMenuItem(), switchRelayMenuItem_Click));
            base.CreateMenuItems(menuItems);
        }

        private string getTextForSwitchRelayMenuItem()
        {
            return _isRelayTurnedOn ? StringResources.MenuItem_TurnOffRelay : StringResources.MenuItem_TurnOnRelay;
        }

        private void switchRelayMenuItem_Click(IMenuItem item)
        {
            // The base clears the name when the menu hides, so a click that arrives after closing
            // raises nothing.
            if (!string.IsNullOrEmpty(CurrentComponentName))
            {
                RequestToSwitchRelayState.Call(this, CurrentComponentName);
            }
        }
    }
}
