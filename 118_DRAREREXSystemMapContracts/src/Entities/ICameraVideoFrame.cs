/*
 * Contract for a disposable sprite that shows camera video on the map. Incline, Angle and Distance
 * are read-only here, so SetIncline and SetFrameWidthAndDistance are the setters this contract
 * offers. UpdateAttachment, UpdateAppearance, UpdateTracking and HideTracking trigger refreshes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface ICameraVideoFrame : ISprite, IDisposable
    {
        Box ImmersionVideoBox { get; }

        bool IsInclined { get; set; }

        SizeF ViewportSize { get; }

        double Incline { get; }

        double Angle { get; }

        double Distance { get; }

        IVideoData VideoData { get; set; }

        IVideoTextureRenderer VideoTextureRenderer { get; }

        event EventHandler DragStopped;
        event EventHandler ContentReceived;
        event EventHandler ViewportSizeChanged;

        /// <summary>
        /// Takes a float, although Incline reads back as a double.
        /// </summary>
        void SetIncline(float incline);

        void SetFrameWidthAndDistance(double frameWidth, double distance);

        IEnumerable<Vector3> GetMapPositions();

        void UpdateAttachment();

        void UpdateAppearance();

        void UpdateTracking(bool rotateToCamera);

        void HideTracking();
    }
}
