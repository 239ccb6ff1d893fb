/*
 * Describes offline analytics for XML as a source plus a list of settings providers. Each provider
 * names a detector, lists the app-data source types it accepts, and holds app-data detector
 * entries that each pair a detector with an app-data type. The source and unset detector names are
 * written as "-".
 */
using System.ComponentModel;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;


namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  [TypeConverter(typeof(ExpandableObjectConverter))]

  public class SettingsProvider
  {
    private string _detectorName = "-";

    [XmlAttribute("version")]
    public string configVersion = "1";

    [XmlElement("detector", Order = 0)]
    public string Detector
    {
      get { return _detectorName; }
      set { _detectorName = value; }
    }

    [XmlElement("appdata_source_types", Order = 1)]
    public BoostVector<string> AppDataSourceTypes = new BoostVector<string>();

    [XmlElement("appdata_detectors", Order = 2)]
    public BoostVector<AppDataDetectorSettingsProvider> AppDataDetectors = new BoostVector<AppDataDetectorSettingsProvider>();

  }

  public class OfflineAnalyticsConfig: BoostConfig
  {
    private string _source = "-";
    [XmlElement("source", Order = 0)]
    public string Source { get { return _source; } set { _source = value; } }

    [XmlElement("settings_providers", Order = 1)]
    public BoostVector<SettingsProvider> SettingsProviders = new BoostVector<SettingsProvider>();
  }
}
