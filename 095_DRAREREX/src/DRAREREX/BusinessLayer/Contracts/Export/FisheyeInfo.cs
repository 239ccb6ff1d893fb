using System.Drawing;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.Export;

/// <summary>
/// Fisheye dewarp settings for export. Pan, Tilt and the view angles shape the view cut from the
/// fisheye image.
/// </summary>
public struct FisheyeInfo
{
  public RectangleF FisheyePlace;
  public float FOV;
  public float ViewAngle;
  public float Pan;
  public float Tilt;
  public int Width;
  public int Height;
  public ECameraPlace CameraPlace;
  public string? CameraLens;
  public EFisheyeDisplay DisplayMode;

  /// <summary>
  /// Mounting position of the fisheye camera.
  /// </summary>
  public enum ECameraPlace
  {
    CEILING, WALL, GROUND,
    // The names export gives the same places; a desktop camera looks up from the ground.
    Ceiling = CEILING, Wall = WALL, Desktop = GROUND
  }

  public enum EFisheyeDisplay
  {
    PTZ, PERIMETER
  }
}
