/*
 * Gathers naming, identity and geometry for one detector zone: detector, zone and region appear by
 * name, string or int id and Guid, plus a camera string, snapshot bytes and polygon points.
 */
using System;
using System.Collections.Generic;


namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class DetectorHeatMap2
  {
    public string DetectorName { get; set; }

    public string ZoneName { get; set; }

    public byte[] Snapshot { get; set; }

    public string Camera { get; set; }

    public int DetectorId { get; set; }

    public string ZoneId { get; set; }

    public Guid ZoneGuid { get; set; }

    public Guid RegionGuid { get; set; }

    public string RegionId { get; set; }

    public string RegionName { get; set; }

    public Guid DetectorGuid { get; set; }

    public IEnumerable<Point2> PolygonPoints { get; set; }
  }
}
