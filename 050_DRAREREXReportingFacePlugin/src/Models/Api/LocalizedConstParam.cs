/*
 * Pairs a constant's name with its localized label, optionally adding a type name.
 */
namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
  public class LocalizedConstParam 
  {
    public string Name { get; set; }
    public string LocalizedName { get; set; }
  }
  public class TypedLocalizedConstParam : LocalizedConstParam 
  {
    public string Type { get; set; }
  }

}
