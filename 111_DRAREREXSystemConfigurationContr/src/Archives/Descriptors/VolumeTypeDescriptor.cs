/*
 * Describes one volume's name and its free, total and used space for display and editing, built
 * either from a remote file or from a remote folder's root. The two space setters keep UsedSpace
 * equal to TotalSpace minus FreeSpace and raise PropertyChanged. The constructors write the fields
 * directly, so no event fires during construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class VolumeTypeDescriptor : BaseObjectDescriptor, IVolumeTypeDescriptor
    {
        private readonly List<PropertyDescriptor> _propertyDescriptors = new List<PropertyDescriptor>();
        private long _freeSpace;
        private long _totalSpace;

        public string Name { get; private set; }
        /// <summary>
        /// Set only through updateUsedSpace, never from outside the class.
        /// </summary>
        public long UsedSpace { get; private set; }

        public long FreeSpace
        {
            get { return _freeSpace; }
            set
            {
                if (_freeSpace != value)
                {
                    _freeSpace = value;
                    updateUsedSpace();
                    // The event carries the name AvailableArchivesSize rather than FreeSpace, so
                    // listeners must match that string.
                    CallHelper.Call(PropertyChanged, this, "AvailableArchivesSize");
                }
            }
        }

        public long TotalSpace
        {
            get { return _totalSpace; }
            set
            {
                if (_totalSpace != value)
                {
                    _totalSpace = value;
                    updateUsedSpace();
                    // Reported as DisksSize, which is likewise not the property's own name.
                    CallHelper.Call(PropertyChanged, this, "DisksSize");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public VolumeTypeDescriptor(IHostSummaryInfoTypeDescriptor hostSummaryInfoTypeDescriptor, RemoteFile rawFile, bool isUsing)
            : base(false, hostSummaryInfoTypeDescriptor)
        {
            Name = rawFile.GetName();
            // A file in use counts wholly as used. For size 500, in use gives free 0, total 500
            // and used 500; not in use gives free 500, total 500 and used 0.
            _freeSpace = isUsing ? 0 : rawFile.GetSize();
            // Reads FreeSpace, already set just above, so a file not in use gets a total equal to
            // its size.
            _totalSpace = isUsing ? rawFile.GetSize() : FreeSpace;
            updateUsedSpace();
        }

        public VolumeTypeDescriptor(IHostSummaryInfoTypeDescriptor hostSummaryInfoTypeDescriptor, RemoteFolder rootFolder)
            : base(false, hostSummaryInfoTypeDescriptor)
        {
            // Name is set before the probe, so it survives a dead folder or a failed probe.
            Name = rootFolder.GetName();

            try
            {
                // If the folder is not alive or the probe throws, all three sizes stay zero.
                if (rootFolder.IsAlive())
                {
                    _freeSpace = rootFolder.FreeSpace;
                    _totalSpace = rootFolder.TotalSpace;
                    updateUsedSpace();
                }
            }
            catch (Exception exception)
            {
                // The exception is registered rather than rethrown, so construction still
                // succeeds.
                Guard.RegisterException(exception, StringResources.DeviceConfigurableObjectFactory_UnavailableHost);
            }
        }

        public IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            // Editing is handed to the factory's volume editor.
            return winFormsControlsFactory.CreateVolumeEditor();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return _propertyDescriptors;
        }

        private void updateUsedSpace()
        {
            // Called after either field changes, so the derived value never lags behind them.
            UsedSpace = TotalSpace - FreeSpace;
        }
    }
}
