/*
 * Controls whether a video channel's alert button and preview can show, reacting to appearance,
 * camera and content changes and to transparency, and raising an event to request an alert.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IAlertButtonVisibilityController : IDisposable
    {
        void ProcessButtonAppearance(AlertButtonAppearance alertButtonAppearance, AlertProcessingPanelAppearance alertProcessingPanelAppearance, bool isPreviewAvailable);
        event EventHandler AlertRaisedRequested;
        void ProcessCameraChanging(ICameraAdapter cameraAdapter);
        /// <summary>
        /// Alpha is a byte, so 0 to 255.
        /// </summary>
        void SetAlpha(byte alfa);

        void ProcessContentUpdate(IEnumerable<int> viewportIdCollection);

        void CanAlertControlBeVisible(bool visible);

        bool IsAlertPreviewActive { get; }
    }
}
