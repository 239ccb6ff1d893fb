/*
 * Limits the percentage of disk space a user may choose, based on the disk's free percentage and
 * on whether formatting is forbidden.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView
{
    class DiskSpaceSelectionConstraints
    {
        public DiskSpaceSelectionConstraints(bool forbidDiskFormatting, byte freeSpaceOfDiskInPercent)
        {
            _forbidDiskFormatting = forbidDiskFormatting;
            _freeSpaceOfDiskInPercent = freeSpaceOfDiskInPercent;
        }

        public byte Validate(byte value)
        {
            // Example: with 40 percent free, 70 becomes 40 if formatting is forbidden and 100
            // otherwise; 30 reaches FitToInterval(0, 100) unchanged.
            if(value > _freeSpaceOfDiskInPercent)
            {
                value = _forbidDiskFormatting
                    ? _freeSpaceOfDiskInPercent
                    : (byte)100;
            }
            return (byte)((int)value).FitToInterval(0, 100);
        }

        private readonly bool _forbidDiskFormatting;
        private readonly byte _freeSpaceOfDiskInPercent;
    }
}
