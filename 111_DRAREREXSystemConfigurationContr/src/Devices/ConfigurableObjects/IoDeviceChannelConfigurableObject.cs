/*
 * Presents an IIoDeviceChannel as a configuration tree entry of type IoChannel, attached to a
 * parent device component.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
  public class IoDeviceChannelConfigurableObject : ComponentConfigurableObject<IIoDeviceChannel>
  {
    public IoDeviceChannelConfigurableObject(IIoDeviceChannel ioDeviceChannel, IDeviceComponent parentCamera) :
      base(ioDeviceChannel, DisplayableObjectType.IoChannel, parentCamera)
    {
    }

    /// <summary>
    /// The descriptor is built from the component settings together with the parent component
    /// passed in.
    /// </summary>
    protected override DRAREREX.Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor CreateDescriptor(IDeviceComponent parentCamera)
    {
      return new CameraPropertyNeededTypeDescriptor(ComponentSettings, parentCamera);
    }
  }
}
