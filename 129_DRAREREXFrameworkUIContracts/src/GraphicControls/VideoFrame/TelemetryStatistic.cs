/*
 * Immutable struct of five integer readings for pan, tilt, focus, zoom and iris, with a shared
 * Empty instance.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
  public struct TelemetryStatistic
  {
    #region fields
    public readonly static TelemetryStatistic Empty;
    
    public readonly int Pan;
    public readonly int Tilt;
    public readonly int Focus;
    public readonly int Zoom;
    public readonly int Iris;
    #endregion

    #region props

    public bool IsEmpty
    {
      get
      {
        return Pan == 0 && Tilt == 0 && Focus == 0 && Iris == 0;
      }
    }
    #endregion

    #region ctor

    static TelemetryStatistic()
    {
      // Empty equals default(TelemetryStatistic), with every field zero.
      Empty = new TelemetryStatistic();
    }

    public TelemetryStatistic(int pan, int tilt, int focus, int zoom, int iris)
    {
      Pan = pan;
      Tilt = tilt;
      Focus = focus;
      Zoom = zoom;
      Iris = iris;
    }
    #endregion
  }
}
