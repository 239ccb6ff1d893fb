/*
 * Builds a multi-line warning that names an archive and lists its domestic volumes that need
 * formatting. It returns an empty string when there is nothing to show or when a file type is not
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    public static class AttentionMessageBuilder
    {
        public static string AttentionFormattingMessage(IEnumerable<IArchiveVolume> needFormattingVolumes, string archiveName)
        {
            // The sequence is enumerated twice, once here and again in the loop.
            if (!needFormattingVolumes.Any())
            {
                return string.Empty;
            }

            var archiveVolumeData = new StringBuilder();
            archiveVolumeData.AppendLine(StringResources.AttentionMessageBuilder_ChooseFormattingArchiveFormat(archiveName));

            var visibleVolumesExist = false;
            foreach (var unitData in needFormattingVolumes)
            {
                var volume = unitData as IArchiveDomesticVolume;
                // Non-domestic volumes and volumes of size zero are skipped and do not count as
                // visible.
                if (volume == null || volume.File.SizeBytes == 0)
                {
                    continue;
                }

                visibleVolumesExist = true;
                // Disk volumes are listed by name and file volumes by path.
                switch (volume.FileType)
                {
                    case ArchiveFileType.Disk:
                        archiveVolumeData.AppendLine(StringResources.AttentionMessageBuilder_DiskPrefixFormat(volume.File.Name));
                        break;
                    case ArchiveFileType.File:
                        archiveVolumeData.AppendLine(StringResources.AttentionMessageBuilder_FilePrefixFormat(volume.File.Path));
                        break;
                    default:
                        // An unsupported type discards the whole message, including any lines
                        // already appended.
                        Guard.LogAndFailValueNotSupported(volume.FileType, "FileType");
                        return String.Empty;
                }
            }

            // The header alone is never returned. For example, if every volume has size zero, the
            // result is empty.
            if (!visibleVolumesExist)
            {
                return String.Empty;
            }

            return archiveVolumeData.ToString();
        }
    }
}
