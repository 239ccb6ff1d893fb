/*
 * Holds one app-data detector entry for XML: a detector name and an app-data type, both written as
 * "-" until set.
 */
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  public class AppDataDetectorSettingsProvider 
  {
    private string _detectorName = "-";

    [XmlElement("detector", Order = 0)]
    public string Detector
    {
      get { return _detectorName; }
      set { _detectorName = value; }
    }

    [XmlElement("appdata_type", Order = 1)]
    public string AppDataType = "-";

  }
}
