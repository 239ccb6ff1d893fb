/*
 * Holds the stitching settings for one image as plain public fields; either matrix array may be
 * null.
 */
using System.Drawing;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.Export;

public struct StitchingInfo
{
  public int StitchingId;
  public double[]? IntrinsicCameraMatrix;
  public double[]? RotationMatrix;
  public Size ImageSize;
  public double Brightness;
  public RectangleF CropArea;
  public double Ratio;
  public int WarpType;
}
