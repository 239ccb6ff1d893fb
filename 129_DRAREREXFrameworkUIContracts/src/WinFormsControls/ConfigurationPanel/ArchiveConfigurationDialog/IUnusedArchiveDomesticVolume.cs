/*
 * Describes a domestic volume not yet in use. It adds connection parameters, raw-disk and
 * existing-size facts, whether formatting or encryption may change, a formatting warning flag, and
 * a storage-change event.
 */
using System;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IUnusedArchiveDomesticVolume : IArchiveDomesticVolume
    {
        event EventHandler StoragePropertiesChanged;

        IBaseObjectDescriptor ConnectionParams { get; }

        bool IsRawDisk { get; }

        ulong ExistingFileSize { get; }

        bool CanChangeFormatting { get; }

        bool CanChangeEncryption { get; }

        bool WarnUserAboutVolumeFormatting { get; }

        bool EncryptionAllowed();
    }
}
