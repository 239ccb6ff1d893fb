/*
 * Gives the object searcher its PostgreSQL connection settings, nested under a "postgres" element,
 * with defaults pointing at port 20110 on localhost.
 */
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
  public class DbConnection
  {
    [XmlAttribute("version")]
    public string version = "1";

    [XmlElement("user")]
    public string User = "ngp";

    [XmlElement("password")]
    public string Password = "ngp";

    [XmlElement("database")]
    public string Database = "ngp";

    /// <summary>
    /// Empty by default. The port below is kept as a string, not a number.
    /// </summary>
    [XmlElement("schema")]
    public string Schema = string.Empty;

    [XmlElement("port")]
    public string Port = "20110";

    [XmlElement("host")]
    public string Host = "localhost";
  }

  public class ObjectSearcherConfig : BoostConfig
  {
    [XmlElement("postgres")]
    public DbConnection Postgres = new DbConnection();
  }
}
