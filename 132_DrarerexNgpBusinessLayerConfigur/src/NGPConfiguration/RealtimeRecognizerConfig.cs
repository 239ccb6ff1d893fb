/*
 * Wraps realtime recognizer settings under a "config" element: version "3", separate video origin
 * lists for LPR, face and neuro object recognition, and a PostgreSQL connection built from
 * DbConnection defaults.
 */
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  public class RealtimeRecognizerSettings
  {
    [XmlAttribute("version")]
    public string version = "3";

    [XmlElement("lpr_video_origins")]
    public BoostVector<string> LPRVideoOrigins = new BoostVector<string>();

    [XmlElement("face_video_origins")]
    public BoostVector<string> FaceVideoOrigins = new BoostVector<string>();

    [XmlElement("neuro_object_video_origins")]
    public BoostVector<string> NeuroObjectVideoOrigins = new BoostVector<string>();

    [XmlElement("postgres")]
    public DbConnection Postgres = new DbConnection();
  }

  public class RealtimeRecognizerConfig : BoostConfig
  {
    [XmlElement("config")]
    public RealtimeRecognizerSettings Cfg = new RealtimeRecognizerSettings();
  }
}
