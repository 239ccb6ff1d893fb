namespace Norvivio.Bl.Security
{
  public sealed partial class ChangeConfigRequest
  {
    /// <summary>
    /// True when the request carries no change at all: none of its fields is set (it serializes to nothing).
    /// </summary>
    public bool IsEmpty => CalculateSize() == 0;
  }
}
