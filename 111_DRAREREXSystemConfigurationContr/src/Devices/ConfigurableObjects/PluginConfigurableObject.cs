/*
 * Presents a plugin unit as a configuration node whose IsEditAllowed reflects a plugin Edit
 * permission check. The constructor subscribes to a subject on a background scheduler and pushes
 * one value into it, so the check runs off the calling thread. IsEditAllowed reads false until
 * that check finishes. An exception from the check is logged and treated as no permission.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.Config;
using Norvivio.Bl.Security;
using Unit = System.Reactive.Unit;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class PluginConfigurableObject : BaseUnitConfigurableObject<IUnitTypeDescriptor>
    {
      public PluginConfigurableObject([NotNull] IUnitTypeDescriptor pluginUnit)
        : base(pluginUnit, DisplayableObjectType.ExtensionModuleCategory)
      {
          Cleanup.Add(_permissionLoad
              .ObserveOnBackground()
              .Subscribe(_ =>
              {
                  updateEditAllowed();
              }));

          // Subject does not replay values, so this push only reaches the check because the
          // subscription above was made first.
          _permissionLoad.OnNext(Unit.Default);
    }

    private bool _isEditAllowed;
    public bool IsEditAllowed
    {
      get { return _isEditAllowed; }
      private set { SetAndRaise(ref _isEditAllowed, value); }
    }

      private readonly Subject<Unit> _permissionLoad = new Subject<Unit>();
      private void updateEditAllowed()
      {
          try
          {
              var isAllowed = SecurityPermissionChecker.CheckPluginAccess(
                  BusinessObject,
                  EPluginAccess.Edit);

              IsEditAllowed = isAllowed;
          }
          catch (Exception e)
          {
              Log.Error(e, "Failed to check plugin access permissions");
              IsEditAllowed = false;
          }
      }
  }
}
