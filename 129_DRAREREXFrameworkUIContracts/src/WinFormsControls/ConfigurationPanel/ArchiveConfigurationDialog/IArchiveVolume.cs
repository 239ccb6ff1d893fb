using System;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Common shape of cloud and domestic volumes; IComparable fixes their display order in lists.
    /// </summary>
    public interface IArchiveVolume : IBaseObjectDescriptor, IEditorBindable, IComparable<IArchiveVolume>
    {
        string VolumeId { get; }

        string Name { get; }

        EArchiveFileSystemType FileSystemType { get; }

        /// <summary>
        /// Size in bytes; ulong rules out negative sizes.
        /// </summary>
        ulong CapacityBytes { get; set; }

        bool ShouldBeFormatted { get; set; }

        /// <summary>
        /// Key used when the volume is encrypted.
        /// </summary>
        string EncryptionKey { get; set; }

        /// <summary>
        /// Emits IsRemoving's new value each time it changes (the archive descriptor drops a volume marked for removal).
        /// </summary>
        IObservable<bool> Removing { get; }
    }
}
