/*
 * Describes a domestic volume already in use. It holds a volume unit, a settable read-only flag
 * beside the server's get-only one, failover and size-editing flags, and a synchronous save.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IUsedArchiveDomesticVolume : IArchiveDomesticVolume
    {
        IArchiveVolumeUnitTypeDescriptor Unit { get; }

        bool ReadOnly { get; set; }

        bool ServerReadOnly { get; }

        bool IsFailoverMode { get; }

        bool IsVolumeSizeEditable { get; }

        void Save();

        bool EncryptionAllowed();
    }
}
