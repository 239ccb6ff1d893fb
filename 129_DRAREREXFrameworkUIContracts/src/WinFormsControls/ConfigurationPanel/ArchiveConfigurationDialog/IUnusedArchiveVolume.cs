/*
 * Extends the older archive volume contract with read-only flags that a view queries for a volume
 * not yet in use. They cover whether it is a raw disk, whether a file or partition can be
 * selected, and whether file size or formatting may change.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Представляет абстракцию тома, предполагаемого к использованию. Как источник видеоданных для одного из архивов.
    /// </summary>
    public interface IUnusedArchiveVolume : Older.IArchiveVolume
    {
        bool IsRawDisk { get; }

        long ExistingFileSize { get; }

        bool IsSelected { get; }

        bool CanSelectFile { get; }

        bool CanSelectPartition { get; }

        bool ShouldChangeFileSize { get; }

        bool IsFormattingForbidden { get; }

        bool CanChangeFormatting { get; }

        bool IsFileSizeChangeEnabled { get; }

        /// <summary>
        /// Each entry is a pair of two strings.
        /// </summary>
        System.Collections.Generic.IEnumerable<Pair<string, string>> ValidationSummary { get; }
    }
}
