/*
 * Describes a disposable key-entry dialog whose key, label text and copy and generate button
 * visibility can all be set.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IArchiveEncryptionKeyDialog : IDisposable
    {
        string Key { get; set; }

        bool ShowCopyButton { get; set; }

        bool ShowGenerateButton { get; set; }

        string TextLabel { get; set; }
    }
}
