/*
 * Holds two byte buffers, a snapshot and a value, over a From–To time span.
 */
using System;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class AverageDetectorSample
  {
    public byte[] Snapshot { get; set; }

    public byte[] Value { get; set; }

    public DateTime From { get; set; }

    public DateTime To { get; set; }
  }
}
