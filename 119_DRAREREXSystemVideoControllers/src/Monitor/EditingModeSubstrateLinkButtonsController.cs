/*
 * Maintains the link and unlink buttons shown on a substrate's editing-mode surface around the
 * currently selected control. A control that is near the selection but not linked to it gets a
 * link button, and a linked control gets an unlink button. Every button carries its target control
 * in Tag. SetSelectedControl rebuilds the buttons, while changes to the container's visible bounds
 * or to the substrate's size or location only move existing buttons to the edge facing their
 * target. The constructor subscribes to these events and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    /// <summary>
    /// Provides managing the editing mode link controls
    /// </summary>
    public class EditingModeSubstrateLinkButtonsController : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditingModeSubstrateLinkButtonsController"/> class.
        /// </summary>        
        /// <param name="substrate">The substrate</param>                
        /// <param name="channelContainer">The channel container.</param>
        /// <param name="layoutLinkedControls">The layout linked controls collection</param>
        public EditingModeSubstrateLinkButtonsController(ISubstrate substrate, IChannelContainer channelContainer,
                                                         ILayoutLinkedControls layoutLinkedControls)
        {
            // channelContainer and substrate are dereferenced right away to subscribe, so neither
            // may be null.
            _linkButtons = new List<ISimpleButton>();
            _substrate = substrate;
            _channelContainer = channelContainer;
            _layoutLinkedControls = layoutLinkedControls;

            _channelContainer.ControlVisibleBoundsChanged += channelContainer_ControlVisibleBoundsChanged;
            _substrate.SizeChanged += substrate_SizeChanged;
            _substrate.LocationChanged += substrate_LocationChanged;
        }

        /// <summary>
        /// Deletes the link buttons and creates the new ones
        /// </summary>
        public void RecreateButtons()
        {
            deleteLinkButtons();
            createLinkButtons();
        }

        /// <summary>
        /// Recalculates the position for buttons.
        /// Note that it doesn't recrate buttons.
        /// </summary>
        public void RecalculatePositionsForButtons()
        {
            foreach (ISimpleButton linkButton in _linkButtons)
            {
                // Each button's Tag, set when it was created, identifies the control it points at.
                // A Tag that is not an ISelectableControl passes null.
                linkButton.Location = getLocationForLinkPoint(linkButton.Tag as ISelectableControl,linkButton.Size);
            }                                        
        }

        /// <summary>
        /// Sets the selected control.
        /// </summary>        
        /// <param name="selectedControl">The selected control</param>        
        public void SetSelectedControl(ISelectableControl selectedControl)
        {
            // This is a reference check, so reselecting the same control keeps the existing
            // buttons. Null is accepted; buttons are then still built but placed at Point.Empty.
            if(_selectedControl == selectedControl)
                return;

            _selectedControl = selectedControl;
            RecreateButtons();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting resources.
        /// </summary>
        public void Dispose()
        {
            _channelContainer.ControlVisibleBoundsChanged -= channelContainer_ControlVisibleBoundsChanged;
            _substrate.SizeChanged -= substrate_SizeChanged;
            _substrate.LocationChanged -= substrate_LocationChanged;
        }

        private void channelContainer_ControlVisibleBoundsChanged(object sender, DataEventArgs<ISelectableControl> e)
        {            
            RecalculatePositionsForButtons();
        }

        private void substrate_SizeChanged(object sender, EventArgs e)
        {            
            RecalculatePositionsForButtons();
        }

        private void substrate_LocationChanged(object sender, EventArgs e)
        {
            RecalculatePositionsForButtons();
        }

        private void createLinkButtons()
        {
            // Except removes controls that are already linked and any duplicates, so a control
            // that is both near and linked gets only an unlink button. The two strings are skin
            // identifiers that select each button's look.
            foreach (ISelectableControl linkControl in _layoutLinkedControls.SelectedControlNearControls.Except(_layoutLinkedControls.SelectedControlLinkedControls))
            {
                _linkButtons.Add(createLinkButton(linkControl, "21E5393F-2B32-45D4-970D-E4A55E90FBC3", StringResources.VideoChannelSubstrate_LinkButton_ToolTipTitle));                
            }

            foreach (ISelectableControl linkControl in _layoutLinkedControls.SelectedControlLinkedControls)
            {
                _linkButtons.Add(createLinkButton(linkControl, "E1AAF606-BAAC-49D6-A721-28B5A0DD0AB7", StringResources.VideoChannelSubstrate_UnlinkButton_ToolTipTitle));
            }
        }

        private void deleteLinkButtons()
        {
            // The loop removes buttons from _linkButtons as it goes, so it walks what
            // CreateBufferedIterator returns instead of the list itself; enumerating a List<T>
            // while removing from it throws. Each button is taken off the surface before it is
            // disposed.
            foreach (ISimpleButton linkButton in _linkButtons.CreateBufferedIterator())
            {                
               _substrate.EditingModeSubstrate.RemoveLinkButton(linkButton);
               _linkButtons.Remove(linkButton);
               linkButton.Dispose();
            }
        }

        private ISimpleButton createLinkButton(ISelectableControl linkControl, string skinId, string tooltip) {
            ISimpleButton linkButton = _substrate.EditingModeSubstrate.AddLinkButton(skinId);
            linkButton.Tag = linkControl;
            linkButton.ToolTipInfo.Title = tooltip;
            linkButton.Location = getLocationForLinkPoint(linkControl, linkButton.Size);
            return linkButton;
        }

        private Point getLocationForLinkPoint(ISelectableControl linkControl, Size linkButtonSize)
        {
            // Without a selection there is nothing to measure against, so buttons sit at the
            // origin.
            if (_selectedControl == null)
            {
                return Point.Empty;
            }

            // Maps the target's relative direction to a substrate edge: Bottom to the top edge,
            // Top to the bottom edge, Right to the right edge and Left to the left edge. Any other
            // value gives Point.Empty.
            LinkDirection linkControlRelative = LayoutLinkedControlsHelper.GetControlsRelativeLocation(linkControl, _selectedControl);            
            switch (linkControlRelative)
            {
                case LinkDirection.Bottom:
                    {
                        return getVerticalLinkButtonCoord(linkControl, linkButtonSize, isTopLink: true);                        
                    }
                case LinkDirection.Top:
                    {
                        bool isTopLink = false;
                        return getVerticalLinkButtonCoord(linkControl, linkButtonSize, isTopLink);                                                
                    }
                case LinkDirection.Right:
                    {
                        bool isLeftLink = false;
                        return getHorizontalLinkButtonCoord(linkControl, linkButtonSize, isLeftLink);                                                                        
                    }
                case LinkDirection.Left:
                    {
                        return getHorizontalLinkButtonCoord(linkControl, linkButtonSize, isLeftLink: true);                        
                    }
            }

            return Point.Empty;
        }

        private Point getHorizontalLinkButtonCoord(ISelectableControl linkControl, Size linkButtonSize, bool isLeftLink = true)
        {
            RectangleF linkBounds = LayoutLinkedControlsHelper.GetBoundsBetweenControls(linkControl, _selectedControl);
            // Takes the midpoint of the span between the two controls, moves it into substrate
            // coordinates and centres the button on it. Example: top 100.7 and bottom 300.2
            // truncate to 100 and 300, giving midpoint 200; with substrate Y 50 and button height
            // 20, y is 200 - 50 - 10 = 140.
            int yCoord = (((int)linkBounds.Top + (int)linkBounds.Bottom) / 2) - parentSubstrateBounds.Y - linkButtonSize.Height / 2;
            if (isLeftLink)
            {
                // Left links sit at x 0; others sit flush with the right side of the client area.
                return new Point(0, yCoord);
            }
            return new Point(_substrate.ClientSize.Width - linkButtonSize.Width, yCoord);
        }

        private Point getVerticalLinkButtonCoord(ISelectableControl linkControl, Size linkButtonSize, bool isTopLink = true)
        {
            RectangleF linkBounds = LayoutLinkedControlsHelper.GetBoundsBetweenControls(linkControl, _selectedControl);
            // Same as the horizontal case on the other axis. Example: left 200 and right 400 give
            // midpoint 300; with substrate X 100 and button width 24, x is 300 - 100 - 12 = 188.
            // Top links sit at y 0, others flush with the bottom of the client area.
            int xCoord = (((int)linkBounds.Left + (int)linkBounds.Right) / 2) - parentSubstrateBounds.X - linkButtonSize.Width / 2;
            if (isTopLink)
            {
                return new Point(xCoord, 0);
            }
            return new Point(xCoord, _substrate.ClientSize.Height - linkButtonSize.Height);
        }

        private Rectangle parentSubstrateBounds
        {
            get
            {
                // An empty rectangle has origin 0,0, so the offsets then leave coordinates
                // unchanged.
                if (_substrate == null)
                {
                    return Rectangle.Empty;
                }
                return _substrate.Bounds;
            }
        }

        private ISelectableControl _selectedControl;                        
        private ISubstrate _substrate;
        private IChannelContainer _channelContainer;
        private ILayoutLinkedControls _layoutLinkedControls;
        /// <summary>
        /// Every button this controller has created on the surface and not yet deleted; only
        /// deleteLinkButtons removes entries.
        /// </summary>
        private IList<ISimpleButton> _linkButtons;        
    }
}
