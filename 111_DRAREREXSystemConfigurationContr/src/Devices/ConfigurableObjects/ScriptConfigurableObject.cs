/*
 * Configuration node for a script unit that mirrors the unit's Enabled property into the node's
 * activated state. The state is read once in the constructor and again after each descriptor
 * update. The node reports its plain display name as its full name.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices;
using JetBrains.Annotations;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
  public class ScriptConfigurableObject : BaseUnitConfigurableObject<IUnitTypeDescriptor>
  {
    #region Constructors

    public ScriptConfigurableObject([NotNull] IUnitTypeDescriptor unit)
      : base(unit, DisplayableObjectType.Script)
    {
      // Initial sync, so the activated state is correct before any descriptor update arrives.
      UpdateActivatedState(BusinessObject.GetPropertyValue<bool>(PropertyName.Enabled));
    }

    #endregion Constructors

    #region Properties and indexers

    /// <summary>
    /// Returns base.DisplayName, so the full name shown is the same as the display name.
    /// </summary>
    public override string FullDisplayName
    {
      get { return base.DisplayName; }
    }

    #endregion Properties and indexers
    protected override void OnDescriptorUpdated()
    {
      base.OnDescriptorUpdated();
      // The activated state is refreshed from the new descriptor (the script unit itself) every
      // time the descriptor updates.
      UpdateActivatedState(BusinessObject.GetPropertyValue<bool>(PropertyName.Enabled));
    }
  }
}
