/*
 * Wraps the data of one discovered IP device as a command that reports its outcome through three
 * events, each carrying that same data object; the two error events pair it with a message. An
 * optional template camera supplies firmware, login and password to the device's creation
 * parameters in applyTemplateCamera. That method returns nothing and writes into the shared _data
 * object in place.
 */
using System;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public partial class AddNewDeviceCommand : ICommandWithResultNotification
    {
        private readonly DiscoveredIpDeviceData _data;
        /// <summary>
        /// May be null, because the constructor defaults it, yet applyTemplateCamera reads it
        /// without a check, so that method may run only when a template was given.
        /// </summary>
        private readonly ICamera _templateСamera;

        public event DataEventHandler<DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices.DiscoveredIpDeviceData> Completed;
        public event DataEventHandler<Pair<DiscoveredIpDeviceData, string>> Error;
        public event DataEventHandler<Pair<DiscoveredIpDeviceData, string>> FatalError;

        public AddNewDeviceCommand(
            DiscoveredIpDeviceData data,
            ICamera template_camera = null
            )
        {
            _data = data.ArgumentNotNull("data");
            _templateСamera = template_camera;
        }

        public bool EnableTransaction { get { return true; } }

        private void applyTemplateCamera()
        {
            var templateCameraParameters = _templateСamera.IpDevice.GetSettings();

            // Firmware is copied from the template only when the device allows it to be written.
            if (!_data.IsFirmwareReadOnly)
            {
                _data.FactoryMethod.CreateParameters.PropertiesValue[_data.FactoryMethod.CreateParameters.GetPropertyByName("Firmware")].Value = templateCameraParameters.GetPropertyValue<String>("Firmware");
            }
            // The comparison is with String.Empty exactly, so only an empty login is filled from
            // the template and a null one is left as it is; the password check below works the
            // same way.
            if (_data.Login == String.Empty)
            {
                _data.FactoryMethod.CreateParameters.PropertiesValue[_data.FactoryMethod.CreateParameters.GetPropertyByName("Login")].Value = templateCameraParameters.GetPropertyValue<String>("Login");
            }
            if (_data.Password == String.Empty)
            {
                _data.FactoryMethod.CreateParameters.PropertiesValue[_data.FactoryMethod.CreateParameters.GetPropertyByName("Password")].Value = templateCameraParameters.GetPropertyValue<String>("Password");
            }
        }

        public void OnComplete()
        {
            Completed.Call(this, _data);
        }

        public void OnError(string errorMessage = null)
        {
            // errorMessage defaults to null, so the pair may carry no text.
            Error.Call(this, new Pair<DiscoveredIpDeviceData, string>(_data, errorMessage));
        }

        public void OnFatalError(string errorMessage)
        {
            FatalError.Call(this, new Pair<DiscoveredIpDeviceData, string>(_data, errorMessage));
        }
    }
}
