/*
 * Pairs a single numeric value with the time it belongs to.
 */
using System;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class AverageZoneSample
  {
    public DateTime Time { get; set; }

    public double Value { get; set; }
  }
}
