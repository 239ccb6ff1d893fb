using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Equipment.Observer_package
{
  // The IDL types of the tag-and-track observer's trackers: a PTZ camera's calibration against one
  // video source, point by point (image point and the PTZ position that centres it).

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Observer/PointDecart:1.0")]
  [IdlStruct]
  public struct PointDecart : IIdlEntity
  {
    public PointDecart(double x, double y)
    {
      this.x = x;
      this.y = y;
    }

    public double x;
    public double y;
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Observer/PointPtz:1.0")]
  [IdlStruct]
  public struct PointPtz : IIdlEntity
  {
    public PointPtz(int pan, int tilt, int zoom, int mask)
    {
      this.pan = pan;
      this.tilt = tilt;
      this.zoom = zoom;
      this.mask = mask;
    }

    public int pan;
    public int tilt;
    public int zoom;
    public int mask;
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Observer/PointCalibration:1.0")]
  [IdlStruct]
  public struct PointCalibration : IIdlEntity
  {
    public PointCalibration(PointDecart pd, PointPtz pp)
    {
      this.pd = pd;
      this.pp = pp;
    }

    public PointDecart pd;
    public PointPtz pp;
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Observer/Tracker:1.0")]
  [IdlStruct]
  public struct Tracker : IIdlEntity
  {
    public Tracker(string corbaName, int imageWidth, int imageHeight, PointCalibration[] calibration)
    {
      this.corbaName = corbaName;
      this.imageWidth = imageWidth;
      this.imageHeight = imageHeight;
      this.calibration = calibration;
    }

    [StringValue]
    [WideChar(false)]
    public string corbaName;
    public int imageWidth;
    public int imageHeight;
    [IdlSequence(0)]
    public PointCalibration[] calibration;
  }
}
