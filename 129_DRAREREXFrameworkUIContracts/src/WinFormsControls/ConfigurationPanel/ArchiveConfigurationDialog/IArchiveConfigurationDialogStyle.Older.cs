using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// The pictures and font of the older camera-by-archive grid: one picture for each writing state of a binding
    /// (default archive or not, full or scaled frame rate, not written), the archive header mask coloured with the
    /// archive's colour, and the camera title's icon and font.
    /// </summary>
    public partial interface IArchiveConfigurationDialogStyle
    {
        Bitmap DefaultArchiveWritingFullIcon { get; }
        Bitmap DefaultArchiveWritingScalingIcon { get; }
        Bitmap ArchiveWritingFullIcon { get; }
        Bitmap ArchiveWritingScalingIcon { get; }
        Bitmap ArchiveWritingNoneIcon { get; }
        Bitmap ArchiveMappingHeaderMaskIcon { get; }
        Bitmap CameraIcon { get; }
        Font ArchiveToCameraMappingTitleFont { get; }
    }
}
