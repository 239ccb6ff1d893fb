/*
 * Holds export agent settings on top of BoostConfig: credentials, output directories, image and
 * video format options, and a watermark. The password and the watermark rectangle are each stored
 * in XML through a string property that converts on every read and write.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;
using garvito.ru.MMSS.Export;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  public class MMExportAgentConfig : BoostConfig
  {
    [XmlElement]
    public string UserName = "";
    /// <summary>
    /// The password is written as Base64 of its UTF-8 bytes, so "abc" becomes "YWJj". A null or
    /// empty value becomes "" in either direction. Malformed Base64 in the file makes
    /// Convert.FromBase64String throw FormatException.
    /// </summary>
    [XmlElement("UserPassword")]
    public string SerializedUserPassword
    {
      get
      {
        return string.IsNullOrEmpty(UserPassword) ? "" : Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(UserPassword));
      }
      set
      {
        UserPassword = string.IsNullOrEmpty(value)
                         ? ""
                         : System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(value));
      }
    }
    [XmlIgnore]
    public string UserPassword = "";

    [XmlElement]
    public string ImageDir = "";
    [XmlElement]
    public string VideoDir = "";
    [XmlElement]
    public int ImageFileFormat;
    [XmlElement]
    public uint MaxFileSize = uint.MaxValue;
    [XmlElement]
    public int FrameFrequency;
    [XmlElement]
    public int VideoFileFormat = 2;
    [XmlElement]
    public string VideoCodec = "";
    [XmlElement]
    public int VideoCompression = 3;
    [XmlElement]
    public string WatermarkImage = "";

    /// <summary>
    /// Written as "left:top:right:bottom" in invariant culture, so the default rectangle gives
    /// "0:0:1:1". Reading passes the four colon-separated numbers in order to the ViewArea
    /// constructor; fewer parts throw IndexOutOfRangeException, and non-numeric parts throw
    /// FormatException.
    /// </summary>
    [XmlElement("WatermarkPlace")]
    public string XmlWatermarkPlace
    {
      get
      {
        return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", WatermarkPlace.Left, WatermarkPlace.Top, WatermarkPlace.Right, WatermarkPlace.Bottom);
      }
      set
      {
        string[] parts = value.Split(':');
        WatermarkPlace = new ViewArea(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture));
      }
    }
    [XmlIgnore]
    public ViewArea WatermarkPlace = new ViewArea(0, 0, 1, 1);

    [XmlElement]
    public float WatermarkOpacity = 1.0f;
    [XmlElement]
    public int BurnSubtitle;
  }
}
