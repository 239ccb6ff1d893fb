/*
 * Shows a root folder entry in a view, giving its name, path and space figures. For a disk storage
 * entry the space is seeded with free bytes and capacity both equal to the entry's size; for other
 * entries it stays null until set. Setting the space raises a change notification. The descriptor
 * has no editable properties: building the properties only signals that initialization is done.
 */
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class RootFolderSpaceInfoDescriptor : BaseObjectDescriptor, IRootFolderSpaceInfoDescriptor
    {
        private SpaceInfo _spaceInfo;
        public string Name { get; }

        public string Path { get; }

        public SpaceInfo SpaceInfo
        {
            get => _spaceInfo;
            set => SetAndRaise(ref _spaceInfo, value);
        }

        public RootFolderSpaceInfoDescriptor(FileInfo rootFolder) : base(false, rootFolder)
        {
            Name = rootFolder.Name;
            Path = rootFolder.Path;

            // Only disk storage entries start with space figures, and they treat the whole size as
            // free.
            if (rootFolder.Type == EFileType.DiskStorage)
            {
                _spaceInfo = new SpaceInfo
                {
                    FreeBytes = rootFolder.SizeBytes,
                    CapacityBytes = rootFolder.SizeBytes
                };
            }
        }

        public IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            return winFormsControlsFactory.CreateRootFolderSpaceInfoView();
        }

        /// <summary>
        /// The cache stays empty; listeners still receive the initialized signal.
        /// </summary>
        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            RaisePropertiesInitialized();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            throw new NotSupportedException();
        }
    }
}
