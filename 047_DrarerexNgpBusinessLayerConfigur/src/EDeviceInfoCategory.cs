/*
 * Lists the device info categories. Each member carries its own LocalizedDisplayName key for its
 * display text, so renaming a member does not change its key.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
public enum EDeviceInfoCategory
{
[LocalizedDisplayName("VideoDeviceInfoCategory_value")]
VideoDeviceInfoCategory,
[LocalizedDisplayName("VideoDeviceInfoCategoryWidthEmbedded_value")]
VideoDeviceInfoCategoryWidthEmbedded,
[LocalizedDisplayName("TextEventDevice_value")]
TextEventDevice,
[LocalizedDisplayName("ACFADevice_value")]
ACFADevice,
} 
}
