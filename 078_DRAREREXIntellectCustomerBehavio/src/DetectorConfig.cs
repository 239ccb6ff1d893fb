/*
 * Describes one detector setup as nested value types: a server, area and region each identified by
 * a Guid, a source with its zones, and a snapshot byte buffer. Each zone carries its own type,
 * names and a polygon of float X/Y points.
 */
using System;


namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class DetectorConfig
  {
    public Server Server { get; set; }

    public Area Area { get; set; }

    public Region Region { get; set; }

    public Source Source { get; set; }

    public byte[] Snapshot { get; set; }
  }

  public struct Server
  {
    public Guid Uid { get; set; }
  }

  public struct Area
  {
    public Guid Uid { get; set; }

    public string Name { get; set; }
  }

  public struct Region
  {
    public Guid Uid { get; set; }

    public string Name { get; set; }
  }

  public struct Source
  {
    public string Type { get; set; }

    public Guid Uid { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Null in a default Source until a zones array is assigned.
    /// </summary>
    public Zone[] Zones { get; set; }
  }

  public struct Point2
  {
    public float X { get; set; }

    public float Y { get; set; }
  }

  public struct Zone
  {
    public string Type { get; set; }

    public Guid Uid { get; set; }

    public string Name { get; set; }

    public string DetectorName { get; set; }

    public string Area { get; set; }

    public string Region { get; set; }

    public Point2[] Polygon { get; set; }
  }
}
