/*
 * Exposes a disk's free space as a property-grid value. The base descriptor shows the byte count
 * formatted as gigabytes, and the raw count stays available through DiskFreeSpace.
 */
using System;

using DRAREREX.Framework.UI.Utility;

using JetBrains.Annotations;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class DiskFreeSpacePropertyDescriptor : DRAREREX.Framework.UI.Utility.PropertyGridCustomization.ValuePropertyDescriptor
    {
        public DiskFreeSpacePropertyDescriptor(string name, long diskFreeSpace, [CanBeNull] Attribute[] attributes)
            : base(name, UnitsConverter.FormatSizeAsGigabytes((ulong)diskFreeSpace), attributes)
        {
            DiskFreeSpace = diskFreeSpace;
        }

        public long DiskFreeSpace { get; private set; }
    }
}
