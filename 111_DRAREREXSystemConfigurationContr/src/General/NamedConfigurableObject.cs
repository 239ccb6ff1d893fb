/*
 * Exposes a friendly-named business object's naming to the panel by forwarding display name,
 * display id and full display name straight to it, keeping no copy of its own.
 */
namespace DRAREREX.System.Configuration.Controllers
{
   using DRAREREX.BusinessLayer.Contracts;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
   using DRAREREX.Framework.Utility;
   using DRAREREX.BusinessLayer.Contracts.Configuration;
   using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

   public class NamedConfigurableObject<T> : BaseConfigurableObject<T>
      where T : class, IFriendlyNamedObject
   {
      protected NamedConfigurableObject(T unit, DisplayableObjectType displayableObjectType)
         : base(unit, displayableObjectType)
      {
      }

      /// <summary>
      /// Read-only here, taken from DisplayIdWithName, while DisplayName and DisplayId below can
      /// also be written back to the business object.
      /// </summary>
      public override string FullDisplayName => BusinessObject.DisplayIdWithName;

      public override string DisplayName
      {
         get => BusinessObject.DisplayName;
         set => BusinessObject.DisplayName = value;
      }

      public override DisplayId DisplayId
      {
         get => BusinessObject.DisplayId;
         set => BusinessObject.DisplayId = value;
      }
   }
}
