using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    /// <summary>
    /// Substrate for edit mode, which fixes a cell to a side and changes springs.
    /// </summary>
    public interface IEditingModeSubstrate : IBaseCustomSubstrate
    {
        ICompositeBackgroundButton SwapWindow { get; }

        event EventHandler<ChainedMouseEventArgs> SwapWindowMouseDown;

        event DataEventHandler<CellFixingDirection> CellFixingRequest;

        event DataEventHandler<CellFixingDirection> SpringChangeRequesting;

        /// <summary>
        /// The Requesting event carries a direction and the Requested event carries an int value.
        /// </summary>
        event DataEventHandler<int> SpringChangeRequested;

        /// <summary>
        /// One flag for each side of the cell.
        /// </summary>
        void SetFixButtonsVisibility(bool left, bool top, bool right, bool bottom);

        void SetUnfixButtonsVisibility(bool horizontal, bool vertical);

        /// <summary>
        /// Adds a link button of the skin to the substrate (119's EditingModeSubstrateLinkButtonsController).
        /// </summary>
        ISimpleButton AddLinkButton(string skinId);

        /// <summary>
        /// Takes off the substrate a button AddLinkButton added.
        /// </summary>
        void RemoveLinkButton(ISimpleButton linkButton);
    }
}
