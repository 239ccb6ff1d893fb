/*
 * A block archive volume descriptor that adds one settable flag, RemoveVolumeFile, to the common
 * volume members.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveBlockVolumeUnitTypeDescriptor : IArchiveVolumeUnitTypeDescriptor
    {
        bool RemoveVolumeFile { get; set; }
    }
}
