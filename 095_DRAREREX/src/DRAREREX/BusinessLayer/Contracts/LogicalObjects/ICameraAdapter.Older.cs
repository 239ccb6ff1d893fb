namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// What the older host node's camera table (111's CameraTableBuilder) reads of a camera: its device's address, vendor
/// and model, and its streams' quality, frame rate and resolution (null when the camera tells none).
/// </summary>
public partial interface ICameraAdapter
{
  string Ip { get; }

  string Vendor { get; }

  string Model { get; }

  CameraStreamCollection Streams { get; }
}
