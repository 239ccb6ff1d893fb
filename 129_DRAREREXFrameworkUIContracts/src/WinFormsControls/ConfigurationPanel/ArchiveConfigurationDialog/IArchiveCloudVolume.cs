/*
 * Describes the interface a cloud archive volume gives the archive dialog. It exposes connection
 * parameters as a property-grid descriptor, a schema, a unit, read-only and failover flags,
 * validation messages, an asynchronous connection test and a synchronous save.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Threading.Tasks;
using System.ComponentModel;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using DRAREREX.Framework.UI.Contracts.GraphicControls;

using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IArchiveCloudVolume : IArchiveVolume
    {
        IBaseObjectDescriptor ConnectionParams { get; }

        ArchiveVolumeSchema Schema { get; }

        IArchiveObjectVolumeUnitTypeDescriptor Unit { get; }

        bool IsFailoverMode { get; }

        /// <summary>
        /// Only ReadOnly can be set from the dialog; ServerReadOnly has a getter alone.
        /// </summary>
        bool ReadOnly { get; set; }

        bool ServerReadOnly { get; }

        bool VolumeExists { get; }

        IList<ValidationSummaryMessage> ValidationSummary { get; }

        bool TestConnectionRequired { get; }

        Task TestConnectionAsync();

        void Save();

        bool EncryptionAllowed();
    }
}
