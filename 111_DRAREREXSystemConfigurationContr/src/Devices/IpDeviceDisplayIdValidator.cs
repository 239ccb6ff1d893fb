/*
 * Checks the DisplayId field of a device descriptor against the host's existing IP devices, then
 * either sets an error on the field or clears it. The text is parsed as an integer. When it is
 * valid and not yet used, it is written back in integer form. An empty value clears the error.
 * Nothing happens when host is null or the descriptor has no DisplayId property.
 */
using System.Linq;
using DynamicData.Kernel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	public class IpDeviceDisplayIdValidator
	{
		public void Validate(IBaseObjectDescriptor descriptor, IHost host)
		{
			if (host == null)
				return;

            descriptor["DisplayId"].IfHasValue(property =>
                {
                    var currentUiValue = property.GetValue(null) as string;
                    if (string.IsNullOrEmpty(currentUiValue))
                    {
                        property.ResetError();
                        return;
                    }

                    int enteredId;
                    if (int.TryParse(currentUiValue, out enteredId))
                    {
                        // Converting through int normalizes the text, so "007" becomes "7".
                        // Duplicates are checked against this form, and the field is rewritten to
                        // it when it differs.
                        var enteredStringId = enteredId.ToString();
                        if (host.IpDevices.Any(ipDevice => ipDevice.DisplayId == enteredStringId))
                        {
                            property.SetError(StringResources.IpDeviceDisplayIdValidator_DuplicateId,
                                              enteredStringId);
                        }
                        else
                        {
                            property.ResetError();
                            if (enteredStringId != currentUiValue)
                                property.SetValue(null, enteredStringId);
                        }
                    }
                    else
                    {
                        property.SetError(StringResources.IpDeviceDisplayIdValidator_WrongIdFormat,
                                          currentUiValue);
                    }
                });
 
        }
    }
}
