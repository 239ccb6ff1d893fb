/*
 * Records a string value for a detector at a time with offset.
 */
using System;


namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class ZoneSample
  {
    public DateTimeOffset DateTime { get; set; }

    public string Value { get; set; }

    public Guid DetectorGuid { get; set; }
  }
}
