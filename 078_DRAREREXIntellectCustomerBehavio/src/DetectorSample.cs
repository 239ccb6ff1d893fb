/*
 * Holds a timestamped byte value for one detector; setting ValueBase64 decodes the text into
 * Value.
 */
using System;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class DetectorSample
  {
    public DateTimeOffset DateTime { get; set; }

    /// <summary>
    /// Write-only; null or malformed Base64 makes Convert.FromBase64String throw.
    /// </summary>
    public string ValueBase64
    {
      set
      {
        this.Value = Convert.FromBase64String(value);
      }
    }

    public byte[] Value { get; set; }

    public Guid DetectorGuid { get; set; }
  }
}
