/*
 * An object-storage volume descriptor that adds a read-only Label and an EraseVolumeData flag to
 * the common volume members.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveObjectVolumeUnitTypeDescriptor: IArchiveVolumeUnitTypeDescriptor
    {
        string Label { get; }
        bool EraseVolumeData { get; set; }
    }
}
