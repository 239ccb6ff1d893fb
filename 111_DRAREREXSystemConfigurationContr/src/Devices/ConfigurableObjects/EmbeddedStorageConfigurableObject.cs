/*
 * Presents a camera's embedded storage as a configuration tree entry of type EmbeddedStorage. Its
 * property grid uses an EmbeddedStorageTypeDescriptor built over the component's settings.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
  public class EmbeddedStorageConfigurableObject : ComponentConfigurableObject<IEmbeddedStorage>
  {
    public EmbeddedStorageConfigurableObject(IEmbeddedStorage storage, ICamera parentCamera) :
      base(storage, DisplayableObjectType.EmbeddedStorage, parentCamera)
    {
    }

    /// <summary>
    /// The parent camera argument is not passed on; the descriptor depends only on
    /// ComponentSettings.
    /// </summary>
    protected override IBaseObjectDescriptor CreateDescriptor(IDeviceComponent parentCamera)
    {
      return new EmbeddedStorageTypeDescriptor(ComponentSettings);
    }
  }
}
