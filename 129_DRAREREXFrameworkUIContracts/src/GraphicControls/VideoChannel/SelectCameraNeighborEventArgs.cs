/*
 * Event data carrying a Side and a camera name, both set once in the constructor and read-only
 * afterwards.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
  public class SelectCameraNeighborEventArgs : EventArgs
  {
    #region ctor

    public SelectCameraNeighborEventArgs(Side side, string cameraName)
    {
      Side = side;
      CameraName = cameraName;
    }
    #endregion

    #region properties

    public Side Side
    {
      get;
      private set;
    }

    public string CameraName
    {
      get;
      private set;
    }
    #endregion
  }
}
