namespace DRAREREX.Framework.UI.LocalizableResources {
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  public partial class StringResources {
    
    public partial class ResourceNames {
      
      public ResourceNames() {
      }
    }
  }
}
