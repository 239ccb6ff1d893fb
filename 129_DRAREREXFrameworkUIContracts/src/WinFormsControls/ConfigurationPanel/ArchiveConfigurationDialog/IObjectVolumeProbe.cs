/*
 * Describes a disposable probe that checks a volume asynchronously from an encryption key plus
 * connection parameters. The parameters come either as a string dictionary or as wrapped grid
 * properties, and both overloads return a ProbeVolumeResponse.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Norvivio.Bl.Archive;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IObjectVolumeProbe : IDisposable
    {
        Task<ProbeVolumeResponse> ProbeAsync(IDictionary<string, string> connectionParams, string encryptionKey);

        Task<ProbeVolumeResponse> ProbeAsync(IReadOnlyCollection<PropertyDescriptorWrapper> connectionProperties, string encryptionKey);
    }
}
