/*
 * Holds a JSON string alongside a separate string value.
 */
namespace DRAREREX.Intellect.CustomerBehavior.Models
{
  public class DetectorData
  {
    public string Json { get; set; }

    public string Value { get; set; }
  }
}
