/*
 * Projects a scene position into camera view space and converts it to screen pixels: relative to
 * the view centre, relative to the viewport's top-left corner, or as the sub-pixel offset needed
 * to snap it to whole pixels.
 */
using System;
using Axiom.Core;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

internal class CameraProjection
{
    private readonly MapScene _scene;

    public Vector3 ProjectedPoint;
    public double ScaleFactor;

    public CameraProjection(MapScene scene, Vector3 scenePosition)
    {
        _scene = scene;
        ProjectedPoint = _scene.Camera.ViewMatrix.TransformAffine(scenePosition);

        // View space looks down negative Z, so only points with z below zero are in front, and
        // ScaleFactor is set only for them. Example: z = -200 with a camera-to-viewport distance
        // of 100 gives 2, which halves PixelScaleFactor.
        if (IsVisible)
        {
            ScaleFactor = (double)(-ProjectedPoint.z / _scene.CameraToViewportDistance);
        }
    }

    public bool IsVisible => ProjectedPoint.z < 0;

    public double PixelScaleFactor => _scene.PixelScaleFactor / ScaleFactor;

    public Vector3 PointInPixels => ProjectedPoint * (Real)PixelScaleFactor;

    /// <summary>
    /// Позиция в пикселах с учетом отклонения размеров сцены от четных
    /// </summary>
    public Vector3 CorrectedPointInPixels =>
        PointInPixels + new Vector3(0.5 * (_scene.SizeInPixels.Width % 2), 0.5 * (_scene.SizeInPixels.Height % 2), 0);

    public Vector3 ViewportPointInPixels
    {
        get
        {
            var relativeToCenter = PointInPixels;
            // Moves the origin from the centre to the top-left and flips Y: on an 800×600 scene,
            // (10, 20) becomes (410, 280).
            return new Vector3(relativeToCenter.x + _scene.SizeInPixels.Width / 2,
                _scene.SizeInPixels.Height / 2 - relativeToCenter.y, 0);
        }
    }

    /// <summary>
    /// Отклонение в пикселах позиции семпла на экране от выравнивающего положения (целочисленное положение пиксела)
    /// </summary>
    public Vector3 OffsetToIntegerPixels
    {
        get
        {
            var point = CorrectedPointInPixels;
            var mod = new Vector3(Math.Round(point.x) - point.x, Math.Round(point.y) - point.y, 0);

            // Dividing by PixelScaleFactor turns the pixel offset back into view-space units; for
            // example, x = 10.3 rounds to 10 and gives an offset of -0.3 pixels before scaling.
            return mod / (Real)PixelScaleFactor;
        }
    }
}
