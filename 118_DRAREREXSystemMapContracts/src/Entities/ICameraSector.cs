/*
 * Contract for a camera's field-of-view sector, shown as a scene sprite that can be edited and
 * dragged. It exposes the field of view with a change event, the video data and dewarp controller
 * behind it, and a group of panomorph members. These cover the support flag, the sector state, the
 * immersive-view toggle and the immersive viewport size, and each change has its own event.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using Axiom.Core;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface ICameraSector : ISprite, IEditable, IDraggable
    {
        event EventHandler FieldOfViewChanged;

        FieldOfView FieldOfView { get; set; }

        bool IsFieldOfViewAlmostFullCircle { get; }

        IDewarpController DewarpController { get; }

        ColorEx BackgroundColor { get; set; }

        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData VideoData { get; set; }

        IPanomorphSectorState PanomorphSectorState { get; }
        bool IsPanomorphSupported { get; }
        bool IsPanomorphImmersiveViewEnabled { get; set; }

        bool IsSelected { get; }

        /// <summary>
        /// Unlike IsSelected, hover is settable from outside, and HoveredChanged reports it.
        /// </summary>
        bool IsHovered { get; set; }

        event EventHandler HoveredChanged;
        event EventHandler PanomorphActivated;
        event EventHandler PanomorphDeactivated;
        event EventHandler PanomorphInitialized;
        event EventHandler PanomorphImmersiveViewEnablementChanged;
        event EventHandler PanomorphImmersiveViewportSizeChanged;

        SizeF PanomorphImmersiveViewportSize { get; set; }
        bool IsFovRadiusCorrect(Vector3 radius);
    }
}
