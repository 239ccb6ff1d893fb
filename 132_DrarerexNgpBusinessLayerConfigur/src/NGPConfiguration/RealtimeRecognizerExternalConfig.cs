/*
 * Wraps the settings for an external recognizer under a "config" element. They cover the
 * recognizer type, address and port, login and password, the target list by name and id, a minimal
 * score and the video origins to handle. All text fields default to empty strings, and the port is
 * kept as text.
 */
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  public class RealtimeRecognizerExternalSettings
  {
    [XmlAttribute("version")]
    public string version = "1";

    /// <summary>
    /// With no initializer, this starts at the enum's zero value.
    /// </summary>
    [XmlElement("recognizerType")]
    public RecognizerExternalType RecognizerType;
    [XmlElement("address")]
    public string Address = string.Empty;
    [XmlElement("port")]
    public string Port = string.Empty;
    [XmlElement("login")]
    public string Login = string.Empty;
    [XmlElement("password")]
    public string Password = string.Empty;

    [XmlElement("listName")]
    public string ListName = string.Empty;

    [XmlElement("listId")]
    public string ListId = string.Empty;
    /// <summary>
    /// Пороговый коэффициент миниимального подобия для выгрузки в список платформы (0.0 ... 1.0)
    /// </summary>
    [XmlElement("listMinimalScore")]
    public double ListMinimalScore;

    [XmlElement("videoOrigins")]
    public BoostVector<string> VideoOrigins = new BoostVector<string>();
  }


  public class RealtimeRecognizerExternalConfig : BoostConfig
  {
    [XmlElement("config")]
    public RealtimeRecognizerExternalSettings Cfg = new RealtimeRecognizerExternalSettings();
  }
}
